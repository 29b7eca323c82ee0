namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_EnemyTurnEnd : DuelState
    {
        public DuelState_EnemyTurnEnd(Duel duel, string name) : base(duel, name)
        {
        }
    }
}
