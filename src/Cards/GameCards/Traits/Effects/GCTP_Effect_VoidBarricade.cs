using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: a barricade in the Barricades row is taken out of play with its slot: the slot is
    /// left empty (DuelAction_VoidSlot, no Null card), so nothing can be placed there again. A
    /// card played from the hand is spent.
    /// </summary>
    internal class GCTP_Effect_VoidBarricade : GameCardTrait
    {
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;

        public GCTP_Effect_VoidBarricade()
        {
            Name = "Void Barricade";
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
        }

        public bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return target.InternalClassName == "Barricade"
                && target.CurrentSlot != null
                && target.CurrentSlot.Row == CardRow.Barricades;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (!TestCanTargetForEffectsOptIn(target)) return;

            CurrentDuel.EnqueueAction(new DuelAction_VoidSlot(target));

            if (!Model.IsDeployed)
                Model.OnDie();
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
