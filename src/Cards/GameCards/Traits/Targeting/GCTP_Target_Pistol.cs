namespace ALDARO.Cards.GameCards.Traits.Targeting
{
    /// <summary>
    /// A gun mod that fits pistols only.
    /// </summary>
    internal class GCTP_Target_Pistol : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.TargetedTest _testCanPlaceOptOut;

        public GCTP_Target_Pistol()
        {
            Name = "Pistols Only";
            ShowName = true;
            _testCanPlaceOptOut = TestCanPlaceOptOut;
        }

        /// <summary>
        /// Returns true only for targets whose CardClass is exactly "Pistol".
        /// </summary>
        public bool TestCanPlaceOptOut(GameCardModel target)
        {
            return target.CardClass == "Pistol";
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
