using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// A symbiote leaves its slot at its first turn start beside another enemy creature with a
    /// free mod slot (same row, next column) and attaches to it as a mod: the host gains the
    /// symbiote's Attack and Health (base values too) until the symbiote comes off.
    /// </summary>
    internal class GCTE_Special_Symbiote : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.CardEvent _onTurnStart;
        private GameCardModel.TargetedEvent _onPlace;
        private GameCardModel.TargetedEvent _doMod;
        private GameCardModel.TargetedEvent _undoMod;

        /// <summary>
        /// The creature an AttachTo has been queued for, so only one is queued.
        /// </summary>
        private GameCardModel _host;

        public GCTE_Special_Symbiote()
        {
            Name = "Symbiote";
            ShowName = true;
            _onTurnStart = OnTurnStart;
            _onPlace = OnPlace;
            _doMod = DoMod;
            _undoMod = UndoMod;
        }

        public void OnTurnStart()
        {
            if (_host != null || Model.CurrentSlot == null)
                return;

            foreach (GameCardModel gc in CurrentDuel.ActiveCards)
            {
                if (gc != Model
                    && gc.Faction == Faction.Enemy
                    && gc.InternalClassName == "Creature"
                    && gc.CurrentSlot != null
                    && gc.CurrentSlot.Row == Model.CurrentSlot.Row
                    && System.Math.Abs(gc.CurrentSlot.Column - Model.CurrentSlot.Column) == 1
                    && gc.Children.Count < gc.IntProperties["ModCount"].Value)
                {
                    _host = gc;
                    CurrentDuel.EnqueueAction(new DuelAction_AttachTo(Model, gc));
                    return;
                }
            }
        }

        /// <summary>
        /// DuelAction_AttachTo has taken this card off the table and places it on the host.
        /// </summary>
        public void OnPlace(GameCardModel target)
        {
            if (target != _host)
                return;

            Model.DoMod(target);
            target.OnModded(Model);
            // GCM_EnemyCreature unsubscribes the view of the card it is placed on; the host stays
            // on the table.
            target.Card.View.Subscribe();
        }

        public void DoMod(GameCardModel host)
        {
            host.IntProperties["Attack"].BaseValue += Model.IntProperties["Attack"].Value;
            host.IntProperties["Attack"].Value += Model.IntProperties["Attack"].Value;
            host.IntProperties["Health"].BaseValue += Model.IntProperties["Health"].Value;
            host.IntProperties["Health"].Value += Model.IntProperties["Health"].Value;
        }

        public void UndoMod(GameCardModel host)
        {
            host.IntProperties["Attack"].BaseValue -= Model.IntProperties["Attack"].Value;
            host.IntProperties["Attack"].Value -= Model.IntProperties["Attack"].Value;
            host.IntProperties["Health"].BaseValue -= Model.IntProperties["Health"].Value;
            host.IntProperties["Health"].Value -= Model.IntProperties["Health"].Value;
            _host = null;
        }

        protected override void Enable()
        {
            base.Enable();

            Model.OnTurnStart += _onTurnStart;
            Model.OnPlace += _onPlace;
            Model.DoMod += _doMod;
            Model.UndoMod += _undoMod;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.OnTurnStart -= _onTurnStart;
            Model.OnPlace -= _onPlace;
            Model.DoMod -= _doMod;
            Model.UndoMod -= _undoMod;
        }
    }
}
