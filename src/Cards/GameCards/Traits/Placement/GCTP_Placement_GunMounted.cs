namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// A player gun that must be mounted on a barricade: it goes onto an empty (Null) slot of the
    /// PlayerDeploy row only where a barricade stands in the same column of the Barricades row,
    /// and takes that slot over.
    /// </summary>
    internal class GCTP_Placement_GunMounted : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanPlaceOptIn;
        private GameCardModel.TargetedEvent _onPlace;

        public GCTP_Placement_GunMounted()
        {
            Name = "Mounted";
            ShowName = true;
            _testCanPlaceOptIn = TestCanPlaceOptIn;
            _onPlace = OnPlace;
        }

        public bool TestCanPlaceOptIn(GameCardModel target)
        {
            if (target.InternalClassName != "Null"
                || target.CurrentSlot == null
                || target.CurrentSlot.Row != CardRow.PlayerDeploy)
                return false;

            foreach (GameCardModel card in CurrentDuel.ActiveCards)
            {
                if (card.InternalClassName == "Barricade"
                    && card.CurrentSlot != null
                    && card.CurrentSlot.Row == CardRow.Barricades
                    && card.CurrentSlot.Column == target.CurrentSlot.Column)
                    return true;
            }

            return false;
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
