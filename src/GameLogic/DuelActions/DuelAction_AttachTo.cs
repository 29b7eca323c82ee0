using System;

using ALDARO.Cards.GameCards;
using ALDARO.Time;

namespace ALDARO.GameLogic.DuelActions
{
	/// <summary>
	/// Over 60 frames, swaps the source card out of its slot at frame 30 and places it onto the
	/// destination.
	/// </summary>
	public class DuelAction_AttachTo : DuelAction
	{
		public DuelAction_AttachTo(GameCardModel source, GameCardModel destination) : base(60)
		{
			Source = source;
			Destination = destination;
			TimeSegment.OnFrame[30] = Switch;
		}

		// Who and where we are going
		public GameCardModel Source { get; private set; }
		public GameCardModel Destination { get; private set; }

		// Slots we are operating with
        GameCardSlot SlotTo { get; set; }
        GameCardSlot SlotFrom { get; set; }

		protected override void OnStart()
		{
			SlotFrom = Source.CurrentSlot;
            SlotTo = Destination.CurrentSlot;

			// Both slots animate with this segment until OnComplete restores them to idle; a
			// source on no slot, which Switch allows, has none to animate.
			if (SlotFrom != null)
			{
				SlotFrom.Animation = AnimTrack.Replace;
				SlotFrom.TimeSegment = TimeSegment;
			}

            SlotTo.Animation = AnimTrack.Replace;
            SlotTo.TimeSegment = TimeSegment;
            
            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Attaching {0} to {1}", Source.Name, Destination.Name));
            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = Destination.Name;

			base.OnStart();
		}

		void Switch()
		{
			// Remove the source from an active slot
			if (Source.CurrentSlot != null) 
			{
				// Let's put some fake card from the deck graveyard into the slot, so it doesn't just vanish while we
				// aren't looking
				GameCardModel null_card = null;
				
				// Looks for a spare card named "Null" in the neutral graveyard to stand in the
				// vacated slot; without one the source stays in place.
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
					// Take the placeholder card out of the graveyard
					CurrentDuel.Factions[Faction.Neutral].Graveyard.Cards.Remove(null_card.Card);
					
					// Add it to the active cards, so it gets updated.

					CurrentDuel.ActiveCards.AddLast(null_card);
					
					// Subscribe it for mouse events, so it can be interacted with.
					null_card.Card.View.Subscribe();
					
					// Now we just need to fake the slot switch -i.e. switch the slots around.
					
					Source.Card.View.Unsubscribe();
                    null_card.CurrentSlot = Source.CurrentSlot;
                    Source.CurrentSlot = null;
					CurrentDuel.ActiveCards.Remove(Source);
					Source.IsCurrentlyDeployed = false;
				}
			}

			// Run the assigned delegate
			Source.OnPlace(Destination);

            // Play some sound!
			ALDARO_Game.Manager_Audio.PlayEffect("SFX_card_flip");
		}

		protected override void OnComplete()
		{ 
			// Finalise the action by removing the animations from the sprite and setting them back to
			// idle.
		
			if (SlotFrom != null)
			{
				SlotFrom.Animation = AnimTrack.Idle;
				SlotFrom.TimeSegment = null;
			}
			SlotTo.Animation = AnimTrack.Idle;
			SlotTo.TimeSegment = null;
			
            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = "None";

			base.OnComplete(); 
		}
	}
}
