namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// Out of ammunition: the card cannot target anything for combat until this trait is taken
    /// off (GCTP_Combat_Ammo does so when the Ammo goes above 0 again).
    /// </summary>
    internal class GCTP_Combat_AmmoEmpty : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.TargetedTest _testCanTargetForCombatOptOut;

        public GCTP_Combat_AmmoEmpty()
        {
            Name = "Out of Ammo";
            ShowName = true;
            _testCanTargetForCombatOptOut = TestCanTargetForCombatOptOut;
        }

        public bool TestCanTargetForCombatOptOut(GameCardModel target)
        {
            return false;
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanTargetForCombatOptOut += _testCanTargetForCombatOptOut;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanTargetForCombatOptOut -= _testCanTargetForCombatOptOut;
        }
    }
}
