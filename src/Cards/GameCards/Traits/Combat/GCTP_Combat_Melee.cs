using ALDARO.GameLogic;
using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// A melee card played from the hand strikes an enemy creature once and then goes to the
    /// graveyard. Cards it kills are destroyed.
    /// </summary>
    internal class GCTP_Combat_Melee : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanTargetForCombatOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;
        private GameCardModel.TargetedEvent _onKill;

        public GCTP_Combat_Melee()
        {
            Name = "Melee";
            _testCanTargetForCombatOptIn = TestCanTargetForCombatOptIn;
            _onUseTargeted = OnUseTargeted;
            _onKill = OnKill;
        }

        public bool TestCanTargetForCombatOptIn(GameCardModel target)
        {
            return target.Faction == Faction.Enemy && target.InternalClassName == "Creature";
        }

        /// <summary>
        /// GCM_PlayerMelee has no die-on-use, so the card dies here once its strike is queued (the
        /// AP is already paid); the strike resolves later and still reports the kill here.
        /// </summary>
        public void OnUseTargeted(GameCardModel target)
        {
            var f = new Fight(Model, target);
            CurrentDuel.EnqueueAction(new DuelAction_Attack(f, Model.Name));
            Model.OnDie();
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
