using Microsoft.Xna.Framework.Graphics;

using ALDARO.Cards.GameCards;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Shelter;
using ALDARO.Screens.Shelter.Layouts;
using ALDARO.Time;

namespace ALDARO.GameLogic.DuelActions
{
	public class DuelAction_Attack : DuelAction
	{
		/// <summary>
		/// 151 frames: damage resolves at frame 60 and the outcome is checked at frame 149, just
		/// before the segment ends.
		/// </summary>
		public DuelAction_Attack(Fight fight, string attacker) : base(151)
		{
			// Takes on many roles, so first we resolve the actual attack, then proceed to setup the correct
			// animations for the attack screen and resolve it / switch the focus
			
			Fight = fight;
			AttackerName = attacker;
			
			TimeSegment.OnFrame[60] = Calculate;
			TimeSegment.OnFrame[149] = ScreenSwitch;
		}
		
		public Fight Fight { get; private set; }
		public string AttackerName { get; private set; }
		
		protected override void OnStart()
		{
			// The screen and layout names must exist and be these types, or the casts throw.
			var scr = (ST_DuelAttackScreen)ScreenManager.GetScreen("DuelAttackScreen_01");
			var lyt = (Layout_DuelAttack)ScreenManager.GetScreen("DuelAttackLayout_01");

			scr.Fight = Fight;
			scr.AttackerName = AttackerName;
			lyt.UpdateCaptions();
			
            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("{0} attacks {1}", Fight.Attacker.Name, Fight.Defender.Name));
			ScreenManager.Layout.TriggerTransition("Attack");
            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = Fight.Defender.Name;

			base.OnStart();
		}
		
		void Calculate()
		{
			Fight.Resolve();
		}

		void ScreenSwitch()
		{
			// Check if we've won/lost after this attack, otherwise, switch the focus over to
			// the board screen so we can continue play.
		
			CurrentDuel.CheckProgress();
			var attackScreen = (ST_DuelAttackScreen)ScreenManager.GetScreen("DuelAttackScreen_01");
			attackScreen.IsResolved = true;
		}

		protected override void OnComplete()
		{ 
            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = "None";
			base.OnComplete(); 
		}
	}
}
