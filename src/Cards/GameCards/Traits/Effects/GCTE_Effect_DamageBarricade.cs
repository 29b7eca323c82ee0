/*
 * Hooks a targeting test and a use handler onto the card's model. The test decides which cards can
 * be picked, and the handler runs it again before doing damage. So a target that no longer
 * qualifies when the effect resolves (moved, removed, or the state changed) takes no damage.
 */
using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: a barricade in the Barricades row loses "BarricadeDamage" Health, and is
    /// destroyed at 0. A creature does it in the EnemyEffects state only; an instant is spent.
    /// </summary>
    internal class GCTE_Effect_DamageBarricade : GameCardTrait
    {
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;

        public GCTE_Effect_DamageBarricade()
        {
            Name = "Damage Barricade";
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
        }

        public bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            // A card that is not deployed (played from the hand) passes this check in any duel
            // state. A deployed card passes only during EnemyEffects.
            return (!Model.IsDeployed || CurrentDuel.CurrentState == "EnemyEffects")
                && target.InternalClassName == "Barricade"
                && target.CurrentSlot != null
                && target.CurrentSlot.Row == CardRow.Barricades;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (!TestCanTargetForEffectsOptIn(target)) return;

            var health = target.IntProperties["Health"];
            // Health can go below zero. For example, Health 3 hit with BarricadeDamage 5 leaves
            // -2, which the <= 0 check below still treats as destroyed.
            health.Value -= Model.IntProperties["BarricadeDamage"].Value;

            // Destruction is queued as a duel action rather than done here, so the barricade stays
            // in its slot until the duel runs that action.
            if (health.Value <= 0)
                CurrentDuel.EnqueueAction(new DuelAction_Destroy(target));

            // Only an undeployed card is spent after use. A deployed creature stays on the table.
            if (!Model.IsDeployed)
                Model.OnDie();
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanTargetForEffectsOptIn += _testCanTargetForEffectsOptIn;
            Model.OnUseTargeted += _onUseTargeted;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanTargetForEffectsOptIn -= _testCanTargetForEffectsOptIn;
            Model.OnUseTargeted -= _onUseTargeted;
        }
    }
}
