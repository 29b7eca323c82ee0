using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.Time;
using ALDARO.Graphics;

namespace ALDARO.Cards.GameCards
{
    /// <summary>
    /// Places a card, stack or deck on the table at a row and column, and draws it and the
    /// highlight markers there. Every draw pushes its transforms and pops the same number before
    /// returning.
    /// </summary>
    public class GameCardSlot
    {
        /// <summary>
        /// Shared by all slots and seeded from the clock's millisecond, so two runs starting in the
        /// same millisecond get the same rotations.
        /// </summary>
        private static Random _rand;

        /// <summary>
        /// Play this track at TimeSegment.Counter while TimeSegment is set; otherwise Idle frame 0
        /// is drawn.
        /// </summary>
        public AnimTrack Animation;
        public TimeSegment TimeSegment;

        // Position of each row
        private static Vector3[] RowPositions;

        // Offset between each slot in a row
        private static readonly Vector3 OffsetSlot = new Vector3(560.0f, 0.0f, 0.0f);
        // Offset between each card in the deck
        private static readonly Vector3 OffsetDeck = new Vector3(-800.0f, 0.0f, 0.0f);

        // Spread start matrix (same as pivot matrix)
        private static readonly Matrix OffsetZero = Matrix.Identity;
        // Spread end matrix (offset between cards with full spread)
        private static readonly Matrix OffsetChild = Matrix.CreateTranslation(-40.0f, 60.0f, 0.0f);

        // Card rendering resources
        private static RigidBodyModel _modelCard;
        private static RigidBodyModel _modelValidMarker;
        private static RigidBodyModel _modelActiveMarker;
        private static Texture2D _textureValidMarker;
        private static Texture2D _textureActiveMarker;
        private static Texture2D _textureEmptyCard;

        // Row marker counters
        private static int _counterActiveMarker;
        private static int _counterValidMarker;

        // Has the static class been loaded
        private static bool _staticLoaded;

        /// <summary>
        /// Rows are indexed by the integer value of CardRow, so CardRow values must stay within 0
        /// to 4 to match RowPositions.
        /// </summary>
        static GameCardSlot()
        {
            // Instantiate rnd and init row positions
            var now = DateTime.Now;

            // Rows run from top to bottom, 800 units apart, e.g. row 1 sits at Y = 800.
            _rand = new Random(now.Millisecond);
            RowPositions = new[]
            {
                new Vector3(-1120.0f, 1600.0f, 0.0f),
                new Vector3(-1120.0f, 0.0f + 800.0f, 0.0f),
                new Vector3(-1120.0f, 0.0f, 0.0f),
                new Vector3(-1120.0f, 0.0f - 800.0f, 0.0f),
                new Vector3(-1120.0f, -1600.0f, 0.0f)
            };

            // Init rendering resources
            _modelCard = null;
            _modelValidMarker = null;
            _modelActiveMarker = null;
            _counterActiveMarker = 0;
            _counterValidMarker = 0;
            _staticLoaded = false;
        }

        #region Accessors

        public CardRow Row { get; private set; }

        public int Column { get; private set; }

        public Vector3 Position { get; private set; }

        public float Rotation { get; private set; }

        public float Spread = 1.0f;

        /// <summary>
        /// A 500 by 700 box centred on Position; Rotation and spread are ignored, and X and Y are
        /// truncated toward zero.
        /// </summary>
        public Rectangle SelectionBoundary
        {
            get
            {
                var pos = Position;
                return new Rectangle(
                    (int) pos.X - 250,
                    (int) pos.Y - 350,
                    500,
                    700);
            }
        }
        #endregion

