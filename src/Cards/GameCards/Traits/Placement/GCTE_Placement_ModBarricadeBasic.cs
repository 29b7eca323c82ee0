namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// An enemy mod goes onto a barricade (neutral or the player's) that has a free mod slot; what it
    /// does there comes from its AdditiveTraits and SubtractiveTraits.
    /// </summary>
    internal class GCTE_Placement_ModBarricadeBasic : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanPlaceOptIn;
        private GameCardModel.TargetedEvent _onPlace;

        public GCTE_Placement_ModBarricadeBasic()
        {
            Name = "Barricade Mod";
            _testCanPlaceOptIn = TestCanPlaceOptIn;
            _onPlace = OnPlace;
        }

        /// <summary>
        /// A host has a free mod slot while it has fewer children than its ModCount.
        /// </summary>
        public bool TestCanPlaceOptIn(GameCardModel target)
        {
            GameCardProperty<int> modCount;
            return target.InternalClassName == "Barricade"
                && target.IntProperties.TryGetValue("ModCount", out modCount)
                && target.Children.Count < modCount.Value;
        }

        /// <summary>
        /// The mod applies itself to the host, and the host takes it as a child.
        /// </summary>
        public void OnPlace(GameCardModel target)
        {
            // A card with several placement traits is applied once, by the first one that fits.
            if (target.Children.Contains(Model) || !TestCanPlaceOptIn(target))
                return;

            Model.DoMod(target);
            target.OnModded(Model);
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanPlaceOptIn += _testCanPlaceOptIn;
            Model.OnPlace += _onPlace;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanPlaceOptIn -= _testCanPlaceOptIn;
            Model.OnPlace -= _onPlace;
        }
    }
}
