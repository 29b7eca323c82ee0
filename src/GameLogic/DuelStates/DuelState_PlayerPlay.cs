namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_PlayerPlay : DuelState
    {
        public DuelState_PlayerPlay(Duel duel, string name) : base(duel, name)
        {
        }
    }
}
