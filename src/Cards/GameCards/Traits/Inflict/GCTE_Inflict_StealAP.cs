namespace ALDARO.Cards.GameCards.Traits.Inflict
{
    /// <summary>
    /// As GCTE_Inflict_DrainAP, with its "StealAP" value (1 when it has none): the player's next
    /// turn has that many action points fewer, and the enemy's rolls this turn get as much added.
    /// </summary>
    internal class GCTE_Inflict_StealAP : GCTE_Inflict_InReach
    {
        public GCTE_Inflict_StealAP()
            : base("Steal AP")
        {
            ShowName = true;
        }

        protected override void Inflict()
        {
            int stolen = Model.IntProperties.ContainsKey("StealAP") ? Model.IntProperties["StealAP"].Value : 1;
            CurrentDuel.PlayerAPModifier -= stolen;
            CurrentDuel.EnemyRollModifier += stolen;
        }
    }
}
