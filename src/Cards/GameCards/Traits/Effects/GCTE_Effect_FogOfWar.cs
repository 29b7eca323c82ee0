namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: the fog hides the player's next draw, which is "FogOfWar" cards shorter (the
    /// player's draw modifier drops). A creature does it in the EnemyEffects state only.
    /// </summary>
    internal class GCTE_Effect_FogOfWar : GameCardTrait
    {
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;

        public GCTE_Effect_FogOfWar()
        {
            Name = "Fog of War";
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

            CurrentDuel.PlayerDrawModifier -= Model.IntProperties["FogOfWar"].Value;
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
