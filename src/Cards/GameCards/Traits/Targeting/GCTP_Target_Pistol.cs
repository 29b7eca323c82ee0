namespace ALDARO.Cards.GameCards.Traits.Targeting
{
    /// <summary>
    /// A gun mod that fits pistols only.
    /// </summary>
    internal class GCTP_Target_Pistol : GCTP_Target_GunClass
    {
        public GCTP_Target_Pistol()
            : base("Pistols Only", "Pistol")
        {
        }
    }
}
