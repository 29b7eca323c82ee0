using System.Collections.Generic;

namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// An enemy creature that jumps past the barricades: it may go onto an empty (Null) slot of
    /// the Barricades row, from where it attacks the player, and takes that slot over. Such slots
    /// come first among its placement targets, so a card that also carries
    /// GCTE_Placement_CreatureBasic jumps whenever it can.
    /// </summary>
    internal class GCTE_Placement_CreatureJumping : GCT_Placement_NullSlot
    {
        /// <summary>
        /// Created once so Enable and Disable always set and clear the same comparer.
        /// </summary>
        private IComparer<GameCardModel> _placementPriorityComparer;

        public GCTE_Placement_CreatureJumping()
            : base("Jumping", CardRow.Barricades)
        {
            ShowName = true;
            _placementPriorityComparer = Comparer<GameCardModel>.Create(ComparePlacementPriority);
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

        protected override void Enable()
        {
            base.Enable();

            Model.PlacementPriorityComparer = _placementPriorityComparer;
        }

        protected override void Disable()
        {
            base.Disable();

            if (Model.PlacementPriorityComparer == _placementPriorityComparer)
                Model.PlacementPriorityComparer = null;
        }
    }
}
