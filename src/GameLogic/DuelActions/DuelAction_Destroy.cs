using ALDARO.Cards.GameCards;
using ALDARO.Time;

namespace ALDARO.GameLogic.DuelActions
{
	public class DuelAction_Destroy : DuelAction
	{
		/// <summary>
		/// 60 frames with the replacement at frame 30, halfway through the animation.
		/// </summary>
		public DuelAction_Destroy(GameCardModel victim) : base(60)
		{
			Victim = victim;
			TimeSegment.OnFrame[ 30 ] = Switch;
		}
		
		public GameCardModel Victim { get; private set; }
		GameCardSlot Slot { get; set; }
		
		protected override void OnStart()
		{
			ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = Victim.Name;
		
			Slot = Victim.CurrentSlot;
	
			ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("{0} is destroyed", Victim.Name));
			
			// A victim not in a slot skips the segment; Slot stays null so OnComplete leaves slots
			// alone.
			if (Slot == null)
			{
				TimeSegment.Skip();
				return;
			}
		
			Slot.Animation = AnimTrack.Replace;
			Slot.TimeSegment = TimeSegment;

			base.OnStart();
		}

		void Switch()
		{
			// Move a "null" card from the graveyard to the given slot, rather than just leaving it to vanish into thin
			// air.
			
			GameCardModel null_card = null;
			
			foreach(var card in CurrentDuel.Factions[Faction.Neutral].Graveyard.Cards)
			{
				GameCardModel model = (GameCardModel)card.Model;
				
				if (model.InternalClassName == "Null")
				{
					null_card = model;
					break;
				}
			}

			if (null_card != null)
			{
				CurrentDuel.Factions[Faction.Neutral].Graveyard.Cards.Remove(null_card.Card);
				null_card.OnPlace(Victim);
			}
		}

		protected override void OnComplete()
		{
			if (Slot != null)
			{
				// Finalise the action by removing the animations from the sprite and setting them back to
				// idle.
				Slot.Animation = AnimTrack.Idle;
				Slot.TimeSegment = null;
			}
			
            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = "None";

			base.OnComplete(); 
		}
	}
}
