namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: refills a player gun short of Ammo to its full load (the Ammo BaseValue) and takes off
    /// an empty-gun mark (GCTP_Combat_AmmoEmpty). Rocket guns and the other guns each have their own
    /// reload. A card played from the hand is spent.
    /// </summary>
    internal abstract class GCTP_Effect_ReloadGun : GameCardTrait
    {
        /// <summary>
        /// True for the rocket reload, which fits rocket guns (CardClass "Rocket") only; false for
        /// the plain one, which fits every other gun.
        /// </summary>
        private bool _rockets;
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;

        protected GCTP_Effect_ReloadGun(string name, bool rockets)
        {
            Name = name;
            ShowName = true;
            _rockets = rockets;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
        }

        public bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return target.Faction == Faction.Player
                && target.InternalClassName == "Gun"
                && (target.CardClass == "Rocket") == _rockets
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
