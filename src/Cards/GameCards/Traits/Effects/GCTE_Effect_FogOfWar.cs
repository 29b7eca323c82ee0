namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: the fog hides the player's next draw, which is "FogOfWar" cards shorter (the
    /// player's draw modifier drops). A creature does it in the EnemyEffects state only.
    /// </summary>
    internal class GCTE_Effect_FogOfWar : GCTE_Effect_OnPlayer
    {
        public GCTE_Effect_FogOfWar()
            : base("Fog of War")
        {
        }

        protected override void Use()
        {
            CurrentDuel.PlayerDrawModifier -= Model.IntProperties["FogOfWar"].Value;
        }
    }
}
