/*
 * Base node of a screen tree. Each screen holds an ordered list of child screens, and most
 * operations recurse through it: shape and orientation changes, view state, current layout,
 * initialisation, content loading and unloading, updates, drawing and render-target handling.
 * Input is offered to a screen's own handler first, then to its children newest-first, and a child
 * that consumes input hides its older siblings. Shared debug assets live in static fields, loaded
 * once by LoadStatic and cleared when any loaded screen unloads. PostCaptureRequest queues
 * CaptureScreen with the render-target manager, which draws the subtree into this screen's own
 * target.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.GrabBag;

namespace ALDARO.Screens
{
    /// <summary>
    /// Screen objects should all inherit from the this class.
    /// </summary>
    public class Screen
    {
        private ScreenOrientation _orientation;
        /// <summary>
        /// Set only by the ProjectionMatrix setter. Draw applies the projection, and pops it
        /// afterwards, only while this is true.
        /// </summary>
        private bool UsesCustomProjection;
        /// <summary>
        /// Set only by the ViewMatrix setter. The field initialiser of _viewMatrix below does not
        /// run that setter, so this stays false and the default camera is not applied until
        /// ViewMatrix is assigned.
        /// </summary>
        private bool UsesCustomView;
        protected bool OverrideChildHandling;

        public string Name = "Not Set";
        /// <summary>
        /// Transparent black. CaptureScreen clears the capture target with it, so areas nothing
        /// draws over stay transparent.
        /// </summary>
        private Color _clearColour = new Color(0, 0, 0, 0);
        /// <summary>
        /// Rectangle.Empty means not set yet; both rect getters fill it lazily from the platform's
        /// virtual screen boundaries.
        /// </summary>
        private Microsoft.Xna.Framework.Rectangle _portraitRectangle = Microsoft.Xna.Framework.Rectangle.Empty;
        private Microsoft.Xna.Framework.Rectangle _landscapeRectangle = Microsoft.Xna.Framework.Rectangle.Empty;
        private Matrix _projectionMatrix = Matrix.Identity;
        private Matrix _viewMatrix = Matrix.CreateLookAt(new Vector3(0, 0, 400), new Vector3(0, 0, 0), Vector3.Up);

        private ScreenViewState _viewState = ScreenViewState.Hidden;
        /// <summary>
        /// Order matters: the last child counts as the most recent, so it is drawn last and offered
        /// input first.
        /// </summary>
        protected LinkedList<Screen> Children = new LinkedList<Screen>();
        private LayoutScreen _currentLayout;
        /// <summary>
        /// Input flags this screen needs for itself, merged after its children's flags in
        /// RequiredInputs.
        /// </summary>
        protected InputSample LocalInputs;
        /// <summary>
        /// When true, a parent stops at this child and offers neither input nor collects required
        /// inputs from older siblings.
        /// </summary>
        private bool _consumeInput = false;

        private bool _loaded;
        private bool _persistant;

        // cleared again when a loaded screen unloads the shared assets
        static private bool _staticLoaded = false;
        protected static SpriteFont DebugFont { get; private set; }
        protected static Texture2D TextureFiller { get; private set; }
        protected static Texture2D TextureTouch { get; private set; }

        /// <summary>
        /// True from PostCaptureRequest until CaptureScreen runs, so at most one capture is queued
        /// per screen at a time.
        /// </summary>
        private bool _screenTargetPending;
        private RenderTarget2D _screenTarget;
        /// <summary>
        /// Remembers, from PauseRenderTargets to ResetRenderTargets, whether a capture existed and
        /// must be taken again.
        /// </summary>
        private bool _renderTargetNeedsReset;

        protected Screen()
        {
        }

        protected Color ClearColour
        {
            get
            {
                return _clearColour;
            }
        }

        protected STK1Manager_Screen Manager
        {
            get
            {
                return ALDARO_Game.Manager_Screen;
            }
        }

        /// <summary>
        /// Percentages are not clamped. Example: r at (10, 20), sized 200 by 100, with 50 and 25
        /// gives steps of 2 and 1, so the point is (110, 45).
        /// </summary>
        public static Microsoft.Xna.Framework.Vector2 GetPointInsideRectangle(Microsoft.Xna.Framework.Rectangle r, int percentX, int percentY)
        {
            var xStep = r.Width / 100f;
            var yStep = r.Height / 100f;

            return new Microsoft.Xna.Framework.Vector2((xStep * percentX) + r.X, (yStep * percentY) + r.Y);
        }

        /// <summary>
        /// Divides by the graphics manager's screen transform scale to turn device coordinates into
        /// virtual ones. With a scale of 2 on both axes, (300, 100) becomes (150, 50). Deltas
        /// passed here are scaled the same way.
        /// </summary>
        public static Microsoft.Xna.Framework.Vector2 GetCorrectedInputPosition(Microsoft.Xna.Framework.Vector2 input)
        {
            var graphics = ALDARO_Game.Manager_Graphics;

            return new Microsoft.Xna.Framework.Vector2(input.X / graphics.ScreenTransformScaleX, input.Y / graphics.ScreenTransformScaleY);
        }

        /// <summary>
        /// PortraitRectangle
        /// </summary>
        public Microsoft.Xna.Framework.Rectangle PortraitRect
        {
            get
            {
                // Because Empty marks unset, a truly empty rectangle cannot be stored: the next
                // read replaces it with the platform boundaries. The lazy fill also calls
                // OnShapeChange.
                if (_portraitRectangle == Microsoft.Xna.Framework.Rectangle.Empty)
                {
                    _portraitRectangle = ALDARO_Game.Manager_Platform.VirtualScreenBoundaries;
                    OnShapeChange(_portraitRectangle);
                }
                return _portraitRectangle;
            }

            set
            {
                _portraitRectangle = value;
                OnShapeChange(_portraitRectangle);

                // recursively update the portrait rect
                foreach (var it in Children)
                {
                    // Going through each child's setter means every screen in the subtree also
                    // gets OnShapeChange.
                    it.PortraitRect = value;
                }
            }
        }

        /// <summary>
        /// LandscapeRectangle
        /// </summary>
        public Microsoft.Xna.Framework.Rectangle LandscapeRect
        {
            get
            {
                // Unlike PortraitRect, neither the lazy fill nor the setter here calls
                // OnShapeChange.
                if (_landscapeRectangle == Microsoft.Xna.Framework.Rectangle.Empty)
                {
                    _landscapeRectangle = ALDARO_Game.Manager_Platform.VirtualScreenBoundaries;
                }
                return _landscapeRectangle;
            }

            set
            {
                _landscapeRectangle = value;

                // recursively update the landscape rect
                foreach (var it in Children)
                {
                    it.LandscapeRect = value;
                }
            }
        }

        public ScreenOrientation Orientation
        {
            get
            {
                return _orientation;
            }

            set
            {
                _orientation = value;

                // recursively update the orientation
                foreach (var it in Children)
                {
                    it.Orientation = value;
                }
            }
        }

        protected Matrix ProjectionMatrix
        {
            get
            {
                return _projectionMatrix;
            }

            set
            {
                _projectionMatrix = value;
                // Identity counts as no custom projection, so setting Identity stops Draw from
                // applying and popping a projection.
                if (_projectionMatrix != Matrix.Identity)
                {
                    UsesCustomProjection = true;
                }
                else
                {
                    UsesCustomProjection = false;
                }
            }
        }

        protected Matrix ViewMatrix
        {
            get
            {
                return _viewMatrix;
            }

            set
            {
                // The matrix is compared with the graphics manager's current view at the moment it
                // is set. A matrix equal to that view is not treated as custom, even if the view
                // changes later.
                _viewMatrix = value;

                // reset 'UsesCustomView'
                if (_viewMatrix != ALDARO_Game.Manager_Graphics.CurrentViewMatrix)
                {
                    UsesCustomView = true;
                }
                else
                {
                    UsesCustomView = false;
                }
            }
        }

        /// <summary>
        /// UpdateLayoutContext - updates the local context associated with the UI and any properties you wish to visually update based on it (e.g. button text)
        /// </summary>
        public virtual void UpdateLayout(bool ads)
        {
            // Recurses through every child; LayoutScreen.TakeFocus calls this with its ads flag.
            foreach (var it in Children)
            {
                it.UpdateLayout(ads);
            }            
        }

        /// <summary>
        /// OnShapeChange
        /// </summary>
        /// <param name="newShape"></param>
        public virtual void OnShapeChange(Microsoft.Xna.Framework.Rectangle newShape)
        {
        }

        /// <summary>
        /// ViewState
        /// </summary>
        public ScreenViewState ViewState
        {
            get
            {
                return _viewState;
            }

            set
            {
                // Only this screen's OnShow, OnFreeze or OnHide runs. Children receive the new
                // state through RecursiveViewState, which sets their field without calling their
                // hooks.
                _viewState = value;

                // call the appropriate virtual function
                switch (value)
                {
                    case ScreenViewState.Visible:
                        OnShow();
                        break;
                    case ScreenViewState.Frozen:
                        OnFreeze();
                        break;
                    case ScreenViewState.Hidden:
                        OnHide();
                        break;
                }

                // then update the children
                foreach (var it in Children)
                {
                    it.RecursiveViewState = value;
                }
            }
        }
        /// <summary>
        /// Write-only. Sets the state down the whole subtree without firing any view hooks.
        /// </summary>
        private ScreenViewState RecursiveViewState { set { _viewState = value; foreach (var it in Children) { it.RecursiveViewState = value; } } }

        /// <summary>
        /// OnShow
        /// Called when the ViewState is set to Visible
        /// </summary>
        public virtual void OnShow()
        {
        }

        /// <summary>
        /// OnFreeze
        /// Called when the ViewState is set to Frozen
        /// </summary>
        public virtual void OnFreeze()
        {
        }

        /// <summary>
        /// OnHide
        /// Called when the ViewState is set to Hidden
        /// </summary>
        public virtual void OnHide()
        {
        }

        /// <summary>
        /// CurrentLayout
        /// </summary>
        protected LayoutScreen CurrentLayout
        {
            get
            {
                return _currentLayout;
            }

            set
            {
                _currentLayout = value;

                // update the children next
                foreach (var it in Children)
                {
                    it.CurrentLayout = value;
                }
            }
        }

        public bool IsScreenReferenced(Screen other)
        {
            // == is reference equality here, as Screen does not overload it. The result is true
            // when other is this screen or anywhere below it, and the loop keeps visiting children
            // after a match.
            var isRef = this == other;

            if (!isRef)
            {
                foreach (var it in Children)
                {
                    isRef |= it.IsScreenReferenced(other);
                }
            }
            
            return isRef;
        }

        public InputSample RequiredInputs
        {
            get 
            {
                // Starts empty, unlike LayoutScreen.Inputs. Children are read newest-first, and
                // the walk stops after the first one that consumes input, including that child's
                // own flags. With children A, B and C, where B consumes, A is skipped.
                var inputs = InputSample.None;

                // iterate in the reverse direction, to ensure the most recently (i.e. deepest) screen gets the
                // first shot at handling input
                foreach (var it in Children.Reverse())
                {
                    inputs |= it.RequiredInputs;
                    if (it.ConsumeInput)
                    {
                        break;
                    }
                }

                inputs |= LocalInputs;

                return inputs;
            }
        }

        public bool ConsumeInput
        {
            get { return _consumeInput; }
            protected set { _consumeInput = value; }
        }

        protected virtual bool HandleNewInputLocal(Input.InputHandler input, InputSample sample)
        {
            // should call down to the first screen in the hierarchy
            return false;
        }

        /// <summary>
        /// Returns true as soon as any screen handles the sample. A child that consumes input stops
        /// the search even when it did not handle the sample, so its older siblings never see it.
        /// </summary>
        public bool HandleNewInput(Input.InputHandler input, InputSample sample)
        {
            // parent first!
            if (HandleNewInputLocal(input, sample))
            {
                return true;
            }

            // iterate in the reverse direction, to ensure the most recently (i.e. deepest) screen gets the
            // first shot at handling input
            foreach (var it in Children.Reverse())
            {
                if (it.HandleNewInput(input, sample))
                {
                    return true;
                }
                if (it.ConsumeInput)
                {
                    break;
                }
            }

            return false;
        }

        public ResourceContext ResourceContext { get; set; }
        public bool IsLoaded
        {
            get
            {
                return _loaded;
            }
            private set
            {
                _loaded = value;
            }
        }

        public bool IsPersistant
        {
            get
            {
                return _persistant;
            }

            protected set
            {
                _persistant = value;
            }
        }

        public virtual void Initialise()
        {
            // recursively perform initialisation on the children
            foreach (var it in Children)
            {
                it.Initialise();
            }
        }

        /// <summary>
        /// Overrides must call this base version, since IsLoaded is what stops LoadContent from
        /// acquiring the resource context and loading again on later calls.
        /// </summary>
        protected virtual void Load(ContentManager content)
        {
            // set first, threading issues
            IsLoaded = true;
        }

        /// <summary>
        /// Load
        /// </summary>
        public void LoadContent()
        {
            // Runs on every call; the static flag keeps the shared assets from being loaded again
            // while they are set.
            LoadStatic(Manager.Game.Content);

            // A missing resource context defaults to the game's default one, and Acquire comes
            // before Load; UnloadContent releases it again.
            if (!IsLoaded)
            {
                if (ResourceContext == null)
                {
                    ResourceContext = ALDARO_Game.ResourceContexts[RC.Default];
                }

                ResourceContext.Acquire();
                Load(ResourceContext.Content);
            }

            // recursively load the layouts children
            foreach (var it in Children)
            {
                // Children load after their parent, and they are visited even when the parent was
                // already loaded.
                it.LoadContent();
            }
        }

        /// <summary>
        /// Loads through the game's main ContentManager rather than through this screen's resource
        /// context.
        /// </summary>
        protected virtual void LoadStatic(ContentManager content)
        {
            if (!_staticLoaded)
            {
                Screen.DebugFont = content.Load<SpriteFont>("System/SPF_Default");
                Screen.TextureFiller = content.Load<Texture2D>("Textures/System/TEX_Filler");
                Screen.TextureTouch = content.Load<Texture2D>("Textures/System/TEX_TouchIcon");
                _staticLoaded = true;
            }
        }

        /// <summary>
        /// Unload
        /// 
        /// Note that LoadStatic is not handled way for the moment due to its great complexities. We may roll this out to other patterns at a later date.
        /// </summary>
        public virtual void UnloadContent()
        {
            // not loaded..fine by me..
            if (IsLoaded)
            {
                // The shared static assets are cleared by any loaded screen that unloads, and
                // _staticLoaded with them, so the next LoadStatic loads them again.
                Screen.DebugFont = null;
                Screen.TextureFiller = null;
                Screen.TextureTouch = null;
                _staticLoaded = false;
                IsLoaded = false;
                // Pairs with the Acquire in LoadContent and runs only for a loaded screen, so a
                // screen that never loaded releases nothing.
                ResourceContext.Release();
            }

            if (ScreenTarget != null)
            {
                // Assigning null goes through the ScreenTarget setter, which disposes the target
                // and lowers the manager's count.
                ScreenTarget = null;
            }            

            foreach (var it in Children)
            {
                // A child is skipped only when it is persistent and is still referenced from the
                // screen manager's Layout tree; any other child unloads.
                if (!it.IsPersistant || !Manager.Layout.IsScreenReferenced(it))
                {
                    it.UnloadContent();
                }
            }
        }

        /// <summary>
        /// ScreenTarget
        /// </summary>
        protected RenderTarget2D ScreenTarget
        {
            get
            {
                return _screenTarget;
            }

            private set
            {
                // The previous target is disposed on every assignment, including when a new one
                // replaces it.
                if (_screenTarget != null)
                {
                    _screenTarget.Dispose();
                }

                // The manager's count moves only when the target goes from null to non-null or
                // back; swapping one target for another leaves it unchanged.
                if (_screenTarget != null && value == null)
                {
                    ALDARO_Game.Manager_Screen.NumScreenTargets--;
                }

                if (_screenTarget == null && value != null)
                {
                    ALDARO_Game.Manager_Screen.NumScreenTargets++;
                }


                _screenTarget = value;
            }
        }

        /// <summary>
        /// ScreenCapture
        /// </summary>
        public Texture2D ScreenCapture
        {
            get 
            {
                // RenderTarget2D is a Texture2D, so the capture is returned as it is; the result
                // is null when no capture exists.
                if (ScreenTarget != null)
                {
                    return ScreenTarget;
                }
                return null;
            }
        }

        /// <summary>
        /// Draw
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Matrices are applied for the whole subtree, and the pops at the end follow these
            // same flags, so the flags must not change during Draw.
            if (UsesCustomProjection)
            {
                ALDARO_Game.Manager_Graphics.CurrentProjectionMatrix = ProjectionMatrix;
            }

            if (UsesCustomView)
            {
                ALDARO_Game.Manager_Graphics.CurrentViewMatrix = ViewMatrix;
            }

            foreach (var it in Children)
            {
                // Children draw first, so this screen's own contents paint over them.
                it.Draw(spriteBatch);
            }

            DrawContents(spriteBatch);

            if (UsesCustomProjection)
            {
                ALDARO_Game.Manager_Graphics.PopProjectionMatrix();
            }

            if (UsesCustomView)
            {
                ALDARO_Game.Manager_Graphics.PopViewMatrix();
            }
        }

        protected virtual void DrawContents(SpriteBatch spriteBatch)
        {
        }

        private bool CaptureScreen()
        {
            var graphics = ALDARO_Game.Manager_Graphics;
            var platform = ALDARO_Game.Manager_Platform;

            // need to use scaled screen region (always want to capture at best possible resolution)
            var region = platform.GetScaledScreenRegion(PortraitRect);

            // The target is recreated only when it is missing or when the scaled portrait region
            // has changed size; the setter disposes the old one.
            if (ScreenTarget == null || ScreenTarget.Width != region.Width || ScreenTarget.Height != region.Height)
            {
                ScreenTarget = new RenderTarget2D(graphics.Device, region.Width, region.Height, false, platform.ValidRTSurfaceFormat_Alpha, DepthFormat.None);   
            }

            graphics.Device.SetRenderTarget(ScreenTarget);
            graphics.Device.Clear(ClearColour);

            graphics.BeginSpriteBatch(true);

            // Draws this whole subtree, custom matrices included, into the bound target;
            // SetRenderTarget(null) afterwards returns drawing to the back buffer.
            Draw(graphics.Sprite);

            graphics.EndSpriteBatch();            

            graphics.Device.SetRenderTarget(null);
            // Clearing the flag lets PostCaptureRequest queue a new capture.
            _screenTargetPending = false;
            return true;
        }

        public void PostCaptureRequest()
        {
            if (!_screenTargetPending)
            {
                // Queues CaptureScreen with the render-target manager instead of drawing now;
                // repeated calls before it runs are ignored.
                ALDARO_Game.Manager_RenderTarget.PushDelegate(CaptureScreen, 5);
                _screenTargetPending = true;
            }
        }

        public void PauseRenderTargets()
        {
            // Drops the capture and notes that one existed, so ResetRenderTargets asks for a fresh
            // capture only for screens that had one.
            if (ScreenTarget != null)
            {
                ScreenTarget.Dispose();
                ScreenTarget = null;
                _renderTargetNeedsReset = true;
            }
            else
            {
                _renderTargetNeedsReset = false;
            }

            foreach (var it in Children)
            {
                it.PauseRenderTargets();
            }
        }

        public void ResetRenderTargets()
        {
            // Only a screen that had a target when paused queues a new capture. The flag is
            // cleared, so a second reset does nothing.
            if (_renderTargetNeedsReset)
            {
                PostCaptureRequest();
                _renderTargetNeedsReset = false;
            }

            foreach (var it in Children)
            {
                it.ResetRenderTargets();
            }
        }

        /// <summary>
        /// Overrides such as LayoutScreen.Update call this base version so that the children keep
        /// updating.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            // Recursively call the child's update functions
            foreach (var it in Children)
            {
                it.Update(gameTime);
            }
        }
    }
}
