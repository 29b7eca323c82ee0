namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: the player loses "PlayerDamage" health. A creature does it in the EnemyEffects
    /// state only.
    /// </summary>
    internal class GCTE_Effect_DamagePlayer : GameCardTrait
    {
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;

        public GCTE_Effect_DamagePlayer()
        {
            Name = "Damage Player";
            ShowName = true;

            _testCanUseOptIn = TestCanUseOptIn;
            _onUse = OnUse;
        }

        public bool TestCanUseOptIn()
        {
            return !Model.IsDeployed || CurrentDuel.CurrentState == "EnemyEffects";
        }

        public void OnUse()
        {
            if (!TestCanUseOptIn()) return;

            // The setter flags the progress check, so a player brought to 0 loses.
            CurrentDuel.PlayerHealth -= Model.IntProperties["PlayerDamage"].Value;
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanUseOptIn += _testCanUseOptIn;
            Model.OnUse += _onUse;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanUseOptIn -= _testCanUseOptIn;
            Model.OnUse -= _onUse;
        }
    }
}
