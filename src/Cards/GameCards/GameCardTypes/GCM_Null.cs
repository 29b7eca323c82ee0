/*
 * Neutral card that, when placed on a target, takes over the target's slot, joins the duel's
 * active cards and kills the target.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_Null : GameCardModel
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            InternalClassName = "Null";
            Faction = Faction.Neutral;
        }

        private void OnPlaceNullCard(GameCardModel target)
        {
            CurrentSlot = target.CurrentSlot;
            CurrentDuel.ActiveCards.AddLast(this);
            // The target's slot is cleared before OnDie runs, so the target no longer holds the
            // slot this card now occupies.
            target.CurrentSlot = null;
            target.OnDie();
        }

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            OnPlace += OnPlaceNullCard;
        }
    }
}
