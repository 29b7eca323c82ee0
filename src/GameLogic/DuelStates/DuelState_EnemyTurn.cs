namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_EnemyTurn : DuelState
    {
        public DuelState_EnemyTurn(Duel duel, string name) : base(duel, name)
        {
        }
    }
}
