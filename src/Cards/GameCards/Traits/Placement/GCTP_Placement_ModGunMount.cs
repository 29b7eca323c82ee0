namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// A player mod that fits only mounted guns: it goes onto a player gun carrying
    /// GCTP_Placement_GunMounted that has a free mod slot.
    /// </summary>
    internal class GCTP_Placement_ModGunMount : GCT_Placement_ModBasic
    {
        public GCTP_Placement_ModGunMount()
            : base("Mounted Guns Only")
        {
            ShowName = true;
        }

        protected override bool IsHost(GameCardModel target)
        {
            return target.InternalClassName == "Gun"
                && target.Faction == Faction.Player
                && target.Traits.Contains("GCTP_Placement_GunMounted");
        }
    }
}
