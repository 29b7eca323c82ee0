using System;
using System.Collections.Generic;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: heals a wounded enemy creature by "Heal", never above its maximum (the Health
    /// BaseValue). Its targets are sorted by Health, lowest first, so the enemy picks the weakest.
    /// A creature does it in the EnemyEffects state only; an instant is spent.
    /// </summary>
    internal class GCTE_Effect_HealWeakest : GameCardTrait
    {
        /// <summary>
        /// Orders cards by their current Health, lowest first.
        /// </summary>
        public class WeakestFirst : IComparer<GameCardModel>
        {
            public int Compare(GameCardModel x, GameCardModel y)
            {
                return x.IntProperties["Health"].Value - y.IntProperties["Health"].Value;
            }
        }

        private WeakestFirst _weakestFirst = new WeakestFirst();
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;

        public GCTE_Effect_HealWeakest()
        {
            Name = "Heal Weakest";
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
        }

        public bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return (!Model.IsDeployed || CurrentDuel.CurrentState == "EnemyEffects")
                && target.Faction == Faction.Enemy
                && target.InternalClassName == "Creature"
                && target.IntProperties["Health"].Value < target.IntProperties["Health"].BaseValue;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (!TestCanTargetForEffectsOptIn(target)) return;

            var health = target.IntProperties["Health"];
            health.Value = Math.Min(health.Value + Model.IntProperties["Heal"].Value, health.BaseValue);

            if (!Model.IsDeployed)
                Model.OnDie();
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanTargetForEffectsOptIn += _testCanTargetForEffectsOptIn;
            Model.OnUseTargeted += _onUseTargeted;
            Model.EffectTargetPriorityComparer = _weakestFirst;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanTargetForEffectsOptIn -= _testCanTargetForEffectsOptIn;
            Model.OnUseTargeted -= _onUseTargeted;
            if (Model.EffectTargetPriorityComparer == _weakestFirst)
                Model.EffectTargetPriorityComparer = null;
        }
    }
}
