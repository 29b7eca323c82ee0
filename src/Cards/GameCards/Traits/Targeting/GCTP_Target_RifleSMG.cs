namespace ALDARO.Cards.GameCards.Traits.Targeting
{
    /// <summary>
    /// A gun mod that fits rifles and submachine guns only.
    /// </summary>
    internal class GCTP_Target_RifleSMG : GCTP_Target_GunClass
    {
        public GCTP_Target_RifleSMG()
            : base("Rifles and SMGs Only", "Rifle", "SMG")
        {
        }
    }
}
