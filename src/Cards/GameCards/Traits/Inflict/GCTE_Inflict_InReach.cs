namespace ALDARO.Cards.GameCards.Traits.Inflict
{
    /// <summary>
    /// A creature that has got through to the Barricades row (or, as a Tunneler, stands in the
    /// EnemyDeploy row) does something to the player at its turn start. The inflict traits differ
    /// only in what they do.
    /// </summary>
    internal abstract class GCTE_Inflict_InReach : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.CardEvent _onTurnStart;

        protected GCTE_Inflict_InReach(string name)
        {
            Name = name;
            _onTurnStart = OnTurnStart;
        }

        private bool InReach()
        {
            if (Model.CurrentSlot == null)
                return false;

            if (Model.CurrentSlot.Row == CardRow.Barricades)
                return true;

            GameCardTrait tunneler = Model.Traits["GCTE_Special_Tunneler"];
            return Model.CurrentSlot.Row == CardRow.EnemyDeploy && tunneler != null && tunneler.Enabled;
        }

        /// <summary>
        /// What the creature does to the player once in reach.
        /// </summary>
        protected abstract void Inflict();

        public void OnTurnStart()
        {
            if (!InReach())
                return;

            Inflict();
        }

        protected override void Enable()
        {
            base.Enable();

            Model.OnTurnStart += _onTurnStart;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.OnTurnStart -= _onTurnStart;
        }
    }
}
