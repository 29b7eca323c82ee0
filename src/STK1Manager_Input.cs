/*
 * Turns raw mouse, touch, gamepad and keyboard state into named input samples once per update.
 * Each InputHandler pairs one InputSample flag with the triggers that can raise it. All handlers
 * are registered at construction, but only those whose flag fits inside the mask given to
 * SetEnabledInputs are enabled and checked. OnUpdate refreshes the shared State on every frame,
 * then lets the enabled handlers check it unless HoldInput is set, which the screen manager does
 * during transitions. When the ShowTouch setting is on, OnDraw marks each current touch point with
 * an icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

using ALDARO.Input;
using ALDARO.GrabBag;
using ALDARO.Input.Triggers;


namespace ALDARO
{
    public class STK1Manager_Input : STK1Manager
    {
        /// <summary>
        /// While true, OnUpdate still refreshes State but skips CheckInput, so no handler fires and
        /// State is already current the moment the flag is cleared.
        /// </summary>
        public bool HoldInput = false;

        /// <summary>
        /// Per-frame input snapshot that every enabled handler is given in CheckInput; public so
        /// other code can read it too.
        /// </summary>
        public InputState State = new InputState();
        /// <summary>
        /// Every registered handler, in registration order; AddInputHandler keeps duplicates out.
        /// </summary>
        private List<InputHandler> _handlers = new List<InputHandler>();
        /// <summary>
        /// The enabled subset of _handlers, kept in the same order and rebuilt by each
        /// SetEnabledInputs call.
        /// </summary>
        private LinkedList<InputHandler> _enabledHandlers = new LinkedList<InputHandler>();

        private Texture2D _textureTouch = null;

        /// <summary>
        /// Last mask passed to SetEnabledInputs; InputEnabled tests against it.
        /// </summary>
        private InputSample _enabledSamples = InputSample.None;

        public STK1Manager_Input(Game game): base(game, STK1_GameComponents.UpdatePriorities.Manager_Input, STK1_GameComponents.DrawPriorities.Manager_Input)
        {
            this.DisplayName = "Input Manager";
            // Setting the touch panel to the virtual size makes touch positions arrive in
            // virtual-screen units rather than device pixels. This needs Manager_Platform to exist
            // before this manager is constructed.
            TouchPanel.DisplayWidth = ALDARO_Game.Manager_Platform.VirtualScreenWidth;
            TouchPanel.DisplayHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            // Handlers are registered here, but none joins the enabled list until SetEnabledInputs
            // is called.
            this.InitialiseInputHandlers();
        }

        /// <summary>
        /// Enables exactly the handlers whose whole sample is contained in the mask. For example,
        /// with a mask of Click and Back, the Click and Back handlers are enabled, while
        /// DoubleClick stays off because mask &amp; DoubleClick does not equal DoubleClick.
        /// Previously enabled handlers are switched off first, so each call replaces the enabled
        /// set rather than adding to it.
        /// </summary>
        public void SetEnabledInputs(InputSample enabled)
        {
            this._enabledSamples = enabled;

            foreach(var h in this._enabledHandlers)
            {
                h.Enabled = false;
            }
            this._enabledHandlers.Clear();

            foreach (var h in this._handlers)
            {
                if ((enabled & h.Sample) == h.Sample)
                {
                    h.Enabled = true;
                    this._enabledHandlers.AddLast(h);
                }
            }
        }

        /// <summary>
        /// True only if every bit of sample is in the current mask, so a combined sample needs all
        /// of its parts enabled.
        /// </summary>
        public bool InputEnabled(InputSample sample)
        {
            return (_enabledSamples & sample) == sample;
        }

        /// <summary>
        /// Duplicates are skipped through List.Contains. A newly added handler is not checked until
        /// the next SetEnabledInputs call picks it up.
        /// </summary>
        public void AddInputHandler(InputHandler handler)
        {
            if(!this._handlers.Contains(handler))
                this._handlers.Add(handler);
        }

        public void CheckInput()
        {
            // Loops over a copy, so that a Check leading to SetEnabledInputs can clear and refill
            // _enabledHandlers without invalidating this LinkedList enumeration.
            foreach(var h in this._enabledHandlers.ToArray())
            {
                h.Check(this.State);
            }
        }

        /// <summary>
        /// Registers the full handler set. Within a frame, enabled handlers are checked in this
        /// order.
        /// </summary>
        public void InitialiseInputHandlers()
        {
            this.AddInputHandler(new InputHandler(InputSample.Click, new MouseInputTrigger(ScreenInput.Click), new GestureInputTrigger(ScreenInput.Click)));
            this.AddInputHandler(new InputHandler(InputSample.DoubleClick, new MouseInputTrigger(ScreenInput.DoubleClick), new GestureInputTrigger(ScreenInput.DoubleClick)));
            this.AddInputHandler(new InputHandler(InputSample.LongClick, new MouseInputTrigger(ScreenInput.LongClick), new GestureInputTrigger(ScreenInput.LongClick)));

            // A drag starts inspection and its release ends it, so FreeDrag and DragRelease
            // should be enabled together.
            this.AddInputHandler(new InputHandler(InputSample.FreeDrag, new MouseInputTrigger(ScreenInput.FreeDrag), new GestureInputTrigger(ScreenInput.FreeDrag)));
            this.AddInputHandler(new InputHandler(InputSample.DragRelease, new MouseInputTrigger(ScreenInput.DragRelease), new GestureInputTrigger(ScreenInput.DragRelease)));
            this.AddInputHandler(new InputHandler(InputSample.Zoom, new MouseInputTrigger(ScreenInput.Zoom), new GestureInputTrigger(ScreenInput.Zoom)));

            this.AddInputHandler(new InputHandler(InputSample.Back, new GamePadInputTrigger(Buttons.Back, true), new GamePadInputTrigger(Buttons.Start, true), new KeyInputTrigger(Keys.Escape, true)));

            this.AddInputHandler(new InputHandler(InputSample.Enter, new GamePadInputTrigger(Buttons.A, true), new KeyInputTrigger(Keys.Enter, true), new KeyInputTrigger(Keys.Space, true)));

            this.AddInputHandler(new InputHandler(InputSample.TapLeft, new GamePadInputTrigger(Buttons.DPadLeft, true), new KeyInputTrigger(Keys.Left, true)));
            this.AddInputHandler(new InputHandler(InputSample.TapRight, new GamePadInputTrigger(Buttons.DPadRight, true), new KeyInputTrigger(Keys.Right, true)));
            this.AddInputHandler(new InputHandler(InputSample.TapUp, new GamePadInputTrigger(Buttons.DPadUp, true), new KeyInputTrigger(Keys.Up, true)));
            this.AddInputHandler(new InputHandler(InputSample.TapDown, new GamePadInputTrigger(Buttons.DPadDown, true), new KeyInputTrigger(Keys.Down, true)));

            // The Hold samples use the same buttons and keys with false, so each Tap sample pairs
            // with a Hold sample that fires on every frame the key is held.
            this.AddInputHandler(new InputHandler(InputSample.HoldLeft, new GamePadInputTrigger(Buttons.DPadLeft, false), new KeyInputTrigger(Keys.Left, false)));
            this.AddInputHandler(new InputHandler(InputSample.HoldRight, new GamePadInputTrigger(Buttons.DPadRight, false), new KeyInputTrigger(Keys.Right, false)));
            this.AddInputHandler(new InputHandler(InputSample.HoldUp, new GamePadInputTrigger(Buttons.DPadUp, false), new KeyInputTrigger(Keys.Up, false)));
            this.AddInputHandler(new InputHandler(InputSample.HoldDown, new GamePadInputTrigger(Buttons.DPadDown, false), new KeyInputTrigger(Keys.Down, false)));
        }

        protected override void LoadContent()
        {
            // The icon OnDraw places on touch points; it is loaded even when ShowTouch is off.
            this._textureTouch = this.Game.Content.Load<Texture2D>("Textures/System/TEX_TouchIcon");

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            this._textureTouch = null;

            base.UnloadContent();
        }

        protected override void OnUpdate(GameTime gameTime)
        {
            // State is refreshed before any handler checks it, and on every frame, even while
            // input is held.
            this.State.Update();

            if (!this.HoldInput)
                this.CheckInput();

            base.OnUpdate(gameTime);
        }

        protected override void OnDraw()
        {
            if (STKGame.Settings.ShowTouch)
            {
                ALDARO_Game.Manager_Graphics.BeginSpriteBatch(true);
                SpriteBatch s = ALDARO_Game.Manager_Graphics.Sprite;

                foreach (var t in ALDARO_Game.Manager_Input.State.TouchState)
                {
                    // The origin of (32, 32) places that point of the icon on the touch position,
                    // drawn at scale 1 with no rotation.
                    s.Draw(this._textureTouch, t.Position, null, Color.White, 0, new Vector2(32,32), 1, SpriteEffects.None, 0);
                }

                // The batch opened through the graphics manager is closed directly on its
                // SpriteBatch.
                s.End();
            }
            base.OnDraw();
        }
    }
}
