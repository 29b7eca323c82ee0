/*
 * Shows one 240 by 80 back button at the top-left, set straight to Visible so it appears at full
 * colour with no fade. A press goes to the current layout's back handling, or does nothing more
 * when there is no layout. With HideOnPress off, the button stays shown after a press.
 */
using ALDARO.GrabBag;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class BackScreen : ST_ButtonScreen
    {
        private TextureButton _buttonBack;

        public BackScreen()
        {
            _buttonBack = new TextureButton(new Rectangle(0, 0, 240, 80),
                "Textures/System/TEX_BackButton",
                Back);
            Buttons.Add(_buttonBack);
            ButtonState = State.Visible;
            HideOnPress = false;
        }

        public void Back()
        {
            if (CurrentLayout != null)
            {
                CurrentLayout.HandleBackButton();
            }
        }
    }
}
