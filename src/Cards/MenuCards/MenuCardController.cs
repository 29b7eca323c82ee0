/*
 * Selecting a menu card looks up the screen named by the model's MenuScreen, triggers that
 * screen's transition with the model's TriggerMessage, plays "SFX_hit_dull", and then runs the
 * base selection handling.
 */
using ALDARO.Screens;

namespace ALDARO.Cards.MenuCards
{
    internal class MenuCardController : CardController
    {
        private STK1Manager_Audio AudioManager
        {
            get
            {
                return ALDARO_Game.Manager_Audio;
            }
        }

        public override void OnSelect()
        {
            var menu_model = (MenuCardModel)Card.Model;

            // The named screen must be a LayoutScreen, because the direct cast throws otherwise.
            var TargetScreen = (LayoutScreen)ALDARO_Game.Manager_Screen.GetScreen(menu_model.MenuScreen);

            TargetScreen.TriggerTransition(menu_model.TriggerMessage);

            AudioManager.PlayEffect("SFX_hit_dull");

            base.OnSelect();
        }
    }
}
