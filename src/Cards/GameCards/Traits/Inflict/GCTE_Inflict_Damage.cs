namespace ALDARO.Cards.GameCards.Traits.Inflict
{
    /// <summary>
    /// A creature that has got through to the Barricades row hits the player for its Attack at its
    /// turn start, which DuelAction_EnemyAttackPlayer calls as its attack. A Tunneler does so from
    /// the EnemyDeploy row too.
    /// </summary>
    internal class GCTE_Inflict_Damage : GCTE_Inflict_InReach
    {
        public GCTE_Inflict_Damage()
            : base("Attacks Player")
        {
        }

        protected override void Inflict()
        {
            CurrentDuel.PlayerHealth -= Model.IntProperties["Attack"].Value;
        }
    }
}
