namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: the player loses "PlayerDamage" health. A creature does it in the EnemyEffects
    /// state only.
    /// </summary>
    internal class GCTE_Effect_DamagePlayer : GCTE_Effect_OnPlayer
    {
        public GCTE_Effect_DamagePlayer()
            : base("Damage Player")
        {
        }

        protected override void Use()
        {
            // The setter flags the progress check, so a player brought to 0 loses.
            CurrentDuel.PlayerHealth -= Model.IntProperties["PlayerDamage"].Value;
        }
    }
}
