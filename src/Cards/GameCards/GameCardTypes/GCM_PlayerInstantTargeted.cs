/*
 * Targeted player instant that keeps the base class name and the handler that makes it die on use.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_PlayerInstantTargeted : GCM_PlayerInstant
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsTargeted = true;
            IsImportant = true;
        }
    }
}
