namespace ALDARO.GameLogic.DuelStates
{
    /// <summary>
    /// Opens the enemy's turn: shows the turn card on the "Enemy's turn!" layout and hands over once the
    /// card has gone.
    /// </summary>
    public class DuelState_EnemyTurn : DuelState_TurnChange
    {
        public DuelState_EnemyTurn(Duel duel, string name) : base(duel, name, "EnemyTurn")
        {
            Next = "EnemyAttackPlayer";
        }
    }
}
