using ALDARO.GameLogic;
using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// An enemy creature attacks the barricade in its own column, loses Health when it is hit, and
    /// has the cards it kills destroyed.
    /// </summary>
    internal class GCTE_Combat_CreatureBasic : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanTargetForCombatOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;
        private GameCardModel.CombatEvent _onAttacked;
        private GameCardModel.TargetedEvent _onKill;

        public GCTE_Combat_CreatureBasic()
        {
            Name = "Creature Attack";
            _testCanTargetForCombatOptIn = TestCanTargetForCombatOptIn;
            _onUseTargeted = OnUseTargeted;
            _onAttacked = OnAttacked;
            _onKill = OnKill;
        }

        /// <summary>
        /// Only a barricade in the Barricades row, in the same column as this creature.
        /// </summary>
        public bool TestCanTargetForCombatOptIn(GameCardModel target)
        {
            return target.InternalClassName == "Barricade"
                && target.CurrentSlot != null
                && Model.CurrentSlot != null
                && target.CurrentSlot.Row == CardRow.Barricades
                && target.CurrentSlot.Column == Model.CurrentSlot.Column;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            // EnemyEffects uses the same call for effect targets; the attack belongs to
            // EnemyAttackBarricades.
            if (CurrentDuel.CurrentState == "EnemyEffects")
                return;

            var f = new Fight(Model, target);
            CurrentDuel.EnqueueAction(new DuelAction_Attack(f, Model.Name));
        }

        /// <summary>
        /// The hits that reach Health, as the attack screen counts them: armour takes one point of
        /// attack per point of armour unless it is ignored. Attack 5 on Armour 2 gives 3.
        /// </summary>
        protected static int Hits(Fight fight)
        {
            int hits = fight.Attack;

            if (fight.Armour > 0 && !fight.IgnoreArmour)
                hits -= System.Math.Min(fight.Armour, fight.Attack);

            return hits;
        }

        public virtual void OnAttacked(Fight fight)
        {
            int hits = Hits(fight);

            // Zero or negative damage is skipped, so a hit never raises Health.
            if (hits > 0)
                Model.IntProperties["Health"].Value -= hits;
        }

        public void OnKill(GameCardModel target)
        {
            CurrentDuel.EnqueueAction(new DuelAction_Destroy(target));
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanTargetForCombatOptIn += _testCanTargetForCombatOptIn;
            Model.OnUseTargeted += _onUseTargeted;
            Model.OnAttacked += _onAttacked;
            Model.OnKill += _onKill;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanTargetForCombatOptIn -= _testCanTargetForCombatOptIn;
            Model.OnUseTargeted -= _onUseTargeted;
            Model.OnAttacked -= _onAttacked;
            Model.OnKill -= _onKill;
        }
    }
}
