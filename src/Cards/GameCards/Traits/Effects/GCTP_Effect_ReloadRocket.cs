namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: GCTP_Effect_Reload for rocket guns only (CardClass "Rocket"): refills the Ammo to its
    /// full load and takes off an empty-gun mark. A card played from the hand is spent.
    /// </summary>
    internal class GCTP_Effect_ReloadRocket : GCTP_Effect_ReloadGun
    {
        public GCTP_Effect_ReloadRocket()
            : base("Reload Rocket", true)
        {
        }
    }
}
