namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_EnemySort : DuelState
    {
        public DuelState_EnemySort(Duel duel, string name) : base(duel, name)
        {
        }
    }
}
