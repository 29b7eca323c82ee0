/*
 * Lets a creature heal only itself. It has no IsDeployed case, so the test passes only during
 * EnemyEffects and only while the card's own Health is below its BaseValue.
 */
using System;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: a wounded creature gains "Heal" Health, never above its maximum (the Health
    /// BaseValue). EnemyEffects state only.
    /// </summary>
    internal class GCTE_Effect_HealSelf : GameCardTrait
    {
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;

        public GCTE_Effect_HealSelf()
        {
            Name = "Heal Self";
            ShowName = true;

            _testCanUseOptIn = TestCanUseOptIn;
            _onUse = OnUse;
        }

        public bool TestCanUseOptIn()
        {
            return CurrentDuel.CurrentState == "EnemyEffects"
                && Model.IntProperties["Health"].Value < Model.IntProperties["Health"].BaseValue;
        }

        public void OnUse()
        {
            // Re-checking stops a call made outside EnemyEffects, or at full Health, from changing
            // anything.
            if (!TestCanUseOptIn()) return;

            var health = Model.IntProperties["Health"];
            // Example with Heal 3 and maximum 6: Health 2 becomes 5, and Health 5 becomes 6 rather
            // than 8.
            health.Value = Math.Min(health.Value + Model.IntProperties["Heal"].Value, health.BaseValue);
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanUseOptIn += _testCanUseOptIn;
            Model.OnUse += _onUse;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanUseOptIn -= _testCanUseOptIn;
            Model.OnUse -= _onUse;
        }
    }
}
