namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// A player mod goes onto a player gun on the table that has a free mod slot.
    /// </summary>
    internal class GCTP_Placement_ModGun : GCT_Placement_ModBasic
    {
        public GCTP_Placement_ModGun()
            : base("Gun Mod")
        {
        }

        protected override bool IsHost(GameCardModel target)
        {
            return target.InternalClassName == "Gun"
                && target.Faction == Faction.Player;
        }
    }
}
