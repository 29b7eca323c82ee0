namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// A melee card played from the hand strikes an enemy creature once and then goes to the
    /// graveyard. Cards it kills are destroyed.
    /// </summary>
    internal class GCTP_Combat_Melee : GCTP_Combat_Strike
    {
        public GCTP_Combat_Melee()
            : base("Melee")
        {
        }

        /// <summary>
        /// GCM_PlayerMelee has no die-on-use, so the card dies here once its strike is queued (the
        /// AP is already paid); the strike resolves later and still reports the kill here.
        /// </summary>
        public override void OnUseTargeted(GameCardModel target)
        {
            base.OnUseTargeted(target);
            Model.OnDie();
        }
    }
}
