/*
 * A single Continue button for the ally reward flow that fires the layout's "Continue" transition
 * and moves upward on short screens. Input passes through to other screens while this one is
 * visible.
 */
using Microsoft.Xna.Framework;
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class RewardAllyContinueScreen : ST_ButtonScreen
    {
        Button _buttonContinue;

        public RewardAllyContinueScreen()
        {
            _buttonContinue = new TextButton(new Rectangle(120, 700, 240, 60), "Continue", "Textures/Menus/Buttons/TEX_GUI_ButtonBlue", new ButtonEvent(Continue));
            Buttons.Add(_buttonContinue);
            ConsumeInputWhenVisible = false;
            HideOnPress = false;
            ButtonState = State.Visible;
        }

        public override void UpdateLayout(bool ads)
        {
            int height = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            if (ads)
                height -= 80;
            // Below 800 the button rises by three quarters of the lost height. For example, 720
            // gives amount 80 and Y = 620 + 20 = 640. At exactly 800 both branches give 700.
            if (height < 800)
            {
                int amount = 800 - height;
                _buttonContinue.Boundary.Y = height - 100 + (int)(amount * 0.25f);
            }
            else
            {
                _buttonContinue.Boundary.Y = 700;
            }
            _buttonContinue.Refresh();

            base.UpdateLayout(ads);
        }

        void Continue()
        {
            CurrentLayout.TriggerTransition("Continue");
        }
    }
}
