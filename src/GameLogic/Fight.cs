using ALDARO.Cards.GameCards;

namespace ALDARO.GameLogic
{
	// Definitions for attack check
	public class Fight 
	{
		public bool IgnoreArmour;
		public bool IgnoreStack;
		public bool StackedDefender;
		public int HealthPerStack = -1;
		
		public Fight(GameCardModel attacker, GameCardModel defender)
		{
			Attacker = attacker;
			Defender = defender;
			Initialise();
		}
		
		public GameCardModel Attacker { get; private set; }
		public GameCardModel Defender { get; private set; }

		private void Initialise()
		{
			// We want this extension point so we can implement things like 2h / dual wielding bonus calc,
			// synergy stuff, etc
			Deadly = false;
			// Card hooks run before the stats are read, so they can change Attack, Armour or the
			// Ignore flags; for example Attack 5 and Armour 2 give Damage 3, or 5 when
			// IgnoreArmour is set.
			Attacker.DoAttack(this);
			Defender.DoDefend(this);

			Attack = Attacker.IntProperties["Attack"].Value;
			Armour = Defender.IntProperties["Armour"].Value;
			// Damage can be negative when Armour exceeds Attack.
			Damage = (IgnoreArmour) ? Attack : Attack - Armour;
		}
		
		public void Resolve()
		{
			// Most of the actual resolution is handled by the actual assigned delegates on the cards.
			// This is just a bit of convenience code to get us started.
			Defender.OnAttacked(this);
			// Defender reacts first, so the health check below sees damage already applied by its
			// delegates.
			Attacker.OnDefended(this);

			// For now we have a simple "Kill Blow" set up that kills if the defender dips below zero.
			// It might be prudent to have this set via assignment, or changeable by cards and hence
			// extensible / animation ready-friendly (e.g. going to needing two frames for a kill, in
			// a fury).
			if (Defender.IntProperties["Health"].Value <= 0)
			{
				Attacker.OnKill(Defender);
				Deadly = true;
			}
		}

		public int Attack { get; private set; }
		public int Armour { get; private set; }
		public int Damage { get; private set; }

		public bool Deadly { get; private set; }
	}
}
