namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// Each shot uses one of the gun's Ammo, and a gun with no Ammo left cannot target. While the
    /// Ammo is at 0 the gun carries GCTP_Combat_AmmoEmpty; Ammo above 0 again (a reload or a mod)
    /// takes it off. It goes with a combat trait that fires, such as GCTP_Combat_Basic.
    /// </summary>
    internal class GCTP_Combat_Ammo : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanTargetForCombatOptOut;
        private GameCardModel.TargetedEvent _onUseTargeted;
        private PropertyChangeHandler<int> _onAmmoChange;

        public GCTP_Combat_Ammo()
        {
            Name = "Ammo";
            _testCanTargetForCombatOptOut = TestCanTargetForCombatOptOut;
            _onUseTargeted = OnUseTargeted;
            _onAmmoChange = OnAmmoChange;
        }

        public bool TestCanTargetForCombatOptOut(GameCardModel target)
        {
            return Model.IntProperties["Ammo"].Value > 0;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (Model.IntProperties["Ammo"].Value > 0)
                Model.IntProperties["Ammo"].Value -= 1;
        }

        public void OnAmmoChange(int oldValue, int newValue)
        {
            if (newValue <= 0)
                Model.Traits.Add("GCTP_Combat_AmmoEmpty");
            else
                Model.Traits.Remove("GCTP_Combat_AmmoEmpty");
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanTargetForCombatOptOut += _testCanTargetForCombatOptOut;
            Model.OnUseTargeted += _onUseTargeted;
            Model.IntProperties["Ammo"].OnPropertyChange += _onAmmoChange;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanTargetForCombatOptOut -= _testCanTargetForCombatOptOut;
            Model.OnUseTargeted -= _onUseTargeted;
            Model.IntProperties["Ammo"].OnPropertyChange -= _onAmmoChange;
        }
    }
}