        /// <summary>
        /// A negative column means the deck position: one OffsetDeck to the left of the row start,
        /// whatever the value.
        /// </summary>
        public GameCardSlot(CardRow row, int column)
        {
            // Init row & column
            Row = row;
            Column = column;

            // Init position
            Position = RowPositions[(int)Row];
            // Column 2 in row 2 lands at (-1120 + 1120, 0, 0) = (0, 0, 0).
            Position = Position + (Column >= 0 ? OffsetSlot * Column : OffsetDeck);

            // Set rotation to small, random amount
            Rotation = (_rand.Next(-300, 300) / 10000.0f);
        }

        #region Methods

        /// <summary>
        /// Loads the shared resources.
        /// Only the first call will actually load resources,
        /// all later calls will do nothing.
        /// </summary>
        /// <param name="content">Content Manager that provides resources</param>
        public static void LoadContent(ContentManager content)
        {
            // LoadContent must run before any Draw, or the static models are still null.
            if (!_staticLoaded)
            {
                // Load textures
                _textureValidMarker = content.Load<Texture2D>("Textures/System/TEX_TableIcon");
                _textureActiveMarker = content.Load<Texture2D>("Textures/System/TEX_GameIconsLarge");
                _textureEmptyCard = content.Load<Texture2D>("Textures/Cards/TEX_EmptyCard");

                // Load valid marker
                _modelValidMarker = new RigidBodyModel(content, "Models/MDL_ValidCardMarker");
                // Frame ranges must stay matched to the loop lengths in UpdateMarkers: 20 frames
                // here.
                _modelValidMarker.AddAnimationTrack(AnimTrack.Idle, 0, 0);
                _modelValidMarker.AddAnimationTrack(AnimTrack.Show, 0, 19);

                // Load active marker
                _modelActiveMarker = new RigidBodyModel(content, "Models/MDL_ActiveCardMarker");
                _modelActiveMarker.AddAnimationTrack(AnimTrack.Idle, 0, 0);
                // 120 frames, matching the 120-count wrap of the active counter.
                _modelActiveMarker.AddAnimationTrack(AnimTrack.Show, 0, 119);

                // Load card
                _modelCard = new RigidBodyModel(content, "Models/MDL_TableCard");
                _modelCard.AddAnimationTrack(AnimTrack.Idle, 0, 0);
                _modelCard.AddAnimationTrack(AnimTrack.Hide, 0, 30);
                // Show starts where Hide ends, and Replace plays both in one pass.
                _modelCard.AddAnimationTrack(AnimTrack.Show, 30, 60);
                _modelCard.AddAnimationTrack(AnimTrack.Replace, 0, 60);

                _staticLoaded = true;
            }
        }

        /// <summary>
        /// Update marker time
        /// </summary>
        public static void UpdateMarkers()
        {
            // Call once per frame. Each counter wraps at its marker's Show length, so the marker
            // loops without a jump.
            _counterActiveMarker++;
            if (_counterActiveMarker >= 120)
                _counterActiveMarker -= 120;

            _counterValidMarker++;
            if (_counterValidMarker >= 20)
                _counterValidMarker -= 20;
        }

