namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// A player barricade goes onto an empty (Null) slot of the Barricades row and takes that
    /// slot over.
    /// </summary>
    internal class GCTP_Placement_Barricade : GCT_Placement_NullSlot
    {
        public GCTP_Placement_Barricade()
            : base("Barricade", CardRow.Barricades)
        {
        }
    }
}
