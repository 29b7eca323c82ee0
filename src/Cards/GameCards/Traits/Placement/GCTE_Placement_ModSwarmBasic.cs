namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// An enemy mod goes onto an enemy swarm hero that has a free mod slot.
    /// </summary>
    internal class GCTE_Placement_ModSwarmBasic : GCT_Placement_ModBasic
    {
        public GCTE_Placement_ModSwarmBasic()
            : base("Swarm Mod")
        {
        }

        protected override bool IsHost(GameCardModel target)
        {
            return target.InternalClassName == "Swarm"
                && target.Faction == Faction.Enemy;
        }
    }
}
