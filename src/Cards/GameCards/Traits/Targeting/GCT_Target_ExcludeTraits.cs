using System.Linq;

namespace ALDARO.Cards.GameCards.Traits.Targeting
{
    /// <summary>
    /// Refuses to place on, attack or use effects on any card carrying an enabled trait named in
    /// this card's "ExcludeTraits" string property (a comma-separated list of trait names). A card
    /// without the property excludes nothing.
    /// </summary>
    internal class GCT_Target_ExcludeTraits : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testOptOut;

        public GCT_Target_ExcludeTraits()
        {
            Name = "Exclude Traits";
            _testOptOut = TestOptOut;
        }

        /// <summary>
        /// A trait disabled by a mod does not count.
        /// </summary>
        public bool TestOptOut(GameCardModel target)
        {
            GameCardProperty<string> excluded;
            if (!Model.StringProperties.TryGetValue("ExcludeTraits", out excluded))
                return true;

            return !excluded.Value.Split(',').Any(name =>
            {
                var trait = target.Traits[name.Trim()];
                return trait != null && trait.Enabled;
            });
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanPlaceOptOut += _testOptOut;
            Model.TestCanTargetForCombatOptOut += _testOptOut;
            Model.TestCanTargetForEffectsOptOut += _testOptOut;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanPlaceOptOut -= _testOptOut;
            Model.TestCanTargetForCombatOptOut -= _testOptOut;
            Model.TestCanTargetForEffectsOptOut -= _testOptOut;
        }
    }
}
