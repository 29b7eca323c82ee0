namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// A mod goes onto a host on the table that has a free mod slot. The mod placements differ
    /// only in which cards they take as hosts.
    /// </summary>
    internal abstract class GCT_Placement_ModBasic : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanPlaceOptIn;
        private GameCardModel.TargetedEvent _onPlace;

        protected GCT_Placement_ModBasic(string name)
        {
            Name = name;
            _testCanPlaceOptIn = TestCanPlaceOptIn;
            _onPlace = OnPlace;
        }

        /// <summary>
        /// Whether the target is a card of the kind this mod goes on, free slot or not.
        /// </summary>
        protected abstract bool IsHost(GameCardModel target);

        /// <summary>
        /// A host has a free mod slot while it has fewer children than its ModCount.
        /// </summary>
        public bool TestCanPlaceOptIn(GameCardModel target)
        {
            GameCardProperty<int> modCount;
            return IsHost(target)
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
