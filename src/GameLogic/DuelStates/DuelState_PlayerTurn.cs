namespace ALDARO.GameLogic.DuelStates
{
    /// <summary>
    /// Opens the player's turn: shows the turn card on the "Player's turn!" layout and hands over once the
    /// card has gone.
    /// </summary>
    public class DuelState_PlayerTurn : DuelState_TurnChange
    {
        public DuelState_PlayerTurn(Duel duel, string name) : base(duel, name, "PlayerTurn")
        {
            Next = "PlayerDraw";
        }
    }
}
