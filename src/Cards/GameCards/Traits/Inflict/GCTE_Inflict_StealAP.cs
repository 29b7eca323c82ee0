namespace ALDARO.Cards.GameCards.Traits.Inflict
{
    /// <summary>
    /// As GCTE_Inflict_DrainAP, with its "StealAP" value (1 when it has none): the player's next
    /// turn has that many action points fewer, and the enemy's rolls this turn get as much added.
    /// </summary>
    internal class GCTE_Inflict_StealAP : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.CardEvent _onTurnStart;

        public GCTE_Inflict_StealAP()
        {
            Name = "Steal AP";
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
            if (!InReach())
                return;

            int stolen = Model.IntProperties.ContainsKey("StealAP") ? Model.IntProperties["StealAP"].Value : 1;
            CurrentDuel.PlayerAPModifier -= stolen;
            CurrentDuel.EnemyRollModifier += stolen;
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
