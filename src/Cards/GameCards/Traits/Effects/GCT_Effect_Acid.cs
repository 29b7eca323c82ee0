using System;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Acid eats armour. On a card played from the hand it is a targeted effect: a card of the
    /// other side with armour left gets this trait with this card's "Acid" as its dose. On a card
    /// on the table it is that acid: at each of the card's turn ends its Armour drops by the dose,
    /// down to 0.
    /// </summary>
    internal class GCT_Effect_Acid : GameCardTrait
    {
        /// <summary>
        /// Which of the two jobs Enable took on, so Disable undoes the same one.
        /// </summary>
        private bool _onTable;
        /// <summary>
        /// On a card on the table: the Armour it loses per turn.
        /// </summary>
        private int _dose;
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;
        private GameCardModel.CardEvent _onTurnEnd;

        public GCT_Effect_Acid()
        {
            Name = "Acid";
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
            _onTurnEnd = OnTurnEnd;
        }

        /// <summary>
        /// Puts acid on a card: it gets this trait (if it lacks it) and the trait's dose grows by
        /// amount. A acid attack can call this as well.
        /// </summary>
        public static void Inflict(GameCardModel victim, int amount)
        {
            victim.Traits.Add("GCT_Effect_Acid");
            ((GCT_Effect_Acid)victim.Traits["GCT_Effect_Acid"])._dose += amount;
        }

        /// <summary>
        /// Exactly one of the two cards is an enemy card, so the player's acid never hits neutral
        /// barricades and the enemy's hits both.
        /// </summary>
        public bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return (Model.Faction == Faction.Enemy) != (target.Faction == Faction.Enemy)
                && target.IntProperties.ContainsKey("Armour")
                && target.IntProperties["Armour"].Value > 0;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (!TestCanTargetForEffectsOptIn(target)) return;

            Inflict(target, Model.IntProperties["Acid"].Value);
            // A card played from the hand is spent once used.
            Model.OnDie();
        }

        public void OnTurnEnd()
        {
            if (_dose > 0 && Model.IntProperties.ContainsKey("Armour"))
            {
                var armour = Model.IntProperties["Armour"];
                armour.Value = Math.Max(armour.Value - _dose, 0);
            }
        }

        protected override void Enable()
        {
            base.Enable();

            _onTable = Model.IsDeployed;

            if (_onTable)
            {
                Model.OnTurnEnd += _onTurnEnd;
            }
            else
            {
                Model.TestCanTargetForEffectsOptIn += _testCanTargetForEffectsOptIn;
                Model.OnUseTargeted += _onUseTargeted;
            }
        }

        protected override void Disable()
        {
            base.Disable();

            if (_onTable)
            {
                Model.OnTurnEnd -= _onTurnEnd;
            }
            else
            {
                Model.TestCanTargetForEffectsOptIn -= _testCanTargetForEffectsOptIn;
                Model.OnUseTargeted -= _onUseTargeted;
            }
        }
    }
}
