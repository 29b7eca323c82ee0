/*
 * Drawer panel with a 60-pixel handle docked at the top or bottom, showing a LayoutScreen as its
 * contents. Open and Close set HandleMomentum to plus or minus 68, and each Update moves the
 * handle that far through MoveHandle, clamped between the top and bottom stops. Reaching a stop
 * sets the state to Open or Closed, depending on the dock edge. The CurrentState setter then
 * shows, hides or freezes the contents and calls the hooks. UpdateLayout must run to size the
 * stops and place the handle, and the static CurrentlyOpenScreen lets only one drawer take input
 * at a time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ALDARO.Input;
using ALDARO.GrabBag;

namespace ALDARO.Screens.Templates
{
    public class ST_RetractableScreen : Screen
    {
        /// <summary>
        /// When false, all input is ignored.
        /// </summary>
        public bool Enabled = true;
        public enum DockLocation { Top, Bottom }
        public enum State { Closed, Open, Moving }

        private DockLocation _dock = DockLocation.Bottom;

        /// <summary>
        /// Area given to the contents as their PortraitRect. UpdateLayout sets its height to the
        /// screen height minus 180.
        /// </summary>
        private Rectangle _contentsBoundary = new Rectangle(0, 0, 480, 540);

        private State _currentState;

        private LayoutScreen _contents;

        /// <summary>
        /// Destination rectangle for the contents' capture. UpdateLayout sizes it like
        /// _contentsBoundary, and DrawContents moves it with the handle.
        /// </summary>
        private Rectangle HandleContentsRect = new Rectangle(0, 0, 480, 620);

        private Rectangle HandleRect = new Rectangle(0, 0, 480, 60);

        /// <summary>
        /// Handle hit areas at each stop. After UpdateLayout, the bottom one's Y equals the bottom
        /// stop.
        /// </summary>
        private Rectangle _buttonTop = new Rectangle(0, 120, 480, 60);
        private Rectangle _buttonBottom = new Rectangle(0, 660, 480, 60);

        /// <summary>
        /// Handle stops. The top stop stays at y 120, and UpdateLayout moves the bottom one to the
        /// screen height minus 60.
        /// </summary>
        private Vector2 _positionTop = new Vector2(0, 120);
        private Vector2 _positionBottom = new Vector2(0, 740);

        /// <summary>
        /// Offsets of the contents from the handle. Top-docked contents sit right above the handle
        /// (minus their height), and bottom-docked ones right under it (60, the handle height).
        /// </summary>
        private Vector2 _offsetContentsTop = new Vector2(0, -540);
        private Vector2 _offsetContentsBottom = new Vector2(0, 60);

        private Vector2 _handlePosition;

        private Vector2 OffsetContents;

        public State CurrentState
        {
            get
            {
                return _currentState;
            }
            protected set
            {
                _currentState = value;
                // Every assignment runs these side effects, even when the value is unchanged, so
                // MoveHandle re-freezes the contents on each moving frame.
                switch (_currentState)
                {
                    case State.Open:
                        Contents.ViewState = ScreenViewState.Visible;

                        OnOpenComplete();

                        break;

                    case State.Closed:
                        Contents.ViewState = ScreenViewState.Hidden;

                        // The base OnCloseComplete unloads the contents, so each finished close
                        // frees them.
                        OnCloseComplete();

                        break;

                    case State.Moving:
                        Contents.ViewState = ScreenViewState.Frozen;
                        break;
                }
                    
            }
        }
        protected LayoutScreen Contents 
        { 
            get { return _contents; }
            set 
            { 
                _contents = value; 
                // Assigning contents applies the current boundary as their PortraitRect.
                _contents.PortraitRect = _contentsBoundary;
            } 
        }

        public Texture2D TextureHandle { get; protected set; }

        public DockLocation DockEdge
        {
            get
            {
                return _dock;
            }
            set
            {
                _dock = value;
                
            }
        }

        private Vector2 HandlePosition
        {
            get
            {
                return _handlePosition;
            }
            set
            {
                _handlePosition = value;
            }
        }

        public ST_RetractableScreen()
        {
            ConsumeInput = false;
            LocalInputs = InputSample.Click;
        }
        

        public override void Initialise()
        {
            ConsumeInput = false;

            if (Contents != null)
            {
                Contents.Initialise();
            }

            HandleMomentum = 0;

            // Guarded so OnCloseComplete, which unloads the contents, runs only on a real change.
            // Closed is the enum default, so a fresh screen skips it.
            if (CurrentState != State.Closed)
            {
                CurrentState = State.Closed;
            }

            // Releases the shared open slot if this drawer held it, so other drawers take input
            // again.
            if (CurrentlyOpenScreen == this)
            {
                CurrentlyOpenScreen = null;
            }

            base.Initialise();
        }

        protected override void Load(ContentManager content)
        {
            // Subclasses that set TextureHandle before calling this keep their own texture.
            if (TextureHandle == null)
            {
                TextureHandle = content.Load<Texture2D>("Textures/Menus/Retractable/TEX_Rtrct_Handle");
            }

            base.Load(content);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        protected override bool HandleNewInputLocal(Input.InputHandler input, InputSample sample)
        {
            if (!Enabled)
            {
                return false;
            }

            // Another drawer is open, so this one ignores all input until that drawer closes.
            if (CurrentlyOpenScreen != null && CurrentlyOpenScreen != this)
            {
                return false;
            }

            bool handled = false;

            switch (sample)
            {
                case InputSample.Click:
                    // A tap on the handle counts only when the handle rests at a stop. At the
                    // bottom stop, a bottom-docked drawer is closed, so the tap opens it; a
                    // top-docked one is open there, so the tap closes it.
                    if (HandlePosition == _positionBottom && EDC.IsPointInsideRectangle(input.Position, _buttonBottom))
                    {
                        ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
                        if (DockEdge == DockLocation.Bottom)
                        {
                            Open();
                        }
                        else
                        {
                            Close();
                        }

                        handled = true;
                    }
                    // The top stop mirrors this: a top-docked drawer opens and a bottom-docked one
                    // closes.
                    if (HandlePosition == _positionTop && EDC.IsPointInsideRectangle(input.Position, _buttonTop))
                    {
                        ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
                        if (DockEdge == DockLocation.Top)
                        {
                            Open();
                        }
                        else
                        {
                            Close();
                        }

                        handled = true;
                    }
                    break;
            }

            if (handled)
            {
                return true;
            }

            // Input that misses the handle goes to the contents only while the drawer is fully
            // open.
            if (CurrentState == State.Open)
            {
                return Contents.HandleNewInput(input, sample);
            }

            return handled;

        }

        private int HandleMomentum
        {
            get
            {
                return _handleMomentum;
            }
            set
            {
                _handleMomentum = value;
            }
        }
        private int _handleMomentum;

        /// <summary>
        /// Positive values move the handle up because they are subtracted from Y. The result is
        /// clamped to the two stops.
        /// </summary>
        private void MoveHandle(int pixels)
        {

            if (pixels != 0)
            {
                int newY = (int)(HandlePosition.Y - pixels);


                if (newY > _positionBottom.Y)
                {
                    newY = (int)_positionBottom.Y;
                }
                if (newY < _positionTop.Y)
                {
                    newY = (int)_positionTop.Y;
                }

                HandlePosition = new Vector2(0, newY);

                // Movement ends at a stop. The top stop means closed for a top-docked drawer and
                // open for a bottom-docked one, and the bottom stop means the reverse.
                if (HandlePosition == _positionTop)
                {
                    HandleMomentum = 0;

                    if (DockEdge == DockLocation.Top)
                    {
                        CurrentState = State.Closed;
                    }
                    else
                    {
                        CurrentState = State.Open;
                    }
                    return;
                }

                if (HandlePosition == _positionBottom)
                {
                    HandleMomentum = 0;

                    if (DockEdge == DockLocation.Bottom)
                    {
                        CurrentState = State.Closed;
                    }
                    else
                    {
                        CurrentState = State.Open;
                    }

                    return;
                }

                CurrentState = State.Moving;
                
            }
        }

        public override void Update(GameTime gameTime)
        {
            State lastState = CurrentState;

            if (HandleMomentum != 0)
            {
                MoveHandle(HandleMomentum);
            }

            // A capture is requested once, on the first moving frame, for the image drawn while
            // Moving. While Open, one is requested after every contents update.
            if (lastState != State.Moving && CurrentState == State.Moving)
            {
                Contents.PostCaptureRequest();
            }

            if (CurrentState == State.Open)
            {
                Contents.Update(gameTime);
                Contents.PostCaptureRequest();
            }

            base.Update(gameTime);
        }

        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            // Contents are drawn only while open or moving, but the handle is drawn in every
            // state.
            if (CurrentState == State.Open || CurrentState == State.Moving)
            {
                HandleContentsRect.X = (int)(HandlePosition.X + OffsetContents.X);
                HandleContentsRect.Y = (int)(HandlePosition.Y + OffsetContents.Y);

                spriteBatch.Draw(Contents.ScreenCapture, HandleContentsRect, Color.White);
            }

            HandleRect.X = (int)HandlePosition.X;
            HandleRect.Y = (int)HandlePosition.Y;

            spriteBatch.Draw(TextureHandle, HandleRect, Color.White);

            base.DrawContents(spriteBatch);
        }

        public void Open()
        {
            // Open works only from Closed and Close only from Open, so taps while Moving do
            // nothing.
            if (CurrentState != State.Closed)
            {
                return;
            }

            if (DockEdge == DockLocation.Bottom)
            {
                // For example, with a screen height of 800, a bottom-docked drawer moves 740, 672,
                // ... 128, then clamps at 120 on the tenth update.
                HandleMomentum = 68;
            }
            else
            {
                HandleMomentum = -68;
            }

            OnOpen();

        }
        public void Close()
        {
            if (CurrentState != State.Open)
            {
                return;
            }

            if (DockEdge == DockLocation.Bottom)
            {
                HandleMomentum = -68;
            }
            else
            {
                HandleMomentum = 68;
            }

            OnClose();
        }

        protected virtual void OnOpen()
        {
            ConsumeInput = true;
            CurrentlyOpenScreen = this;
            // Enables the layout's inputs plus the contents' inputs while open. OnClose restores
            // the layout's inputs alone.
            ALDARO_Game.Manager_Input.SetEnabledInputs(CurrentLayout.Inputs | Contents.Inputs);

            if (Contents != null)
            {
                // Contents are loaded when opening starts and unloaded by OnCloseComplete once the
                // drawer is closed.
                Contents.LoadContent();
                Contents.OnShow();
            }


        }

        protected virtual void OnOpenComplete()
        {


        }

        protected virtual void OnClose()
        {
            ConsumeInput = false;
            // The shared slot is released as closing starts, so another drawer can take input
            // while this one is still moving.
            CurrentlyOpenScreen = null;
            ALDARO_Game.Manager_Input.SetEnabledInputs(CurrentLayout.Inputs);

            if (Contents != null)
            {
                Contents.OnHide();
            }


        }

        protected virtual void OnCloseComplete()
        {
            if(_contents != null)
            {
                _contents.UnloadContent();
            }

        }

        /// <summary>
        /// Shared by every retractable screen: the drawer currently open, or null.
        /// </summary>
        private static ST_RetractableScreen CurrentlyOpenScreen;
        /// <summary>
        /// Puts the handle at its closed stop for the dock edge and picks the matching contents
        /// offset.
        /// </summary>
        public void InitialiseHandles()
        {
            if (DockEdge == DockLocation.Bottom)
            {
                HandlePosition = _positionBottom;
                OffsetContents = _offsetContentsBottom;
            }
            else
            {
                HandlePosition = _positionTop;
                OffsetContents = _offsetContentsTop;
            }
        }


        public override void UpdateLayout(bool ads)
        {
            int screenHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;

            if (ads)
            {
                screenHeight -= 80;
            }

            // For example, with a screen height of 800 the contents are 620 tall, the bottom stop
            // and bottom hit area sit at 740, and the top-docked offset is -620. A top-docked
            // drawer opened to 740 therefore shows its contents from 120 to 740.
            _contentsBoundary.Height = screenHeight - 180;
            _contents.PortraitRect = _contentsBoundary;
            // The contents get false for ads because the ad space is already taken out of their
            // boundary here.
            _contents.UpdateLayout(false);

            HandleContentsRect = _contentsBoundary;

            _buttonBottom.Y = screenHeight - 60;

            _positionBottom.Y = screenHeight - 60;
            _offsetContentsTop.Y = -(screenHeight - 180);

            // Places the handle at the closed stop using the new sizes.
            InitialiseHandles();

            base.UpdateLayout(ads);
        }

    }
}
