namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_PlayerTurnEnd : DuelState
    {
        public DuelState_PlayerTurnEnd(Duel duel, string name) : base(duel, name)
        {
        }
    }
}
