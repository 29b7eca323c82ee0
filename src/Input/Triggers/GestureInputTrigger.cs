/*
 * Turns touch-panel gestures into InputHandler firings, with each trigger watching one ScreenInput
 * kind that maps to one GestureType. Setting Enabled turns that gesture on or off in
 * TouchPanel.EnabledGestures. A static map shared by every instance records which enabled trigger
 * holds which gesture. Check walks the frame's gesture list and, for each match, writes a
 * screen-corrected position (and, for pinches, a scale ratio) to Handler and fires it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input.Touch;

namespace ALDARO.Input.Triggers
{
    public class GestureInputTrigger : IInputTrigger
    {
        private bool _enabled;
        /// <summary>
        /// Which ScreenInput kind this trigger reacts to; it is fixed at construction and read by
        /// both the Enabled setter and Check.
        /// </summary>
        private ScreenInput _inputFilter;

        /// <summary>
        /// The gesture each enabled trigger has turned on, so one trigger's disable keeps a gesture
        /// another still uses.
        /// </summary>
        private static Dictionary<GestureInputTrigger, GestureType> _enabledGestures = new Dictionary<GestureInputTrigger, GestureType>();

        public GestureInputTrigger(ScreenInput filter)
        {
            _inputFilter = filter;
        }

        #region Implementation of IInputTrigger

        /// <summary>
        /// Must be assigned before Check runs, because every match dereferences it without a null
        /// check.
        /// </summary>
        public ALDARO.Input.InputHandler Handler { get; set; }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }

            set
            {
                _enabled = value;

                // Kinds with no case here, such as RightClick, fall back to Tap, so enabling one
                // of those turns on tap gestures.
                GestureType enableValue = GestureType.Tap;
                switch (_inputFilter)
                {
                    case ScreenInput.Click:         enableValue = GestureType.Tap; break;
                    case ScreenInput.DoubleClick:   enableValue = GestureType.DoubleTap; break;
                    case ScreenInput.LongClick:     enableValue = GestureType.Hold; break;
                    case ScreenInput.FreeDrag:      enableValue = GestureType.FreeDrag; break;
                    case ScreenInput.DragRelease:   enableValue = GestureType.DragComplete; break;
                    case ScreenInput.Zoom:          enableValue = GestureType.Pinch; break;
                }

                // Enabling twice changes nothing more: the map entry is overwritten, and OR-ing a
                // flag that is already set leaves it as it was.
                if (_enabled)
                {
                    TouchPanel.EnabledGestures |= enableValue;
                    _enabledGestures[this] = enableValue;
                }
                else
                {
                    // Disabling clears the gesture only once no other enabled trigger shares it.
                    _enabledGestures.Remove(this);
                    // ContainsValue looks through every remaining entry. With triggers A and B
                    // both on Click, disabling A leaves B's Tap entry, so Tap stays set until B is
                    // disabled too.
                    if (!_enabledGestures.ContainsValue(enableValue))
                        TouchPanel.EnabledGestures &= ~enableValue;
                }
            }
        }

        public void Check(InputState input)
        {
            // Every gesture read this frame is tested, so several matching gestures fire the
            // handler several times in one Check. Enabled is not read here.
            foreach (var gesture in input.Gestures)
            {
                switch (_inputFilter)
                {
                    case ScreenInput.Click:         
                        if (gesture.GestureType == GestureType.Tap)
                        {
                            Handler.Position = Screens.Screen.GetCorrectedInputPosition(gesture.Position);
                            Handler.Fire();
                        }
                        break;
                    
                    case ScreenInput.DoubleClick:   
                        if (gesture.GestureType == GestureType.DoubleTap)
                        {
                            Handler.Position = Screens.Screen.GetCorrectedInputPosition(gesture.Position);
                            Handler.Fire();
                        }
                        break;
                    
                    case ScreenInput.LongClick:
                        if (gesture.GestureType == GestureType.Hold)
                        {
                            Handler.Position = Screens.Screen.GetCorrectedInputPosition(gesture.Position);
                            Handler.Fire();
                        }
                        break;
                    
                    case ScreenInput.FreeDrag:
                        if (gesture.GestureType == GestureType.FreeDrag)
                        {
                            // Drags send the delta rather than the position, scaled by the same
                            // factors, and Relative marks Position as an offset rather than a
                            // point.
                            Handler.Position = Screens.Screen.GetCorrectedInputPosition(gesture.Delta);
                            Handler.Relative = true;
                            Handler.Fire();
                        }
                        break;
                    
                    case ScreenInput.DragRelease:
                        if (gesture.GestureType == GestureType.DragComplete)
                        {
                            Handler.Position = Screens.Screen.GetCorrectedInputPosition(gesture.Position);
                            Handler.Fire();
                        }
                        break;

                    case ScreenInput.Zoom:
                        if (gesture.GestureType == GestureType.Pinch)
                        {
                            var newSpot1 = Screens.Screen.GetCorrectedInputPosition(gesture.Position);
                            var newSpot2 = Screens.Screen.GetCorrectedInputPosition(gesture.Position2);
                            var delta1 = Screens.Screen.GetCorrectedInputPosition(gesture.Delta);
                            var delta2 = Screens.Screen.GetCorrectedInputPosition(gesture.Delta2);
                            // Subtracting each delta from its current point rebuilds where the two
                            // touches were on the previous sample.
                            var previousSpot1 = newSpot1 - delta1;
                            var previousSpot2 = newSpot2 - delta2;

                            var currentDistance = Microsoft.Xna.Framework.Vector2.Distance(newSpot1, newSpot2);
                            var oldDistance = Microsoft.Xna.Framework.Vector2.Distance(previousSpot1, previousSpot2);
                            // Value is a scale ratio: fingers now 150 apart that were 100 apart
                            // give 1.5. It is above 1 when the fingers spread and below 1 when
                            // they pinch in.
                            Handler.Value = currentDistance / oldDistance;
                            
                            // Position is the midpoint of the two touches, Lerp at 0.5.
                            Handler.Position = Microsoft.Xna.Framework.Vector2.Lerp(newSpot1, newSpot2, 0.5f);
                            Handler.Fire();
                        }
                        break;
                }
            }
        }

        #endregion
    }
}
