using System.Collections.Generic;
using ALDARO.GameLogic;
using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// A hit that gets through the armour and leaves the defender alive poisons it: at each of
    /// the victim's turn ends it loses this card's "Poison" value in Health (1 when the card has
    /// none; each further hit adds as much again), and it is destroyed when that kills it.
    /// </summary>
    internal class GCT_Combat_Poison : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.CombatEvent _onDefended;

        /// <summary>
        /// Each victim's own turn-end handler, made once per victim so the same instance is taken
        /// off again, and the Health it takes per turn.
        /// </summary>
        private Dictionary<GameCardModel, GameCardModel.CardEvent> _ticks = new Dictionary<GameCardModel, GameCardModel.CardEvent>();
        private Dictionary<GameCardModel, int> _doses = new Dictionary<GameCardModel, int>();

        public GCT_Combat_Poison()
        {
            Name = "Poison";
            ShowName = true;
            _onDefended = OnDefended;
        }

        public void OnDefended(Fight fight)
        {
            GameCardModel victim = fight.Defender;

            if (fight.Damage <= 0 || victim.IntProperties["Health"].Value <= 0)
                return;

            if (!_ticks.ContainsKey(victim))
            {
                GameCardModel.CardEvent tick = () => Tick(victim);
                _ticks.Add(victim, tick);
                _doses.Add(victim, 0);
                victim.OnTurnEnd += tick;
            }

            _doses[victim] += Model.IntProperties.ContainsKey("Poison") ? Model.IntProperties["Poison"].Value : 1;
        }

        /// <summary>
        /// A victim that has left the table is forgotten without harm.
        /// </summary>
        private void Tick(GameCardModel victim)
        {
            if (victim.CurrentSlot != null)
            {
                var health = victim.IntProperties["Health"];
                health.Value -= _doses[victim];

                if (health.Value > 0)
                    return;

                CurrentDuel.EnqueueAction(new DuelAction_Destroy(victim));
            }

            Forget(victim);
        }

        private void Forget(GameCardModel victim)
        {
            victim.OnTurnEnd -= _ticks[victim];
            _ticks.Remove(victim);
            _doses.Remove(victim);
        }

        protected override void Enable()
        {
            base.Enable();

            Model.OnDefended += _onDefended;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.OnDefended -= _onDefended;

            foreach (GameCardModel victim in new List<GameCardModel>(_ticks.Keys))
                Forget(victim);
        }
    }
}
