/*
 * Gives the player extra action points for the current turn when its card is used, with a test
 * that never blocks use. The handlers go on and off the model in Enable and Disable.
 */
namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: the player gains "GainAP" action points this turn.
    /// </summary>
    internal class GCTP_Effect_GainAP : GameCardTrait
    {
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;

        public GCTP_Effect_GainAP()
        {
            Name = "Gain AP";
            ShowName = true;

            _testCanUseOptIn = TestCanUseOptIn;
            _onUse = OnUse;
        }

        public bool TestCanUseOptIn()
        {
            return true;
        }

        public void OnUse()
        {
            // The sum has no cap here: with 2 AP left and GainAP 3 the player has 5.
            CurrentDuel.PlayerAP += Model.IntProperties["GainAP"].Value;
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
