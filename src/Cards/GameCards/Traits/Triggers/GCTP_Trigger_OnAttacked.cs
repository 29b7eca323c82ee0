/*
 * When enabled, this trait hooks DoMod, UndoMod and OnKill on its own card. DoMod subscribes to
 * OnAttacked on the modded card and records it as the subject. When the subject is attacked by a
 * card that still sits in a slot, and every one of that attacker's
 * TestCanBeTargetedForCombatOptOut tests accepts this trait's card, the trait queues two actions:
 * an attack from this card on the attacker, tagged "Trap", and then removal of _mod from the
 * subject. OnKill queues destruction of the target it is given.
 */
using System.Collections.Generic;
using ALDARO.GameLogic;
using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Triggers
{
    internal class GCTP_Trigger_OnAttacked : GameCardTrait
    {
        /// <summary>
        /// While the trait is enabled, this list holds only this trait's own card. Enable adds it
        /// and Disable clears it. It is the mod list handed to DuelAction_RemoveMods.
        /// </summary>
        private List<GameCardModel> _mod = new List<GameCardModel>();
        private GameCardModel _attacker;
        private GameCardModel _subject;
        /// <summary>
        /// Every handler is cached once so that each -= in UndoMod or Disable removes the exact
        /// delegate instance added by +=.
        /// </summary>
        private GameCardModel.TargetedEvent _doMod;
        private GameCardModel.TargetedEvent _undoMod;
        private GameCardModel.CombatEvent _onAttacked;
        private GameCardModel.TargetedEvent _onKill;

        public GCTP_Trigger_OnAttacked()
        {
            _doMod = DoMod;
            _undoMod = UndoMod;
            _onAttacked = OnAttacked;
            _onKill = OnKill;
        }

        public void DoMod(GameCardModel model)
        {
            model.OnAttacked += _onAttacked;
            // Only one subject is kept: a second DoMod overwrites it, and UndoMod nulls it
            // whichever model is passed.
            _subject = model;
        }

        public void UndoMod(GameCardModel model)
        {
            model.OnAttacked -= _onAttacked;
            _subject = null;
        }

        public void OnAttacked(Fight fight)
        {
            _attacker = fight.Attacker;

            if (_attacker != null && _attacker.CurrentSlot != null)
            {
                var CanHit = true;
                // TestCanBeTargetedForCombatOptOut must be non-null here, because
                // GetInvocationList is called on it directly. Each test runs on its own, since a
                // plain multicast call would return only the last result. The first false vetoes
                // the counter-attack.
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
                    // The roles are swapped: this trait's card attacks, and the card that attacked
                    // the subject becomes the defender.
                    var f = new Fight(Model, _attacker);
                    CurrentDuel.EnqueueAction(new DuelAction_Attack(f, "Trap"));
                    // This is queued right after the counter-attack, so the trap's mod is taken
                    // off the subject once the trap has fired.
                    CurrentDuel.EnqueueAction(new DuelAction_RemoveMods(_subject, _mod));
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

            Model.DoMod += _doMod;
            Model.UndoMod += _undoMod;
            Model.OnKill += _onKill;

            // Model is added on each Enable and the list is cleared on each Disable, so repeated
            // enable/disable cycles never stack duplicates.
            _mod.Add(Model);
        }

        protected override void Disable()
        {
            base.Disable();

            Model.DoMod -= _doMod;
            Model.UndoMod -= _undoMod;
            Model.OnKill -= _onKill;

            _mod.Clear();
        }
    }
}
