/*
 * A purchase prompt with a large Buy button, a Cancel button, and a Restore button that only
 * platforms allowing restores show. Buy opens the platform market and leaves through the layout's
 * "Continue" transition. Cancel leaves through "Back". Restore asks the platform to restore
 * purchases and stays on this screen.
 */
using System;
using System.Linq;
using ALDARO.Screens.Templates;
using Microsoft.Xna.Framework;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class PurchaseScreen : ST_ButtonScreen
    {
        public ST_ButtonScreen.Button ButtonBuy;
        public ST_ButtonScreen.Button ButtonCancel;
        public ST_ButtonScreen.Button ButtonRestore;

        public PurchaseScreen()
        {
            ButtonBuy = new TextureButton(new Rectangle(196, 42, 256, 256), "Textures/Menus/DuelScreen/TEX_GUI_ButtonBuyIt", new ButtonEvent(Purchase));
            ButtonCancel = new TextButton(new Rectangle(196, 720, 256, 64), "Not This Time", "Textures/Menus/Buttons/TEX_GUI_ButtonBlue", new ButtonEvent(Cancel));
            ButtonRestore = new TextButton(new Rectangle(196, 656, 256, 64), "I Own It", "Textures/Menus/Buttons/TEX_GUI_ButtonBlue", new ButtonEvent(Restore));
            // Only Buy and Cancel are added here. Restore is added or removed in Initialise,
            // depending on the platform.
            Buttons.Add(ButtonBuy);
            Buttons.Add(ButtonCancel);
            ButtonState = ST_ButtonScreen.State.Visible;
            // Buttons stay visible after a press, so Restore can be pressed and the screen
            // remains.
            HideOnPress = false;
        }

        public override void Initialise()
        {
            // This is checked again on every Initialise, so the Restore button follows the
            // platform's current setting.
            if (ALDARO_Game.Manager_Platform.AllowRestorePurchases)
                Buttons.Add(ButtonRestore);
            else if(Buttons.Contains(ButtonRestore))
                Buttons.Remove(ButtonRestore);

            base.Initialise();
        }

        void Purchase()
        {
            // The transition fires straight after the market is opened and does not wait for the
            // purchase to finish.
            ALDARO_Game.Manager_Platform.OpenMarketPurchase();
            CurrentLayout.TriggerTransition("Continue");
        }

        void Cancel()
        {
            CurrentLayout.TriggerTransition("Back");
        }

        void Restore()
        {
            ALDARO_Game.Manager_Platform.RestorePurchases();
        }

        public override void UpdateLayout(bool ads)
        {
            int height = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            if (ads)
                height -= 80;
            // Cancel sits 80 above the usable bottom, and Restore sits one 64-pixel button above
            // it. For example, 800 with ads gives 720, so Cancel is at 640 and Restore at 576.
            // Restore is placed even when it is not in Buttons.
            ButtonCancel.Boundary.Y = height - 80;
            ButtonRestore.Boundary.Y = height - 144;
            ButtonCancel.Refresh();
            ButtonRestore.Refresh();

            base.UpdateLayout(ads);
        }
    }
}
