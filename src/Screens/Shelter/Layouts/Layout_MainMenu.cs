/*
 * Main menu: a background, the menu screen and two captions, with a version label drawn on top of
 * the base contents. Initialise maps each menu choice to a layout. On each focus it resets the
 * captions, calls the campaign manager's KillSwitch, and reloads the menu screen when
 * UpdateOwnershipType reports a change. The version font is loaded in Load and cleared in
 * UnloadContent, and drawing skips the label while the font is null. UpdateLayout moves the bottom
 * caption and the version label to fit the usable height.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Shelter.MenuScreens;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_MainMenu : LayoutScreen
    {
        MainMenuScreen _menuScreen;
        SpriteFont _versionFont;
        /// <summary>
        /// Where the version label is drawn; UpdateLayout recalculates Y.
        /// </summary>
        Vector2 _versionOrigin = new Vector2(20, 760);

        public Layout_MainMenu()
        {
            _menuScreen = (MainMenuScreen)Manager.GetScreen("MainMenu_01");
        
            Children.AddLast(Manager.GetScreen("MenuBackground_01"));
            Children.AddLast(_menuScreen);

            ToolTips["Top"] = new ToolTip_CaptionPermanent("Main Menu!", new Vector2(20, 20));
            ToolTips["Bottom"] = new ToolTip_CaptionPermanent("Drag / flick to move, Tap to select.", new Vector2(460, 780), HAlignment.Right, VAlignment.Bottom);

            MusicTrack = "MUS_loop3";
        }

        public override void Initialise()
        {
            Transitions["StoryMode"] = new TransitionF2B(this, "CampaignLoadLayout_01");
            Transitions["Tutorial"] = new TransitionF2B(this, "TutorialListLayout_01");
            Transitions["Options"] = new TransitionF2B(this, "SettingsLayout_01");
            Transitions["About"] = new TransitionF2B(this, "AboutLayout_01");
            Transitions["Purchase"] = new TransitionF2B(this, "PurchaseLayout_01");
            Transitions["Exit"] = new TransitionF2B(this, "ExitLayout_01");
            // Back and Exit both lead to the exit layout.
            Transitions["Back"] = new TransitionF2B(this, "ExitLayout_01");
            Transitions["ZombieCards"] = new TransitionF2B(this, "PreviewZombieCardsLayout_01");
            Transitions["PlayerCards"] = new TransitionF2B(this, "PreviewPlayerCardsLayout_01");

            ToolTips["Top"].Reset();
            ToolTips["Bottom"].Reset();

            base.Initialise();
        }

        public override bool HandleBackButton()
        {
            // The base handler runs only on platforms marked exitable, but the press is reported
            // as handled in every case.
            if (ALDARO_Game.Manager_Platform.IsExitable == true)
                base.HandleBackButton();

            return true;
        }

        public override void TakeFocus()
        {
            ToolTips["Top"].Reset();
            ToolTips["Bottom"].Reset();

            // Runs on every focus, so it runs each time the game returns to the main menu.
            ALDARO_Game.Manager_Campaign.KillSwitch();

            if (ALDARO_Game.Manager_Platform.UpdateOwnershipType() == true)
                ResetTrialMode();

            base.TakeFocus();
        }

        public void ResetTrialMode()
        {
            // Content is unloaded before it is loaded again, so the menu screen is rebuilt for the
            // current ownership type.
            _menuScreen.UnloadContent();
            _menuScreen.LoadContent();
        }
            
        public override void UpdateLayout(bool ads)
        {
            int height = ALDARO_Game.Manager_Platform.VirtualScreenHeight;

            if (ads == true)
                height = height - 80;

            ToolTips["Bottom"].Origin.Y = height - 20;
            // The version label sits 40 above the usable bottom, 20 above the bottom caption.
            _versionOrigin.Y = height - 40;

            base.UpdateLayout(ads);
        }

        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            base.DrawContents(spriteBatch);

            // The font is null before Load and after UnloadContent; in either case the label is
            // skipped.
            if (_versionFont != null)
                spriteBatch.DrawString(_versionFont, "v" + ALDARO_Game.Manager_Platform.Version, _versionOrigin, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
        }

        protected override void Load(ContentManager content)
        {
            _versionFont = content.Load<SpriteFont>("Fonts/SPF_ToolTip");

            base.Load(content);
        }

        public override void UnloadContent()
        {
            _versionFont = null;

            base.UnloadContent();
        }
    }
}
