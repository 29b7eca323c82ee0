namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_PlayerDraw : DuelState
    {
        public DuelState_PlayerDraw(Duel duel, string name) : base(duel, name)
        {
        }
    }
}
