/*
 * Shows the campaign's allies as a fixed list, one row per GameCardPack in the campaign manager's
 * Allies, rebuilt by Initialise and then drawn and hit-tested through the ST_ListScreen base.
 * Clicking a row on its plain side makes that ally the selection by writing its index to the
 * campaign manager's SelectedAlly. Clicking the question-mark side instead refills the shared
 * InfoPopup with a hand drawn from that pack. It then calls ShowCards, which starts a three-update
 * countdown, and when that ends Update fires the layout's "Show" transition. Textures, fonts and
 * the popup are static and shared by every row, so LoadStatic and Initialise must run before rows
 * draw or take input.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Input;
using ALDARO.GrabBag;
using ALDARO.Graphics;
using ALDARO.Cards.GameCards;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class CampaignAllyScreen : ST_ListScreen
    {
        //A small reference class which represents a gamepack in the list
        public class AllyElement : ST_ListScreen.IElement
        {
            /// <summary>
            /// Shared by every AllyElement and set once in LoadStatic; Draw draws nothing until all
            /// of these and NameCaption are non-null.
            /// </summary>
            public static Texture2D ElementTexture;
            public static Texture2D SilhouetteTexture;
            public static Texture2D QuestionMarkTexture;
            public static SpriteFont FeatureFont;
            /// <summary>
            /// Assigned once in CampaignAllyScreen.Initialise, so HandleInput relies on that having
            /// run before any info click.
            /// </summary>
            public static CampaignAllyCardScreen InfoPopup;

            /// <summary>
            /// Added to the row origin when drawing the background line texture, placing it 16
            /// pixels left of and 124 below the row's top-left corner.
            /// </summary>
            public static Vector2 OriginElement = new Vector2(-16, 124);
            public static Vector2 OriginQuestionMark = new Vector2(360f, -8);
            public static Vector2 OriginCaption = new Vector2(200, 60);
            public static Vector2 OriginNumber = new Vector2(140, 0);

            /// <summary>
            /// Only the 460x128 size is fixed; Draw and IsPointOnElement overwrite X and Y with the
            /// row origin each time.
            /// </summary>
            public Rectangle ElementRect = new Rectangle(0, 0, 460, 128);
            public Color DisabledColour = new Color(32, 32, 32, 128);

            public TextCaption NameCaption;

            /// <summary>
            /// X, Y and Width are rewritten on every Draw, so only the height of 128 carries over.
            /// </summary>
            public Rectangle SilhouetteRect = new Rectangle(0, 240, 128, 128);

            /// <summary>
            /// Builds captions from the static CC_Font and CC_BackgroundTexture, which LoadStatic
            /// sets; the font is read at construction time.
            /// </summary>
            public class TextCaption : ALDARO.Graphics.TextBox
            {
                public static bool StaticLoaded;
                public static SpriteFont CC_Font;
                public static Texture2D CC_BackgroundTexture;

                public TextCaption(string text, int maxWidth) : base(text, CC_Font, maxWidth, true)
                {
                    BackgroundTexture = CC_BackgroundTexture;
                }
            }
            
            /// <summary>
            /// The index is the row's position in the Allies list. It is compared with Selection
            /// and its parity picks the row's layout.
            /// </summary>
            public AllyElement(GameCardPack pack, int index, LayoutScreen layout)
            {
                Pack = pack;
                Index = index;
                NameCaption = new TextCaption(pack.Name, 400);

                Layout = layout;
            }

            public GameCardPack Pack { get; private set; }

            /// <summary>
            /// Not stored per row: every element reads and writes the same campaign-manager value,
            /// so selecting one row dims all the others on the next draw.
            /// </summary>
            public int Selection { 
                get
                {
                    return ALDARO_Game.Manager_Campaign.SelectedAlly;
                }
                set
                {
                    ALDARO_Game.Manager_Campaign.SelectedAlly = value;
                }
            }

            public int Index { get; private set; }

            public LayoutScreen Layout { get; private set; }

            /// <summary>
            /// Matches the DefaultElementSize of 128 that the screen sets.
            /// </summary>
            public int GetSize()
            {
                return 128;
            }

            public void Draw(SpriteBatch sprite, Vector2 origin)
            {
                if (ElementTexture != null && QuestionMarkTexture != null && SilhouetteTexture != null && FeatureFont != null && NameCaption != null)
                {
                    ElementRect.X = (int)origin.X;
                    ElementRect.Y = (int)origin.Y;

                    //Determine draw colour - if this object is selected, it's white otherwise it's disabled
                    Color c = (Index == Selection) ? Color.White : DisabledColour;

                    Vector2 position, position2;
                    // Centres the caption on x 240 and on 100 pixels below the row top, ignoring
                    // origin.X; a 200x30 caption at origin.Y 130 lands at (140, 215).
                    Vector2 namePos = new Vector2(240 - NameCaption.Width/2, origin.Y + 100 - NameCaption.Height/2);

                    //For appearance purposes I like to swap an item's side and offset them some
                    if (Index % 2 == 0)
                    {
                        // Even rows put the number at x 110, the question mark on the right at x
                        // 352 and the silhouette on the left from x 16.
                        position = new Vector2(110, origin.Y);
                        position2 = new Vector2(352, origin.Y + 8);
                        SilhouetteRect.X = 16;
                        SilhouetteRect.Y = (int)origin.Y;
                        SilhouetteRect.Width = 128;
                    }
                    else
                    {
                        // Odd rows mirror this: number at x 320, question mark at x 0, and a
                        // silhouette rectangle anchored at x 464 with width -128.
                        position = new Vector2(320, origin.Y);
                        position2 = new Vector2(0, origin.Y + 8);
                        SilhouetteRect.X = 464;
                        SilhouetteRect.Y = (int)origin.Y;
                        SilhouetteRect.Width = -128;
                    }

                    sprite.Draw(ElementTexture, OriginElement + origin, Color.White);
                    // Numbers are one-based: Index 0 shows "1".
                    sprite.DrawString(FeatureFont, (Index + 1).ToString(), position, c);
                    sprite.Draw(QuestionMarkTexture, position2, Color.White);
                    sprite.Draw(SilhouetteTexture, SilhouetteRect, c);

                    sprite.Draw(NameCaption.Texture, NameCaption.GetDrawRectangle(namePos), c);  

                }
            }

            /// <summary>
            /// The info area depends on the row's side: even rows count clicks right of x 360, near
            /// the question mark at 352, and odd rows count clicks left of x 120; for example,
            /// Index 3 clicked at x 80 opens the info.
            /// </summary>
            public void HandleInput(Vector2 point)
            {
                bool infoRequested = false;

                //Determine if the click was on the info caption
                if (Index % 2 == 0)
                {
                    if (point.X > 360)
                    {
                        infoRequested = true;
                    }
                }
                else if (point.X < 120)
                {
                    infoRequested = true;
                }


                if (infoRequested)
                {
                    // Empties the shared popup and forces a garbage collection before a fresh hand
                    // is drawn from this pack and each card's view is added.
                    InfoPopup.UnloadContent();
                    System.GC.Collect();
                    ALDARO.Cards.Deck aHand = Pack.DrawCards(RC.Map, false);
                    foreach (Cards.Card aCard in aHand.Cards)
                    {
                        InfoPopup.CardsAdd(aCard.View);
                    }
                    // The popup transition is deferred by three updates, while the sound plays at
                    // once.
                    CampaignAllyScreen.ShowCards();
                    ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
                }
                else
                {
                    Selection = Index;
                }
            }

            /// <summary>
            /// The list screen passes Region.Left and the row's running top position, so the same
            /// rectangle is moved and tested for each row.
            /// </summary>
            public bool IsPointOnElement(Vector2 point, Vector2 origin)
            {
                ElementRect.X = (int)origin.X;
                ElementRect.Y = (int)origin.Y;

                return EDC.IsPointInsideRectangle(point, ElementRect);
            }
        }

        /// <summary>
        /// Static because the static ShowCards is called from elements, which hold no reference to
        /// the screen.
        /// </summary>
        private static bool _showCards;
        private static int _ticker;
        private static bool _staticLoaded;

        public CampaignAllyScreen() 
            : base()
        {
            LocalInputs = InputSample.Click | InputSample.FreeDrag | InputSample.DragRelease;

            Scrollable = false;
            FixedSizeElements = true;
            Region = new Rectangle(8, 122, 464, 676);
            DefaultElementSize = 128;
            SeparatorSize = 8;
        }

        public static void ShowCards()
        {
            _ticker = 3;
            _showCards = true;
        }

        /// <summary>
        /// With _ticker set to 3, the counter falls to 2, 1 and 0 over three updates, and the
        /// transition fires on the third. It fires only once because _showCards is then cleared.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (_ticker > 0)
            {
                _ticker--;
            }

            if (_showCards && _ticker == 0)
            {
                CurrentLayout.TriggerTransition("Show");
                _showCards = false;
            }
        }

        //Determine the presence of ads and then change the element size to avoid the advertising
        public override void UpdateLayout(bool ads)
        {
            //Height is altered by 80 to account for the advertising
            int adjustedHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;

            // With a virtual height of 800 and ads, the region height becomes 800 - 80 - 124 =
            // 596; without ads it is 676, the constructor's value.
            if (ads)
            {
                adjustedHeight -= 80;
            }

            Region.Height = adjustedHeight - 124;

            // Scrolling is allowed only when ads shrink the region.
            Scrollable = ads;

            base.UpdateLayout(ads);
        }

        public override void Initialise()
        {
            // The popup is looked up once and drawn 25 units up through its offset matrix.
            if (CampaignAllyScreen.AllyElement.InfoPopup == null)
            {
                CampaignAllyScreen.AllyElement.InfoPopup = (CampaignAllyCardScreen)Manager.GetScreen("CampaignAllyCardPopUp_01");
                CampaignAllyScreen.AllyElement.InfoPopup.OffsetMatrix = Matrix.CreateTranslation(0f, -25f, 0f);
            }

            // Elements are rebuilt on every Initialise, with indices following the order of the
            // Allies list from 0.
            Elements.Clear();

            if (ALDARO_Game.Manager_Campaign.Allies != null)
            {
                int i = 0;
                
                LayoutScreen aLayout = (LayoutScreen)Manager.GetScreen("CampaignAlliesLayout_01");

                foreach (GameCardPack aPack in ALDARO_Game.Manager_Campaign.Allies)
                {
                    Elements.Add(new AllyElement(aPack, i, aLayout));
                    i++;
                }
            }
            _showCards = false;

            base.Initialise();
        }

        protected override void LoadStatic(ContentManager content)
        {

            // Runs once for all instances because the guard is static; it also loads the human
            // game pack card set through the card manager.
            if (!_staticLoaded)
            {
                CampaignAllyScreen.AllyElement.ElementTexture = content.Load<Texture2D>(@"Textures/Menus/Map/TEX_GUI_ListElement_AllyLine");
                CampaignAllyScreen.AllyElement.SilhouetteTexture = content.Load<Texture2D>(@"Textures/Menus/Map/TEX_GUI_ListElement_AllySilhouetteDefault");
                CampaignAllyScreen.AllyElement.QuestionMarkTexture = content.Load<Texture2D>(@"Textures/Menus/Map/TEX_GUI_ListElement_AllyQuestionMark");
                CampaignAllyScreen.AllyElement.FeatureFont = content.Load<SpriteFont>(@"Fonts/BMF_FeatureLarge");
                CampaignAllyScreen.AllyElement.TextCaption.CC_Font = content.Load<SpriteFont>(@"Fonts/SPF_ToolTip");
                CampaignAllyScreen.AllyElement.TextCaption.CC_BackgroundTexture = content.Load<Texture2D>(@"Textures/System/TEX_Caption");

                ALDARO_Game.Manager_Card.LoadCardSet("Cards/GameCards/CSET_GamePack_Human_01");
                _staticLoaded = true;
            }

            base.LoadStatic(content);
        }
    }
}
