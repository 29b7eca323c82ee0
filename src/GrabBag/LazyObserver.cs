using System;
using System.Collections.Generic;
using System.Linq;

namespace ALDARO.GrabBag
{
    /// <summary>
    /// Records that subjects changed instead of reacting at once. State is kept per subject and
    /// created on first post.
    /// </summary>
    public class LazyObserver
    {
        protected UpdateDictionary Updates = new UpdateDictionary();

        /// <summary>
        /// Indicates that the subject has updated.
        /// This method is called by the subject, so this implementation isn't required to call this method.
        /// </summary>
        /// <param name="subject"></param>
        /// <param name="message">The message that regarded this update.</param>
        public void PostUpdate(Observable subject, string message)
        {
            // An empty message counts as a generic update and is not queued. A null message is
            // queued.
            if (message == string.Empty)
            {
                Updates[subject].PostGenericUpdate();
                return;
            }
            // A message already pending for this subject is not queued again.
            Updates[subject].Messages.Queue(message);
        }


        /// <summary>
        /// Indicates that the subject has updated.
        /// This method is called by the subject, so this implementation isn't required to call this method.
        /// </summary>
        /// <param name="subject">The subject that has updated,</param>
        public void PostUpdate(Observable subject)
        {
            // The generic flag is boolean, so repeated generic posts collapse into one.
            Updates[subject].PostGenericUpdate();
        }

        /// <summary>
        /// Drop the subject and clear all updates pending.
        /// </summary>
        /// <param name="subject">The subject to drop.</param>
        public void DropSubject(Observable subject)
        {
            // Pending updates for the subject are lost. A later post creates fresh state.
            Updates.DropSubject(subject);
        }

        #region Inner Classes
        /// <summary>
        /// FIFO without duplicates. Queue searches the whole list first, so it is linear in the
        /// queue length.
        /// </summary>
        protected class SubjectUpdateQueue
        {
            private LinkedList<string> _updates = new LinkedList<string>();

            /// <summary>
            /// Queue a message for later use.
            /// </summary>
            /// <param name="message">The message to queue</param>
            public void Queue(string message)
            {
                if (!_updates.Contains(message))
                {
                    _updates.AddLast(message);
                }
            }

            /// <summary>
            /// Dequeues the next string from the queue.
            /// </summary>
            /// <returns>The first message in the queue.</returns>
            public string DeQueue()
            {
                // LinkedList.First is null when empty, so DeQueue and Peek need Count > 0.
                string message = _updates.First.Value;
                _updates.RemoveFirst();
                return message;
            }

            /// <summary>
            /// Returns the next message, but doesn't remove it from the queue.
            /// </summary>
            /// <returns>The next message.</returns>
            public string Peek()
            {
                return _updates.First.Value;
            }

            /// <summary>
            /// Whether this queue contains this specific message or not.
            /// </summary>
            /// <param name="message">The message to look for.</param>
            /// <returns>Indicates whether the message is in this queue or not.</returns>
            public bool Contains(string message)
            {
                return _updates.Contains(message);
            }

            /// <summary>
            /// Returns the messages that are in this queue.
            /// </summary>
            /// <returns>An array with the messages.</returns>
            public string[] ToArray()
            {
                return _updates.ToArray();
            }

            /// <summary>
            /// Clears the message queue.
            /// </summary>
            public void Clear()
            {
                _updates.Clear();
            }

            /// <summary>
            /// Gets the amount of messages in this queue.
            /// </summary>
            public int Count
            {
                get { return _updates.Count; }
            }
        }

        protected class SubjectUpdateState
        {
            private SubjectUpdateQueue _messages = new SubjectUpdateQueue();
            private bool _generic = false;

            /// <summary>
            /// A queue which holds all the updates messages.
            /// </summary>
            public SubjectUpdateQueue Messages
            {
                get { return _messages; }
            }

            /// <summary>
            /// Whether a generic update is pending; reading it clears the flag.
            /// </summary>
            public bool Generic
            {
                // Reading this clears the flag: two reads in a row give true, then false.
                // UpdatesPending reads it without clearing.
                get
                {
                    if (_generic)
                    {
                        _generic = false;
                        return true;
                    }
                    return false;
                }
            }

            public void Reset()
            {
                _messages.Clear();
                _generic = false;
            }

            public void PostGenericUpdate()
            {
                _generic = true;
            }

            public bool UpdatesPending
            {
                get
                {
                    // True if either a generic update or any queued message is pending.
                    return _generic || _messages.Count != 0;
                }
            }
        }

        protected class UpdateDictionary
        {
            private Dictionary<Observable, SubjectUpdateState> _updates = new Dictionary<Observable, SubjectUpdateState>();

            public bool UpdatesPending
            {
                get
                {
                    foreach (SubjectUpdateState updateState in _updates.Values)
                    {
                        // Check for updates
                        if (updateState.UpdatesPending)
                        {
                            // Return only when there are actual updates.
                            return true;
                        }
                    }
                    return false;
                }
            }

            public void Reset()
            {
                // Clears pending updates but keeps every subject as a key.
                foreach (SubjectUpdateState update in _updates.Values)
                {
                    update.Reset();
                }
            }

            public SubjectUpdateState this[Observable subject]
            {
                get
                {
                    SubjectUpdateState updateState;
                    // Even a read through the indexer adds the subject, so Subjects includes it
                    // from then on.
                    if (!_updates.TryGetValue(subject, out updateState))
                    {
                        updateState = new SubjectUpdateState();
                        _updates.Add(subject, updateState);
                    }
                    return updateState;
                }
            }

            public Observable[] Subjects
            {
                get
                {
                    // Returns a copy, so callers can drop subjects while iterating it.
                    return _updates.Keys.ToArray();
                }
            }

            /// <summary>
            /// Drops the subject and removes all pending updates for this subject.
            /// </summary>
            /// <param name="subject">The subject to remove.</param>
            public void DropSubject(Observable subject)
            {
                // Removing a subject that is not present does nothing.
                _updates.Remove(subject);
            }
        }
        #endregion
    }
}
