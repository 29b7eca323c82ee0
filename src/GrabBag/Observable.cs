using System;
using System.Collections.Generic;
using System.Linq;

namespace ALDARO.GrabBag
{
    /// <summary>
    /// Subject side of the lazy observer pattern. Each observer is held at most once.
    /// </summary>
    public class Observable
    {
        private List<LazyObserver> _observers = new List<LazyObserver>();

        #region Subscribers
        /// <summary>
        /// Registers a LazyObserver so it gets notified of updates to the content of this Observable object.
        /// </summary>
        /// <param name="observer">The LazyObserver to subscribe.</param>
        public void RegisterObserver(LazyObserver observer)
        {
            // A repeated registration adds nothing but still posts a generic update.
            if (!this._observers.Contains(observer))
            {
                this._observers.Add(observer);
            }

            // Send all the updates to make the observer up-to-date.
            observer.PostUpdate(this);
        }

        /// <summary>
        /// Deregisters a LazyObserver so it won't recieve updates to the content of this Observable object anymore.
        /// </summary>
        /// <param name="observer">The LazyObserver to unsubscribe.</param>
        public void DeregisterObserver(LazyObserver observer)
        {
            // An unknown observer is ignored. A known one also loses all its pending updates for
            // this subject.
            if (this._observers.Contains(observer))
            {
                this._observers.Remove(observer);
                observer.DropSubject(this);
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Informs all subscribers this Observable is updated.
        /// </summary>
        public void PostUpdate()
        {
            // Standard update (filtered by LazyObserver)
            foreach (LazyObserver observer in this._observers)
            {
                // Observers must not register or deregister during this loop; changing the list
                // mid-foreach throws.
                observer.PostUpdate(this);
            }
        }

        /// <summary>
        /// Informs all subscribers this Observable is updated, along with a message.
        /// </summary>
        /// <param name="message">The message that regarded this update.</param>
        public void PostUpdate(string message)
        {
            // Standard update (filtered by LazyObserver)
            foreach (LazyObserver observer in this._observers)
            {
                // The same message posted again while pending is kept once by the observer's
                // queue.
                observer.PostUpdate(this, message);
            }
        }
        #endregion
    }
}
