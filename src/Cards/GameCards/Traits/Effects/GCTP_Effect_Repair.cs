/*
 * Repairs a targeted barricade. The test admits only barricades below their Health BaseValue, and
 * OnUseTargeted checks it again. It then adds the card's Repair, clamped with Math.Min to that
 * BaseValue, and ends a card that was not deployed through OnDie. The handlers are hooked in
 * Enable and unhooked in Disable.
 */
using System;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: a damaged barricade gains "Repair" Health, never above its maximum (the Health
    /// BaseValue, which barricade mods keep). A card played from the hand is spent.
    /// </summary>
    internal class GCTP_Effect_Repair : GameCardTrait
    {
        /// <summary>
        /// Built once in the constructor, so Disable removes the very delegates that Enable added.
        /// </summary>
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;

        public GCTP_Effect_Repair()
        {
            Name = "Repair";
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
        }

        public bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return target.InternalClassName == "Barricade"
                && target.IntProperties["Health"].Value < target.IntProperties["Health"].BaseValue;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (!TestCanTargetForEffectsOptIn(target)) return;

            var health = target.IntProperties["Health"];
            // With Health 3 of 8 and Repair 4 the barricade reaches 7; with Repair 10 it stops at
            // 8.
            health.Value = Math.Min(health.Value + Model.IntProperties["Repair"].Value, health.BaseValue);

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
