using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Inflict
{
    /// <summary>
    /// A creature that blows itself up on the player once it has got through to the Barricades row
    /// (or, as a Tunneler, from the EnemyDeploy row): the player loses its "Explosive" value in
    /// Health (its Attack when it has none) and the creature is destroyed.
    /// </summary>
    internal class GCTE_Inflict_Kamikaze : GCTE_Inflict_InReach
    {
        public GCTE_Inflict_Kamikaze()
            : base("Kamikaze")
        {
            ShowName = true;
        }

        protected override void Inflict()
        {
            string key = Model.IntProperties.ContainsKey("Explosive") ? "Explosive" : "Attack";
            CurrentDuel.PlayerHealth -= Model.IntProperties[key].Value;
            // A Null card takes the slot, as for any other kill.
            CurrentDuel.EnqueueAction(new DuelAction_Destroy(Model));
        }
    }
}
