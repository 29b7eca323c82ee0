/*
 * Counts a fixed number of ticks and runs callbacks at the start, on chosen frame numbers, on each
 * loop and on completion. Tick is called once per update: it runs OnStart when the counter is
 * zero, advances the counter, runs any OnFrame action keyed by the new count, calls the
 * overridable OnTick, and at Duration either completes or loops through Reset. Skip makes the next
 * Tick complete at once.
 */
using System;
using System.Collections.Generic;
//STK1 Classes
using ALDARO.GrabBag;
using ALDARO.Input;

namespace ALDARO.Time
{
    /// <summary>
    /// Simple segment of time.
    /// </summary>
    public class TimeSegment
    {
        public delegate void Action();

        public int Counter { get; private set; }
        public int Duration { get; set; }

        /// <summary>
        /// Example: Counter 15 of Duration 60 gives 0.25. A Duration of zero gives a float division
        /// by zero rather than an exception.
        /// </summary>
        public float Completion { get { return (float)Counter / Duration; } }

        public bool Loop;
        /// <summary>
        /// Read only when Loop is true: a negative value loops endlessly, zero completes, and a
        /// positive value counts the remaining repeats.
        /// </summary>
        public int LoopCount = -1;

        /// <summary>
        /// Keys match Counter after its increment, so they run from 1 to Duration; an action stored
        /// under 0 never runs.
        /// </summary>
        private Dictionary<int, Action> _onFrame = new Dictionary<int, Action>();

        private bool _skip;
        
        public TimeSegment(int duration) : this(duration, null, null) { }
        public TimeSegment(int duration, Action onComplete) : this(duration, null, onComplete) { }
        public TimeSegment(int duration, Action onStart, Action onComplete)
        {
            Counter = 0;
            Duration = duration;

            OnStart = onStart;
            OnComplete = onComplete;
        }

        public Action OnStart { get; set; }
        public Action OnComplete { get; set; }
        public Action OnLoop { get; set; }

        public Dictionary<int, Action> OnFrame { get { return _onFrame; } }

        public void Skip() { _skip = true; }

        /// <summary>
        /// Updates the time segment.
        /// </summary>
        /// <returns>True when the segment's timer is complete.</returns>
        public bool Tick(bool ffwd)
        {
            // A skipped tick completes without OnStart, frame actions or OnTick, and leaves
            // Counter where it was.
            if (_skip)
            {
                _skip = false;
                
                //Call Complete events if they exist
                if (OnComplete != null)
                    OnComplete();

                return true;
            }

            //Call Start events if they exist
            if (Counter == 0 && OnStart != null)
                OnStart();

            //Increment Counter
            Counter++;

            //Call Frame events if they exist
            Action action;
            if (OnFrame.TryGetValue(Counter, out action))
            {
                action();
            }

            //Update for sequences.
            OnTick();

            //Check for completion:
            if (Counter == Duration)
            {
                //Should loop?
                if (Loop)
                {
                    // Example: LoopCount 2 with Duration 10 loops at tick 10 (count 1) and tick 20
                    // (count 0), then completes at tick 30, giving three passes. The ffwd flag
                    // matters only for endless loops.
                    switch (ValueComparer.Compare(LoopCount, 0))
                    {
                        //No loops left.
                        case ComparisonResult.EqualTo:
                            {
                                if (OnComplete != null)
                                    OnComplete();    //Completion event
                                return true;
                            }

                        case ComparisonResult.LessThan:
                            {
                                //Endless loop completes when fast forwarding
                                if (ffwd)
                                {
                                    if (OnComplete != null)
                                        OnComplete();
                                    return true;
                                }
                                else
                                {
                                    if (OnLoop != null)
                                        OnLoop();

                                    // Reset is virtual, so a subclass's reset also runs on every
                                    // loop.
                                    Reset();
                                    break;
                                }
                            }

                        case ComparisonResult.GreaterThan:
                            {
                                LoopCount--;
                                if (OnLoop != null)
                                    OnLoop();   //loop event
                                Reset();        //Loop includes reset
                                break;
                            }
                    }
                }
                else
                {
                    if (OnComplete != null)
                        OnComplete();    //Completion event
                    return true;
                }
            }

            // Reached before Duration and after each loop reset. With a Duration of zero or less,
            // Counter never equals Duration, so only Skip ends the segment.
            return false;
        }

        public virtual void Reset() { Counter = 0; }

        public virtual void OnTick() { }
    }
}
