/*
 * Presents one ally reward at a time, taken from the current map's RewardCharacters queue.
 * SetUpCards dequeues the next ally, loads its pack, and puts the hero card into the popup screen
 * and the rest of the pack's cards into the scroll screen. The About and Cards buttons switch to
 * those screens through the "Popup" and "Scroll" layout transitions. Continue, or the Back input,
 * adds the ally to the campaign and calls ClearCards. It then either repeats for the next queued
 * ally or, when the queue is empty, ends the map if it is complete and leaves through "Continue".
 * Initialise must run before SetUpCards, because it fetches the three sibling screens.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.Input;
using ALDARO.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.GameLogic;
using ALDARO.Graphics;
using ALDARO.FileTypes.Cards;
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class RewardAllyOptionsScreen : ST_ButtonScreen
    {
        RewardAllyContinueScreen _continueScreen;
        ST_CardPopUpScreen _popupScreen;
        RewardAllyScrollScreen _scrollScreen;

        GameCardPack _pack;
        Deck _deck;
        string _currentAlly;

        /// <summary>
        /// Index 0 is Continue, 1 is the Cards button, and 2 is the About button; UpdateLayout
        /// moves each one by a different share.
        /// </summary>
        Button[] _buttons = new Button[3];
        /// <summary>
        /// This flag is true until SetUpCards has loaded an ally and is set back by ClearCards, so
        /// repeated SetUpCards calls dequeue only one ally per round.
        /// </summary>
        bool _uninitialised = true;
        /// <summary>
        /// Holds the loaded ally pack's name once SetUpCards has run.
        /// </summary>
        public string PackName = "";

        public RewardAllyOptionsScreen()
        {
            _buttons[2]=new TextureButton(new Rectangle(10, 120, 460, 212), "Textures/Menus/Reward/TEX_GUI_ButtonAbout", new ButtonEvent(ShowAlly));
            _buttons[1] = new TextureButton(new Rectangle(10, 408, 460, 212), "Textures/Menus/Reward/TEX_GUI_ButtonCards", new ButtonEvent(ShowAllyCards));
            _buttons[0] = new TextButton(new Rectangle(120, 700, 240, 60), "Continue", "Textures/Menus/Buttons/TEX_GUI_ButtonBlue", new ButtonEvent(Continue));

            Buttons.Add(_buttons[2]);
            Buttons.Add(_buttons[1]);
            Buttons.Add(_buttons[0]);
            HideOnPress = false;
            ButtonState = State.Visible;
        }

        public override void UpdateLayout(bool ads)
        {
            int height = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            if (ads)
                height -= 80;
            // Short screens pull the buttons up by different shares of the lost height. For
            // example, 720 gives amount 80, so Continue is at 640, Cards at 368 and About at 112.
            if (height < 800)
            {
                int amount = 800 - height;
                _buttons[0].Boundary.Y = height - 100 + (int)(amount * 0.25f);
                _buttons[1].Boundary.Y = 408 - (int)(amount * 0.5f);
                _buttons[2].Boundary.Y = 120 - (int)(amount * 0.1f);
            }
            else
            {
                _buttons[0].Boundary.Y = 700;
                _buttons[1].Boundary.Y = 408;
                _buttons[2].Boundary.Y = 120;
            }
            _buttons[0].Refresh();
            _buttons[1].Refresh();
            _buttons[2].Refresh();

            base.UpdateLayout(ads);
        }

        public override void Initialise()
        {
            // The sibling screens are looked up only once and kept for later rounds.
            if (_continueScreen == null)
                _continueScreen = (RewardAllyContinueScreen)Manager.GetScreen("RewardAllyContinueScreen_01");
            if (_popupScreen == null)
                _popupScreen = (ST_CardPopUpScreen)Manager.GetScreen("RewardAllyPopupScreen_01");
            if (_scrollScreen == null)
                _scrollScreen = (RewardAllyScrollScreen)Manager.GetScreen("RewardAllyScrollScreen_01");

            base.Initialise();
        }

        protected override bool HandleNewInputLocal(InputHandler input, InputSample sample)
        {
            switch(sample)
            {
                // Back does the same as Continue, so it also accepts the ally and moves on.
                case InputSample.Back:
                    Continue();
                    return true;
                default:
                    return base.HandleNewInputLocal(input, sample);
            }
        }

        void ShowAlly()
        {
            _popupScreen.Enabled = true;
            CurrentLayout.TriggerTransition("Popup");
        }

        void ShowAllyCards()
        {
            CurrentLayout.TriggerTransition("Scroll");
        }

        void Continue()
        {
            var manager = ALDARO_Game.Manager_Campaign;
            manager.AddAlly(_currentAlly);
            // The queue is checked after this ally was dequeued in SetUpCards, so zero means this
            // was the last ally reward.
            if (manager.CurrentMap.RewardCharacters.Count == 0)
            {
                if(ALDARO_Game.Manager_Campaign.CurrentMap.Complete)
                {
                    ALDARO_Game.Manager_Campaign.EndMap();
                }
                ((Layouts.Layout_RewardAllyOptions)CurrentLayout).UpdateTransitions();
                CurrentLayout.TriggerTransition("Continue");
                ClearCards();
            }
            else
            {
                ClearCards();
                // The cards are cleared before "Repeat", so _uninitialised is true again and the
                // next SetUpCards dequeues the next ally.
                CurrentLayout.TriggerTransition("Repeat");
            }
        }

        public void SetUpCards()
        {
            if (_uninitialised)
            {
                var manager = ALDARO_Game.Manager_Campaign;
                // The dequeued entry is used both as the pack asset name and as the ally added in
                // Continue.
                _currentAlly = manager.CurrentMap.RewardCharacters.Dequeue();
                var packfile = ALDARO_Game.Manager_Card.Game.Content.Load<PackGame>(_currentAlly);
                _pack = new GameCardPack(packfile);

                PackName = _pack.Name;

                _popupScreen.DisplayCard = _pack.DrawHeroCard(RC.Intermediate).View;
                _popupScreen.Enabled = true;

                _deck = _pack.DrawCards(RC.Intermediate);
                // Cards are added to the scroll screen in reverse deck order.
                foreach (ALDARO.Cards.Card i in _deck.Cards.Reverse<ALDARO.Cards.Card>())
                    _scrollScreen.CardsAdd(i.View);

                _uninitialised = false;
            }
        }

        /// <summary>
        /// This must follow SetUpCards, because it reads the popup's DisplayCard and _deck without
        /// null checks. The hero card is detached from the popup before it is destroyed, then every
        /// deck card is destroyed.
        /// </summary>
        public void ClearCards()
        {
            var card = _popupScreen.DisplayCard.Card;
            _popupScreen.DisplayCard = null;
            card.Destroy();

            _scrollScreen.CardsClear();

            foreach (ALDARO.Cards.Card i in _deck.Cards)
                i.Destroy();
            _deck = null;

            _uninitialised = true;
        }
    }
}
