/*
 * Shows the settings screen and labels its controls with captions placed at points the settings
 * screen supplies. A back screen is added only on platforms without a device back button. On each
 * focus, the enabled or disabled label for vibration and for sound effects is chosen to match the
 * current settings. Back is pointed at the previous layout when that layout is modal, and
 * otherwise goes to the main menu. Leaving focus saves the settings, so changes persist whichever
 * way the player moves on.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using ALDARO.Screens.Templates;
using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Shelter.GameplayScreens;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_Settings : LayoutScreen
    {
        private SettingsScreen _settings;
        
        public Layout_Settings()
        {
            // Not modal, so a layout that returns only to a modal predecessor, such as the
            // tutorial list, will not send Back here.
            IsModal = false;

            _settings = (SettingsScreen)Manager.GetScreen("SettingsScreen_01");

            Children.AddLast(Manager.GetScreen("MenuBackground_01"));
            Children.AddLast(_settings);
            // The on-screen back screen is added only where the platform has no device back
            // button.
            if(!ALDARO_Game.Manager_Platform.UseDeviceBackButton)
            {
                Children.AddLast(Manager.GetScreen("BackScreen_01"));
            }

            ToolTips["Music"] = new ToolTip_CaptionPermanent(
                "Music Volume",
                _settings.PointCaption_Music);

            ToolTips["Scroll"] = new ToolTip_CaptionPermanent(
                "Card Scrolling Sensitivity",
                _settings.PointCaption_Scroll);

            ToolTips["Vibrate"] = new ToolTip_CaptionPermanent(
                "Vibrate",
                _settings.PointCaption_Vibrate);

            // The enabled and disabled labels share one point. TakeFocus kills one and resets the
            // other, so only the label that matches the setting shows.
            ToolTips["VibrateEnabled"] = new ToolTip_CaptionPermanent(
                "Enabled",
                _settings.PointCaption_VibrateEnabled,
                HAlignment.Right,
                VAlignment.Bottom);

            ToolTips["VibrateDisabled"] = new ToolTip_CaptionPermanent(
                "Disabled", 
                _settings.PointCaption_VibrateEnabled,
                HAlignment.Right, 
                VAlignment.Bottom);

            ToolTips["SoundEffects"] = new ToolTip_CaptionPermanent(
                "Sound Effects",
                _settings.PointCaption_Sfx);

            // Same pairing as the vibrate labels, at the sound-effects point.
            ToolTips["SFXEnabled"] = new ToolTip_CaptionPermanent(
                "Enabled",
                _settings.PointCaption_SfxEnabled,
                HAlignment.Right,
                VAlignment.Bottom);

            ToolTips["SFXDisabled"] = new ToolTip_CaptionPermanent(
                "Disabled",
                _settings.PointCaption_SfxEnabled,
                HAlignment.Right,
                VAlignment.Bottom);

            ToolTips["ResetCampaign"] = new ToolTip_CaptionPermanent(
                "Reset Campaign",
                _settings.PointCaption_Reset);

            ToolTips["HandleWithCare"] = new ToolTip_CaptionPermanent(
                "Handle With Care!",
                _settings.PointCaption_Warning,
                HAlignment.Right,
                VAlignment.Bottom);

            MusicTrack = "MUS_loop1";
        }

        public override void Initialise()
        {
            Transitions["ResetCampaign"] = new Transitions.TransitionF2B(
                this,
                "ResetCampaignLayout_01");

            Transitions["Back"] = new Transitions.TransitionF2B(
                this,
                "MainMenuLayout_01");

            base.Initialise();
        }

        public override void TakeFocus()
        {
            // Read on each focus, so the labels reflect settings changed since the last visit.
            ALDARO_Game.SettingsWrapper settings = ((ALDARO_Game)Manager.Game).Settings;

            if (settings.Vibrate)
            {
                ToolTips["VibrateDisabled"].Kill();
                ToolTips["VibrateEnabled"].Reset();
            }
            else
            {
                ToolTips["VibrateEnabled"].Kill();
                ToolTips["VibrateDisabled"].Reset();
            }

            if (settings.EnableSoundEffects)
            {
                ToolTips["SFXDisabled"].Kill();
                ToolTips["SFXEnabled"].Reset();
            }
            else
            {
                ToolTips["SFXEnabled"].Kill();
                ToolTips["SFXDisabled"].Reset();
            }

            // When the previous layout is not modal, Back keeps the main menu target.
            LayoutScreen prev = Manager.PreviousLayout;

            if(prev.IsModal)
            {
                // Initialise sets the main menu target again on every visit, before this runs.
                Transitions["Back"] = new Transitions.TransitionF2B(
                    this,
                    prev);
            }


            base.TakeFocus();
        }

        /// <summary>
        /// Saves on every loss of focus, so a change is kept whichever transition leaves this
        /// layout.
        /// </summary>
        public override void LoseFocus()
        {
            ((ALDARO_Game)Manager.Game).SaveSettings();

            base.LoseFocus();
        }
    }
}
