/*
 * Heals the player by the card's Heal value, clamped to PlayerMaxHealth with Math.Min. The test
 * turns the card down while health is already full, and OnUse checks it again before acting.
 */
using System;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: the player gains "Heal" health, never above PlayerMaxHealth.
    /// </summary>
    internal class GCTP_Effect_HealPlayer : GameCardTrait
    {
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;

        public GCTP_Effect_HealPlayer()
        {
            Name = "Heal Player";
            ShowName = true;

            _testCanUseOptIn = TestCanUseOptIn;
            _onUse = OnUse;
        }

        public bool TestCanUseOptIn()
        {
            // Equal health and maximum fail the test, so the card is not usable at full health.
            return CurrentDuel.PlayerHealth < CurrentDuel.PlayerMaxHealth;
        }

        public void OnUse()
        {
            if (!TestCanUseOptIn()) return;

            // Worked example: 8 of 10 with Heal 5 gives Math.Min(13, 10) = 10.
            CurrentDuel.PlayerHealth = Math.Min(CurrentDuel.PlayerHealth + Model.IntProperties["Heal"].Value, CurrentDuel.PlayerMaxHealth);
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
