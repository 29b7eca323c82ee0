/*
 * Adds a can-use test and an untargeted use handler to the model. OnUse runs the test again, then
 * heals each enemy creature among the duel's active cards that IsWounded accepts.
 */
using System;
using System.Linq;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: every wounded enemy creature on the table gains "Heal" Health, never above its
    /// maximum (the Health BaseValue, which mods keep). A creature does it in the EnemyEffects
    /// state only.
    /// </summary>
    internal class GCTE_Effect_HealAll : GameCardTrait
    {
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;

        public GCTE_Effect_HealAll()
        {
            Name = "Heal All";
            ShowName = true;

            _testCanUseOptIn = TestCanUseOptIn;
            _onUse = OnUse;
        }

        /// <summary>
        /// A creature whose Health Value equals its BaseValue is not wounded. When no creature is
        /// wounded, the card cannot be used.
        /// </summary>
        private static bool IsWounded(GameCardModel card)
        {
            return card.Faction == Faction.Enemy
                && card.InternalClassName == "Creature"
                && card.IntProperties["Health"].Value < card.IntProperties["Health"].BaseValue;
        }

        public bool TestCanUseOptIn()
        {
            return (!Model.IsDeployed || CurrentDuel.CurrentState == "EnemyEffects")
                && CurrentDuel.ActiveCards.Any(IsWounded);
        }

        public void OnUse()
        {
            if (!TestCanUseOptIn()) return;

            // ToList fixes the set of wounded cards before any Health is changed.
            foreach (GameCardModel card in CurrentDuel.ActiveCards.Where(IsWounded).ToList())
            {
                var health = card.IntProperties["Health"];
                // Example with Heal 4 and maximum 8: Health 3 becomes 7. Health 6 becomes 8 rather
                // than 10.
                health.Value = Math.Min(health.Value + Model.IntProperties["Heal"].Value, health.BaseValue);
            }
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