        /// <summary>
        /// Draw this CardSlot with a card in it
        /// </summary>
        /// <param name="gcm">Card to be drawn</param>
        public void Draw(GameCardModel gcm)
        {
            var graphics = ALDARO_Game.Manager_Graphics;
            // Each child pushes one spread offset, so the stack fans out one step further per
            // child.
            var childcount = gcm.Children.Count;

            // Transform world by rotation
            graphics.TransformWorldMatrix(Matrix.CreateRotationZ(Rotation));

            // Transform world by position
            graphics.TransformWorldMatrix(Matrix.CreateTranslation(Position));

            // If Spread is greater than zero (Card should show child)
            if (Spread > 0)
            {
                // Transform world by spread
                for (var i = 0; i < childcount; ++i)
                {
                    // Full spread uses the constant directly; any other value lerps between
                    // identity and OffsetChild.
                    if (Spread == 1.0f)
                        graphics.TransformWorldMatrix(OffsetChild);
                    else
                        graphics.TransformWorldMatrix(Matrix.Lerp(OffsetZero, OffsetChild, Spread));
                }

                // For each child card
                foreach (var child in Enumerable.Reverse(gcm.Children))
                {
                    // Get texture
                    var texture = child.Card.View.CardTexture;

                    // Check if texture is loaded
                    if (texture != null)
                    {
                        // Set texture to gcm texture
                        _modelCard.Texture = texture;

                        // If show animation is playing
                        if (TimeSegment != null && Animation != AnimTrack.Idle)
                            _modelCard.Draw(Animation, TimeSegment.Counter);

                        // If show animation is not playing
                        else
                            _modelCard.Draw(AnimTrack.Idle, 0);

                        // The texture is cleared after each draw so a later model draw cannot
                        // reuse this card's texture.
                        _modelCard.Texture = null;
                    }

                    // If texture is not loaded
                    else
                        _modelCard.Texture = null;

                    // Transform world by -spread
                    graphics.PopWorldMatrix();
                }
            }

            // Gets texture
            var tex = gcm.Card.View.CardTexture;

            // If texture is loaded
            if (tex != null)
            {
                // Set texture to gcm card texture
                _modelCard.Texture = tex;

                // If show animation is playing
                if (TimeSegment != null && Animation != AnimTrack.Idle)
                    _modelCard.Draw(Animation, TimeSegment.Counter);

                // If show animation is not playing
                else
                    _modelCard.Draw(AnimTrack.Idle, 0);

                _modelCard.Texture = null;
            }

            // If texture is not loaded
            else
                _modelCard.Texture = null;

            // Pop
            graphics.PopWorldMatrix();
            // These two pops match the rotation and position pushes. The child offsets were
            // already popped in the loop.
            graphics.PopWorldMatrix();
        }

        /// <summary>
        /// Draw this CardSlot with a deck in it
        /// </summary>
        /// <param name="deck">Deck of cards</param>
        public void Draw(DrawableGameDeck deck)
        {
            var graphics = ALDARO_Game.Manager_Graphics;

            // Transform world by rotation
            graphics.TransformWorldMatrix(Matrix.CreateRotationZ(Rotation));

            // Transform world by position
            graphics.TransformWorldMatrix(Matrix.CreateTranslation(Position));

            // Set texture to gcm card texture
            _modelCard.Texture = deck.Texture ?? _textureEmptyCard;

            // If show animation is playing
            if (TimeSegment != null && Animation != AnimTrack.Idle)
                _modelCard.Draw(Animation, TimeSegment.Counter);

            // If show animation is not playing
            else
                _modelCard.Draw(AnimTrack.Idle, 0);

            _modelCard.Texture = null;

            // Pop
            graphics.PopWorldMatrix();
            graphics.PopWorldMatrix();
        }

        /// <summary>
        /// Draw the valid marker at this CardSlot
        /// </summary>
        public void DrawValidMarker()
        {
            var graphics = ALDARO_Game.Manager_Graphics;

            // Transform world by position
            graphics.TransformWorldMatrix((Matrix.CreateTranslation(Position)));

            // Give marker texture and draw
            _modelValidMarker.Texture = _textureValidMarker;
            // Markers push position only, no rotation, so they stay straight whatever tilt the
            // slot card has.
            _modelValidMarker.Draw(AnimTrack.Show, _counterValidMarker);

            // Pop
            graphics.PopWorldMatrix();
        }

        /// <summary>
        /// Draw the active marker at this CardSlot
        /// </summary>
        public void DrawActiveMarker()
        {
            var graphics = ALDARO_Game.Manager_Graphics;

            // Transform world by position
            graphics.TransformWorldMatrix((Matrix.CreateTranslation(Position)));

            // Give marker texture and draw
            _modelActiveMarker.Texture = _textureActiveMarker;
            _modelActiveMarker.Draw(AnimTrack.Show, _counterActiveMarker);

            // Pop
            graphics.PopWorldMatrix();
        }

        #endregion
    }
}
