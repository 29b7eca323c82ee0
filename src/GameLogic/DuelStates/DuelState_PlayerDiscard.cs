namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_PlayerDiscard : DuelState
    {
        public DuelState_PlayerDiscard(Duel duel, string name) : base(duel, name)
        {
        }
    }
}
