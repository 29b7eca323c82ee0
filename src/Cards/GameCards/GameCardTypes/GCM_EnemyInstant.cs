/*
 * One-shot enemy card that is neither deployed nor targeted, and removes itself by calling OnDie
 * when its OnUse handler runs.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_EnemyInstant : GCM_Enemy
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsDeployed = false;
            IsTargeted = false;
            IsImportant = false;
            InternalClassName = "EnemyInstant";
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
