/*
 * Owns the graphics device setup, the sprite batch, helper content, and transform stacks for
 * world, view and projection matrices. The constructor sets back-buffer preferences from the
 * platform manager, Initialize creates the SpriteBatch and attaches device event loggers, and
 * LoadContent loads a filler texture and the debug font. BeginSpriteBatch can apply
 * ScreenTransformMatrix, a scale from virtual to device screen size that is computed on first read
 * and then cached. Each stack's current matrix is its top; Transform pushes a product and Pop
 * restores the previous top.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using static ALDARO.STK1_GameComponents;

namespace ALDARO
{
    public class STK1Manager_Graphics : STK1Manager
    {
        #region Helper Textures and Fonts
        public Texture2D TextureFiller { get; private set; }
        public SpriteFont FontDebug { get; private set; }
        #endregion
        #region Managers
        public GraphicsDeviceManager DeviceManager { get; set; }
        public GraphicsDevice Device { get { return DeviceManager.GraphicsDevice; } }
        
        #endregion
        #region Transform Matrices
        private Stack<Matrix> _worldMatrixStack = new Stack<Matrix>();
        /// <summary>
        /// Reads Identity when the stack is empty; setting pushes rather than replacing, so each
        /// set needs a matching pop.
        /// </summary>
        public Matrix CurrentWorldMatrix
        {
            get
            {
                if(_worldMatrixStack.Count != 0)
                    return _worldMatrixStack.Peek(); 
                else
                    return Matrix.Identity; 
            }
            set{ _worldMatrixStack.Push(value); }
        }
        private Stack<Matrix> _viewMatrixStack = new Stack<Matrix>();
        public Matrix CurrentViewMatrix
        {
            // Unlike the world matrix, this throws if nothing has been pushed yet.
            get { return _viewMatrixStack.Peek(); }
            set { _viewMatrixStack.Push(value); }
        }
        private Stack<Matrix> _projectionMatrixStack = new Stack<Matrix>();
        public Matrix CurrentProjectionMatrix
        {
            get { return _projectionMatrixStack.Peek(); }
            set { _projectionMatrixStack.Push(value); }
        }

        /// <summary>
        /// Multiplies the current top by the new transform, so the stack must already hold a
        /// matrix, or Peek throws.
        /// </summary>
        public void TransformWorldMatrix(Matrix wt) 
        { _worldMatrixStack.Push(_worldMatrixStack.Peek() * wt); }
        public void TransformViewMatrix(Matrix vt)
        { _viewMatrixStack.Push(_viewMatrixStack.Peek() * vt); }
        public void TransformProjectionMatrix(Matrix pt)
        { _projectionMatrixStack.Push(_projectionMatrixStack.Peek() * pt); }
        public void PopWorldMatrix()
        {
            // The bottom entry is never popped, so a Transform call always has a matrix to build
            // on.
            if (_worldMatrixStack.Count == 1)
                throw new InvalidOperationException("Pushing to empty world transform stack");

            _worldMatrixStack.Pop(); 
        }
        public void PopViewMatrix()
        {
            if (_viewMatrixStack.Count == 1)
                throw new InvalidOperationException("Pushing to empty world transform stack");

            _viewMatrixStack.Pop(); 
        }
        public void PopProjectionMatrix()
        {
            if (_projectionMatrixStack.Count == 1)
                throw new InvalidOperationException("Pushing to empty world transform stack");

            _projectionMatrixStack.Pop(); 
        }
        #endregion
        #region Screen Transform
        private bool _updateScreenMatrix = true;
        private Matrix _screenTransformMatrix = Matrix.Identity;
        /// <summary>
        /// Scales only in x and y; built from both scale properties on first read and reused while
        /// the flag stays false.
        /// </summary>
        public Matrix ScreenTransformMatrix
        {
            get 
            {
                if (_updateScreenMatrix)
                {
                    _screenTransformMatrix = Matrix.CreateScale(
                        ScreenTransformScaleX, 
                        ScreenTransformScaleY, 
                        1);
                    _updateScreenMatrix = false;
                }
                return _screenTransformMatrix;
            }
        }
        private bool _updateScreenScaleX = true;
        private float _screenTransformScaleX = 1.0f;
        public float ScreenTransformScaleX
        { 
            get
            {
                if (_updateScreenScaleX)
                {
                    Rectangle p = ALDARO_Game.Manager_Platform.DeviceScreenBoundaries;
                    Rectangle v = ALDARO_Game.Manager_Platform.VirtualScreenBoundaries;
                    // Device width over virtual width: a 1280-pixel device with an 800-unit
                    // virtual screen gives 1.6.
                    _screenTransformScaleX = (float)p.Width / (float)v.Width;
                    _updateScreenScaleX = false;
                }
                return _screenTransformScaleX; 
            }
        }
        private bool _updateScreenScaleY = true;
        private float _screenTransformScaleY = 1.0f;
        public float ScreenTransformScaleY
        {
            get 
            {
                if (_updateScreenScaleY)
                {
                    Rectangle p = ALDARO_Game.Manager_Platform.DeviceScreenBoundaries;
                    Rectangle v = ALDARO_Game.Manager_Platform.VirtualScreenBoundaries;
                    // Computed the same way as the x scale, from heights.
                    _screenTransformScaleY = (float)p.Height / (float)v.Height;
                    _updateScreenScaleY = false;
                }
                return _screenTransformScaleY; 
            }
        }
        #endregion
        #region Sprite Batching

        private SpriteBatch _sprite;
        public SpriteBatch Sprite { get { return _sprite; } set { _sprite = value; } }
        /// <summary>
        /// Immediate sort mode draws each sprite as it is submitted. A scaled batch maps virtual
        /// coordinates to the device through ScreenTransformMatrix, while an unscaled one draws in
        /// device pixels. Each call must be paired with EndSpriteBatch before the next Begin.
        /// </summary>
        public void BeginSpriteBatch(bool scaled)
        {
            //use immediate sprite sort to allow
            //visuals such as coloured text written in
            //images using font fields
            if (scaled)
            {
                Sprite.Begin
                (
                    SpriteSortMode.Immediate,
                    BlendState.AlphaBlend,
                    SamplerState.LinearClamp,
                    DepthStencilState.None,
                    RasterizerState.CullNone,
                    null, ScreenTransformMatrix
                );
            }
            else
            {
                Sprite.Begin
                (
                    SpriteSortMode.Immediate,
                    BlendState.AlphaBlend,
                    SamplerState.LinearClamp,
                    DepthStencilState.None,
                    RasterizerState.CullNone,
                    null
                );
            }
        }
        public void EndSpriteBatch() { Sprite.End(); }
        #endregion

        public STK1Manager_Graphics(Game game)
            :base(game, 
            STK1_GameComponents.UpdatePriorities.Manager_Graphics, 
            STK1_GameComponents.DrawPriorities.Manager_Graphics)
        {
            DisplayName = "Graphics Manager";

            // The device manager is created and set up in the constructor, so its preferences
            // apply when the device is created.
            DeviceManager = new GraphicsDeviceManager(Game);
            DeviceManager.PreferredBackBufferWidth = ALDARO_Game.Manager_Platform.DeviceScreenWidth;
            DeviceManager.PreferredBackBufferHeight = ALDARO_Game.Manager_Platform.DeviceScreenHeight;
            DeviceManager.PreferredBackBufferFormat = ALDARO_Game.Manager_Platform.ValidRTSurfaceFormat_NoAlpha;
            // No depth buffer is requested, which matches DepthStencilState.None in
            // BeginSpriteBatch.
            DeviceManager.PreferredDepthStencilFormat = DepthFormat.None;
            DeviceManager.IsFullScreen = ALDARO_Game.Manager_Platform.FullScreen;
            DeviceManager.SupportedOrientations = ALDARO_Game.Manager_Platform.SupportedOrientations;
        }

        #region Device Discovery and State Management


        private void DeviceReset(object sender, EventArgs args)
        {
            // The console manager adds its own mode prefix, so the line prints as "[ALDARO]
            // [ALDARO] Device Reset".
            ALDARO_Game.Manager_Console.WriteLine("ALDARO", "[ALDARO] Device Reset");
        }
        private void DeviceResetting(object sender, EventArgs args)
        {
            ALDARO_Game.Manager_Console.WriteLine("ALDARO", "[ALDARO] Device Resetting");
        }
        private void DeviceLost(object sender, EventArgs args)
        {
            ALDARO_Game.Manager_Console.WriteLine("ALDARO", "[ALDARO] Device Lost");
        }
        private void DeviceDisposing(object sender, EventArgs args)
        {
            ALDARO_Game.Manager_Console.WriteLine("ALDARO", "[ALDARO] Device Disposing");
        }
        private void DeviceResourceCreated(object sender, ResourceCreatedEventArgs args)
        {
        }
        private void DeviceResourceDestroyed(object sender, ResourceDestroyedEventArgs args)
        {
        }
        
        #endregion
        #region 2. Initialize, 5. LoadContent & UnloadContent

        /// <summary>
        /// Runs after the device exists, because the SpriteBatch and the event subscriptions all
        /// need DeviceManager.GraphicsDevice.
        /// </summary>
        public override void Initialize()
        {
            //Create Sprite
            Sprite = new SpriteBatch(DeviceManager.GraphicsDevice);

            //Attach Events
            Device.DeviceReset += new EventHandler<EventArgs>(DeviceReset);
            Device.DeviceResetting += new EventHandler<EventArgs>(DeviceResetting);
            Device.DeviceLost += new EventHandler<EventArgs>(DeviceLost);
            Device.Disposing += new EventHandler<EventArgs>(DeviceDisposing);

            Device.ResourceCreated += new EventHandler<ResourceCreatedEventArgs>(DeviceResourceCreated);
            Device.ResourceDestroyed += new EventHandler<ResourceDestroyedEventArgs>(DeviceResourceDestroyed);

            base.Initialize();
        }

        /// <summary>
        /// Loads all content required for card behaviour.
        /// If game loses Graphics Device, will automatically call.
        /// </summary>
        protected override void LoadContent()
        {
            //Load Helper Textures
            TextureFiller = Game.Content.Load<Texture2D>(@"Textures/System/TEX_Filler");

            //Load Debug Fonts
            FontDebug = Game.Content.Load<SpriteFont>(@"System/SPF_Default");

            // The filler texture and the debug font are loaded before the base call; the debug
            // manager's overlay uses FontDebug.
            base.LoadContent();
        }
        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        #endregion
    }
}
