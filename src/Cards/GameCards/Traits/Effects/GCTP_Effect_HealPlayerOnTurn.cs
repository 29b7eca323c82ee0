using System;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// On a card that stays in play: at each of the player's turn starts the player gains "Heal"
    /// health, never above PlayerMaxHealth.
    /// </summary>
    internal class GCTP_Effect_HealPlayerOnTurn : GameCardTrait
    {
        private GameCardModel.CardEvent _onTurnStart;

        public GCTP_Effect_HealPlayerOnTurn()
        {
            Name = "Heal Each Turn";
            ShowName = true;

            _onTurnStart = OnTurnStart;
        }

        public void OnTurnStart()
        {
            if (CurrentDuel.PlayerHealth < CurrentDuel.PlayerMaxHealth)
                CurrentDuel.PlayerHealth = Math.Min(CurrentDuel.PlayerHealth + Model.IntProperties["Heal"].Value, CurrentDuel.PlayerMaxHealth);
        }

        protected override void Enable()
        {
            base.Enable();

            Model.OnTurnStart += _onTurnStart;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.OnTurnStart -= _onTurnStart;
        }
    }
}
