namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// A player gun goes onto an empty (Null) slot of the PlayerDeploy row and takes that
    /// slot over.
    /// </summary>
    internal class GCTP_Placement_GunBasic : GCT_Placement_NullSlot
    {
        public GCTP_Placement_GunBasic()
            : base("Gun", CardRow.PlayerDeploy)
        {
        }
    }
}
