/*
 * Asks for confirmation before wiping the campaign: Reset stops the campaign, clears its save data
 * and triggers the layout's "Continue" transition, while Cancel triggers "Back". Both buttons stay
 * visible and are pinned 200 and 120 pixels above the bottom of the usable height.
 */
using ALDARO.Screens.Templates;
using Microsoft.Xna.Framework;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class CampaignResetScreen : ST_ButtonScreen
    {
        private TextButton _buttonContinue;
        private TextButton _buttonCancel;



        public CampaignResetScreen()
            : base()
        {
            _buttonContinue = new TextButton(new Rectangle(120, 600, 240, 60), "Reset", "Textures/Menus/Buttons/TEX_GUI_ButtonRed", ResetCampaign);
            _buttonCancel = new TextButton(new Rectangle(120, 680, 240, 60), "Cancel", "Textures/Menus/Buttons/TEX_GUI_ButtonRed", Cancel);

            Buttons.Add(_buttonContinue);
            Buttons.Add(_buttonCancel);

            ButtonState = State.Visible;
            HideOnPress = false;
        }



        public override void Initialise()
        {
            base.Initialise();
        }



        private void ResetCampaign()
        {
            // The campaign is stopped before its save data is cleared, and the transition comes
            // only after both steps.
            ALDARO_Game.Manager_Campaign.KillSwitch();
            ALDARO_Game.Manager_Campaign.STKGame.ClearSaveData();

            CurrentLayout.TriggerTransition("Continue");
        }

        private void Cancel()
        {
            CurrentLayout.TriggerTransition("Back");
        }



        public override void UpdateLayout(bool ads)
        {
            var screenHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;

            if (ads)
                screenHeight -= 80;

            // The two 60-pixel buttons end up 20 pixels apart. For example, an 800 height puts
            // them at y 600 and 680.
            _buttonContinue.Boundary.Y = screenHeight - 200;
            _buttonCancel.Boundary.Y = screenHeight - 120;

            _buttonContinue.Refresh();
            _buttonCancel.Refresh();

            base.UpdateLayout(ads);
        }
    }
}
