namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// On a card that stays in play, or on a mod for the host it is put on: at the player's turn
    /// end the unspent action points are stored in PlayerAPModifier, which the next turn start
    /// adds to the player's AP, instead of being lost.
    /// </summary>
    internal class GCTP_Effect_CarryAP : GameCardTrait
    {
        private GameCardModel.CardEvent _onTurnEnd;
        private GameCardModel.TargetedEvent _doMod;
        private GameCardModel.TargetedEvent _undoMod;

        public GCTP_Effect_CarryAP()
        {
            Name = "Carry AP";
            ShowName = true;

            _onTurnEnd = OnTurnEnd;
            _doMod = DoMod;
            _undoMod = UndoMod;
        }

        /// <summary>
        /// A mod is never on the table itself, so it listens to its host's turn end.
        /// </summary>
        public void DoMod(GameCardModel host)
        {
            host.OnTurnEnd += _onTurnEnd;
        }

        public void UndoMod(GameCardModel host)
        {
            host.OnTurnEnd -= _onTurnEnd;
        }

        public void OnTurnEnd()
        {
            CurrentDuel.PlayerAPModifier += CurrentDuel.PlayerAP;
            // Stored once: a second carrier has nothing left to store.
            CurrentDuel.PlayerAP = 0;
        }

        protected override void Enable()
        {
            base.Enable();

            Model.OnTurnEnd += _onTurnEnd;
            Model.DoMod += _doMod;
            Model.UndoMod += _undoMod;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.OnTurnEnd -= _onTurnEnd;
            Model.DoMod -= _doMod;
            Model.UndoMod -= _undoMod;
        }
    }
}
