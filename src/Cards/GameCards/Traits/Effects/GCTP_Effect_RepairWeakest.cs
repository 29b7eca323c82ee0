/*
 * Repairs the damaged barricade among the duel's active cards that has the lowest Health, by the
 * card's Repair value, clamped to its Health BaseValue. The shared IsDamaged filter serves both
 * the test, which blocks use while no barricade is damaged, and OnUse, which uses it to pick the
 * target.
 */
using System;
using System.Linq;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: the barricade on the table with the lowest Health, among the damaged ones, gains
    /// "Repair" Health, never above its maximum (the Health BaseValue).
    /// </summary>
    internal class GCTP_Effect_RepairWeakest : GameCardTrait
    {
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;

        public GCTP_Effect_RepairWeakest()
        {
            Name = "Repair Weakest";
            ShowName = true;

            _testCanUseOptIn = TestCanUseOptIn;
            _onUse = OnUse;
        }

        private static bool IsDamaged(GameCardModel card)
        {
            return card.InternalClassName == "Barricade"
                && card.IntProperties["Health"].Value < card.IntProperties["Health"].BaseValue;
        }

        public bool TestCanUseOptIn()
        {
            return CurrentDuel.ActiveCards.Any(IsDamaged);
        }

        public void OnUse()
        {
            if (!TestCanUseOptIn()) return;

            // Ranked by current Health, not by what is missing: 3 of 4 beats 5 of 10. OrderBy is
            // stable, so ties go to the one first in ActiveCards, and First cannot throw after the
            // test above.
            GameCardModel weakest = CurrentDuel.ActiveCards.Where(IsDamaged)
                .OrderBy(card => card.IntProperties["Health"].Value)
                .First();

            var health = weakest.IntProperties["Health"];
            health.Value = Math.Min(health.Value + Model.IntProperties["Repair"].Value, health.BaseValue);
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
