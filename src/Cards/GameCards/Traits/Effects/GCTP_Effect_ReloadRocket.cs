namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: GCTP_Effect_Reload for rocket guns only (CardClass "Rocket"): refills the Ammo to its
    /// full load and takes off an empty-gun mark. A card played from the hand is spent.
    /// </summary>
    internal class GCTP_Effect_ReloadRocket : GameCardTrait
    {
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;

        public GCTP_Effect_ReloadRocket()
        {
            Name = "Reload Rocket";
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
        }

        public bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return target.Faction == Faction.Player
                && target.InternalClassName == "Gun"
                && target.CardClass == "Rocket"
                && target.IntProperties["Ammo"].Value < target.IntProperties["Ammo"].BaseValue;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (!TestCanTargetForEffectsOptIn(target)) return;

            // The Ammo BaseValue is the full load; gun mods keep it so.
            target.IntProperties["Ammo"].Reset();
            target.Traits.Remove("GCTP_Combat_AmmoEmpty");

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
