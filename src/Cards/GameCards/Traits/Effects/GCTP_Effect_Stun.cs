using ALDARO.Cards.GameCards.GameCardTypes;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: stuns an enemy creature, so it skips its next enemy turn (its attacks and effects)
    /// and recovers at that turn's end. A card played from the hand is spent.
    /// </summary>
    internal class GCTP_Effect_Stun : GameCardTrait
    {
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;

        public GCTP_Effect_Stun()
        {
            Name = "Stun";
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
        }

        public bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return target.InternalClassName == "Creature" && !((GCM_EnemyCreature)target).Stunned;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (!TestCanTargetForEffectsOptIn(target)) return;

            ((GCM_EnemyCreature)target).Stunned = true;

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
