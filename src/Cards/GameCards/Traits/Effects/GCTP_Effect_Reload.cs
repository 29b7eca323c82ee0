namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: refills a player gun short of Ammo to its full load (the Ammo BaseValue) and takes off
    /// an empty-gun mark (GCTP_Combat_AmmoEmpty). Rocket guns (CardClass "Rocket") need
    /// GCTP_Effect_ReloadRocket. A card played from the hand is spent.
    /// </summary>
    internal class GCTP_Effect_Reload : GCTP_Effect_ReloadGun
    {
        public GCTP_Effect_Reload()
            : base("Reload", false)
        {
        }
    }
}
