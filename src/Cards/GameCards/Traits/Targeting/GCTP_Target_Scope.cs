using System.Linq;

namespace ALDARO.Cards.GameCards.Traits.Targeting
{
    /// <summary>
    /// A scope mod that fits only guns that can take a scope: those whose CardClass is in the
    /// card's "ScopeClasses" string property (a comma-separated list), or "Rifle" when the card
    /// has none.
    /// </summary>
    internal class GCTP_Target_Scope : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.TargetedTest _testCanPlaceOptOut;

        public GCTP_Target_Scope()
        {
            Name = "Scope";
            ShowName = true;
            _testCanPlaceOptOut = TestCanPlaceOptOut;
        }

        public bool TestCanPlaceOptOut(GameCardModel target)
        {
            GameCardProperty<string> classes;
            if (!Model.StringProperties.TryGetValue("ScopeClasses", out classes))
                return target.CardClass == "Rifle";

            return classes.Value.Split(',').Any(c => c.Trim() == target.CardClass);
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
