namespace ALDARO.Cards.GameCards.Traits.Targeting
{
    /// <summary>
    /// A gun mod that fits rifles and submachine guns only.
    /// </summary>
    internal class GCTP_Target_RifleSMG : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.TargetedTest _testCanPlaceOptOut;

        public GCTP_Target_RifleSMG()
        {
            Name = "Rifles and SMGs Only";
            ShowName = true;
            _testCanPlaceOptOut = TestCanPlaceOptOut;
        }

        /// <summary>
        /// Returns true only for targets whose CardClass is exactly "Rifle" or "SMG".
        /// </summary>
        public bool TestCanPlaceOptOut(GameCardModel target)
        {
            return target.CardClass == "Rifle" || target.CardClass == "SMG";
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
