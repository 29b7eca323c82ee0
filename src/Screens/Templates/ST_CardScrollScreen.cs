/*
 * Shows a list of cards as 3D models, where each card carries an animation frame, the card nearest
 * MidPointFrame is in front, and scrolling adds the same step to every card's frame. The input
 * handler only sets IncrementAmount and flags. Update then decays that momentum once input stops,
 * nudges the nearest card toward the midpoint one frame at a time, clamps or wraps the frames, and
 * sets the arrow flags from the front card's neighbours in the list. DrawContents draws the two
 * cards nearest the front through one static model, then the two direction arrows.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using ALDARO.Cards;
using ALDARO.Graphics;
using ALDARO.Input;
using ALDARO.GrabBag;

namespace ALDARO.Screens.Templates
{
    public class ST_CardScrollScreen : Screen
    {
        /// <summary>
        /// Pairs a CardView with its own frame position and enabled tint; constructing one
        /// subscribes the view, and CardsClear or DestroyCards release it again.
        /// </summary>
        protected class ScrollableCard
        {
            int _frameCounter;
            bool _enabled = true;

            Color _colour = Color.White;

            public ScrollableCard(CardView c)
                : this(c, true)
            {

            }

            public ScrollableCard(CardView c, bool enabled)
            {
                _c = c;
                _c.Subscribe();

                // Set through the property so the tint matches from the start.
                Enabled = enabled;
            }

            public CardView _c { get; private set; }   // Underscore to indicate internal use only.
            public int AnimationFrameCounter { get { return _frameCounter; } set { _frameCounter = value; } }
            public bool Enabled
            {
                get { return _enabled; }
                set
                {
                    _enabled = value;
                    if (_enabled == true)
                    {
                        _colour = Color.White;
                    }
                    else
                    {
                        // Disabled cards draw grey and partly transparent, and a click in the
                        // selection region does not select them.
                        _colour = new Color(128, 128, 128, 200);
                    }
                }
            }

            /// <summary>
            /// The static CardModel is set up per card: colour and texture go in, the model draws
            /// at this card's frame, and the texture is then nulled so the next card does not
            /// inherit it.
            /// </summary>
            public void Draw(bool reverse)
            {
                CardAnimState state;
                // ReverseScroll picks the ScrollLeft track, frames 120 to 240, instead of
                // ScrollRight, frames 0 to 120.
                if (reverse == true)
                {
                    state = CardAnimState.ScrollLeft;
                }
                else
                {
                    state = CardAnimState.ScrollRight;
                }

                CardModel.Colour = _colour;
                if (_c.CardTexture != null)
                {
                    CardModel.Texture = _c.CardTexture;
                }
                CardModel.Draw(state,
                    AnimationFrameCounter);
                CardModel.Texture = null;
            }
        }

        private enum CardAnimState
        {
            None,
            Idle,
            ScrollRight, ScrollLeft
        };

        /// <summary>
        /// Frames between neighbouring cards; a card at MidPointFrame is the front card.
        /// </summary>
        private const int FrameSeparation = 48;
        private const int MidPointFrame = 60;
        private const int MaxSpeed = 8;
        /// <summary>
        /// Once input stops, momentum drops by one every 5 frames.
        /// </summary>
        private const int DampeningStep = 5;
        private const int InputDragDivisor = 2;

        /// <summary>
        /// Static, so every instance shares it; loaded once by LoadStatic.
        /// </summary>
        private static RigidBodyModel CardModel;

        /// <summary>
        /// Duration is the Counter value at which the last card reaches the front; Counter is how
        /// far the cards have scrolled since ResetCards; IncrementAmount is the frames added to
        /// every card in an Update.
        /// </summary>
        private int Duration;
        private int Counter;
        private int IncrementAmount;
        /// <summary>
        /// Frames since input stopped, used to space out the momentum decay.
        /// </summary>
        private int DampeningCounter;
        private bool IsDragging;
        /// <summary>
        /// Set by handled input and cleared at the end of Update, so momentum decays only on frames
        /// with no input since the last Update.
        /// </summary>
        private bool _wasInput;

        protected LinkedList<ScrollableCard> Cards = new LinkedList<ScrollableCard>();

        private static Texture2D _textureDirection = null;

        private Color _faded = new Color(64, 64, 64, 64);

        private Vector2 _originDirection = new Vector2(256, 32);
        private Vector2 _positionArrowLeft = new Vector2(20, 400);
        private Vector2 _positionArrowRight = new Vector2(460, 400);

        private float _rotationArrow = (float)Math.PI / 2;


        /// <summary>
        /// Applied to the world matrix while the cards draw, but not to the arrows.
        /// </summary>
        private Matrix _offsetMatrix = Matrix.Identity;
        public Matrix OffsetMatrix
        {
            get
            {
                return _offsetMatrix;
            }
            set
            {
                _offsetMatrix = value;
            }
        }

        private static bool _staticLoaded = false;

        public bool CanScrollLeft { get; private set; }
        public bool CanScrollRight { get; private set; }

        /// <summary>
        /// Left empty until Initialise, which then sets it to the whole PortraitRect.
        /// </summary>
        public Rectangle SelectionRegion = Rectangle.Empty;

        public bool TriggerSelectionEvent
        {
            get { return _triggerSelectionEvent; }
            protected set { _triggerSelectionEvent = value; }
        }
        private bool _triggerSelectionEvent = false;

        public bool ReverseScroll
        {
            get { return _reverseScroll; }
            protected set { _reverseScroll = value; }
        }
        private bool _reverseScroll = false;


        public bool LoopCards
        {
            get { return _loopCards; }
            protected set { _loopCards = value; }
        }
        private bool _loopCards = false;

        /// <summary>
        /// Unsubscribes each view and drops the cards without destroying them.
        /// </summary>
        public void CardsClear()
        {
            foreach (ScrollableCard c in Cards)
            {
                c._c.Unsubscribe();
            }

            Cards.Clear();
        }

        public void CardsAdd(CardView c)
        {
            Cards.AddLast(new ScrollableCard(c));
        }
        public void CardsAdd(CardView c, bool enabled)
        {
            Cards.AddLast(new ScrollableCard(c, enabled));
        }
        public void CardsAddRange(IEnumerable<CardView> cards)
        {
            foreach (CardView c in cards)
            {
                Cards.AddLast(new ScrollableCard(c));
            }
        }

        protected void HandleCardUpdates()
        {
            foreach (ScrollableCard c in Cards)
            {
                c._c.UpdateView();
            }
        }

        /// <summary>
        /// Unlike CardsClear, this clears each view's subscribers instead of unsubscribing, and
        /// destroys each Card.
        /// </summary>
        public void DestroyCards()
        {
            foreach (ScrollableCard c in Cards)
            {
                c._c.ClearSubscribers();
                c._c.Card.Destroy();
            }

            Cards.Clear();
        }

        #region Controller Code

        public ST_CardScrollScreen()
        {
            LocalInputs =
                InputSample.Click |
                InputSample.FreeDrag |
                InputSample.HoldLeft |
                InputSample.HoldRight |
                InputSample.Enter;
        }

        /// <summary>
        /// Puts the first card in front and spaces the rest FrameSeparation behind it. Example:
        /// three cards get frames 60, 12 and -36, and Duration is 96, the Counter value that brings
        /// the third card to 60. With no cards, every value is left as it was.
        /// </summary>
        protected void ResetCards()
        {
            if (Cards.Count == 0)
            {
                return;
            }

            int offset = MidPointFrame;
            foreach (ScrollableCard c in Cards)
            {
                c.AnimationFrameCounter = offset;
                offset -= FrameSeparation;
            }
            Duration = ((Cards.Count - 1) * FrameSeparation);
            Counter = 0;
            IncrementAmount = 0;
            CanScrollRight = false;
            if (Cards.Count > 1)
            {
                CanScrollLeft = true;
            }
            else
            {
                CanScrollLeft = false;
            }

        }

        /// <summary>
        /// Finds the card nearest MidPointFrame by absolute frame distance; on a tie the earlier
        /// card wins, as the test is strict. Returns null when there are no cards.
        /// </summary>
        private ScrollableCard GetClosestCard()
        {
            int closest = 65535;
            ScrollableCard card = null;

            if (Cards.Count != 0)
            {
                int difference;
                foreach (ScrollableCard c in Cards)
                {
                    difference = c.AnimationFrameCounter - MidPointFrame;
                    if (Math.Abs(difference) < closest)
                    {
                        closest = Math.Abs(difference);
                        card = c;
                    }
                }
            }
            return card;


        }

        public Card GetFrontCard()
        {
            ScrollableCard c = GetClosestCard();
            if (c != null)
            {
                return c._c.Card;
            }

            return null;
        }

        /// <summary>
        /// Sorts by ascending distance from MidPointFrame, so the front card comes first.
        /// </summary>
        private static int DepthSortCards(ScrollableCard x, ScrollableCard y)
        {
            int diffX = Math.Abs(x.AnimationFrameCounter - MidPointFrame);
            int diffY = Math.Abs(y.AnimationFrameCounter - MidPointFrame);

            return (diffX - diffY);
        }

        public override void Initialise()
        {
            if (SelectionRegion == Rectangle.Empty)
            {
                SelectionRegion = PortraitRect;
            }

            ResetCards();

            base.Initialise();
        }


        #endregion

        #region Input

        protected override bool HandleNewInputLocal(InputHandler input, InputSample sample)
        {
            switch (sample)
            {               
                case InputSample.Click:
                case InputSample.Enter:
                    // Selection needs both TriggerSelectionEvent and a point inside
                    // SelectionRegion.
                    if (EDC.IsPointInsideRectangle(input.Position, SelectionRegion) && TriggerSelectionEvent)
                    {                     
                        ScrollableCard c = GetClosestCard();
                        if (c != null && c.Enabled)
                        {
                            c._c.Card.Controller.OnSelect();
                        }
                        // Set this to stop drags and holds overriding the momentum.
                        _wasInput = true;
                    }
                    else
                    {
                        // A click anywhere else stops any momentum at once.
                        IncrementAmount = 0;
                    }
                    // Always consume.
                    return true;
                case InputSample.FreeDrag:
                    IsDragging = true;
                    // A drag's Position is the movement since the last sample, clamped to
                    // ScrollSensitivity + 4. With a sensitivity of 4, the range is -8 to 8.
                    IncrementAmount = (int)input.Position.X / InputDragDivisor;
                    // The cast comes before the division, so an X of -7.9 becomes -7 and then -3;
                    // ReverseScroll flips that sign.
                    if (ReverseScroll)
                    {
                        IncrementAmount *= -1;
                    }

                    // Keeps the step within the sensitivity setting plus 4 in either direction.
                    int maxSensitivity = ((ALDARO_Game)Manager.Game).Settings.ScrollSensitivity + 4;
                    if (IncrementAmount > maxSensitivity)
                        IncrementAmount = maxSensitivity;

                    if (IncrementAmount < -maxSensitivity)
                        IncrementAmount = -maxSensitivity;

                    // Set this to stop drags and holds overriding the momentum.
                    _wasInput = true;
                    return true;
                // Holds scroll at a fixed 3 frames per Update and, unlike drags, ignore
                // ReverseScroll.
                case InputSample.HoldLeft:
                    IsDragging = true;
                    IncrementAmount = 3;
                    // Set this to stop drags and holds overriding the momentum.
                    _wasInput = true;
                    return true;
                case InputSample.HoldRight:
                    IsDragging = true;
                    IncrementAmount = -3;
                    // Set this to stop drags and holds overriding the momentum.
                    _wasInput = true;
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        #region Loading

        /// <summary>
        /// _staticLoaded is never reset, so every later instance reuses the first model and
        /// texture.
        /// </summary>
        protected override void LoadStatic(ContentManager content)
        {
            if (_staticLoaded == false)
            {
                CardModel = new RigidBodyModel(
                    content,
                    "Models/MDL_Card");

                CardModel.AddAnimationTrack(CardAnimState.None, 0, 0);
                CardModel.AddAnimationTrack(CardAnimState.Idle, MidPointFrame, MidPointFrame);
                // Card.Draw uses one of these two tracks together with the card's own frame.
                CardModel.AddAnimationTrack(CardAnimState.ScrollRight, 0, 120);
                CardModel.AddAnimationTrack(CardAnimState.ScrollLeft, 120, 240);

                _textureDirection = content.Load<Texture2D>("Textures/System/TEX_GuiSheet");


                _staticLoaded = true;
            }

            base.LoadStatic(content);
        }

        protected override void Load(ContentManager content)
        {
            HandleCardUpdates();
            ResetCards();

            base.Load(content);
        }

        public override void UnloadContent()
        {
            // Only a loaded screen unsubscribes its cards on unload.
            if (IsLoaded)
            {
                CardsClear();
            }

            base.UnloadContent();
        }

        #endregion

        #region Update

        /// <summary>
        /// Runs in four steps: decay momentum if no input came in, nudge the nearest card toward
        /// the front, move every card by IncrementAmount within bounds, then set the arrow flags.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (!_wasInput)
            {
                // The first frame after a drag or hold ends restarts the decay spacing.
                if (IsDragging)
                {
                    DampeningCounter = 0;
                    IsDragging = false;
                }

                if (IncrementAmount != 0)
                {
                    // Example: a release at 8 drops to 7 at once, then by one every 5 frames,
                    // reaching 1 after 30 frames and 0 on the next, 32 frames in all. A step of 1
                    // always drops straight to 0.
                    if (DampeningCounter % DampeningStep == 0 || Math.Abs(IncrementAmount) == 1)
                    {
                        if (IncrementAmount > 0)
                        {
                            IncrementAmount--;
                        }
                        if (IncrementAmount < 0)
                        {
                            IncrementAmount++;
                        }
                    }
                    ++DampeningCounter;
                }
            }

            ScrollableCard c = GetClosestCard();
            // With no momentum and no drag, this moves the cards 1 frame toward MidPointFrame. The
            // decay above zeroes that 1 on the next frame and this sets it again, so the snap
            // keeps a steady pace until the front card is centred.
            if (IncrementAmount == 0 && !IsDragging && c != null && c.AnimationFrameCounter != MidPointFrame)
            {
                if (c.AnimationFrameCounter < MidPointFrame)
                {
                    IncrementAmount = 1;
                }
                else
                {
                    IncrementAmount = -1;
                }
            }

            // Scrolls only while Counter can still move in that direction.
            if (IncrementAmount > 0 && Counter < Duration || IncrementAmount < 0 && Counter > 0)
            {
                if (!LoopCards)
                {
                    // Without looping, the step is clipped to keep Counter between 0 and Duration:
                    // at Counter 90 of 96, a step of 8 moves by 6.
                    if (IncrementAmount > Duration - Counter)
                        IncrementAmount = (Duration - Counter);
                    if (IncrementAmount + Counter < 0)
                        IncrementAmount = -Counter;
                }
                Counter += IncrementAmount;
                foreach (ScrollableCard card in Cards)
                {
                    card.AnimationFrameCounter += IncrementAmount;
                }
                if (LoopCards)
                {
                    foreach (ScrollableCard card in Cards)
                    {
                        // Looping wraps cards that go past either end back to the other side of
                        // the range, by the length of the ring (Duration + FrameSeparation), so the
                        // spacing holds.
                        if (card.AnimationFrameCounter >= Duration + MidPointFrame)
                        {
                            // Example: three cards give a Duration of 96 and a ring of 144; a card
                            // pushed to 160 becomes 16, and one at -70 becomes 74.
                            card.AnimationFrameCounter -= (Duration + FrameSeparation);
                        }
                        if (card.AnimationFrameCounter < -MidPointFrame)
                        {
                            card.AnimationFrameCounter += (Duration + FrameSeparation);
                        }
                    }
                }
            }
            // Recomputed every frame from the full PortraitRect height, replacing the value
            // UpdateLayout sets.
            int center = PortraitRect.Height / 2;
            _positionArrowLeft.Y = center;
            _positionArrowRight.Y = center;

            // CanScrollLeft follows whether the front card has a later card in the list, and
            // CanScrollRight whether it has an earlier one; with no cards, both are false.
            LinkedListNode<ScrollableCard> node = Cards.Find(c);
            if (node == null)
            {
                CanScrollLeft = false;
                CanScrollRight = false;
            }
            else
            {
                if (node.Next != null)
                {
                    CanScrollLeft = true;
                }
                else
                {
                    CanScrollLeft = false;
                }

                if (node.Previous != null)
                {
                    CanScrollRight = true;
                }
                else
                {
                    CanScrollRight = false;
                }
            }

            _wasInput = false;


            base.Update(gameTime);
        }

        #endregion

        #region Draw

        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            // A sorted copy, nearest card first; Cards itself keeps its order.
            List<ScrollableCard> cards = new List<ScrollableCard>(Cards);
            cards.Sort(DepthSortCards);

            // The sprite batch is ended while the card models draw under OffsetMatrix, then
            // restarted for the arrows.
            ALDARO_Game.Manager_Graphics.EndSpriteBatch();
            ALDARO_Game.Manager_Graphics.TransformWorldMatrix(OffsetMatrix);

            int drawn = 0;
            foreach (ScrollableCard card in cards)
            {                
                // Stops on the third card, so only the two cards nearest the front are drawn.
                if (drawn++ == 2)
                    break;

                card.Draw(ReverseScroll);
            }
            cards.Clear();

            ALDARO_Game.Manager_Graphics.PopWorldMatrix();
            ALDARO_Game.Manager_Graphics.BeginSpriteBatch(true);

            Color colourBackLeft = Color.White;
            Color colourBackRight = Color.White;
            if (!CanScrollLeft)
            {
                colourBackLeft = _faded;
            }
            if (!CanScrollRight)
            {
                colourBackRight = _faded;
            }

            // Both arrows draw the whole sheet texture at half scale, turned a quarter turn in
            // opposite directions around the same origin, and faded when that direction cannot
            // scroll.
            spriteBatch.Draw(_textureDirection, 
                _positionArrowLeft,
                                null,
                                colourBackLeft,
                                -_rotationArrow,
                                _originDirection,
                                0.5f,
                                SpriteEffects.None,
                                0f);
            spriteBatch.Draw(_textureDirection,
                _positionArrowRight,
                                null,
                                colourBackRight,
                                _rotationArrow,
                                _originDirection,
                                0.5f,
                                SpriteEffects.None,
                                0f);

            spriteBatch.GraphicsDevice.BlendState = BlendState.AlphaBlend;

            base.DrawContents(spriteBatch);
        }

        #endregion

        #region Events

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            // Hiding returns to the first card, so the screen starts there when shown again.
            ResetCards();

            base.OnHide();
        }

        #endregion

        #region ViewShape

        public override void OnShapeChange(Rectangle newShape)
        {
            // The aspect ratio follows the new shape; the near and far planes are 10 and 10000.
            ProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                Microsoft.Xna.Framework.MathHelper.PiOver4, // PI/4 radians == 45 degrees
                (float)newShape.Width / (float)newShape.Height,
                10f, 10000f);

            base.OnShapeChange(newShape);
        }

        public override void UpdateLayout(bool ads)
        {
            int h = PortraitRect.Height;
            if (ads)
            {
                // Showing ads takes 80 pixels off the usable height.
                h -= 80;
            }


            _positionArrowLeft.Y = h / 2;
            _positionArrowRight.Y = h / 2;

            // Above 800 the camera moves back by the excess, so a height of 1000 puts it at z 600;
            // at 800 or less, ViewMatrix is left as it was.
            if (h > 800)
            {
                int difference = h - 800;

                ViewMatrix = Matrix.CreateLookAt(
                    new Vector3(0, 0, 400 + difference)
                    ,
                    Vector3.Zero, // look at origin
                    Vector3.Up);
            }

            base.UpdateLayout(ads);
        }

        #endregion
    }
}
