using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Inflict
{
    /// <summary>
    /// A creature that blows itself up on the player once it has got through to the Barricades row
    /// (or, as a Tunneler, from the EnemyDeploy row): the player loses its "Explosive" value in
    /// Health (its Attack when it has none) and the creature is destroyed.
    /// </summary>
    internal class GCTE_Inflict_Kamikaze : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.CardEvent _onTurnStart;

        public GCTE_Inflict_Kamikaze()
        {
            Name = "Kamikaze";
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

            string key = Model.IntProperties.ContainsKey("Explosive") ? "Explosive" : "Attack";
            CurrentDuel.PlayerHealth -= Model.IntProperties[key].Value;
            // A Null card takes the slot, as for any other kill.
            CurrentDuel.EnqueueAction(new DuelAction_Destroy(Model));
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
