/*
 * Waits without doing anything; seconds become seconds × 30, truncated, e.g. 1.5 → 45 and 0.02 →
 * 0.
 */
namespace ALDARO.GameLogic.DuelActions
{
    public class DuelAction_Pause : DuelAction
    {
        public DuelAction_Pause(float seconds) : base((int)(seconds * 30))
        {
        }
    }
}
