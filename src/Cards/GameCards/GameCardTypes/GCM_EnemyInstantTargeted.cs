/*
 * Enemy instant card that must be aimed at a target; it adds no handlers or properties beyond the
 * roll cost from GCM_Enemy.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_EnemyInstantTargeted : GCM_Enemy
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsDeployed = false;
            IsTargeted = true;
            IsImportant = false;
            InternalClassName = "EnemyInstantTargeted";
        }
    }
}
