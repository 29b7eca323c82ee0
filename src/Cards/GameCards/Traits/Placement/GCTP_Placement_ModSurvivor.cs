namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// A player mod goes onto a survivor hero that has a free mod slot.
    /// </summary>
    internal class GCTP_Placement_ModSurvivor : GCT_Placement_ModBasic
    {
        public GCTP_Placement_ModSurvivor()
            : base("Survivor Mod")
        {
        }

        protected override bool IsHost(GameCardModel target)
        {
            return target.InternalClassName == "Survivor";
        }
    }
}
