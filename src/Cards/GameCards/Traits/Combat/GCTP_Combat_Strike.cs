using ALDARO.GameLogic;
using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// A player card strikes an enemy creature through a queued attack. Cards it kills are
    /// destroyed. The ranged and melee strikes differ only in what becomes of the card after.
    /// </summary>
    internal abstract class GCTP_Combat_Strike : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanTargetForCombatOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;
        private GameCardModel.TargetedEvent _onKill;

        protected GCTP_Combat_Strike(string name)
        {
            Name = name;
            _testCanTargetForCombatOptIn = TestCanTargetForCombatOptIn;
            _onUseTargeted = OnUseTargeted;
            _onKill = OnKill;
        }

        public bool TestCanTargetForCombatOptIn(GameCardModel target)
        {
            return target.Faction == Faction.Enemy && target.InternalClassName == "Creature";
        }

        public virtual void OnUseTargeted(GameCardModel target)
        {
            var f = new Fight(Model, target);
            CurrentDuel.EnqueueAction(new DuelAction_Attack(f, Model.Name));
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
            Model.OnKill += _onKill;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanTargetForCombatOptIn -= _testCanTargetForCombatOptIn;
            Model.OnUseTargeted -= _onUseTargeted;
            Model.OnKill -= _onKill;
        }
    }
}
