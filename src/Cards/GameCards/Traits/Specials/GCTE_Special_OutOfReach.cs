/*
 * While the trait is enabled, a combat-targeting opt-out test on the creature judges each attacker
 * by its class name and two of its traits, looked up by name. Enable and Disable add and remove
 * the one delegate built in the constructor.
 */
namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// Melee cards and short-ranged guns cannot target this creature, unless the attacker is also
    /// long-ranged.
    /// </summary>
    internal class GCTE_Special_OutOfReach : GameCardTrait
    {
        private GameCardModel.TargetedTest _testCanBeTargetedForCombatOptOut;

        public GCTE_Special_OutOfReach()
        {
            Name = "Out of Reach";
            ShowName = true;
            _testCanBeTargetedForCombatOptOut = TestCanBeTargetedForCombatOptOut;
        }

        public bool TestCanBeTargetedForCombatOptOut(GameCardModel attacker)
        {
            GameCardTrait shortRanged = attacker.Traits["GCTP_Combat_ShortRanged"];
            GameCardTrait longRanged = attacker.Traits["GCTP_Combat_LongRanged"];

            // Checked first, so long range outweighs both the Melee class and an enabled
            // short-ranged trait.
            if (longRanged != null && longRanged.Enabled)
                return true;

            // Example: a gun whose short-ranged trait is disabled passes, while a Melee card
            // without long range is refused.
            return attacker.InternalClassName != "Melee" && (shortRanged == null || !shortRanged.Enabled);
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
