namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// A player mod goes onto a barricade (neutral or the player's) that has a free mod slot.
    /// </summary>
    internal class GCTP_Placement_ModBarricade : GCT_Placement_ModBasic
    {
        public GCTP_Placement_ModBarricade()
            : base("Barricade Mod")
        {
        }

        protected override bool IsHost(GameCardModel target)
        {
            return target.InternalClassName == "Barricade";
        }
    }
}
