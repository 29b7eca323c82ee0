/*
 * InputState polls keyboards, gamepads, touch and mouse, keeping a previous and a current snapshot
 * so that "new press" queries compare the two. It also turns the left mouse button's state into
 * one-frame flags for click, double click, drag, drag release and long click, using frame counts
 * as the clock. InputHandler groups triggers under one input sample. Its Check clears its output
 * values and lets each trigger inspect an InputState. A matching trigger fills in fields such as
 * Player and calls Fire, which passes the handler and its sample to the current screen layout.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using ALDARO.Screens;

namespace ALDARO.Input
{
    /// <summary>
    /// The constructor points every trigger's Handler back at this instance so triggers can write
    /// Player and call Fire; passing no triggers gives an empty array and the loops do nothing.
    /// </summary>
    public class InputHandler
    {
        public IInputTrigger[] Triggers;
        /// <summary>
        /// Value, Relative, Position and Player are output from a firing trigger; Reset clears them
        /// at the start of every Check, with Player falling back to PlayerIndex.One.
        /// </summary>
        public float Value;
        public bool Relative;
        public Vector2 Position;
        public PlayerIndex Player;
        private bool _enabled;

        public InputHandler(InputSample sample, params IInputTrigger[] triggers)
        {
            Sample = sample;
            Triggers = triggers;
            foreach (var trigger in Triggers)
                trigger.Handler = this;
        }

        public void Reset()
        {
            Value = 0f;
            Relative = false;
            Position = Vector2.Zero;
            Player = PlayerIndex.One;
        }

        /// <summary>
        /// The setter pushes the flag down to every trigger, but the getter returns only the
        /// handler's own copy, so it can differ from a trigger whose Enabled was set directly.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                foreach (var trigger in Triggers)
                    trigger.Enabled = value;
            }
        }

        public InputSample Sample { get; private set; }

        /// <summary>
        /// When the screen manager has no layout, the input is dropped silently.
        /// </summary>
        public void Fire()
        {
            Screen layout = ALDARO_Game.Manager_Screen.Layout;
            if (layout != null)
                layout.HandleNewInput(this, Sample);
        }

        /// <summary>
        /// Reset runs first so that values from an earlier check do not linger when no trigger
        /// fires; triggers are checked in array order and each can call Fire on its own, so one
        /// Check may fire several times.
        /// </summary>
        public void Check(InputState input)
        {
            Reset();
            foreach (var trigger in Triggers)
                trigger.Check(input);
        }
    }

    public class InputState
    {
        public MouseState CurrentMouseState { get; private set; }
        public MouseState LastMouseState { get; private set; }
        public bool IsMouseClick { get; private set; }
        public bool IsMouseDrag { get; private set; }
        public bool IsMouseDragRelease { get; private set; }
        public bool IsMouseDoubleClick { get; private set; }
        public bool IsMouseLongClick { get; private set; }

        /// <summary>
        /// Refilled on every Update with all gestures pending at that moment.
        /// </summary>
        public readonly List<Microsoft.Xna.Framework.Input.Touch.GestureSample> Gestures = new List<Microsoft.Xna.Framework.Input.Touch.GestureSample>();

        /// <summary>
        /// These thresholds count UpdateMouseStatus calls, not time, because the frame counter
        /// advances once per call; MaxClickDistance is in mouse coordinate units.
        /// </summary>
        public readonly int ClickLength = 8;
        public readonly int MaxClickDistance = 8;
        public readonly int DragLength = 3;
        public readonly int DoubleClickLength = 10;
        public readonly int LongClickLength = 30;

        /// <summary>
        /// One slot per PlayerIndex value, One through Four; the state arrays below are indexed by
        /// casting PlayerIndex to int.
        /// </summary>
        public const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates;
        public readonly GamePadState[] CurrentGamePadStates;

        public readonly KeyboardState[] LastKeyboardStates;
        public readonly GamePadState[] LastGamePadStates;

        /// <summary>
        /// Set to true the first time a pad reports connected and never cleared in this class.
        /// </summary>
        public readonly bool[] GamePadWasConnected;
        public TouchCollection TouchState;
        /// <summary>
        /// Static, so every InputState instance shares this counter, and each UpdateMouseStatus
        /// call on any instance advances it.
        /// </summary>
        static int _frameCounter = 0; // counter to keep click times on the same timebase
        int _pressFrame; // the time at which the button was last pressed
        int _pressDuration; // how long we have held the button
        int _lastPress; // the time at which the button was prv. pressed
        int _lastPressRelease; // the last time the button was released

        /// <summary>
        /// Difference between the current and previous mouse position, recomputed on every mouse
        /// update.
        /// </summary>
        Vector2 _mouseDelta = new Vector2(0, 0);
        Vector2 _pressLocation;

        public Vector2 MouseDelta
        {
            get { return _mouseDelta; }
        }

        public Vector2 MousePosition
        {
            get
            {
                return new Vector2(CurrentMouseState.X, CurrentMouseState.Y);
            }
        }

        /// <summary>
        /// Constructs a new input state.
        /// </summary>
        public InputState()
        {
            CurrentKeyboardStates = new KeyboardState[MaxInputs];
            CurrentGamePadStates = new GamePadState[MaxInputs];
            CurrentMouseState = new MouseState();

            LastKeyboardStates = new KeyboardState[MaxInputs];
            LastGamePadStates = new GamePadState[MaxInputs];
            LastMouseState = new MouseState();

            GamePadWasConnected = new bool[MaxInputs];
        }

        protected STK1Manager_Input Manager
        {
            get { return ALDARO_Game.Manager_Input; }
        }

        /// <summary>
        /// Each slot's current state is copied to its last state before the fresh read, so every
        /// last/current pair spans exactly one Update; the "new press" methods depend on that
        /// ordering.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                this.CurrentKeyboardStates[i] = Keyboard.GetState((PlayerIndex)i);
                this.CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);

                // Keep track of whether a gamepad has ever been
                // connected, so we can detect if it is unplugged.
                if (CurrentGamePadStates[i].IsConnected)
                {
                    GamePadWasConnected[i] = true;
                }
            }

            TouchState = TouchPanel.GetState();
            // The list is cleared, then all pending gestures are read, so the touch panel's
            // gesture queue is emptied and each gesture appears in exactly one frame.
            Gestures.Clear();
            while (TouchPanel.IsGestureAvailable)
            {
                Gestures.Add(TouchPanel.ReadGesture());
            }
            UpdateMouseStatus();
        }

        /// <summary>
        /// All five flags are cleared on entry, so each one is true for at most the frame in which
        /// it is detected. Drag is re-raised on every held frame past the threshold. wasDragging is
        /// captured before clearing so that the release frame can still report a drag release.
        /// </summary>
        private void UpdateMouseStatus()
        {
            LastMouseState = CurrentMouseState;
            CurrentMouseState = Mouse.GetState();
            _frameCounter++;

            _mouseDelta.X = CurrentMouseState.X - LastMouseState.X;
            _mouseDelta.Y = CurrentMouseState.Y - LastMouseState.Y;

            bool wasDragging = IsMouseDrag;
            IsMouseClick = false;
            IsMouseLongClick = false;
            IsMouseDoubleClick = false;
            IsMouseDrag = false;
            IsMouseDragRelease = false;
            
            if (CurrentMouseState.LeftButton == ButtonState.Pressed)
            {
                // is button pressed for the first time?
                if (LastMouseState.LeftButton == ButtonState.Released)
                {
                    // The previous press frame moves to _lastPress before the new press is
                    // stamped. Example: a press at frame 100, then another at frame 107, gives 7,
                    // which is not more than DoubleClickLength (10), so a double click is flagged.
                    _lastPress = _pressFrame;
                    _pressFrame = _frameCounter;
                    _pressLocation = MousePosition;

                    _pressDuration = 0;
                    if (_pressFrame - _lastPress <= DoubleClickLength
                            && Manager.InputEnabled(InputSample.DoubleClick))
                    {
                        IsMouseDoubleClick = true;
                        return;
                    }
                }
                else // if been pressed for a while already
                {
                    // Counts the frames held since the press. Drag starts once the count exceeds
                    // DragLength, which is the fourth held frame after the press. Long click
                    // starts once the count exceeds LongClickLength, at the thirty-first, and drag
                    // stays flagged alongside it.
                    _pressDuration++;
                    if (_pressDuration > DragLength && Manager.InputEnabled(InputSample.FreeDrag))
                    {
                        IsMouseDrag = true;
                    }
                    
                    //enter the long click state
                    if (_pressDuration > LongClickLength && Manager.InputEnabled(InputSample.LongClick))
                    {
                        IsMouseLongClick = true;
                        return;
                    }
                }
            }
            else
            {
                //button is not pressed
                if (CurrentMouseState.LeftButton == ButtonState.Released)
                {
                    // see if button was released this frame
                    if (LastMouseState.LeftButton == ButtonState.Pressed)
                    {
                        // A click needs the release within ClickLength frames of the press and a
                        // pointer that moved less than MaxClickDistance. Example: pressed at frame
                        // 50 and released at frame 56 gives 6, which is not more than 8.
                        _lastPressRelease = _frameCounter;

                        // was it a click?
                        if (_lastPressRelease - _pressFrame <= ClickLength)
                        {
                            if ((MousePosition - _pressLocation).Length() < MaxClickDistance
                                && Manager.InputEnabled(InputSample.Click))
                            {
                                IsMouseClick = true;
                            }
                        }
                        // was it a drag? (only resets here, once is drag is released do we change states and set drag false)
                        if (wasDragging && Manager.InputEnabled(InputSample.DragRelease))
                        {
                            IsMouseDragRelease = true;
                        }

                        // Cleared on release so the next press starts counting from zero.
                        _pressDuration = 0;
                    }
                }
            }
        }
        
        /// <summary>
        /// Checks for a new press of the given mouse button.
        /// </summary>
        public bool IsNewMouseButtonPress(int button)
        {
            // Each case is gated by the input manager's enabled sample for that button; an
            // unrecognised button value returns false.
            switch (button)
            {
                case MouseButtons.LeftButton:
                    return (Manager.InputEnabled(InputSample.Click) &&
                        CurrentMouseState.LeftButton == ButtonState.Pressed &&
                        LastMouseState.LeftButton == ButtonState.Released);
                case MouseButtons.RightButton:
                    return (Manager.InputEnabled(InputSample.RightClick) &&
                        CurrentMouseState.RightButton == ButtonState.Pressed &&
                        LastMouseState.RightButton == ButtonState.Released);
                case MouseButtons.MiddleButton:
                    return (Manager.InputEnabled(InputSample.MiddleClick) &&
                        CurrentMouseState.MiddleButton == ButtonState.Pressed &&
                        LastMouseState.MiddleButton == ButtonState.Released);
            }
            return false;
        }
        /// <summary>
        /// Checks whether the given mouse button is down.
        /// </summary>
        public bool IsMouseButtonDown(int button)
        {
            // Unlike IsNewMouseButtonPress, this reads only the current snapshot and is not gated
            // by the input manager.
            switch (button)
            {
                case MouseButtons.LeftButton:
                    return (CurrentMouseState.LeftButton == ButtonState.Pressed);
                case MouseButtons.RightButton:
                    return (CurrentMouseState.RightButton == ButtonState.Pressed);
                case MouseButtons.MiddleButton:
                    return (CurrentMouseState.MiddleButton == ButtonState.Pressed);
            }
            return false;
        }
        
        /// <summary>
        /// Returns the same value as the MousePosition property.
        /// </summary>
        public Vector2 GetMousePosition()
        {
            return new Vector2(CurrentMouseState.X, CurrentMouseState.Y);
        }

        /// <summary>
        /// Checks for a new key pressed by the given controlling player
        /// </summary>
        public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // With no controlling player, the players are tried in order One to Four and the
            // search stops at the first match. Each call assigns playerIndex, so it ends up as the
            // first matching player, or as Four when none matched.
            if (controllingPlayer.HasValue)
            {
                // Read input from the specified player.
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                return (LastKeyboardStates[i].IsKeyUp(key) &&
                        CurrentKeyboardStates[i].IsKeyDown(key));
            }
            else
            {
                // Accept input from any player.
                return (IsNewKeyPress(key, PlayerIndex.One, out playerIndex) ||
                        IsNewKeyPress(key, PlayerIndex.Two, out playerIndex) ||
                        IsNewKeyPress(key, PlayerIndex.Three, out playerIndex) ||
                        IsNewKeyPress(key, PlayerIndex.Four, out playerIndex));
            }
        }

        /// <summary>
        /// Checks whether a key is down.
        /// </summary>
        /// <param name="key">The key to check.</param>
        /// <param name="controllingPlayer"></param>
        /// <param name="playerIndex">The player index.</param>
        /// <returns></returns>
        public bool IsKeyDown(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Uses the same player search as IsNewKeyPress but reads only the current snapshot, so
            // it stays true on every frame the key is held.
            if (controllingPlayer.HasValue)
            {
                // Read input from the specified player.
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;
                return CurrentKeyboardStates[i].IsKeyDown(key);
            }
            else
            {
                // Accept input from any player.
                return IsKeyDown(key, PlayerIndex.One, out playerIndex) ||
                    IsKeyDown(key, PlayerIndex.Two, out playerIndex) ||
                    IsKeyDown(key, PlayerIndex.Three, out playerIndex) ||
                    IsKeyDown(key, PlayerIndex.Four, out playerIndex);
            }
        }

        /// <summary>
        /// Checks for a new button press down
        /// </summary>
        /// <param name="button">The button to check for.</param>
        /// <param name="controllingPlayer">The controlling player.</param>
        /// <param name="playerIndex">The player index.</param>
        /// <returns></returns>
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            if (controllingPlayer.HasValue)
            {
                // Read input from the specified player.
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                // True only on the frame the button goes from up to down between the two
                // snapshots.
                return (CurrentGamePadStates[i].IsButtonDown(button) &&
                        LastGamePadStates[i].IsButtonUp(button));
            }
            else
            {
                // Accept input from any player.
                return (IsNewButtonPress(button, PlayerIndex.One, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Two, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Three, out playerIndex) ||
                        IsNewButtonPress(button, PlayerIndex.Four, out playerIndex));
            }
        }

        /// <summary>
        /// Checks whether a gamepad button is down
        /// </summary>
        /// <param name="button">The button to check for.</param>
        /// <param name="controllingPlayer">The controlling player.</param>
        /// <param name="playerIndex">The player index.</param>
        /// <returns></returns>
        public bool IsButtonDown(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            // Any-player mode follows the same search order as IsNewButtonPress, leaving Four in
            // playerIndex when no pad has the button down.
            if (controllingPlayer.HasValue)
            {
                playerIndex = controllingPlayer.Value;

                int i = (int)playerIndex;

                return (CurrentGamePadStates[i].IsButtonDown(button));
            }
            else
            {
                return IsButtonDown(button, PlayerIndex.One, out playerIndex) ||
                    IsButtonDown(button, PlayerIndex.Two, out playerIndex) ||
                    IsButtonDown(button, PlayerIndex.Three, out playerIndex) ||
                    IsButtonDown(button, PlayerIndex.Four, out playerIndex);
            }
        }
    }
}
