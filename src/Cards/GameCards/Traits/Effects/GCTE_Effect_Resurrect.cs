using System.Linq;
using ALDARO.Cards.GameCards.GameCardTypes;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: the enemy creature most recently killed comes back from the enemy graveyard to
    /// the enemy hand, whole again (its numbers reset, no stun, acid or poison). A creature does
    /// it in the EnemyEffects state only.
    /// </summary>
    internal class GCTE_Effect_Resurrect : GameCardTrait
    {
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;

        public GCTE_Effect_Resurrect()
        {
            Name = "Resurrect";
            ShowName = true;

            _testCanUseOptIn = TestCanUseOptIn;
            _onUse = OnUse;
        }

        /// <summary>
        /// The topmost creature in the enemy graveyard, which OnDie fills from the top.
        /// </summary>
        private Card FindDead()
        {
            return CurrentDuel.Factions[Faction.Enemy].Graveyard.Cards
                .FirstOrDefault(c => c != Model.Card && ((GameCardModel)c.Model).InternalClassName == "Creature");
        }

        public bool TestCanUseOptIn()
        {
            return (!Model.IsDeployed || CurrentDuel.CurrentState == "EnemyEffects")
                && FindDead() != null;
        }

        public void OnUse()
        {
            if (!TestCanUseOptIn()) return;

            Card card = FindDead();
            GCM_EnemyCreature creature = (GCM_EnemyCreature)card.Model;

            CurrentDuel.Factions[Faction.Enemy].Graveyard.Cards.Remove(card);

            creature.Traits.Remove("GCT_Effect_Acid");
            creature.Traits.Remove("GCT_Effect_Poison");

            foreach (var property in creature.IntProperties.Values)
                property.Reset();

            creature.Stunned = false;

            CurrentDuel.Factions[Faction.Enemy].Hand.AddTop(card);
            card.View.Subscribe();
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanUseOptIn += _testCanUseOptIn;
            Model.OnUse += _onUse;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanUseOptIn -= _testCanUseOptIn;
            Model.OnUse -= _onUse;
        }
    }
}
