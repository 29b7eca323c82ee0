/*
 * Base screen that draws a row of equal-width tabs across the top 120 pixels and turns a click on
 * a tab into a layout transition named by that tab's trigger. The constructor makes an array of
 * empty slots, and subclasses fill them with Tab objects built against the screen so their bounds
 * follow TabWidth. The tab caption font and background are loaded once into statics that every
 * TabCaption reads when it is constructed, so they must be loaded before any tab is created.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.GrabBag;
using ALDARO.Graphics;
using ALDARO.Input;

namespace ALDARO.Screens.Templates
{
    public class ST_TabbedScreen : Screen
    {
        /// <summary>
        /// Static, so a single flag is shared by every ST_TabbedScreen subclass.
        /// </summary>
        protected static bool _staticLoaded = false;

        /// <summary>
        /// Boundaries of the tabs on the screen.
        /// </summary>
        public Rectangle TabArea = new Rectangle(0, 0, 480, 120);


        private Color _disabledColour = new Color(32, 32, 32, 32);

        public ST_TabbedScreen() : this(2)
        {
        }

        public ST_TabbedScreen(int numTabs)
            : base()
        {
            LocalInputs = InputSample.Click;

            NumTabs = numTabs;
            // Integer division splits the 480-pixel width evenly. For example, 3 tabs gives 160
            // each; numTabs must be positive, because 0 throws DivideByZeroException.
            TabWidth = 480 / NumTabs;

            Tabs = new Tab[numTabs];

            // Slots start empty; drawing and input skip null slots, so unfilled tabs simply do not
            // appear.
            for (int i = 0; i < numTabs; ++i)
                Tabs[i] = null;

        }



        public Tab[] Tabs { get; private set; }

        public int NumTabs { get; private set; }

        /// <summary>
        /// Changed only from outside this class; clicking a tab triggers a transition and leaves
        /// this value alone.
        /// </summary>
        public int SelectedTab { get; set; }

        protected Texture2D TextureTabSelected { get; set; }
        protected Texture2D TextureTabActive { get; set; }
        protected Texture2D TextureTabInactive { get; set; }

        protected int TabWidth { get; set; }



        /// <summary>
        /// Empty hook for subclasses to update each tab's Enabled flag.
        /// </summary>
        public virtual void CheckEnabled()
        {
        }



        protected override void LoadStatic(ContentManager content)
        {
            if(!_staticLoaded)
            {
                Tab.TabCaption.CB_Font = content.Load<SpriteFont>("Fonts/SPF_ToolTip");
                Tab.TabCaption.CB_BackgroundTexture = content.Load<Texture2D>("Textures/System/TEX_Caption");

                _staticLoaded = true;
            }

            base.LoadStatic(content);
        }

        protected override void Load(ContentManager content)
        {
            base.Load(content);
        }



        public override void UnloadContent()
        {
            base.UnloadContent();
        }



        protected override bool HandleNewInputLocal(InputHandler input, InputSample sample)
        {
            var handled = false;

            switch (sample)
            {
                case InputSample.Click:
                // Any click inside the tab strip is reported as handled, even when it lands on a
                // disabled tab, on the selected tab or between tabs, so it never reaches the rest
                // of the screen.
                if (EDC.IsPointInsideRectangle(input.Position, TabArea))
                {
                    for (var i = 0; i < NumTabs; ++i)
                    {
                        // Only the first enabled, unselected, non-null tab under the point fires;
                        // the loop stops after it.
                        if (Tabs[i] != null && Tabs[i].Enabled && i != SelectedTab && EDC.IsPointInsideRectangle(input.Position, Tabs[i].Bounds))
                        {
                            CurrentLayout.TriggerTransition(Tabs[i].Trigger);
                            ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
                            break;
                        }
                    }

                    handled = true;
                }

                if (!handled)
                    return false;
                else
                    return true;
            }

            return false;
        }

        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            for (var i = 0; i < Tabs.Length; ++i)
            {
                if (Tabs[i] != null)
                {
                    Texture2D tabTexture = null;

                    // The selected tab uses the selected texture even when it is disabled;
                    // otherwise the Enabled flag picks active or inactive.
                    if (i == SelectedTab)
                        tabTexture = TextureTabSelected;
                    else if (Tabs[i].Enabled)
                        tabTexture = TextureTabActive;
                    else
                        tabTexture = TextureTabInactive;

                    if (!Equals(tabTexture, null))
                        spriteBatch.Draw(tabTexture, Tabs[i].Bounds, Color.White);

                    Color textColor = Color.White;

                    // A disabled tab's caption is drawn almost fully transparent.
                    if (!Tabs[i].Enabled)
                        textColor = _disabledColour;

                    if (Tabs[i].Caption != null && !Equals(Tabs[i].Caption.Texture, null))
                        spriteBatch.Draw(Tabs[i].Caption.Texture, Tabs[i].TextBounds, textColor);
                }
            }

            base.DrawContents(spriteBatch);
        }





        public class Tab
        {
            public Rectangle Bounds;
            public Rectangle TextBounds;
            
            public TextBox Caption;

            public string Name;
            public string Trigger;
            public bool Enabled;


            /// <summary>
            /// Index sets the tab's horizontal slot and must be below the screen's NumTabs. The
            /// caption is centred in the slot: with TabWidth 240, index 1 and a caption 80 wide,
            /// the text starts at x 240 + 120 - 40 = 320, and its y is 60 minus half the caption
            /// height.
            /// </summary>
            public Tab(string name, string trigger, ST_TabbedScreen screen, int index)
            {
                Name = name;
                Caption = new TabCaption(name);

                Bounds = new Rectangle(screen.TabWidth * index, 0, screen.TabWidth, 120);
                Trigger = trigger;
                Enabled = true;

                TextBounds = new Rectangle(screen.TabWidth*index + (screen.TabWidth/2) - Caption.Width/2,
                                            60 - Caption.Height / 2,
                                            Caption.Width, Caption.Height);
            }



            /// <summary>
            /// Caption limited to 100 pixels wide, whose font and background are read from the
            /// statics at construction time.
            /// </summary>
            public class TabCaption : TextBox
            {
                public static SpriteFont CB_Font;
                public static Texture2D CB_BackgroundTexture;



                public TabCaption(string text) : base(text, CB_Font, 100, true)
                {
                    BackgroundTexture = CB_BackgroundTexture;
                }
            }
        }
    }
}
