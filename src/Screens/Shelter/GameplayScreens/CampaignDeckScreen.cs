/*
 * Lists the cards of the campaign deck builder as a scrollable column of rows and lets the player
 * change how many copies of each card the deck uses. Initialise rebuilds one DeckElement per
 * builder card element and sorts them with the comparer picked by the current sort mode. The
 * reverse flag is static, so it is shared by every comparer and every instance. Tapping a row's
 * left or right edge decrements or increments its used count, and tapping its middle opens one
 * popup shared by all rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;
using ALDARO.GameLogic;
using ALDARO.Graphics;
using ALDARO.Input;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    /// <summary>
    /// List screen whose elements are all DeckElement; each comparer casts its arguments to
    /// DeckElement and throws InvalidCastException on any other element type.
    /// </summary>
    class CampaignDeckScreen : ST_ListScreen
    {
        /// <summary>
        /// Refetched from the campaign manager on every Initialise; null leaves the list empty.
        /// </summary>
        public DeckBuilder Builder;

        private static bool _staticLoaded = false;
        /// <summary>
        /// Static because the nested comparer classes read it directly; Sort(string, bool) is the
        /// only place that sets it.
        /// </summary>
        private static bool _reverseSort = false;

        /// <summary>
        /// Keys are the sort mode names that Sort(string, bool) accepts; any other name makes the
        /// dictionary indexer in Sort() throw KeyNotFoundException.
        /// </summary>
        private Dictionary<string, IComparer<ST_ListScreen.IElement>>
            SortComparers = new Dictionary<string, IComparer<ST_ListScreen.IElement>>
                                {
                                    {"Name", new DeckNameComparer()},
                                    {"Total", new DeckTotalComparer()},
                                    {"Class", new DeckClassComparer()},
                                    {"Cost", new DeckCostComparer()}
                                };

        private string _currentSortMode = "Name";





        public CampaignDeckScreen()
            : base()
        {
            // Click and the drag inputs are taken so the list can scroll and its rows can be
            // tapped.
            LocalInputs = InputSample.Click | InputSample.FreeDrag | InputSample.DragRelease;

            Scrollable = true;
            Region = new Rectangle(8, 240, 464, 554);
            // Matches the fixed 58 returned by DeckElement.GetSize; with SeparatorSize 2, rows
            // start 60 pixels apart.
            DefaultElementSize = 58;
            SeparatorSize = 2;
        }



        public override void Initialise()
        {
            // The popup is static on DeckElement, so it is looked up by name and offset only on
            // the first Initialise.
            if (DeckElement.InfoPopUp == null)
            {
                DeckElement.InfoPopUp = (CampaignDeckCardScreen)Manager.GetScreen("CampaignDeckCardPopUp_01");
                DeckElement.InfoPopUp.OffsetMatrix = Matrix.CreateTranslation(0, -25, 0);
            }

            // Clearing first stops rows from piling up when the screen is initialised again.
            Elements.Clear();

            Builder = ALDARO_Game.Manager_Campaign.GetDeckBuilder();

            if (Builder != null)
            {
                foreach (DeckBuilder.CardElement current in Builder.CardArray)
                    Elements.Add(new DeckElement(current));
            }

            // Sorts before base.Initialise, so the base class sees the list already in the current
            // sort order.
            Sort();
            
            base.Initialise();
        }



        protected override void LoadStatic(ContentManager content)
        {
            // The static flag makes the loads run once for the whole process, not once per screen
            // instance.
            if (!_staticLoaded)
            {
                DeckElement.ElementTexture = content.Load<Texture2D>("Textures/Menus/Map/TEX_GUI_ListElement_DeckBuilder");
                DeckElement.ElementFont = content.Load<SpriteFont>("Fonts/BMF_FeatureLarge");

                // TextCaption passes CC_Font to its base constructor when it is created, so any
                // caption built before this line gets whatever CC_Font held at that moment.
                DeckElement.TextCaption.CC_Font = content.Load<SpriteFont>("Fonts/SPF_ToolTip");
                DeckElement.TextCaption.CC_BackgroundTexture = content.Load<Texture2D>("Textures/System/TEX_Caption");

                _staticLoaded = true;
            }

            base.LoadStatic(content);
        }

        public override void UnloadContent()
        {
            if (GameCardView.BaseCards != null)
            {
                // ToArray takes a snapshot of the values so the entries can be changed inside the
                // loop; each render target is disposed and the cache is then emptied.
                foreach (GameCardView.BaseCard current in GameCardView.BaseCards.Values.ToArray())
                {
                    current.Target.Dispose();
                    current.Target = null;
                }

                GameCardView.BaseCards.Clear();
            }

            base.UnloadContent();
        }



        /// <summary>
        /// Rebuilds every row's "used/total" caption from its card element, for use after the
        /// counts change outside the row's own NumUsed setter.
        /// </summary>
        public void Reset()
        {
            foreach (DeckElement current in Elements)
                current.ResetNumberCaption();
        }



        public void Sort()
        {
            Elements.Sort(SortComparers[_currentSortMode]);
        }

        /// <summary>
        /// Stores the mode and the shared reverse flag and then sorts. For example, ("Cost", true)
        /// puts the highest AP cost first, with equal costs still in ascending name order.
        /// </summary>
        public void Sort(string sortMode, bool reverse)
        {
            _currentSortMode = sortMode;
            _reverseSort = reverse;
            Sort();
        }



        public override void UpdateLayout(bool ads)
        {
            var screenHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;

            if (ads)
                screenHeight -= 80;

            // The list region starts at y 240, so 246 leaves a small margin below it. For example,
            // a virtual height of 800 with ads gives 720, then 720 - 246 = 474.
            Region.Height = screenHeight - 246;

            base.UpdateLayout(ads);
        }
        


        /// <summary>
        /// One list row bound to a single deck builder card element; the count captions are rebuilt
        /// whenever NumUsed is set through this class.
        /// </summary>
        public class DeckElement : ST_ListScreen.IElement
        {
            public static Texture2D ElementTexture;
            public static SpriteFont ElementFont;

            /// <summary>
            /// Reused for both drawing and hit testing; both move it to the row origin they are
            /// given before using it.
            /// </summary>
            public Rectangle ElementRect = new Rectangle(0, 0, 460, 60);
            public Color DisabledColour = new Color(32, 32, 32, 128);

            public DeckBuilder.CardElement CardElement;

            public TextCaption NameCaption;
            public TextCaption NumberCaption;

            public static CampaignDeckCardScreen InfoPopUp;

            /// <summary>
            /// Each row wraps the same static EndPopup, so whichever row opened the popup,
            /// completing it clears and hides the one shared InfoPopUp.
            /// </summary>
            private Trigger _popupCompleteTrigger = new Trigger(EndPopup);



            public DeckElement(DeckBuilder.CardElement element) : base()
            {
                CardElement = element;

                NameCaption = new TextCaption(element.Card.Name, 170);
                // D2 pads to two digits, so 3 used of 10 reads "03/10".
                NumberCaption = new TextCaption(element.NumUsed.ToString("D2") + "/" + element.Total.ToString("D2"), 170);
            }



            public string Name
            {
                get { return CardElement.Card.Name;  }
            }

            public int Total
            {
                get { return CardElement.Total; }
            }

            public int NumUsed
            {
                get { return CardElement.NumUsed; }
                // Writes straight through to the builder's card element and then refreshes the
                // caption, so the list and the builder never disagree.
                set
                {
                    CardElement.NumUsed = value;
                    ResetNumberCaption();
                }
            }

            public void ResetNumberCaption()
            {
                NumberCaption.Text = CardElement.NumUsed.ToString("D2") + "/" + Total.ToString("D2");
            }



            public int GetSize()
            {
                return 58;
            }

            public void Draw(SpriteBatch sprite, Vector2 origin)
            {
                // Draws nothing until LoadStatic has set the shared texture and font and both
                // captions exist.
                if (ElementTexture != null && ElementFont != null && NameCaption != null && NumberCaption != null)
                {
                    ElementRect.X = (int)origin.X;
                    ElementRect.Y = (int)origin.Y;

                    sprite.Draw(ElementTexture, ElementRect, Color.White);

                    Color textColor;
                    // The "+" sits 54 pixels in from the row's right edge and the "-" sits 6
                    // pixels in from its left edge; their y is raised slightly, likely to offset
                    // the large font's line spacing.
                    Vector2 plusVect = new Vector2(origin.X + ElementRect.Width - 54, origin.Y - 9);
                    Vector2 minusVect = new Vector2(origin.X + 6, origin.Y - 12);

                    // Each marker is dimmed to the translucent DisabledColour when the builder
                    // does not allow that change.
                    textColor = (CardElement.CanIncrement()) ? Color.White : DisabledColour;
                    sprite.DrawString(ElementFont, "+", plusVect, textColor);

                    textColor = (CardElement.CanDecrement()) ? Color.White : DisabledColour;
                    sprite.DrawString(ElementFont, "-", minusVect, textColor);

                    // Name caption is centred on x 150 and the count caption on x 360, both fixed
                    // values that ignore origin.X, and both are centred vertically 30 pixels below
                    // the row top.
                    Vector2 textVector = new Vector2(150 - NameCaption.Width / 2, origin.Y + 30 - NameCaption.Height / 2);
                    sprite.Draw(NameCaption.Texture, NameCaption.GetDrawRectangle(textVector), Color.White);

                    textVector = new Vector2(360 - NumberCaption.Width / 2, origin.Y + 30 - NumberCaption.Height / 2);
                    sprite.Draw(NumberCaption.Texture, NumberCaption.GetDrawRectangle(textVector), Color.White);
                }
            }



            public void HandleInput(Vector2 point)
            {
                // The horizontal bands are below 120 for decrement, above 360 for increment, and
                // the middle for opening the popup; a point at exactly 120 or 360 falls into the
                // middle.
                if (point.X < 120)
                {
                    if (CardElement.CanDecrement())
                    {
                        // Going through the NumUsed property keeps the caption in step with the
                        // builder.
                        --NumUsed;
                        ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
                    }
                }
                else if (point.X > 360)
                {
                    if (CardElement.CanIncrement())
                    {
                        ++NumUsed;
                        ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
                    }
                }
                else
                {
                    // Shows this row's card in the popup and gives it this row's completion
                    // trigger before enabling it.
                    InfoPopUp.DisplayCard = CardElement.Card.Card.View;
                    InfoPopUp.CompletionTrigger = _popupCompleteTrigger;
                    InfoPopUp.Enabled = true;
                }
            }

            private static void EndPopup()
            {
                InfoPopUp.DisplayCard = null;
                InfoPopUp.Enabled = false;
            }



            /// <summary>
            /// Moves ElementRect to origin before testing, so hits use the row's current scrolled
            /// position.
            /// </summary>
            public bool IsPointOnElement(Vector2 point, Vector2 origin)
            {
                ElementRect.X = (int)origin.X;
                ElementRect.Y = (int)origin.Y;

                return EDC.IsPointInsideRectangle(point, ElementRect);
            }



            /// <summary>
            /// Caption text box that takes its font and background from the statics loaded once in
            /// LoadStatic.
            /// </summary>
            public class TextCaption : TextBox
            {
                public static bool StaticLoaded = false;

                public static SpriteFont CC_Font;
                public static Texture2D CC_BackgroundTexture;


                public TextCaption(string text, int maxWidth) : base(text, CC_Font, maxWidth, true)
                {
                    BackgroundTexture = CC_BackgroundTexture;
                }
            }
        }



        public class DeckNameComparer : IComparer<ST_ListScreen.IElement>
        {
            public int Compare(ST_ListScreen.IElement x, ST_ListScreen.IElement y)
            {
                var xElement = (DeckElement) x;
                var yElement = (DeckElement) y;

                var comparison = xElement.Name.CompareTo(yElement.Name);
                // Negating the whole result reverses the order outright, since name is the only
                // key here.
                return _reverseSort ? -comparison : comparison;
            }
        }

        public class DeckTotalComparer : IComparer<ST_ListScreen.IElement>
        {
            public int Compare(ST_ListScreen.IElement x, ST_ListScreen.IElement y)
            {
                var xElement = (DeckElement) x;
                var yElement = (DeckElement) y;

                // Total is the main key, scaled by 10 so it outweighs the name comparison added
                // after. For example, totals 3 and 2 give 10, or -10 when reversed.
                var comparison = 10*(xElement.Total - yElement.Total);

                if (_reverseSort)
                    comparison = -comparison;

                // The name tie-break is added after the reversal, so equal keys always stay in
                // ascending name order.
                comparison += xElement.Name.CompareTo(yElement.Name);
                return comparison;
            }
        }

        public class DeckClassComparer : IComparer<ST_ListScreen.IElement>
        {
            public int Compare(ST_ListScreen.IElement x, ST_ListScreen.IElement y)
            {
                var xCard = ((DeckElement) x).CardElement.Card;
                var yCard = ((DeckElement) y).CardElement.Card;

                // The internal class name is weighted by 100 and CardClass by 10, so the class
                // name decides first, then the card class, then the name.
                var comparison = xCard.InternalClassName.CompareTo(yCard.InternalClassName)*100;
                comparison += xCard.CardClass.CompareTo(yCard.CardClass)*10;

                if (_reverseSort)
                    comparison = -comparison;

                comparison += xCard.Name.CompareTo(yCard.Name);
                return comparison;
            }
        }

        public class DeckCostComparer : IComparer<ST_ListScreen.IElement>
        {
            public int Compare(ST_ListScreen.IElement x, ST_ListScreen.IElement y)
            {
                // The cast requires every listed card to be a GCM_Player; any other card type
                // throws InvalidCastException while sorting by cost.
                var xCard = (GCM_Player) ((DeckElement) x).CardElement.Card;
                var yCard = (GCM_Player) ((DeckElement) y).CardElement.Card;

                // The AP cost difference is scaled by 10 so it outweighs the name tie-break. For
                // example, costs 4 and 2 give 20 before the name term is added.
                var comparison = (xCard.IntProperties["APCost"].Value - yCard.IntProperties["APCost"].Value)*10;

                if (_reverseSort)
                    comparison = -comparison;

                comparison += xCard.Name.CompareTo(yCard.Name);
                return comparison;
            }
        }
    }
}
