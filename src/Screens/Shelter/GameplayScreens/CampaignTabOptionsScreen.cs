/*
 * Shows one always-visible options button in the top-right corner that hands the press to the
 * current layout's back-button handling.
 */
using ALDARO.Screens.Templates;
using Microsoft.Xna.Framework;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class CampaignTabOptionsScreen : ST_ButtonScreen
    {
        private TextureButton _buttonOptions;



        public CampaignTabOptionsScreen()
            : base()
        {
            _buttonOptions = new TextureButton(new Rectangle(360, 0, 120, 120), "Textures/Menus/Map/TEX_GUI_ButtonOptions", Options);
            Buttons.Add(_buttonOptions);

            ButtonState = State.Visible;
            HideOnPress = false;
        }



        public void Options()
        {
            // Does nothing if the screen is not attached to a layout.
            if(CurrentLayout != null)
                CurrentLayout.HandleBackButton();
        }
    }
}
