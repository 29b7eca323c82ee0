/*
 * Gives every duel action a timed segment: the constructor builds a TimeSegment of the given frame
 * count, wired to OnStart and OnComplete, and enqueues it on one shared timeline. Subclasses hook
 * InitialiseTimeSegment, OnStart and OnComplete.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using ALDARO.FileTypes.Campaign;
using ALDARO.Time;

namespace ALDARO.GameLogic
{
	public class DuelAction
	{
		static Timeline _timeline = null;
		
		protected static STK1Manager_Time TimeManager { get { return ALDARO_Game.Manager_Time; } }
		protected static STK1Manager_Screen ScreenManager { get { return ALDARO_Game.Manager_Screen; } }

		protected static Timeline Timeline
		{
			get
			{
				// Built on first access only; an existing "DuelActions" entry is removed first so
				// Add cannot throw on a duplicate key.
				if (_timeline == null)
				{
					_timeline = new Timeline("Duel");

					if (TimeManager.Timelines.ContainsKey("DuelActions"))
						TimeManager.Timelines.Remove("DuelActions");

					TimeManager.Timelines.Add("DuelActions", _timeline);
				}

				return _timeline;
			}
		}
		
		protected Duel CurrentDuel { get { return ALDARO_Game.Manager_Campaign.CurrentDuel; } }

		public DuelAction(int duration)
		{
			TimeSegment = new TimeSegment(duration, OnStart, OnComplete);
			Timeline.Enqueue(TimeSegment);
			InitialiseTimeSegment();
		}

		public TimeSegment TimeSegment { get; protected set; }

		protected virtual void InitialiseTimeSegment() { }

		protected virtual void OnStart() 
		{ 
		
		}

		protected virtual void OnComplete() 
		{
			// Overrides call this last, so the duel dequeues the action after their own cleanup.
			CurrentDuel.DequeueAction();
		}
	}
}
