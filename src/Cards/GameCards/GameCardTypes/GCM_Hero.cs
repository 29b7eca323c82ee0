/*
 * Base model for hero cards, which begin deployed and on the board and cannot be targeted; the
 * subclasses set the faction.
 */
using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_Hero : GameCardModel
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsDeployed = true;
            IsCurrentlyDeployed = true;
            IsTargeted = false;
            InternalClassName = "Hero";
        }
    }
}
