using System;

namespace ALDARO.Cards.GameCards.Traits.Targeting
{
    /// <summary>
    /// A gun mod that fits only guns of some classes: it refuses to be placed on a target whose
    /// CardClass is not exactly one of them (case-sensitive).
    /// </summary>
    internal abstract class GCTP_Target_GunClass : GameCardTrait
    {
        /// <summary>
        /// The CardClass values the mod fits.
        /// </summary>
        private string[] _classes;
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.TargetedTest _testCanPlaceOptOut;

        protected GCTP_Target_GunClass(string name, params string[] classes)
        {
            Name = name;
            ShowName = true;
            _classes = classes;
            _testCanPlaceOptOut = TestCanPlaceOptOut;
        }

        /// <summary>
        /// Returns true only for targets whose CardClass is exactly one of the classes.
        /// </summary>
        public virtual bool TestCanPlaceOptOut(GameCardModel target)
        {
            return Array.IndexOf(_classes, target.CardClass) >= 0;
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
