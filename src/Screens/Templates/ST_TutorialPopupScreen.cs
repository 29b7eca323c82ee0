/*
 * Tutorial popup over a duel. It lays its text out as a column of captions alternating between the
 * left and right edges, fades them in, waits for a click, fades them out and then resumes the
 * duel. _tutorialText must be set before Load, which builds captions only while the current duel's
 * ShowTutorial is true. Update drives a Hidden, Showing, Visible, Hiding cycle with one shared
 * counter, and DrawContents tints every caption with the colour that cycle computes.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using ALDARO.Input;
using ALDARO.Graphics;
using ALDARO.Graphics.Sequence;
using ALDARO.GameLogic;

namespace ALDARO.Screens.Templates
{
    public class ST_TutorialPopupScreen : Screen
    {
        /// <summary>
        /// Its constructor reads the static font and texture, so LoadStatic must have run before
        /// any caption is built.
        /// </summary>
        public class TutorialCaption : TextBox
        {
            public static SpriteFont CB_Font;
            public static Texture2D CB_BackgroundTexture;

            public Rectangle Boundary;
            public bool LeftAligned;

            public TutorialCaption( string text ) : base( text, CB_Font, 320, true )
            {
                BackgroundTexture = CB_BackgroundTexture;
            }
        }

        #region View State Management

        /// <summary>
        /// Load moves Hidden to Showing, Update moves Showing to Visible and Hiding to Hidden, and
        /// Hide moves Visible to Hiding.
        /// </summary>
        enum TutorialViewState
        {
            Hidden,
            Showing,
            Visible,
            Hiding
        }

        /// <summary>
        /// Length of each fade in Update calls; the counter must pass it before the state advances.
        /// </summary>
        float _fadeDuration = 30f;
        
        TutorialViewState _viewState;
        float _xSpacing = 20f;
        float _ySpacing = 20f;

        /// <summary>
        /// Set by the caller before Load; each string becomes one caption.
        /// </summary>
        public string[] _tutorialText;
        public TutorialCaption[] _tutorialCaptions;
        Color _drawColour = Color.White;
        int _counter;

        /// <summary>
        /// False when there are no captions, or when the popup is hidden or fading out; true while
        /// it is fading in or fully visible.
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool result = true;
                
                if ( _tutorialCaptions == null )
                {
                    result = false;
                }

                if ( _viewState == TutorialViewState.Hidden || _viewState == TutorialViewState.Hiding )
                {
                    result = false;
                }

                return result;
            }
        }

        public void Hide()
        {
            _counter = 0;
            _viewState = TutorialViewState.Hiding;

            // Clearing the duel's flag stops a later Load from building the captions again.
            ALDARO_Game.Manager_Campaign.CurrentDuel.ShowTutorial = false;
        }

        #endregion

        #region Initialise and Load

        public ST_TutorialPopupScreen()
        {
            ConsumeInput = true;

            LocalInputs = InputSample.Click;
        }

        /// <summary>
        /// Shared by every instance, so the font and caption texture load only once for the class.
        /// </summary>
        static bool _staticLoaded;

        protected override void LoadStatic( ContentManager content )
        {
            if ( !_staticLoaded )
            {
                TutorialCaption.CB_Font = content.Load<SpriteFont>( "Fonts/SPF_ToolTip" );
                TutorialCaption.CB_BackgroundTexture = content.Load<Texture2D>( "Textures/System/TEX_Caption2" );

                _staticLoaded = true;
            }

            base.LoadStatic( content );
        }

        protected override void Load( ContentManager content )
        {
            Duel d = ALDARO_Game.Manager_Campaign.CurrentDuel;

            // Without text, a duel or the tutorial flag, captions stay null and the view state is
            // left unchanged; on a fresh instance that state is Hidden, so Update resumes the duel
            // at once.
            if ( _tutorialText != null && d != null && d.ShowTutorial )
            {
                // Captions stack downward from y 180 with a gap of 20. For example, a 200 by 60
                // caption goes at (20, 180); the next starts at y 180 + 60 + 20 = 260 and, if it
                // is also 200 wide, sits at x 480 - (20 + 200) = 260.
                float nextYPos = 180f;
                bool leftAligned = true;

                List<TutorialCaption> captionList = new List<TutorialCaption>( );

                foreach ( string s in _tutorialText )
                {
                    TutorialCaption caption = new TutorialCaption( s );

                    if ( leftAligned )
                    {
                        caption.Boundary = new Rectangle( ( int )_xSpacing, ( int )nextYPos, caption.Width, caption.Height );
                    }
                    else
                    {
                        caption.Boundary = new Rectangle( ( int )( 480f - ( _xSpacing + caption.Width ) ), (int)nextYPos, caption.Width, caption.Height );
                    }

                    nextYPos = nextYPos + caption.Height + _ySpacing;

                    leftAligned = !leftAligned;

                    captionList.Add( caption );
                }

                // An empty text array leaves the captions null, which disables the popup and skips
                // drawing.
                if ( captionList.Count > 0 )
                {
                    _tutorialCaptions = captionList.ToArray( );
                }
                else
                {
                    _tutorialCaptions = null;
                }

                // Starts fully transparent so the fade-in begins from nothing.
                _drawColour = new Color( 255, 255, 255, 0 );
                _viewState = TutorialViewState.Showing;
                _counter = 0;
            }
            else
            {
                _tutorialCaptions = null;
            }

            base.Load( content );
        }

        /// <summary>
        /// Destroys each caption and drops the array, so Enabled turns false.
        /// </summary>
        public override void UnloadContent( )
        {
            if ( _tutorialCaptions != null )
            {
                foreach ( TutorialCaption tc in _tutorialCaptions )
                {
                    tc.Destroy( );
                }

                _tutorialCaptions = null;
            }

            base.UnloadContent( );
        }

        protected override bool HandleNewInputLocal( InputHandler input, InputSample sample )
        {
            switch ( sample )
            {
                case InputSample.Click:

                    if ( _viewState == TutorialViewState.Visible )
                    {
                        Hide( );

                        ALDARO_Game.Manager_Audio.PlayEffect( "SFX_hit_dull" );
                    }

                    // Clicks are swallowed in every state, but only a fully visible popup reacts,
                    // so clicks during a fade do nothing.
                    return true;

                default:
                    return false;
            }
        }
        #endregion

        public override void Update( GameTime gameTime )
        {
            // Reset to opaque white on each update; only the fade branches lower the alpha, so
            // Visible draws at full strength.
            _drawColour = Color.White;

            // Read without a null check, so a duel must exist while the popup updates.
            Duel duel = ALDARO_Game.Manager_Campaign.CurrentDuel;
            
            // resume the duel once the tutorial message has gone
            if ( _viewState == TutorialViewState.Hidden && duel.UpdateState == DuelUpdateState.Inactive )
            {
                // Covers both a finished fade-out and a popup that never showed.
                duel.UpdateState = DuelUpdateState.Active;
            }

            if ( _viewState == TutorialViewState.Showing )
            {
                _counter++;

                // Fade-in alpha is 255 × counter / 30, for example 127 at counter 15 after
                // truncation; counter 31 exceeds 30 and switches to Visible.
                if ( _counter > _fadeDuration )
                {
                    _counter = 0;
                    _viewState = TutorialViewState.Visible;
                }
                else
                {
                    _drawColour.A = ( byte )( 255f * _counter / _fadeDuration );
                }
            }

            if ( _viewState == TutorialViewState.Hiding )
            {
                _counter++;

                if ( _counter > _fadeDuration )
                {
                    _counter = 0;
                    _viewState = TutorialViewState.Hidden;
                }
                else
                {
                    // Mirrors the fade-in: 255 - 255 × counter / 30 reaches 0 at counter 30, one
                    // update before the state becomes Hidden.
                    _drawColour.A = ( byte )( 255 - ( 255f * _counter / _fadeDuration ) );
                }
            }

            base.Update( gameTime );
        }

        protected override void DrawContents( SpriteBatch spriteBatch )
        {
            if ( _tutorialCaptions != null && _viewState != TutorialViewState.Hidden )
            {
                // NonPremultiplied blending applies _drawColour's alpha as plain transparency to
                // each caption texture; AlphaBlend is restored before the base class draws.
                spriteBatch.GraphicsDevice.BlendState = BlendState.NonPremultiplied;

                foreach ( TutorialCaption tc in _tutorialCaptions )
                {
                    spriteBatch.Draw( tc.Texture, tc.Boundary, _drawColour );
                }

                spriteBatch.GraphicsDevice.BlendState = BlendState.AlphaBlend;
            }

            base.DrawContents( spriteBatch );
        }
    }
}
