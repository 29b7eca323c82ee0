namespace ALDARO.Cards.GameCards.Traits.Inflict
{
    /// <summary>
    /// A creature in the Barricades row (or a Tunneler in the EnemyDeploy row) drains the player's
    /// next turn by its "DrainAP" value in action points (1 when it has none), through the AP
    /// modifier that the player's turn start adds in.
    /// </summary>
    internal class GCTE_Inflict_DrainAP : GCTE_Inflict_InReach
    {
        public GCTE_Inflict_DrainAP()
            : base("Drain AP")
        {
            ShowName = true;
        }

        protected override void Inflict()
        {
            CurrentDuel.PlayerAPModifier -= Model.IntProperties.ContainsKey("DrainAP") ? Model.IntProperties["DrainAP"].Value : 1;
        }
    }
}
