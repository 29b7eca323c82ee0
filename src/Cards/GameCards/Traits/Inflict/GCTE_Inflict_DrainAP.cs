namespace ALDARO.Cards.GameCards.Traits.Inflict
{
    /// <summary>
    /// A creature in the Barricades row (or a Tunneler in the EnemyDeploy row) drains the player's
    /// next turn by its "DrainAP" value in action points (1 when it has none), through the AP
    /// modifier that the player's turn start adds in.
    /// </summary>
    internal class GCTE_Inflict_DrainAP : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.CardEvent _onTurnStart;

        public GCTE_Inflict_DrainAP()
        {
            Name = "Drain AP";
            ShowName = true;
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
                CurrentDuel.PlayerAPModifier -= Model.IntProperties.ContainsKey("DrainAP") ? Model.IntProperties["DrainAP"].Value : 1;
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
