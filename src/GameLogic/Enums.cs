/*
 * Lists how a duel can end and whether its updating runs, pauses or stops.
 */
namespace ALDARO.GameLogic
{
    public enum DuelOutcome
    {
        None,
        Win,
        Lose,
        Retreat,
        Draw
    }
    public enum DuelUpdateState
    {
        Active,
        Suspended,
        Inactive
    }
}
