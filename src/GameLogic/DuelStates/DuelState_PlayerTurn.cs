namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_PlayerTurn : DuelState
    {
        public DuelState_PlayerTurn(Duel duel, string name) : base(duel, name)
        {
        }
    }
}
