namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// On a card that stays in play (a survivor, or a host given it by a mod): at the player's
    /// turn end the unspent action points are stored in PlayerAPModifier, which the next turn
    /// start adds to the player's AP, instead of being lost.
    /// </summary>
    internal class GCTP_Effect_CarryAP : GameCardTrait
    {
        private GameCardModel.CardEvent _onTurnEnd;

        public GCTP_Effect_CarryAP()
        {
            Name = "Carry AP";
            ShowName = true;

            _onTurnEnd = OnTurnEnd;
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
        }

        protected override void Disable()
        {
            base.Disable();

            Model.OnTurnEnd -= _onTurnEnd;
        }
    }
}
