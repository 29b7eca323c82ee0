/*
 * Fires its InputHandler from mouse input for one ScreenInput kind chosen at construction. Each
 * Check reads the current InputState once and, when the chosen condition holds, writes a
 * screen-corrected position to Handler and fires it. Drags send the mouse delta instead, and Zoom
 * turns a change of the scroll wheel into a relative value. Enabled only stores a flag, and Check
 * does not read it.
 */
using Microsoft.Xna.Framework.Input;

namespace ALDARO.Input.Triggers
{
    public class MouseInputTrigger : IInputTrigger
    {
        private bool _enabled;
        private ScreenInput _inputFilter;
        /// <summary>
        /// Wheel total seen at the last Zoom firing. It starts at 0 and changes only when a Zoom
        /// check sees a different value.
        /// </summary>
        private int _oldScrollValue;

        public MouseInputTrigger(ScreenInput filter)
        {
            _inputFilter = filter;
        }

        #region Implementation of IInputTrigger

        public ALDARO.Input.InputHandler Handler { get; set; }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public void Check(InputState input)
        {
            // Only one condition is tested per Check, so there is at most one firing per call,
            // even if other mouse events also happened.
            switch (_inputFilter)
            {
                case ScreenInput.Click:
                    if (input.IsMouseClick)
                    {
                        Handler.Position = Screens.Screen.GetCorrectedInputPosition(input.GetMousePosition());
                        Handler.Fire();
                    }
                    break;
                case ScreenInput.DoubleClick:
                    if (input.IsMouseDoubleClick)
                    {
                        Handler.Position = Screens.Screen.GetCorrectedInputPosition(input.GetMousePosition());
                        Handler.Fire();
                    }
                    break;
                case ScreenInput.LongClick:
                    if (input.IsMouseLongClick)
                    {
                        Handler.Position = Screens.Screen.GetCorrectedInputPosition(input.GetMousePosition());
                        Handler.Fire();
                    }
                    break;
                case ScreenInput.RightClick:
                    if (input.IsNewMouseButtonPress(MouseButtons.RightButton))
                    {
                        Handler.Position = Screens.Screen.GetCorrectedInputPosition(input.GetMousePosition());
                        Handler.Fire();
                    }
                    break;
                case ScreenInput.MiddleClick:
                    if (input.IsNewMouseButtonPress(MouseButtons.MiddleButton))
                    {
                        Handler.Position = Screens.Screen.GetCorrectedInputPosition(input.GetMousePosition());
                        Handler.Fire();
                    }
                    break;
                case ScreenInput.FreeDrag:
                    if (input.IsMouseDrag)
                    {
                        // Sends the movement since the last sample, corrected by the same screen
                        // scale, with Relative set so Position is read as an offset.
                        Handler.Position = Screens.Screen.GetCorrectedInputPosition(input.MouseDelta);
                        Handler.Relative = true;
                        Handler.Fire();
                    }
                    break;
                case ScreenInput.DragRelease:
                    if (input.IsMouseDragRelease)
                    {
                        // DragRelease also sends MouseDelta rather than the pointer position, and
                        // does not set Relative here.
                        Handler.Position = Screens.Screen.GetCorrectedInputPosition(input.MouseDelta);
                        Handler.Fire();
                    }
                    break;
                case ScreenInput.Zoom:
                    var scroll = input.CurrentMouseState.ScrollWheelValue;
                    if (scroll != _oldScrollValue)
                    {
                        // Each wheel unit is worth 0.00025, so a change from 0 to 120 gives 0.03.
                        // Scrolling the other way gives a negative value.
                        var zoom = (scroll - _oldScrollValue) * 0.00025f;
                        Handler.Position = Screens.Screen.GetCorrectedInputPosition(input.GetMousePosition());
                        Handler.Value = zoom;
                        Handler.Relative = true;
                        // Stored before Fire so that the same wheel total does not fire again on
                        // the next Check.
                        _oldScrollValue = scroll;
                        Handler.Fire();
                    }
                    break;
            }
        }

        #endregion
    }
}
