using System;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// On a card that stays in play, or on a mod for the host it is put on: at each of the
    /// player's turn starts the player gains this card's "Heal" health, never above
    /// PlayerMaxHealth.
    /// </summary>
    internal class GCTP_Effect_HealPlayerOnTurn : GameCardTrait
    {
        private GameCardModel.CardEvent _onTurnStart;
        private GameCardModel.TargetedEvent _doMod;
        private GameCardModel.TargetedEvent _undoMod;

        public GCTP_Effect_HealPlayerOnTurn()
        {
            Name = "Heal Each Turn";
            ShowName = true;

            _onTurnStart = OnTurnStart;
            _doMod = DoMod;
            _undoMod = UndoMod;
        }

        /// <summary>
        /// A mod is never on the table itself, so it listens to its host's turn start.
        /// </summary>
        public void DoMod(GameCardModel host)
        {
            host.OnTurnStart += _onTurnStart;
        }

        public void UndoMod(GameCardModel host)
        {
            host.OnTurnStart -= _onTurnStart;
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
            Model.DoMod += _doMod;
            Model.UndoMod += _undoMod;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.OnTurnStart -= _onTurnStart;
            Model.DoMod -= _doMod;
            Model.UndoMod -= _undoMod;
        }
    }
}
