/*
 * Raises both the player's health cap and current health by one amount when its card is used. The
 * test always passes, and Enable and Disable add and remove the same two handlers on the card's
 * model.
 */
namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: the player's maximum health and health both rise by "BoostHealth".
    /// </summary>
    internal class GCTP_Effect_BoostPlayerHealth : GameCardTrait
    {
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;

        public GCTP_Effect_BoostPlayerHealth()
        {
            Name = "Boost Health";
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
            // Adding the same boost to both leaves the missing health unchanged: 7 of 10 with
            // BoostHealth 3 becomes 10 of 13.
            int boost = Model.IntProperties["BoostHealth"].Value;

            CurrentDuel.PlayerMaxHealth += boost;
            CurrentDuel.PlayerHealth += boost;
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
