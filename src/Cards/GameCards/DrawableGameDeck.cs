/*
 * Keeps a cached card-sized picture of a deck. The picture has a background, one of two icons cut
 * from a shared sheet, and a two-digit count of the deck's cards whose model class name is not
 * "Null". Update recounts the deck and, only when the count changes, queues RenderTexture with the
 * render-target manager. RenderTexture creates the render target if it is missing and draws into
 * it. Texture exposes the target only while the count is above zero, and Draw hands the deck to
 * its slot for drawing. The static LoadContent must run before the first render, because the icon
 * sheet and font are shared statics.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ALDARO.Cards.GameCards
{
    public class DrawableGameDeck
    {
        // the thing is, its a deck with an icon
        // so its really just a *card* with an "icon"

        public DrawableGameDeck(GameDeckIcon icon, CardRow row, Texture2D background, Deck deck)
        {
            // The enum is stored as an int and later indexes _sourceIcons, which has two entries,
            // so only icon values 0 and 1 have a source rectangle.
            _icon = (int)icon;
            _background = background;
            _slot = new GameCardSlot(row, -1);
            _deck = deck;
        }

        /// <summary>
        /// Number of cards counted by the last Update; it is also the number drawn on the texture.
        /// </summary>
        private int _count;
        /// <summary>
        /// Count from the previous Update, kept only to detect a change and trigger a redraw.
        /// </summary>
        private int _oldCount;

        private int _icon;
        private Texture2D _background;

        private GameCardSlot _slot;
        private Deck _deck;

        private static Texture2D _iconSheet;
        private static SpriteFont _featureFont;

        private RenderTarget2D _renderTarget;

        public Texture2D Texture
        {
            get
            {
                // An empty deck yields null even though a previously rendered target may still
                // exist, so callers must handle a null texture.
                if (_count > 0)
                {
                    return _renderTarget;
                }

                return null;
            }
        }

        public void PauseRenderTarget()
        {
            ALDARO_Game.Manager_Console.WriteLine("STK1", "Pausing Drawable Game Deck");
            if (_renderTarget != null)
            {
                // Disposing and nulling the target makes the next RenderTexture call build a fresh
                // one.
                _renderTarget.Dispose();
                _renderTarget = null;
            }
        }

        public void ResetRenderTarget()
        {
            ALDARO_Game.Manager_Console.WriteLine("STK1", "Resetting Drawable Game Deck");
            // Queues the same delegate Update uses, but unconditionally, so a target dropped by
            // PauseRenderTarget is rebuilt even when the count has not changed.
            ALDARO_Game.Manager_RenderTarget.PushDelegate(RenderTexture, 4);
        }

        private static Rectangle _destBackground = CardView.FullSizeRect;
        /// <summary>
        /// Indexed by _icon: index 0 is the right half of the second 256-pixel row of the sheet,
        /// and index 1 is the left half.
        /// </summary>
        private static Rectangle[] _sourceIcons = new Rectangle[]
        {
            new Rectangle(256, 256, 256, 256),
            new Rectangle(0, 256, 256, 256)
        };
        
        /// <summary>
        /// Top-left position of the 256x256 icon inside the card-sized target.
        /// </summary>
        private static Vector2 _originIcon = new Vector2(112, 112);
        /// <summary>
        /// Position of the count text, which is drawn at scale 2.
        /// </summary>
        private static Vector2 _originNumber = new Vector2(150, 460);

        private static bool _staticLoaded = false;
        public static void LoadContent(ContentManager content)
        {
            // Repeated calls, for example one per deck instance, load the shared assets only once.
            if (_staticLoaded)
            {
                return;
            }

            _iconSheet = content.Load<Texture2D>("Textures/System/TEX_GameIconsLarge");
            _featureFont = content.Load<SpriteFont>("Fonts/BMF_FeatureLarge");
            _staticLoaded = true;
        }

        public void Update()
        {
            // Trace: if the deck held 3 real cards and one card's model now reports class name
            // "Null", the count goes from 3 to 2 and a redraw is queued. A count that stays the
            // same queues nothing.
            _oldCount = _count;
            _count = 0;
            foreach (var card in _deck.Cards)
            {
                if (card != null && card.Model != null)
                {
                    // The cast assumes every non-null model in the deck is a GameCardModel; any
                    // other model type throws an InvalidCastException.
                    var gameCard = (GameCardModel)(card.Model);
                    if (gameCard.InternalClassName != "Null")
                    {
                        _count++;
                    }
                }
            }

            // A new deck that stays empty never queues a render, because both counts start at 0.
            // Texture returns null in that case anyway.
            if (_oldCount != _count)
            {
                ALDARO_Game.Manager_RenderTarget.PushDelegate(RenderTexture, 4);
            }
        }

        public void Draw()
        {
            if (_slot == null)
            {
                return;
            }

            _slot.Draw(this);
        }

        private bool RenderTexture()
        {
            ALDARO_Game.Manager_Console.WriteLine("STK1", "Rendering Drawable Game Deck");
            var graphics = ALDARO_Game.Manager_Graphics;

            // render to given texture
            if (_renderTarget == null)
            {
                // Created only when missing, so its size is fixed to CardView.FullSizeRect at
                // creation, without mipmaps and in the platform's no-alpha surface format.
                _renderTarget = new RenderTarget2D(graphics.Device,
                                                        CardView.FullSizeRect.Width, CardView.FullSizeRect.Height,
                                                        false,
                                                        ALDARO_Game.Manager_Platform.ValidRTSurfaceFormat_NoAlpha,
                                                        (DepthFormat)(-1));
            }

            graphics.Device.SetRenderTarget(_renderTarget);
            // Clearing first keeps pixels from an earlier render out of areas the background does
            // not cover.
            graphics.Device.Clear(Color.Black);

            ALDARO_Game.Manager_Graphics.BeginSpriteBatch(false);
            graphics.Sprite.Draw(_background, _destBackground, Color.White);
            graphics.Sprite.Draw(_iconSheet, _originIcon, _sourceIcons[_icon], Color.White);
            // "D2" pads to at least two digits: 7 becomes "07", while 123 stays "123".
            graphics.Sprite.DrawString(_featureFont, _count.ToString("D2"), _originNumber, Color.White, 0f, Vector2.Zero, 2f, SpriteEffects.None, 0f);
            ALDARO_Game.Manager_Graphics.EndSpriteBatch();

            // Switches back to the back buffer; without this, later drawing in the frame would go
            // into this target.
            graphics.Device.SetRenderTarget(null);
            return true;
        }
    }
}
