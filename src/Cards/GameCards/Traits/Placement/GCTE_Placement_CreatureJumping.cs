using System.Collections.Generic;

namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// An enemy creature that jumps past the barricades: it may go onto an empty (Null) slot of
    /// the Barricades row, from where it attacks the player, and takes that slot over. Such slots
    /// come first among its placement targets, so a card that also carries
    /// GCTE_Placement_CreatureBasic jumps whenever it can.
    /// </summary>
    internal class GCTE_Placement_CreatureJumping : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanPlaceOptIn;
        private GameCardModel.TargetedEvent _onPlace;
        private IComparer<GameCardModel> _placementPriorityComparer;

        public GCTE_Placement_CreatureJumping()
        {
            Name = "Jumping";
            ShowName = true;
            _testCanPlaceOptIn = TestCanPlaceOptIn;
            _onPlace = OnPlace;
            _placementPriorityComparer = Comparer<GameCardModel>.Create(ComparePlacementPriority);
        }

        public bool TestCanPlaceOptIn(GameCardModel target)
        {
            return target.InternalClassName == "Null"
                && target.CurrentSlot != null
                && target.CurrentSlot.Row == CardRow.Barricades;
        }

        /// <summary>
        /// Barricades-row slots sort before any other slot.
        /// </summary>
        private int ComparePlacementPriority(GameCardModel a, GameCardModel b)
        {
            bool aJump = a.CurrentSlot != null && a.CurrentSlot.Row == CardRow.Barricades;
            bool bJump = b.CurrentSlot != null && b.CurrentSlot.Row == CardRow.Barricades;
            return bJump.CompareTo(aJump);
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
            Model.PlacementPriorityComparer = _placementPriorityComparer;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanPlaceOptIn -= _testCanPlaceOptIn;
            Model.OnPlace -= _onPlace;
            if (Model.PlacementPriorityComparer == _placementPriorityComparer)
                Model.PlacementPriorityComparer = null;
        }
    }
}
