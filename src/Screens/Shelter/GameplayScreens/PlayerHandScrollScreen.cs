/*
 * A card scroll screen for the player's hand that raises a selection event, consumes input, and
 * draws the "HandBackground_01" screen as a child.
 */
using Microsoft.Xna.Framework;
using ALDARO.Input;
using ALDARO.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    public class PlayerHandScrollScreen : ST_CardScrollScreen
    {
        public PlayerHandScrollScreen()
            : base()
        {
            TriggerSelectionEvent = true;
            ConsumeInput = true;
            Children.AddLast(Manager.GetScreen("HandBackground_01"));
            SelectionRegion = new Rectangle(0, 180, 480, PortraitRect.Height - 240);
        }

        public override void UpdateLayout(bool ads)
        {
            int height = PortraitRect.Height;
            if (ads)
                height -= 80;
            // The selection area starts at y = 180 and stops 60 pixels above the bottom, less the
            // 80 taken by ads. For example, 800 with ads gives 800 - 80 - 240 = 480.
            SelectionRegion.Height = height - 240;

            base.UpdateLayout(ads);
        }
    }
}
