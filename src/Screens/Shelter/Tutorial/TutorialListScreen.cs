/*
 * Builds a scrolling list of three tutorial entries. Each entry is drawn as a shared background
 * panel with its own illustration and caption, and tapping one fires the layout transition of the
 * same name with a sound effect. LoadStatic loads the background, font and caption texture that
 * every entry uses into static fields once per process. Each entry's illustration and caption are
 * created in Load and dropped in UnloadContent, and an entry is not drawn until both stages have
 * run.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;

using ALDARO.Screens.Transitions;
using ALDARO.GrabBag;
using ALDARO.Graphics;

using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.Tutorial
{
    class TutorialListScreen : ST_ListScreen
    {
        /// <summary>
        /// A process-wide guard, so only the first instance loads the static textures and font and
        /// later instances reuse them.
        /// </summary>
        private static bool _staticLoaded = false;

        private class TutorialListElement : IElement
        {
            /// <summary>
            /// Used both as the transition name fired on tap and as the caption text.
            /// </summary>
            string Transition;
            TutorialListScreen Owner;

            public static Texture2D BackgroundTexture;
            public Texture2D IllustrationTexture;
            public string IllustrationPath;
            public TextCaption NameCaption;

            Rectangle BackgroundRect = new Rectangle(0, 0, 460, 212);
            Rectangle IllustrationRect = new Rectangle(0, 0, 420, 164);
            /// <summary>
            /// Its width and height are copied from the caption on every draw.
            /// </summary>
            Rectangle NameRect = new Rectangle();

            /// <summary>
            /// These are offsets from the entry origin. With origin (10, 120), the illustration
            /// lands at (30, 144) and the caption at (22, 136).
            /// </summary>
            private static int _illustrationOffsetX = 20;
            private static int _illustrationOffsetY = 24;
            private static int _nameOffsetX = 12;
            private static int _nameOffsetY = 16;

            public TutorialListElement(string transition, string illustration, TutorialListScreen owner)
            {
                Transition = transition;
                Owner = owner;
                IllustrationPath = @"Textures/Menus/Illustrations/" + illustration;
            }

            public void Draw(SpriteBatch sprite, Vector2 origin)
            {
                // Drawing is skipped until the static background and this entry's illustration and
                // caption exist, so an unloaded entry draws nothing instead of failing.
                if (BackgroundTexture != null && IllustrationTexture != null && NameCaption != null)
                {
                    BackgroundRect.X = (int)origin.X;
                    BackgroundRect.Y = (int)origin.Y;

                    IllustrationRect.X = _illustrationOffsetX + (int)origin.X;
                    IllustrationRect.Y = _illustrationOffsetY + (int)origin.Y;

                    NameRect.X = _nameOffsetX + (int)origin.X;
                    NameRect.Y = _nameOffsetY + (int)origin.Y;
                    NameRect.Width = NameCaption.Width;
                    NameRect.Height = NameCaption.Height;

                    sprite.Draw(BackgroundTexture, BackgroundRect, Color.White);
                    sprite.Draw(IllustrationTexture, IllustrationRect, Color.White);
                    sprite.Draw(NameCaption.Texture, NameRect, Color.White);
                }
            }

            public int GetSize()
            {
                // A fixed size reported to the list, also used as the hit box height; it is a
                // little less than the 212-pixel background.
                return 210;
            }

            public void HandleInput(Vector2 point)
            {
                Owner.CurrentLayout.TriggerTransition(Transition);
                ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
            }

            public bool IsPointOnElement(Vector2 point, Vector2 origin)
            {
                // The hit box is shifted up and left by half the separator and is 464 wide. With
                // SeparatorSize 10 and origin (10, 120), it is (5, 115, 464, 210).
                Rectangle rect = new Rectangle((int)origin.X - Owner.SeparatorSize / 2, (int)origin.Y - Owner.SeparatorSize / 2, 464, GetSize());
                return EDC.IsPointInsideRectangle(point, rect);
            }

            public void Load(ContentManager content)
            {
                IllustrationTexture = content.Load<Texture2D>(IllustrationPath);
                // The caption reads the static font at construction, so LoadStatic must have set
                // CC_Font before this runs.
                NameCaption = new TextCaption(Transition, 420);
            }

            public void Unload()
            {
                // Drops the references, so Draw skips this entry until Load runs again.
                IllustrationTexture = null;
                NameCaption = null;
            }

            public class TextCaption : ALDARO.Graphics.TextBox
            {
                public static SpriteFont CC_Font;
                public static Texture2D CC_BackgroundTexture;
                public TextCaption(string text, int maxWidth) :
                    base(text, CC_Font, maxWidth, true)
                {
                    // Every caption shares the one caption texture set in LoadStatic.
                    BackgroundTexture = CC_BackgroundTexture;
                }
            }
        }

        #region Constructors
        public TutorialListScreen()
            : base()
        {
            // Sets the list area and the gap between entries; the separator size also sizes the
            // hit box in IsPointOnElement.
            Region = new Rectangle(10, 120, 460, 675);
            SeparatorSize = 10;

            // The first argument is both caption text and transition name, so it has to match a
            // transition on the owning layout.
            Elements.Add(new TutorialListElement("Scavenging", "TEX_ILLUS_TuteMap", this));
            Elements.Add(new TutorialListElement("Duelling", "TEX_ILLUS_TuteDuelling", this));
            Elements.Add(new TutorialListElement("Cards", "TEX_ILLUS_TuteCards", this));
        }
        #endregion

        #region Overrides
        protected override void LoadStatic(ContentManager content)
        {
            if (!_staticLoaded)
            {
                TutorialListElement.BackgroundTexture = content.Load<Texture2D>(@"Textures/Menus/Tutorial/TEX_GUI_ButtonTutorialBackground");

                TutorialListElement.TextCaption.CC_Font = content.Load<SpriteFont>(@"Fonts/SPF_ToolTip");
                TutorialListElement.TextCaption.CC_BackgroundTexture = content.Load<Texture2D>(@"Textures/System/TEX_Caption");

                _staticLoaded = true;
            }

            base.LoadStatic(content);
        }

        protected override void Load(ContentManager content)
        {
            // The cast holds because the constructor adds only TutorialListElement entries.
            foreach (TutorialListElement element in Elements)
            {
                element.Load(content);
            }

            base.Load(content);
        }

        public override void UnloadContent()
        {
            foreach (TutorialListElement element in Elements)
            {
                element.Unload();
            }

            base.UnloadContent();
        }

        public override void UpdateLayout(bool ads)
        {
            // Ads are refused by throwing instead of by adjusting the layout.
            if (ads)
            {
                throw new InvalidOperationException("Cannot show ads on settings screen");
            }

            base.UpdateLayout(ads);
        }
        #endregion
    }
}
