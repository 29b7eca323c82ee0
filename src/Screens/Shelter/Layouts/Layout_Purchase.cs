/*
 * Purchase page opened from the main menu, using the same screens and caption placement as the nag
 * layout. The caption is chosen by ownership type on each focus: the free caption for Free or
 * Freemium, the paid caption otherwise. Continue goes to the splash layout and Back to the main
 * menu, both set once in Initialise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.Transitions;
using ALDARO.Screens.Shelter.MenuScreens;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_Purchase : LayoutScreen
    {
        PurchaseScreen _purchase;

        /// <summary>
        /// Two captions built once and swapped under the Purchase key.
        /// </summary>
        ToolTip _ttFree = new ToolTip_CaptionPermanent("Calling all survivors!!! Buy the full game to remove the advertisements and support an indie developer.", new Vector2(440, 700), HAlignment.Right, VAlignment.Bottom);
        ToolTip _ttPaid = new ToolTip_CaptionPermanent("Purchase the full game to access loads of extra content, the complete story and all kinds of new guns and zombies.", new Vector2(440, 700), HAlignment.Right, VAlignment.Bottom);

        public Layout_Purchase()
        {
            _purchase = (PurchaseScreen)Manager.GetScreen("PurchaseScreen_01");

            Children.AddLast(Manager.GetScreen("PurchaseBackground_01"));
            Children.AddLast(_purchase);

            // The paid caption is the default until the first TakeFocus.
            ToolTips["Purchase"] = _ttPaid;

            MusicTrack = "MUS_loop1";
        }

        public override void Initialise()
        {
            Transitions["Continue"] = new TransitionF2B(this, "SplashLayout_01");
            Transitions["Back"] = new TransitionF2B(this, "MainMenuLayout_01");

            base.Initialise();
        }

        public override void TakeFocus()
        {
            // and adjust the tooltips
            if (ALDARO_Game.Manager_Platform.GameType == GameOwnershipType.Free || ALDARO_Game.Manager_Platform.GameType == GameOwnershipType.Freemium)
                ToolTips["Purchase"] = _ttFree;
            else
                ToolTips["Purchase"] = _ttPaid;

            base.TakeFocus();
        }

        public override void UpdateLayout(bool ads)
        {
            base.UpdateLayout(ads);

            // The caption sits 20 above the restore button when restoring is allowed, otherwise 20
            // above the cancel button; base.UpdateLayout runs before these boundaries are read.
            if (ALDARO_Game.Manager_Platform.AllowRestorePurchases == true)
            {
                ToolTips["Purchase"].Origin.Y = _purchase.ButtonRestore.Boundary.Y - 20;
            }
            else
            {
                ToolTips["Purchase"].Origin.Y = _purchase.ButtonCancel.Boundary.Y - 20;
            }
        }
    }
}
