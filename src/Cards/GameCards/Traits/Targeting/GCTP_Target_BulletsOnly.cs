namespace ALDARO.Cards.GameCards.Traits.Targeting
{
    /// <summary>
    /// A gun mod that fits bullet-firing guns only: pistols, rifles and submachine guns (not
    /// shotguns).
    /// </summary>
    internal class GCTP_Target_BulletsOnly : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.TargetedTest _testCanPlaceOptOut;

        public GCTP_Target_BulletsOnly()
        {
            Name = "Bullet Guns Only";
            ShowName = true;
            _testCanPlaceOptOut = TestCanPlaceOptOut;
        }

        /// <summary>
        /// Returns true only for targets whose CardClass is exactly "Pistol", "Rifle" or "SMG".
        /// </summary>
        public bool TestCanPlaceOptOut(GameCardModel target)
        {
            return target.CardClass == "Pistol" || target.CardClass == "Rifle" || target.CardClass == "SMG";
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanPlaceOptOut += _testCanPlaceOptOut;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanPlaceOptOut -= _testCanPlaceOptOut;
        }
    }
}
