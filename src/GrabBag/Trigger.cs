/*
 * Latches a flag when fired and runs an optional callback on every Fire. The flag stays set until
 * Reset is called.
 */
using System;

namespace ALDARO.GrabBag
{
    public class Trigger
    {
        public delegate void Action();

        public Trigger()
        {
            Triggered = false;
            OnTrigger = null;
        }

        public Trigger(Action action)
        {
            Triggered = false;
            OnTrigger = action;
        }

        public bool Triggered { get; private set; }

        /// <summary>
        /// Can be replaced or cleared at any time, and Fire skips the call when it is null.
        /// </summary>
        public Action OnTrigger { get; set; }

        public void Fire()
        {
            Triggered = true;
            if (OnTrigger != null)
                OnTrigger();
        }

        public void Reset()
        {
            Triggered = false;
        }
    }
}
