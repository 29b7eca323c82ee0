/*
 * Fires its input handler from one gamepad button, checked across all four players. In tap mode it
 * fires only on the frame the button goes from up to down; otherwise it fires on every check while
 * the button is held. Before firing, it writes the matching player onto the handler.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ALDARO.Input.Triggers
{
    public class GamePadInputTrigger : IInputTrigger
    {
        private bool _enabled;
        private readonly Buttons _button;
        private readonly bool _tap;

        public GamePadInputTrigger(Buttons button, bool tap)
        {
            _button = button;
            _tap = tap;
        }

        public InputHandler Handler { get; set; }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public void Check(InputState input)
        {
            PlayerIndex controller;
            if (_tap)
            {
                if (input.IsNewButtonPress(_button, null, out controller))
                {
                    Handler.Player = controller;
                    Handler.Fire();
                }
            }
            else
            {
                if (input.IsButtonDown(_button, null, out controller))
                {
                    Handler.Player = controller;
                    Handler.Fire();
                }
            }
        }
    }
}
