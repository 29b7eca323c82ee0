namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// An enemy creature goes onto an empty (Null) slot of the EnemyDeploy row and takes that
    /// slot over.
    /// </summary>
    internal class GCTE_Placement_CreatureBasic : GCT_Placement_NullSlot
    {
        public GCTE_Placement_CreatureBasic()
            : base("Creature", CardRow.EnemyDeploy)
        {
        }
    }
}
