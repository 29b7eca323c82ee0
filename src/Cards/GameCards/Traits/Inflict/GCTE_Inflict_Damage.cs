namespace ALDARO.Cards.GameCards.Traits.Inflict
{
    /// <summary>
    /// A creature that has got through to the Barricades row hits the player for its Attack at its
    /// turn start, which DuelAction_EnemyAttackPlayer calls as its attack. A Tunneler does so from
    /// the EnemyDeploy row too.
    /// </summary>
    internal class GCTE_Inflict_Damage : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.CardEvent _onTurnStart;

        public GCTE_Inflict_Damage()
        {
            Name = "Attacks Player";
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

        public void OnTurnStart()
        {
            if (InReach())
                CurrentDuel.PlayerHealth -= Model.IntProperties["Attack"].Value;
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
