namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_PlayerTurnStart : DuelState
    {
        public DuelState_PlayerTurnStart(Duel duel, string name) : base(duel, name)
        {
        }
    }
}
