/*
 * Ordered queue of time segments played one after another. Only the head segment ticks; when its
 * Tick reports completion it is removed and the next segment is reset. Pause stops ticking, and
 * FastForward runs up to five ticks per call.
 */
using System.Collections.Generic;

namespace ALDARO.Time
{
    public class Timeline
    {
        private LinkedList<TimeSegment> _timeline = new LinkedList<TimeSegment>( );
        public string Context { get; private set; }
        public bool Pause;
        public bool FastForward;
        public Timeline( string context )
        {
            Context = context;
        }

        public void Enqueue( TimeSegment segment )
        {
            _timeline.AddLast( segment );
        }

        public void Clear( )
        {
            _timeline.Clear( );
        }

        /// <summary>
        /// The head segment, or null when the queue is empty.
        /// </summary>
        public TimeSegment Current
        {
            get
            {
                if ( _timeline.Count > 0 )
                {
                    return _timeline.First.Value;
                }
                else
                {
                    return null;
                }
            }
        }

        public void Tick( )
        {
            // The loop rechecks pause and emptiness on each pass, so fast forward stops early once
            // the queue drains.
            int nIterations = FastForward ? 5 : 1;

            for ( int i = 0; i < nIterations; i++ )
            {
                // stop ticking if we're paused
                if ( _timeline.Count == 0 || Pause )
                {
                    return;
                }

                TimeSegment current = _timeline.First.Value;

                if ( current.Tick( FastForward ) )
                {
                    // remove
                    _timeline.RemoveFirst( );

                    if ( _timeline.Count > 0 )
                    {
                        // Resets the next segment as it becomes the head; Timeline does not reset
                        // the first segment enqueued.
                        _timeline.First.Value.Reset( );
                    }
                }
            }
            

        }
    }
}
