namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// A player gun that must be mounted on a barricade: it goes onto an empty (Null) slot of the
    /// PlayerDeploy row only where a barricade stands in the same column of the Barricades row,
    /// and takes that slot over.
    /// </summary>
    internal class GCTP_Placement_GunMounted : GCT_Placement_NullSlot
    {
        public GCTP_Placement_GunMounted()
            : base("Mounted", CardRow.PlayerDeploy)
        {
            ShowName = true;
        }

        public override bool TestCanPlaceOptIn(GameCardModel target)
        {
            if (!base.TestCanPlaceOptIn(target))
                return false;

            foreach (GameCardModel card in CurrentDuel.ActiveCards)
            {
                if (card.InternalClassName == "Barricade"
                    && card.CurrentSlot != null
                    && card.CurrentSlot.Row == CardRow.Barricades
                    && card.CurrentSlot.Column == target.CurrentSlot.Column)
                    return true;
            }

            return false;
        }
    }
}
