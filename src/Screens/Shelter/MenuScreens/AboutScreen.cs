/*
 * Builds a list of four illustrated buttons that hand off to the platform for rating, sharing,
 * visiting the website and sending email feedback. The shared fonts and caption textures are
 * loaded once into static fields of the nested caption classes. Each button then loads its
 * illustration and builds its captions, and drops them again on unload. A button's HandleInput
 * calls OnButtonPress with that button's option and plays a sound. OnButtonPress opens the
 * platform feature and fires Continue on the current layout.
 */
using System;

using ALDARO.GrabBag;
using ALDARO.Graphics;
using ALDARO.Screens.Templates;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.Shelter.MenuScreens
{
    class AboutScreen : ST_ListScreen
    {
        /// <summary>
        /// The buttons are added in a different order from this enum; the values only identify
        /// which action a button runs.
        /// </summary>
        public enum Option
        {
            Share,
            Review,
            Email,
            Website
        }

        /// <summary>
        /// Static, so the shared fonts and textures load once for all instances and stay set after
        /// UnloadContent.
        /// </summary>
        static bool _staticLoaded = false;

        public AboutScreen()
        {
            // The region is 460 wide, matching the button width.
            Region = new Rectangle(10, 280, 460, 500); //Portrait region
            SeparatorSize = 8;

            // Each button gets its illustration texture name, the action it runs, a name caption
            // and a description caption.
            Elements.Add(new ButtonElement(this, "TEX_GUI_ButtonAboutReview", Option.Review, "Strength...", "...Rate the game"));
            Elements.Add(new ButtonElement(this, "TEX_GUI_ButtonAboutShare", Option.Share, "Spread...", "...Share the game"));
            Elements.Add(new ButtonElement(this, "TEX_GUI_ButtonAboutWebsite", Option.Website, "Origin...", "...Visit the website"));
            Elements.Add(new ButtonElement(this, "TEX_GUI_ButtonAboutEmail", Option.Email, "Mutation...", "...Email feedback"));
        }

        protected override void LoadStatic(ContentManager content)
        {
            
            // The caption constructors used in ButtonElement.Load read these static fields, so the
            // fields must be set before any button loads.
            if(!_staticLoaded)
            {
                ButtonElement.NameCaption.CC_Font = content.Load<SpriteFont>("Fonts/SPF_CardLabel");
                ButtonElement.NameCaption.CC_BackgroundTexture = content.Load<Texture2D>("Textures/System/TEX_Caption");
                ButtonElement.DescriptionCaption.CC_Font = content.Load<SpriteFont>("Fonts/SPF_CardDescription");
                ButtonElement.DescriptionCaption.CC_BackgroundTexture = content.Load<Texture2D>("Textures/System/TEX_Caption");

                _staticLoaded = true;
            }

            base.LoadStatic(content);
        }

        protected override void Load(ContentManager content)
        {
            // Every element added in the constructor is a ButtonElement, so the cast in this
            // foreach holds.
            foreach(ButtonElement e in Elements)
            {
                e.Load(content);
            }

            base.Load(content);
        }

        public override void UnloadContent()
        {
            // Drops each button's texture and captions. The static shared fonts stay in place.
            foreach (ButtonElement e in Elements)
            {
                e.Unload();
            }

            base.UnloadContent();
        }

        public void OnButtonPress(Option option)
        {
            STK1Manager_Platform mgr = ALDARO_Game.Manager_Platform;

            switch(option)
            {
                case Option.Share:
                    // The share message joins the device's sharing name and the marketplace
                    // address from the platform manager.
                    mgr.OpenSharing("Calling all survivors! Take Shelter on my " + ALDARO_Game.Manager_Platform.DeviceSharingName + ": " + ALDARO_Game.Manager_Platform.MarketplaceAddress + " #ShelterGame");
                    // Every option fires Continue on the current layout after opening the platform
                    // feature.
                    CurrentLayout.TriggerTransition("Continue");
                    break;
                case Option.Review:
                    mgr.OpenMarketReview();
                    CurrentLayout.TriggerTransition("Continue");
                    break;
                case Option.Website:
                    mgr.OpenWebsite("http://www.studio.example/");
                    CurrentLayout.TriggerTransition("Continue");
                    break;
                case Option.Email:
                    mgr.OpenEmail("feedback@studio.example", "[Shelter] Feedback - ", String.Empty);
                    CurrentLayout.TriggerTransition("Continue");
                    break;


            }
        }

        /// <summary>
        /// Throws when asked to lay out with ads, so this screen supports only the layout without
        /// ads.
        /// </summary>
        public override void UpdateLayout(bool ads)
        {
            if (ads)
            {
                throw new InvalidOperationException("Cannot show ads on settings screen");
            }

            base.UpdateLayout(ads);
        }

        private class ButtonElement : IElement
        {
            /// <summary>
            /// Captions are inset 12 pixels from the left or right edge and 8 pixels from the top
            /// or bottom of the 460 by 112 button.
            /// </summary>
            private static int _captionOffsetX = 12;
            private static int _captionOffsetY = 8;
            /// <summary>
            /// The font and background come from static fields that LoadStatic sets once, so every
            /// name caption shares them.
            /// </summary>
            public class NameCaption : TextBox
            {
                public static SpriteFont CC_Font;
                public static Texture2D CC_BackgroundTexture;

                public NameCaption(String text, int maxWidth) : base(text, CC_Font, maxWidth, true)
                {
                    BackgroundTexture = CC_BackgroundTexture;
                }
            }
            public class DescriptionCaption : TextBox
            {
                public static SpriteFont CC_Font;
                public static Texture2D CC_BackgroundTexture;

                public DescriptionCaption(String text, int maxWidth) : base(text, CC_Font, maxWidth, true)
                {
                    BackgroundTexture = CC_BackgroundTexture;
                }
            }

            private Option _selectionOption;
            private AboutScreen _owner;
            public String IllustrationPath;
            private Texture2D _illustrationTexture;
            public String Name;
            public String Description;
            private NameCaption _nameCaption;
            private DescriptionCaption _descriptionCaption;

            /// <summary>
            /// Reused between frames: Draw moves it to each origin instead of making a new
            /// rectangle.
            /// </summary>
            private Rectangle _buttonRect = new Rectangle(0, 0, 460, 112);

            private Rectangle _nameBoundary = new Rectangle();
            private Rectangle _descriptionBoundary = new Rectangle();

            

            public ButtonElement(AboutScreen owner, String illustration, Option option, String name, String description)
            {
                _owner = owner;
                IllustrationPath = "Textures/Menus/Illustrations/" + illustration;
                _selectionOption = option;
                Name = name;
                Description = description;
            }

            /// <summary>
            /// Draws nothing until Load has built the texture and both captions, and nothing again
            /// after Unload clears them.
            /// </summary>
            public void Draw(SpriteBatch sprite, Vector2 origin)
            {
                if (_illustrationTexture != null && _nameCaption != null && _descriptionCaption != null)
                {
                    _buttonRect.X = (int)origin.X;
                    _buttonRect.Y = (int)origin.Y;
                    
                    _nameBoundary.X = (int)(origin.X + _captionOffsetX);
                    _nameBoundary.Y = (int)(origin.Y + _captionOffsetY);
                    _nameBoundary.Width = _nameCaption.Width;
                    _nameBoundary.Height = _nameCaption.Height;

                    // Worked case: an origin of (10, 280) and a 100 by 30 description give X = 10
                    // + 460 - 100 - 12 = 358 and Y = 280 + 112 - 30 - 8 = 354. The caption
                    // therefore sits in the bottom-right corner.
                    _descriptionBoundary.X = (int)(origin.X + _buttonRect.Width - _descriptionCaption.Width - _captionOffsetX);
                    _descriptionBoundary.Y = (int)(origin.Y + _buttonRect.Height - _descriptionCaption.Height - _captionOffsetY);
                    _descriptionBoundary.Width = _descriptionCaption.Width;
                    _descriptionBoundary.Height = _descriptionCaption.Height;

                    sprite.Draw(_illustrationTexture, _buttonRect, Color.White);
                    sprite.Draw(_nameCaption.Texture, _nameBoundary, Color.White);
                    sprite.Draw(_descriptionCaption.Texture, _descriptionBoundary, Color.White);
                }
            }

            /// <summary>
            /// Matches the 112-pixel button height; the hit box adds the separator to this.
            /// </summary>
            public int GetSize()
            {
                return 112;
            }

            public void HandleInput(Vector2 point)
            {
                // The action runs before the sound plays.
                _owner.OnButtonPress(_selectionOption);

                ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
            }

            public bool IsPointOnElement(Vector2 point, Vector2 origin)
            {
                // The hit box is grown by half the separator on the left and top, and 464 = 460 +
                // 4 with SeparatorSize 8; its height takes a whole separator, so taps in the gaps
                // still register.
                Rectangle rect = new Rectangle((int)origin.X - _owner.SeparatorSize / 2, (int)origin.Y - _owner.SeparatorSize / 2, 464, GetSize() + _owner.SeparatorSize);

                return EDC.IsPointInsideRectangle(point, rect);
            }

            public void Load(ContentManager content)
            {
                _illustrationTexture = content.Load<Texture2D>(IllustrationPath);

                // Captions may be up to 460 - 2 * 12 = 436 pixels wide, so they fit inside the
                // insets.
                _nameCaption = new NameCaption(Name, _buttonRect.Width - (2 * _captionOffsetX));

                _descriptionCaption = new DescriptionCaption(Description, _buttonRect.Width - (2 * _captionOffsetX));
            }

            public void Unload()
            {
                // Only drops the references; Draw then skips this button until Load runs again.
                _illustrationTexture = null;
                _nameCaption = null;
                _descriptionCaption = null;
            }
        }
    }
}
