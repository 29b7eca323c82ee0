using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// A creature in the EnemyDeploy row eats the barricade in front of it (same column, in the
    /// Barricades row) once the barricade's Health is no more than the creature's Attack. The
    /// creature grows by the Health it ate (current and maximum) and takes the barricade's slot
    /// through DuelAction_Replace; a Null card fills the slot it leaves. EnemyEffects state only.
    /// </summary>
    internal class GCTE_Effect_Devour : GameCardTrait
    {
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;

        public GCTE_Effect_Devour()
        {
            Name = "Devour";
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
        }

        public bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return CurrentDuel.CurrentState == "EnemyEffects"
                && Model.CurrentSlot != null
                && Model.CurrentSlot.Row == CardRow.EnemyDeploy
                && target.InternalClassName == "Barricade"
                && target.CurrentSlot != null
                && target.CurrentSlot.Row == CardRow.Barricades
                && target.CurrentSlot.Column == Model.CurrentSlot.Column
                && target.IntProperties["Health"].Value <= Model.IntProperties["Attack"].Value;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (!TestCanTargetForEffectsOptIn(target)) return;

            int eaten = target.IntProperties["Health"].Value;
            if (eaten > 0)
            {
                Model.IntProperties["Health"].BaseValue += eaten;
                Model.IntProperties["Health"].Value += eaten;
            }

            CurrentDuel.EnqueueAction(new DuelAction_Replace(Model, target));
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanTargetForEffectsOptIn += _testCanTargetForEffectsOptIn;
            Model.OnUseTargeted += _onUseTargeted;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanTargetForEffectsOptIn -= _testCanTargetForEffectsOptIn;
            Model.OnUseTargeted -= _onUseTargeted;
        }
    }
}
