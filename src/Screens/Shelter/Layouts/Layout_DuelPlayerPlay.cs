/*
 * Builds the player's play phase of a duel from shared screens that the screen manager looks up by
 * name, and keeps them in a child list running from the background to the duel menu. The back
 * button closes overlays in order: first a visible duel menu, then any open hand, and only when
 * none of these is open does the base handler run. A child can be reordered at run time:
 * MoveToFront only records the screen, and the next Update splices it into the list before calling
 * base.Update. UpdateLayout pushes the two hand-scroll screens back along Z when the usable height
 * is under 800.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_DuelPlayerPlay : LayoutScreen
    {
        ST_DuelTableScreen _tableScreen;

        /// <summary>
        /// Hand screens whose retractable state the back button checks, and which TakeFocus
        /// re-initialises.
        /// </summary>
        EnemyHandScreen _enemyHand;
        PlayerHandScreen _playerHand;

        /// <summary>
        /// The scroll screens are never added to Children; this layout only sets their offset
        /// matrices.
        /// </summary>
        EnemyHandScrollScreen _enemyScroll;
        PlayerHandScrollScreen _playerScroll;

        /// <summary>
        /// The cancel screen is the anchor for reordering: a moved screen is placed relative to its
        /// node.
        /// </summary>
        ST_CancelScreen _cancelScreen;

        DuelMenuScreen _duelMenuScreen;

        public Layout_DuelPlayerPlay()
        {
            // The casts assume the manager holds these exact types under these names, and a screen
            // of another type throws InvalidCastException here.
            _tableScreen = (ST_DuelTableScreen)Manager.GetScreen("DuelTableScreen_01");
            _playerHand = (PlayerHandScreen)Manager.GetScreen("PlayerHand_01");
            _enemyHand = (EnemyHandScreen)Manager.GetScreen("EnemyHand_01");
            _playerScroll = (PlayerHandScrollScreen)Manager.GetScreen("PlayerHandScroll_01");
            _enemyScroll = (EnemyHandScrollScreen)Manager.GetScreen("EnemyHandScroll_01");
            _cancelScreen = (ST_CancelScreen)Manager.GetScreen("CancelScreen_01");
            _duelMenuScreen = (DuelMenuScreen)Manager.GetScreen("DuelMenu_01");

            // The cancel screen and the duel menu are the last two entries, and Update's
            // reordering relies on that.
            Children.AddLast(Manager.GetScreen("DuelBackground_01"));
            Children.AddLast(_tableScreen);
            Children.AddLast(_playerHand);
            Children.AddLast(_enemyHand);
            Children.AddLast(Manager.GetScreen("DuelStatusScreen_01"));
            Children.AddLast(_cancelScreen);
            Children.AddLast(_duelMenuScreen);

            MusicTrack = "MUS_loop4";
            Context = "Duel";
            ShowAds = true;
        }

        /// <summary>
        /// Returns true when the press was handled here; a visible duel menu is hidden on its own,
        /// without touching the hands.
        /// </summary>
        public override bool HandleBackButton()
        {
            if (_duelMenuScreen.ButtonState == ST_ButtonScreen.State.Visible)
            {
                _duelMenuScreen.Hide();
                return true;
            }
            else
            {
                // ret records whether either hand was closed, so one press can close both before
                // returning.
                bool ret = false;
                if (_playerHand.CurrentState != ST_RetractableScreen.State.Closed)
                {
                    _playerHand.Close();
                    ret = true;
                }
                if (_enemyHand.CurrentState != ST_RetractableScreen.State.Closed)
                {
                    _enemyHand.Close();
                    ret = true;
                }
                if (ret == true)
                    return ret;

                return base.HandleBackButton();
            }
        }

        public override void Initialise()
        {
            Transitions["Back"] = new TransitionF2B(this, "InGameMenuLayout_01");
            Transitions["Continue"] = new TransitionFade(this, "DuelLayout_01");
            Transitions["Discard"] = new TransitionFade(this, "DuelPlayerDiscardLayout_01");
            // SkipDiscard reaches the same layout as Continue, but instantly instead of with a
            // fade.
            Transitions["SkipDiscard"] = new TransitionInstant(this, "DuelLayout_01");
            Transitions["Attack"] = new TransitionFade(this, "DuelAttackLayout_01");

            base.Initialise();
        }

        public override void TakeFocus()
        {
            // Both hands are re-initialised on every focus, before the base call.
            _playerHand.Initialise();
            _enemyHand.Initialise();
            
            base.TakeFocus();
        }

        public override void Update(GameTime gameTime)
        {
            // With children [Background, Table, PlayerHand, EnemyHand, Status, Cancel, Menu],
            // moving PlayerHand removes it first, so n.Previous is Status and the result is
            // [Background, Table, EnemyHand, PlayerHand, Status, Cancel, Menu]; s must already be
            // a child.
            if (ToMove != null)
            {
                LinkedListNode<Screen> n = Children.Find(_cancelScreen);
                LinkedListNode<Screen> s = Children.Find(ToMove);

                Children.Remove(s);
                Children.AddBefore(n.Previous, s);

                // Cleared so the move is applied only once.
                ToMove = null;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Only records the request and does not move anything yet; a second call before the next
        /// Update replaces the first.
        /// </summary>
        public void MoveToFront(Screen s)
        {
            ToMove = s;
        }

        /// <summary>
        /// Screen waiting to be moved, or null when no move is pending.
        /// </summary>
        Screen ToMove;

        public override void UpdateLayout(bool ads)
        {
            // Usable height is the virtual height, less 80 when ads are shown.
            int height = ALDARO_Game.Manager_Platform.VirtualScreenHeight;

            if (ads == true)
                height = height - 80;

            // calculate the offset
            if (height < 800)
            {
                // Example: a height of 750 gives a delta of 50, and 50 * 0.35 = 17.5 truncates to
                // 17, so both scroll screens move to Z = -17.
                int delta = 800 - height;
                
                Matrix mat = Matrix.CreateTranslation(0, 0, -(int)(delta * 0.35f));

                _playerScroll.OffsetMatrix = mat;
                _enemyScroll.OffsetMatrix = mat;
            }
            else
            {
                // At 800 or more, both scroll screens get no offset.
                _playerScroll.OffsetMatrix = Matrix.Identity;
                _enemyScroll.OffsetMatrix = Matrix.Identity;
            }

            base.UpdateLayout(ads);
        }
    }
}
