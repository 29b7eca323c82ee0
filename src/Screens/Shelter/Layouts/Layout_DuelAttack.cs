/*
 * Shows the single attack screen with caption tooltips for the attacker, the defender and the
 * matchup, stacked in a column whose height depends on whether ads are shown. UpdateLayout only
 * stores the ads flag, and the public UpdateCaptions reads the attack screen's attacker and
 * defender to fill the captions and place them using that flag. UpdateLayout must therefore have
 * run for the positions to reflect the current ads state. Leaving focus blanks and kills the
 * captions, unloads the attack screen and clears its timeline.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.ToolTips;

namespace ALDARO.Screens.Shelter.Layouts
{
    /// <summary>
    /// The Screen to give reason/issue for a Duel Combat
    /// </summary>
    public class Layout_DuelAttack : LayoutScreen
    {
        #region Fields
        /// <summary>
        /// _illusRegionTop is both the top of the caption column and the height taken off the
        /// bottom when ads are shown; _illusBorder is the margin below the column and the offset of
        /// the Name caption.
        /// </summary>
        const int _illusRegionTop = 80;
        const int _illusRegionMid = 12;
        const int _illusBorder = 20;
        /// <summary>
        /// Set only by UpdateLayout, so it stays false until the first layout pass.
        /// </summary>
        private bool _ads = false;
        #endregion

        #region Constructors
        public Layout_DuelAttack()
        {
            Children.AddLast(Manager.GetScreen("DuelAttackScreen_01"));

            // The constructor positions match what UpdateCaptions computes for an 800-high screen
            // without ads: Attacker at Y 80, Versus at 430, Defender at 780.
            ToolTips["Name"] = new ToolTip_CaptionPermanent("Name", new Vector2(_illusBorder, _illusBorder));
            ToolTips["Attacker"] = new ToolTip_CaptionPermanent("Attacker", new Vector2(440f, _illusRegionTop), HAlignment.Right, VAlignment.Top);
            ToolTips["Versus"] = new ToolTip_CaptionPermanent("Versus...", new Vector2(240f, 430f), HAlignment.Center, VAlignment.Center);
            ToolTips["Defender"] = new ToolTip_CaptionPermanent("Defender", new Vector2(40f, 780f), HAlignment.Left, VAlignment.Bottom);

            MusicTrack = "MUS_loop4";
            Context = "Duel";

            ShowAds = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Allow the screen to create the control that it uses (ie. after coming into scope) 
        /// eg registering Inputs and Transitions
        /// </summary>
        public override void Initialise()
        {
            // Each transition is added only when its key is missing, so calling Initialise again
            // keeps the existing transition objects.
            if (!Transitions.ContainsKey("Back"))
            {
                Transitions["Back"] = new TransitionF2B(this, "InGameMenuLayout_01");
            }

            if (!Transitions.ContainsKey("Continue"))
            {
                Transitions["Continue"] = new TransitionF2B(this, "DuelLayout_01");
            }

            if (!Transitions.ContainsKey("Skip"))
            {
                Transitions["Skip"] = new TransitionInstant(this, "DuelLayout_01");
            }

            if (!Transitions.ContainsKey("EnemyPlace"))
            {
                Transitions["EnemyPlace"] = new TransitionInstant(this, "DuelEnemyPlaceLayout_01");
            }

            base.Initialise();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void TakeFocus()
        {
            // Opening the screen

            base.TakeFocus();
        }

        public override void LoseFocus()
        {
            // The per-attack caption texts are cleared, and the three column captions are killed,
            // before the attack screen's content and its timeline are released.
            ToolTips["Attacker"].Text = "";
            ToolTips["Defender"].Text = "";
            ToolTips["Attacker"].Kill();
            ToolTips["Versus"].Kill();
            ToolTips["Defender"].Kill();

            ST_DuelAttackScreen attackScreen = (ST_DuelAttackScreen)Manager.GetScreen("DuelAttackScreen_01");
            attackScreen.UnloadContent();

            ALDARO_Game.Manager_Time.Timelines["DuelAttackScreen"].Clear();

            base.LoseFocus();
        }

        /// <summary>
        /// Calculates the dimensions dependent on the Key-Value Captions
        /// </summary>
        public void UpdateCaptions()
        {
            ST_DuelAttackScreen attackScreen = (ST_DuelAttackScreen)Manager.GetScreen("DuelAttackScreen_01");
            ToolTips["Name"].Text = attackScreen.AttackerName + " attacks!";

            // The caption text depends on how many children the card has. With none it shows the
            // name, with one it shows the name plus the child's name, as in "Knight + Sword", and
            // with two or more it shows the name followed by " [Stack]".
            switch (attackScreen.Attacker.Children.Count)
            {
                case 0:
                    ToolTips["Attacker"].Text = attackScreen.Attacker.Name;
                    break;
                case 1:
                    ToolTips["Attacker"].Text = attackScreen.Attacker.Name + " + " + attackScreen.Attacker.Children.First.Value.Name;
                    break;
                default:
                    ToolTips["Attacker"].Text = attackScreen.Attacker.Name + " [Stack]";
                    break;
            }

            switch (attackScreen.Defender.Children.Count)
            {
                case 0:
                    ToolTips["Defender"].Text = attackScreen.Defender.Name;
                    break;
                case 1:
                    ToolTips["Defender"].Text = attackScreen.Defender.Name + " + " + attackScreen.Defender.Children.First.Value.Name;
                    break;
                default:
                    ToolTips["Defender"].Text = attackScreen.Defender.Name + " [Stack]";
                    break;
            }

            // Worked example on an 800-high virtual screen. Without ads, bottom stays 800 and
            // illusDimension is 800 - (80 + 20) = 700, giving Attacker 80, Versus 80 + 350 = 430
            // and Defender 780. With ads, bottom is 720 and illusDimension is 620, giving Versus
            // 390 and Defender 700.
            int bottom = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            if (_ads)
            {
                bottom -= _illusRegionTop;
            }

            // Integer division halves this for Versus, so an odd dimension drops the half unit.
            int illusDimension = (bottom - (_illusRegionTop + _illusBorder));

            ToolTips["Attacker"].Origin.Y = _illusRegionTop;
            ToolTips["Versus"].Origin.Y = _illusRegionTop + (illusDimension / 2);
            ToolTips["Defender"].Origin.Y = _illusRegionTop + illusDimension;

            // Reset follows every text and origin change made above.
            ToolTips["Attacker"].Reset();
            ToolTips["Versus"].Reset();
            ToolTips["Defender"].Reset();
        }

        public override void UpdateLayout(bool ads)
        {
            // Stored for UpdateCaptions, which does its own position arithmetic instead of placing
            // anything here.
            this._ads = ads;
            base.UpdateLayout(ads);
        }
        #endregion
    }
}
