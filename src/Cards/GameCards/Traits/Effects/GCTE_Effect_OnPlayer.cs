namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: an enemy effect on the player. A creature does it in the EnemyEffects state
    /// only; a card played from the hand does it at once. The player damage and the fog differ
    /// only in what they take off.
    /// </summary>
    internal abstract class GCTE_Effect_OnPlayer : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;

        protected GCTE_Effect_OnPlayer(string name)
        {
            Name = name;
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

            Use();
        }

        /// <summary>
        /// What the effect does, once the test has let it through.
        /// </summary>
        protected abstract void Use();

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
