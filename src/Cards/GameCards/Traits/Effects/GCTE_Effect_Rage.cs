namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// A wounded creature rages: in the EnemyEffects state its Attack rises by "Rage", and once it
    /// is healed to full the bonus goes again. Disabling the trait takes a bonus still given back.
    /// </summary>
    internal class GCTE_Effect_Rage : GameCardTrait
    {
        /// <summary>
        /// The bonus given and not yet taken back, 0 while calm.
        /// </summary>
        private int _bonus;
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;
        private GameCardModel.CardEvent _onDie;

        public GCTE_Effect_Rage()
        {
            Name = "Rage";
            ShowName = true;

            _testCanUseOptIn = TestCanUseOptIn;
            _onUse = OnUse;
            _onDie = OnDie;
        }

        private bool IsWounded
        {
            get { return Model.IntProperties["Health"].Value < Model.IntProperties["Health"].BaseValue; }
        }

        /// <summary>
        /// Usable when the rage has to change: wounded and calm, or healed and raging.
        /// </summary>
        public bool TestCanUseOptIn()
        {
            return CurrentDuel.CurrentState == "EnemyEffects" && IsWounded == (_bonus == 0);
        }

        public void OnUse()
        {
            if (!TestCanUseOptIn()) return;

            if (_bonus == 0)
            {
                _bonus = Model.IntProperties["Rage"].Value;
                Model.IntProperties["Attack"].Value += _bonus;
            }
            else
            {
                Model.IntProperties["Attack"].Value -= _bonus;
                _bonus = 0;
            }
        }

        /// <summary>
        /// Death ends the rage; a creature brought back has its Attack reset.
        /// </summary>
        public void OnDie()
        {
            _bonus = 0;
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanUseOptIn += _testCanUseOptIn;
            Model.OnUse += _onUse;
            Model.OnDie += _onDie;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanUseOptIn -= _testCanUseOptIn;
            Model.OnUse -= _onUse;
            Model.OnDie -= _onDie;

            if (_bonus != 0)
            {
                Model.IntProperties["Attack"].Value -= _bonus;
                _bonus = 0;
            }
        }
    }
}
