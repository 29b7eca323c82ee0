/*
 * Turns one campaign location record into the runtime location the map draws and hit-tests.
 * Populate copies the record and prefixes each asset reference with its content folder. Completion
 * lives only in memory and is tied to the current map's ProgressCounter, which the Completed
 * setter raises and IsValid and IsVisible read, so finishing one location can make others visible
 * or playable.
 */
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using ALDARO.FileTypes.Campaign;

namespace ALDARO.GameLogic
{
	public class Location
	{    
		public Location(FileTypes.Campaign.Location location_file)
		{
			Populate(location_file);
		}

		// Constant data related to this location
        public string Name { get; private set; }
        public Vector2 Position { get; private set; }
        public string District { get; private set; }
        public string Description { get; private set; }
        public string Booster { get; private set; }
		public string Illustration { get; private set; }
        public bool Repeatable { get; private set; }
        public int UnlockVisible { get; private set; }
        public int UnlockPlayable { get; private set; }
        public bool UsesCustomPlayerPack { get; private set; }
        public string PlayerPack { get; private set; }
        public string[] EnemyPacks { get; private set; }
        public string Barricades { get; private set; }
        public string SequenceStart { get; private set; }
        public string SequenceWin { get; private set; }
        public string SequenceLose { get; private set; }
        public int NumRewardPoints { get; private set; }
        public string RewardType1 { get; private set; }
        public string RewardType2 { get; private set; }
        public string RewardType3 { get; private set; }
		public bool HasPopUps { get; private set; }
		public string[] PopUps { get; private set; }
		
		// Non-persistent progression data
		bool _completed;
		
		public bool Completed 
		{ 
			get { return _completed; } 
			// Repeatable locations ignore the assignment, so they never read as completed and
			// never raise progress. For the others every assignment, true or false, adds one to
			// the counter; Map.LoadData sets Completed for each saved location and then overwrites
			// the counter with the saved value.
			set 
			{ 
				if (!Repeatable) 
				{ 
					_completed = value; 
					ALDARO_Game.Manager_Campaign.CurrentMap.ProgressCounter++; 
				}
			}
		}
		
		/// <summary>
		/// Example: with UnlockPlayable 3 and UnlockVisible 1, a counter of 2 shows a red marker
		/// that GetLocation skips; one more completion makes it playable.
		/// </summary>
		public bool IsValid { get { return (ALDARO_Game.Manager_Campaign.CurrentMap.ProgressCounter >= UnlockPlayable); } }
		public bool IsVisible { get { return (ALDARO_Game.Manager_Campaign.CurrentMap.ProgressCounter >= UnlockVisible); } }
		
		#region File Data Population Functions
		
		protected virtual void Populate(FileTypes.Campaign.Location location_file)
		{
			Name = location_file.Name;
			
			Position = location_file.Position;
			
			District = location_file.District;
            Description = location_file.Description;
		
			Booster = location_file.Booster;

			NumRewardPoints = location_file.RewardPoints;
			RewardType1 = location_file.RewardType1;
			RewardType2 = location_file.RewardType2;
			RewardType3 = location_file.RewardType3;

			Repeatable = location_file.Repeatable;
            UnlockVisible = location_file.UnlockVisible;
            UnlockPlayable = location_file.UnlockPlayable;

            // These paths always get their prefix, even when the record leaves the name empty.
            Barricades = "Cards/GameCards/Packs/"+location_file.Barricades;
			Illustration = "Textures/Cards/Illustrations/" + location_file.Illustration;
            
			SequenceStart = "Sequences/"+location_file.SequenceStart;
			SequenceWin = "Sequences/"+location_file.SequenceWin;
			SequenceLose = "Sequences/"+location_file.SequenceLose;
			
			// An empty PlayerPack means no custom pack: the flag is cleared and the path left
			// empty instead of prefixed.
			if (location_file.PlayerPack == string.Empty)
			{
				UsesCustomPlayerPack = false;
				PlayerPack = string.Empty;
			}
			else
			{
				UsesCustomPlayerPack = true;
				PlayerPack = "Cards/GameCards/Packs/"+location_file.PlayerPack;
			}

			// Only a null PopUps array clears HasPopUps; an empty array still sets it.
			if(location_file.PopUps==null)
			{
				HasPopUps=false;
				PopUps=null;
			}
			else
			{
				HasPopUps=true;
				PopUps=location_file.PopUps;
			}

			// This block adds all packs of enemy cards to a list, for quick use when we spawn them on the duel
			// board
			List<string> enemy_packs = new List<string>();

			// Enemies must be non-null, since foreach over null throws; packs keep the record's
			// order.
			foreach (string pack in location_file.Enemies)
				enemy_packs.Add("Cards/GameCards/Packs/"+pack);

			EnemyPacks = enemy_packs.ToArray();
		}
		
		#endregion
	}
}
