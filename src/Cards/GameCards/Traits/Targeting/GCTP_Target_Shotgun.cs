/*
 * While enabled, this trait adds a test to its card's TestCanPlaceOptOut that passes only for
 * targets whose CardClass is exactly "Shotgun". The delegate is cached in the constructor so
 * Disable removes the same instance that Enable added.
 */
namespace ALDARO.Cards.GameCards.Traits.Targeting
{
    internal class GCTP_Target_Shotgun : GameCardTrait
    {
        private GameCardModel.TargetedTest _testCanPlaceOptOut;

        public GCTP_Target_Shotgun()
        {
            _testCanPlaceOptOut = TestCanPlaceOptOut;
        }

        public bool TestCanPlaceOptOut(GameCardModel target)
        {
            return target.CardClass == "Shotgun";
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
