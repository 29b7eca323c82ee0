/*
 * Advances timers and named timelines once per update, filtered by a shared context string. A
 * timer or timeline with an empty Context runs whatever CurrentContext is. One with a non-empty
 * Context runs only while CurrentContext equals it, and paused ones are skipped. Timers are
 * removed once Tick returns true, while timelines stay in Timelines because this manager never
 * removes them.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

using ALDARO.Time;


namespace ALDARO
{
    public class STK1Manager_Time : STK1Manager
    {
        #region Declarations

        private LinkedList<Timer> Timers = new LinkedList<Timer>();
        private Dictionary<string, Timeline> _timelines = new Dictionary<string, Timeline>();

        #endregion

        #region Construction

        public STK1Manager_Time(Game game)
            : base(game, STK1_GameComponents.UpdatePriorities.Manager_Time, STK1_GameComponents.DrawPriorities.Manager_Time)
        {
            this.DisplayName = "Time Manager";
        }

        /// <summary>
        /// The timer gets an empty context, so it runs in every context, and it is registered
        /// before being returned.
        /// </summary>
        public Timer GetTimer(int duration, Timer.CompletionDelegate onComplete)
        {            
            Timer t = new Timer(duration, onComplete, String.Empty);
            this.Timers.AddLast(t);

            return t;
        }

        public Dictionary<string, Timeline> Timelines
        {
            get { return this._timelines; }
        }

        public string CurrentContext
        {
            get;
            set;
        }

        #endregion

        protected override void OnUpdate(GameTime gameTime)
        {
            // Finished timers are collected first and removed after the loop, since removing from
            // the LinkedList while enumerating it would throw.
            List<Timer> toRemove = new List<Timer>();
            foreach (Timer t in this.Timers)
            {
                if (t.Pause)
                    continue;

                if (t.Context != String.Empty && t.Context != this.CurrentContext)
                    continue;

                if(t.Tick())
                {
                    toRemove.Add(t);
                }
            }

            foreach (Timer t in toRemove)
                this.Timers.Remove(t);

            // Loops over a copy, so a Tick that adds or removes timelines does not break the
            // enumeration.
            foreach (Timeline t in this.Timelines.Values.ToArray())
            {
                if (t.Context != String.Empty && t.Context != this.CurrentContext)
                    continue;
                if (t.Pause)
                    continue;
                t.Tick();
            }

            base.OnUpdate(gameTime);
        }
    }
}
