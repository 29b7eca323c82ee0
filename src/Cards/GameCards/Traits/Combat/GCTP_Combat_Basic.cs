namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// A deployed gun shoots an enemy creature in any row; each shot costs the gun's APCost
    /// (checked and paid by GCM_Player). Cards it kills are destroyed.
    /// </summary>
    internal class GCTP_Combat_Basic : GCTP_Combat_Strike
    {
        public GCTP_Combat_Basic()
            : base("Ranged")
        {
        }
    }
}
