using System;
using System.Collections.Generic;

namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// While this creature lives, the enemy creatures beside it (same row, next column) have its
    /// "Boost" value (1 when it has none) added to their Attack. The neighbours are found again at
    /// each of its turn starts; the boost goes when it dies.
    /// </summary>
    internal class GCTE_Special_BoostNeighbours : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.CardEvent _onTurnStart;
        private GameCardModel.CardEvent _onDie;

        /// <summary>
        /// The Attack given to each boosted card, so exactly that is taken back.
        /// </summary>
        private Dictionary<GameCardModel, int> _boosted = new Dictionary<GameCardModel, int>();

        public GCTE_Special_BoostNeighbours()
        {
            Name = "Boost Neighbours";
            ShowName = true;
            _onTurnStart = OnTurnStart;
            _onDie = OnDie;
        }

        public void OnTurnStart()
        {
            Unboost();

            if (Model.CurrentSlot == null)
                return;

            int boost = Model.IntProperties.ContainsKey("Boost") ? Model.IntProperties["Boost"].Value : 1;

            foreach (GameCardModel gc in CurrentDuel.ActiveCards)
            {
                if (gc.Faction == Faction.Enemy
                    && gc.InternalClassName == "Creature"
                    && gc.CurrentSlot != null
                    && gc.CurrentSlot.Row == Model.CurrentSlot.Row
                    && Math.Abs(gc.CurrentSlot.Column - Model.CurrentSlot.Column) == 1)
                {
                    gc.IntProperties["Attack"].Value += boost;
                    _boosted.Add(gc, boost);
                }
            }
        }

        public void OnDie()
        {
            Unboost();
        }

        private void Unboost()
        {
            foreach (var pair in _boosted)
                pair.Key.IntProperties["Attack"].Value -= pair.Value;

            _boosted.Clear();
        }

        protected override void Enable()
        {
            base.Enable();

            Model.OnTurnStart += _onTurnStart;
            Model.OnDie += _onDie;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.OnTurnStart -= _onTurnStart;
            Model.OnDie -= _onDie;

            Unboost();
        }
    }
}
