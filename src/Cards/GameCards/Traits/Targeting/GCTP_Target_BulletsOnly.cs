namespace ALDARO.Cards.GameCards.Traits.Targeting
{
    /// <summary>
    /// A gun mod that fits bullet-firing guns only: pistols, rifles and submachine guns (not
    /// shotguns).
    /// </summary>
    internal class GCTP_Target_BulletsOnly : GCTP_Target_GunClass
    {
        public GCTP_Target_BulletsOnly()
            : base("Bullet Guns Only", "Pistol", "Rifle", "SMG")
        {
        }
    }
}
