namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// A card that goes onto an empty (Null) slot of one row and takes that slot over. The
    /// creature, barricade and gun placements differ only in the row (and, where they say so, in a
    /// further test).
    /// </summary>
    internal abstract class GCT_Placement_NullSlot : GameCardTrait
    {
        /// <summary>
        /// The row whose empty slots this card may take.
        /// </summary>
        private CardRow _row;
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanPlaceOptIn;
        private GameCardModel.TargetedEvent _onPlace;

        protected GCT_Placement_NullSlot(string name, CardRow row)
        {
            Name = name;
            _row = row;
            _testCanPlaceOptIn = TestCanPlaceOptIn;
            _onPlace = OnPlace;
        }

        public virtual bool TestCanPlaceOptIn(GameCardModel target)
        {
            return target.InternalClassName == "Null"
                && target.CurrentSlot != null
                && target.CurrentSlot.Row == _row;
        }

        /// <summary>
        /// The inverse of GCM_Null's placement: this card takes the Null card's slot, and the Null
        /// card dies back into the neutral graveyard.
        /// </summary>
        public void OnPlace(GameCardModel target)
        {
            // A card with several placement traits is moved by the one whose slot it was placed on.
            if (!TestCanPlaceOptIn(target))
                return;

            Model.CurrentSlot = target.CurrentSlot;
            CurrentDuel.ActiveCards.AddLast(Model);
            target.CurrentSlot = null;
            target.OnDie();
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
