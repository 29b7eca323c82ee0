using System.Collections.Generic;

namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// What this card kills is torn apart: when the victim dies it is taken out of its graveyard
    /// again, so nothing can bring it back in this duel.
    /// </summary>
    internal class GCTP_Special_Dismember : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers; the victim
        /// handler is the same instance on every victim.
        /// </summary>
        private GameCardModel.TargetedEvent _onKill;
        private GameCardModel.CardEvent _onVictimDie;

        /// <summary>
        /// Killed cards that have not died yet (the Destroy action comes later).
        /// </summary>
        private List<GameCardModel> _victims = new List<GameCardModel>();

        public GCTP_Special_Dismember()
        {
            Name = "Dismember";
            ShowName = true;
            _onKill = OnKill;
            _onVictimDie = OnVictimDie;
        }

        public void OnKill(GameCardModel target)
        {
            if (_victims.Contains(target))
                return;

            _victims.Add(target);
            target.OnDie += _onVictimDie;
        }

        /// <summary>
        /// Runs after the victim's own death handler has put it in its graveyard.
        /// </summary>
        public void OnVictimDie()
        {
            foreach (GameCardModel victim in _victims.ToArray())
            {
                if (CurrentDuel.Factions[victim.Faction].Graveyard.Cards.Remove(victim.Card))
                {
                    victim.OnDie -= _onVictimDie;
                    _victims.Remove(victim);
                }
            }
        }

        protected override void Enable()
        {
            base.Enable();

            Model.OnKill += _onKill;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.OnKill -= _onKill;

            foreach (GameCardModel victim in _victims)
                victim.OnDie -= _onVictimDie;

            _victims.Clear();
        }
    }
}
