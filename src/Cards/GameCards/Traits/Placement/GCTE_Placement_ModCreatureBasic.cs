namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// An enemy mod goes onto an enemy creature on the table that has a free mod slot.
    /// </summary>
    internal class GCTE_Placement_ModCreatureBasic : GCT_Placement_ModBasic
    {
        public GCTE_Placement_ModCreatureBasic()
            : base("Creature Mod")
        {
        }

        protected override bool IsHost(GameCardModel target)
        {
            return target.InternalClassName == "Creature"
                && target.Faction == Faction.Enemy;
        }
    }
}
