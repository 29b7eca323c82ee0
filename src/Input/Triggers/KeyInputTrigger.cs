/*
 * Fires its InputHandler from one keyboard key, either once per new press or on every Check while
 * the key is held, and records the player index that the InputState reports for it.
 */
using InputHandler = ALDARO.Input.InputHandler;

namespace ALDARO.Input.Triggers
{
    public class KeyInputTrigger : IInputTrigger
    {
        private bool _enabled;
        private Microsoft.Xna.Framework.Input.Keys _key;
        /// <summary>
        /// Picks the mode: true fires only on the frame the key goes down, and false fires on every
        /// Check while it stays down.
        /// </summary>
        private bool _tap;

        public KeyInputTrigger(Microsoft.Xna.Framework.Input.Keys key, bool tap)
        {
            _key = key;
            _tap = tap;
        }

        #region Implementation of IInputTrigger

        public InputHandler Handler { get; set; }

        /// <summary>
        /// Only stores the flag; Check does not consult it.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }

            set
            {
                _enabled = value;
            }
        }

        public void Check(InputState input)
        {
            Microsoft.Xna.Framework.PlayerIndex playerIndex;
            // if we aren't checking for a tap, check for a hold
            if (_tap)
            {
                if (input.IsNewKeyPress(_key, null, out playerIndex))
                {
                    Handler.Player = playerIndex;
                    Handler.Fire();
                }
            }
            else if (input.IsKeyDown(_key, null, out playerIndex))
            {
                Handler.Player = playerIndex;
                Handler.Fire();
            }
        }

        #endregion
    }
}
