using System.Collections.Generic;
using System.Linq;
using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: strips the other side's mods from a card, each mod undone and killed by
    /// DuelAction_RemoveMods. A card on the table does it in the EnemyEffects state only; a card
    /// played from the hand is spent.
    /// </summary>
    internal class GCT_Effect_RemoveMods : GameCardTrait
    {
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;

        public GCT_Effect_RemoveMods()
        {
            Name = "Remove Mods";
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
        }

        /// <summary>
        /// The mods of the other side on target: exactly one of the mod and this card is an enemy
        /// card.
        /// </summary>
        private List<GameCardModel> ForeignMods(GameCardModel target)
        {
            return target.Children
                .Where(mod => (mod.Faction == Faction.Enemy) != (Model.Faction == Faction.Enemy))
                .ToList();
        }

        public bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return (!Model.IsDeployed || CurrentDuel.CurrentState == "EnemyEffects")
                && ForeignMods(target).Count > 0;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (!TestCanTargetForEffectsOptIn(target)) return;

            CurrentDuel.EnqueueAction(new DuelAction_RemoveMods(target, ForeignMods(target)));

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
