/*
 * Counts calls to Tick and invokes OnComplete once the count reaches Duration.
 */
namespace ALDARO.Time
{
    public class Timer
    {
        public int Duration { get; private set; }
        public int Counter { get; private set; }
        public bool Pause { get; set; }
        public string Context { get; private set; }

        public delegate void CompletionDelegate( );
        public CompletionDelegate OnComplete { get; set; }

        public Timer( int duration, CompletionDelegate onComplete, string context )
        {
            Duration = duration;
            Counter = 0;
            Pause = false;
            OnComplete = onComplete;
            Context = context;
        }

        /// <summary>
        /// For example, Duration 3 gives false, false, then true. Counter is never reset here, so
        /// every later tick fires again, and OnComplete must be set by then.
        /// </summary>
        public bool Tick( )
        {
            Counter += 1;

            if ( Counter >= Duration )
            {
                OnComplete.Invoke( );
                return true;
            }

            return false;
        }

        public void Reset( )
        {
            Counter = 0;
        }
    }
}
