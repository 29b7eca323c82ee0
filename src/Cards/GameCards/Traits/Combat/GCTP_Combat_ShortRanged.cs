namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// A short-ranged gun reaches only the near row (Barricades) and the creature straight ahead
    /// in its own column.
    /// </summary>
    internal class GCTP_Combat_ShortRanged : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.TargetedTest _testCanTargetForCombatOptOut;

        public GCTP_Combat_ShortRanged()
        {
            Name = "Short Range";
            ShowName = true;
            _testCanTargetForCombatOptOut = TestCanTargetForCombatOptOut;
        }

        /// <summary>
        /// A card not on the table (played from the hand) has no range to keep.
        /// </summary>
        public bool TestCanTargetForCombatOptOut(GameCardModel target)
        {
            if (Model.CurrentSlot == null || target.CurrentSlot == null)
                return true;

            return target.CurrentSlot.Row == CardRow.Barricades
                || target.CurrentSlot.Column == Model.CurrentSlot.Column;
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanTargetForCombatOptOut += _testCanTargetForCombatOptOut;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanTargetForCombatOptOut -= _testCanTargetForCombatOptOut;
        }
    }
}
