/*
 * Pop-up menu shown over a duel, with End Turn, Forfeit Duel, In-Game Menu and Cancel buttons over
 * a dimmed backdrop. ShowMenu enables buttons from the duel state and starts the reveal. Each
 * button handler stores an action in _onHiddenEvent and starts hiding, and OnButtonsHidden runs
 * that action once the base reports the buttons hidden. Forfeit needs two presses, and Cancel
 * backs out of an armed forfeit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ALDARO.Input;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Shelter.Layouts;


namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class DuelMenuScreen : ST_ButtonScreen
    {
        /// <summary>
        /// Translucent black drawn over the whole portrait area while the menu is not hidden.
        /// Update keeps its alpha at half the buttons' alpha.
        /// </summary>
        private Color _blackOut = new Color(0, 0, 0, 0);
        private TextButton _buttonEndTurn;
        private TextButton _buttonForfeit;
        private TextButton _buttonMenu;
        private TextButton _buttonCancel;
        /// <summary>
        /// True after the first Forfeit press. A second press commits the forfeit, and Cancel
        /// disarms it.
        /// </summary>
        private bool _forfeit;

        private Texture2D _filler;

        /// <summary>
        /// Action to run once the buttons finish hiding. The button handlers set it, and the action
        /// itself, ShowMenu and InstantHide clear it.
        /// </summary>
        private ButtonEvent _onHiddenEvent;

        public DuelMenuScreen()
        {
            // The four buttons share x 112 and width 256 and stack 64 pixels apart from y 300, so
            // each sits directly under the one before.
            _buttonEndTurn = new TextButton(
                new Rectangle(112, 300, 256, 64), "End Turn",
                "Textures/Menus/Buttons/TEX_GUI_ButtonBlue",
                new ButtonEvent(ButtonEndTurn));

            _buttonForfeit = new TextButton(
                new Rectangle(112, 364, 256, 64), "Forfeit Duel",
                "Textures/Menus/Buttons/TEX_GUI_ButtonRed",
                new ButtonEvent(ButtonForfeit));
 
            _buttonMenu = new TextButton(
                new Rectangle(112, 428, 256, 64), "In-Game Menu",
                "Textures/Menus/Buttons/TEX_GUI_ButtonRed",
                new ButtonEvent(ButtonMenu));

            _buttonCancel = new TextButton(
                new Rectangle(112, 492, 256, 64), "Cancel",
                "Textures/Menus/Buttons/TEX_GUI_ButtonGreen",
                new ButtonEvent(ButtonCancel));
            Buttons.Add(_buttonEndTurn);
            Buttons.Add(_buttonForfeit);
            Buttons.Add(_buttonMenu);
            Buttons.Add(_buttonCancel);

            ButtonState = State.Hidden;
            ConsumeInputWhenVisible = true;
            // Buttons do not hide themselves on press. Each handler stores its action and calls
            // HideMenu, so the action runs only after the hide transition.
            HideOnPress = false;

            IsPersistant = true;
        }

        protected override void Load(ContentManager content)
        {
            _filler = content.Load<Texture2D>("Textures/System/TEX_Filler");

            base.Load(content);
        }

        public override void UnloadContent()
        {
            _filler = null;

            base.UnloadContent();
        }


        public override void Update(GameTime gameTime)
        {
            if (ButtonState != State.Hidden)
            {
                base.Update(gameTime);
            }

            // This runs even when hidden, so the dim follows the buttons' fade. For example, a
            // button alpha of 255 gives 255 * 0.5 = 127.5, which the cast turns into 127.
            _blackOut.A = (byte)(ButtonColour.A * 0.5d);

        }

        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            if (ButtonState != State.Hidden)
            {
                spriteBatch.Draw(_filler, PortraitRect, _blackOut);
            }

            base.DrawContents(spriteBatch);
        }


        public void ShowMenu()
        {
            ALDARO.GameLogic.Duel duel = ALDARO_Game.Manager_Campaign.CurrentDuel;
            if (duel != null)
            {
                // End Turn and Forfeit are offered only in the duel's "PlayerPlay" state. The menu
                // button is always re-enabled and any armed forfeit is reset.
                if (duel.CurrentState != "PlayerPlay")
                {
                    _buttonEndTurn.Enabled = false;
                    _buttonForfeit.Enabled = false;
                }
                else
                {
                    _buttonEndTurn.Enabled = true;
                    _buttonForfeit.Enabled = true;
                }
                _buttonMenu.Enabled = true;
                _forfeit = false;

                ButtonState = State.TransitionVisible;
            }

            // Cleared even when there is no duel, in which case the menu stays hidden.
            _onHiddenEvent = null;
        }

        public void HideMenu()
        {
            ButtonState = State.TransitionHidden;
        }

        public void InstantHide()
        {
            _blackOut.A = 0;

            ButtonState = State.Hidden;

            _onHiddenEvent = null;
        }

        public override void OnButtonsHidden()
        {
            if (_onHiddenEvent != null)
            {
                _onHiddenEvent.Invoke();
            }

            base.OnButtonsHidden();
        }

        public void ButtonMenu()
        {
            _onHiddenEvent = new ButtonEvent(Menu);
            HideMenu();
        }

        public void ButtonForfeit()
        {
            // The first press only arms the forfeit and disables the other actions. That leaves
            // Forfeit to confirm and Cancel to back out.
            if (_forfeit)
            {
                _onHiddenEvent = new ButtonEvent(Forfeit);
                HideMenu();
            }
            else
            {
                _forfeit = true;

                _buttonEndTurn.Enabled = false;
                _buttonMenu.Enabled = false;
            }
        }

        public void ButtonCancel()
        {
            // While a forfeit is armed, Cancel restores the buttons the way ShowMenu sets them and
            // keeps the menu open. Otherwise it hides the menu.
            if (_forfeit)
            {
                _forfeit = false;

                ALDARO.GameLogic.Duel duel = ALDARO_Game.Manager_Campaign.CurrentDuel;
                if (duel != null)
                {
                    if (duel.CurrentState != "PlayerPlay")
                    {
                        _buttonEndTurn.Enabled = false;
                        _buttonForfeit.Enabled = false;
                    }
                    else
                    {
                        _buttonEndTurn.Enabled = true;
                        _buttonForfeit.Enabled = true;
                    }
                    _buttonMenu.Enabled = true;
                }
            }
            else
            {
                _onHiddenEvent = new ButtonEvent(Cancel);
                HideMenu();
            }
        }

        public void ButtonEndTurn()
        {
            _onHiddenEvent = new ButtonEvent(EndTurn);
            HideMenu();
        }


        public void Menu()
        {
            // Hands off to the current layout's back-button handling.
            CurrentLayout.HandleBackButton();
        }

        public void Forfeit()
        {
            ALDARO.GameLogic.Duel duel = ALDARO_Game.Manager_Campaign.CurrentDuel;
            if (duel != null)
            {
                // Ends the duel with the Retreat outcome by queuing the action on the duel rather
                // than acting at once.
                duel.EnqueueAction(new GameLogic.DuelActions.DuelAction_EndDuel(GameLogic.DuelOutcome.Retreat));
            }

            _onHiddenEvent = null;
        }

        public void Cancel()
        {
            _onHiddenEvent = null;
        }

        public void EndTurn()
        {
            ALDARO.GameLogic.Duel duel = ALDARO_Game.Manager_Campaign.CurrentDuel;
            // Ends the turn by marking the duel's current state as complete.
            duel.States[duel.CurrentState].Complete = true;

            _onHiddenEvent = null;
        }

    }
}
