/*
 * When enabled, this trait hooks OnDie, OnKill, DoMod and UndoMod on its card. While a mod is
 * applied, DoMod subscribes OnAttacked on the modded card, and that handler only remembers the
 * most recent attacker. When this trait's card dies, it strikes back at the remembered attacker
 * with an attack tagged "Trap". This happens only if that attacker is still in a slot and none of
 * its TestCanBeTargetedForCombatOptOut tests rejects this card. OnKill queues destruction of the
 * given target.
 */
using ALDARO.GameLogic;
using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Triggers
{
    internal class GCTP_Trigger_OnDie : GameCardTrait
    {
        /// <summary>
        /// This field is shared by every card this trait has modded and is never reset after OnDie.
        /// OnDie therefore acts on whichever attacker was seen last.
        /// </summary>
        private GameCardModel _attacker;

        private GameCardModel.CombatEvent _onAttacked;
        private GameCardModel.TargetedEvent _doMod;
        private GameCardModel.TargetedEvent _undoMod;
        private GameCardModel.CardEvent _onDie;
        private GameCardModel.TargetedEvent _onKill;

        public GCTP_Trigger_OnDie()
        {
            _onAttacked = OnAttacked;
            _doMod = DoMod;
            _undoMod = UndoMod;
            _onDie = OnDie;
            _onKill = OnKill;
        }

        public void OnAttacked(Fight fight)
        {
            _attacker = fight.Attacker;
        }

        public void DoMod(GameCardModel model)
        {
            // Unlike the OnAttacked trait, no subject is stored here. Any number of modded cards
            // can report attackers into the single _attacker field.
            model.OnAttacked += _onAttacked;
        }

        public void UndoMod(GameCardModel model)
        {
            model.OnAttacked -= _onAttacked;
        }

        public void OnDie()
        {
            if (_attacker != null && _attacker.CurrentSlot != null)
            {
                var CanHit = true;
                // The attacker's opt-out list must be non-null, because GetInvocationList is
                // called on it directly. Each test is run separately, and the first false stops
                // the loop and cancels the strike.
                foreach (GameCardModel.TargetedTest test in _attacker.TestCanBeTargetedForCombatOptOut.GetInvocationList())
                {
                    if (test(Model) == false)
                    {
                        CanHit = false;
                        break;
                    }
                }

                if (CanHit)
                {
                    // The dying card is the attacker in the new Fight, and the remembered attacker
                    // is the defender.
                    var f = new Fight(Model, _attacker);
                    CurrentDuel.EnqueueAction(new DuelAction_Attack(f, "Trap"));
                }
            }
        }

        public void OnKill(GameCardModel target)
        {
            CurrentDuel.EnqueueAction(new DuelAction_Destroy(target));
        }

        protected override void Enable()
        {
            base.Enable();

            Model.OnDie += _onDie;
            Model.OnKill += _onKill;
            Model.DoMod += _doMod;
            Model.UndoMod += _undoMod;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.OnDie -= _onDie;
            Model.OnKill -= _onKill;
            Model.DoMod -= _doMod;
            Model.UndoMod -= _undoMod;
        }
    }
}
