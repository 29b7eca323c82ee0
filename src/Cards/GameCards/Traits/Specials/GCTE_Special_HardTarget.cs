/*
 * While the trait is enabled, a combat-targeting opt-out test sits on the creature; it looks up
 * two traits on the attacker by name and lets it through when either is present and enabled.
 * Enable and Disable add and remove the one delegate built in the constructor.
 */
namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// Only a scoped or long-ranged attacker can target this creature.
    /// </summary>
    internal class GCTE_Special_HardTarget : GameCardTrait
    {
        private GameCardModel.TargetedTest _testCanBeTargetedForCombatOptOut;

        public GCTE_Special_HardTarget()
        {
            Name = "Hard Target";
            ShowName = true;
            _testCanBeTargetedForCombatOptOut = TestCanBeTargetedForCombatOptOut;
        }

        public bool TestCanBeTargetedForCombatOptOut(GameCardModel attacker)
        {
            GameCardTrait scoped = attacker.Traits["GCTP_Special_Scoped"];
            GameCardTrait longRanged = attacker.Traits["GCTP_Combat_LongRanged"];

            // A trait the attacker has but that is disabled counts as missing.
            return (scoped != null && scoped.Enabled) || (longRanged != null && longRanged.Enabled);
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanBeTargetedForCombatOptOut += _testCanBeTargetedForCombatOptOut;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanBeTargetedForCombatOptOut -= _testCanBeTargetedForCombatOptOut;
        }
    }
}
