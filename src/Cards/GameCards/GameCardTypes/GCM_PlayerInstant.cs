/*
 * One-shot player card that is not deployed, costs APCost through GCM_Player, and removes itself
 * by calling OnDie from its OnUse handler.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_PlayerInstant : GCM_Player
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsDeployed = false;
            IsTargeted = false;
            IsImportant = true;
            InternalClassName = "PlayerInstant";
        }

        private void _onUse()
        {
            OnDie();
        }

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            OnUse += _onUse;
        }
    }
}
