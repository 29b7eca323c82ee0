using System.Collections.Generic;
using System.Linq;
using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: strips the non-enemy mods from a barricade, each mod undone and killed by
    /// DuelAction_RemoveMods. A creature does it in the EnemyEffects state only; an instant is
    /// spent.
    /// </summary>
    internal class GCTE_Effect_RemoveBarricadeMods : GameCardTrait
    {
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;

        public GCTE_Effect_RemoveBarricadeMods()
        {
            Name = "Remove Barricade Mods";
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
        }

        private static List<GameCardModel> PlayerMods(GameCardModel target)
        {
            return target.Children.Where(mod => mod.Faction != Faction.Enemy).ToList();
        }

        public bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return (!Model.IsDeployed || CurrentDuel.CurrentState == "EnemyEffects")
                && target.InternalClassName == "Barricade"
                && PlayerMods(target).Count > 0;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (!TestCanTargetForEffectsOptIn(target)) return;

            CurrentDuel.EnqueueAction(new DuelAction_RemoveMods(target, PlayerMods(target)));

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
