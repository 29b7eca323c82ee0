namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// An enemy creature goes onto an empty (Null) slot of the EnemyDeploy row and takes that
    /// slot over.
    /// </summary>
    internal class GCTE_Placement_CreatureBasic : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanPlaceOptIn;
        private GameCardModel.TargetedEvent _onPlace;

        public GCTE_Placement_CreatureBasic()
        {
            Name = "Creature";
            _testCanPlaceOptIn = TestCanPlaceOptIn;
            _onPlace = OnPlace;
        }

        public bool TestCanPlaceOptIn(GameCardModel target)
        {
            return target.InternalClassName == "Null"
                && target.CurrentSlot != null
                && target.CurrentSlot.Row == CardRow.EnemyDeploy;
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
