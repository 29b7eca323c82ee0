using System.Collections.Generic;
using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: strips some mods from a card, each mod undone and killed by DuelAction_RemoveMods.
    /// A card on the table does it in the EnemyEffects state only; a card played from the hand is
    /// spent. The mod removers differ only in which mods they strip and from which cards.
    /// </summary>
    internal abstract class GCT_Effect_StripMods : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;

        protected GCT_Effect_StripMods(string name)
        {
            Name = name;
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
        }

        /// <summary>
        /// The mods on target that this card strips.
        /// </summary>
        protected abstract List<GameCardModel> ModsToStrip(GameCardModel target);

        public virtual bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return (!Model.IsDeployed || CurrentDuel.CurrentState == "EnemyEffects")
                && ModsToStrip(target).Count > 0;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (!TestCanTargetForEffectsOptIn(target)) return;

            CurrentDuel.EnqueueAction(new DuelAction_RemoveMods(target, ModsToStrip(target)));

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
