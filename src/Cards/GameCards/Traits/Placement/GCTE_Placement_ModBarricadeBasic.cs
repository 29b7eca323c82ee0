namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// An enemy mod goes onto a barricade (neutral or the player's) that has a free mod slot; what it
    /// does there comes from its AdditiveTraits and SubtractiveTraits.
    /// </summary>
    internal class GCTE_Placement_ModBarricadeBasic : GCT_Placement_ModBasic
    {
        public GCTE_Placement_ModBarricadeBasic()
            : base("Barricade Mod")
        {
        }

        protected override bool IsHost(GameCardModel target)
        {
            return target.InternalClassName == "Barricade";
        }
    }
}
