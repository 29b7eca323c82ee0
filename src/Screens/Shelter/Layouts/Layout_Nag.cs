/*
 * Purchase nag shown after a lost duel, made up of a purchase background and the purchase screen.
 * On focus it picks one of two captions by ownership type: the free caption for Free or Freemium,
 * the paid caption for anything else. It also sets Continue to the splash layout, and sets Back to
 * the campaign map when no reward points are pending or to the reward layout when some are.
 * UpdateLayout puts the caption above whichever button sits lowest among those shown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_Nag : LayoutScreen
    {
        PurchaseScreen _purchase;

        /// <summary>
        /// Both captions are built once and swapped under the same key; neither is reset here.
        /// </summary>
        ToolTip _ttFree = new ToolTip_CaptionPermanent("Calling all survivors!!! Purchase the full game to remove the advertisements and support an indie developer.", new Vector2(440, 700), HAlignment.Right, VAlignment.Bottom);
        ToolTip _ttPaid = new ToolTip_CaptionPermanent("Purchase the full game to access loads of extra content, the complete story and all kinds of new guns and zombies.", new Vector2(440, 700), HAlignment.Right, VAlignment.Bottom);

        public Layout_Nag()
        {
            _purchase = (PurchaseScreen)Manager.GetScreen("PurchaseScreen_01");

            Children.AddLast(Manager.GetScreen("PurchaseBackground_01"));
            Children.AddLast(_purchase);

            // The paid caption is the default until the first TakeFocus.
            ToolTips["Purchase"] = _ttPaid;

            MusicTrack = "MUS_loop1";
        }

        public override void TakeFocus()
        {
            // and adjust the tooltips
            if (ALDARO_Game.Manager_Platform.GameType == GameOwnershipType.Free || ALDARO_Game.Manager_Platform.GameType == GameOwnershipType.Freemium)
                ToolTips["Purchase"] = _ttFree;
            else
                ToolTips["Purchase"] = _ttPaid;

            // reset the transitions
            if (ALDARO_Game.Manager_Campaign.NumRewardPoints == 0)
            {
                // Continue is the same in both branches; only Back depends on the reward points.
                Transitions["Continue"] = new TransitionF2B(this, "SplashLayout_01");
                Transitions["Back"] = new TransitionF2B(this, "CampaignMapLayout_01");
            }
            else
            {
                Transitions["Continue"] = new TransitionF2B(this, "SplashLayout_01");
                Transitions["Back"] = new TransitionF2B(this, "RewardPlayerLayout_01");
            }

            base.TakeFocus();
        }

        public override void UpdateLayout(bool ads)
        {
            base.UpdateLayout(ads);

            // When restoring purchases is allowed, the caption sits 20 above the restore button;
            // otherwise it sits 20 above the cancel button.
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
