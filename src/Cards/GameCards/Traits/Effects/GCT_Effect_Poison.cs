using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Poison eats health. On a card played from the hand it is a targeted effect: a card of the
    /// other side with health left gets this trait with this card's "Poison" as its dose. On a
    /// card on the table it is that poison: at each of the card's turn ends its Health drops by the
    /// dose, and a card brought to 0 is destroyed as a fight's victim is.
    /// </summary>
    internal class GCT_Effect_Poison : GameCardTrait
    {
        /// <summary>
        /// Which of the two jobs Enable took on, so Disable undoes the same one.
        /// </summary>
        private bool _onTable;
        /// <summary>
        /// On a card on the table: the Health it loses per turn.
        /// </summary>
        private int _dose;
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;
        private GameCardModel.CardEvent _onTurnEnd;

        public GCT_Effect_Poison()
        {
            Name = "Poison";
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
            _onTurnEnd = OnTurnEnd;
        }

        /// <summary>
        /// Puts poison on a card: it gets this trait (if it lacks it) and the trait's dose grows by
        /// amount. A poison attack can call this as well.
        /// </summary>
        public static void Inflict(GameCardModel victim, int amount)
        {
            victim.Traits.Add("GCT_Effect_Poison");
            ((GCT_Effect_Poison)victim.Traits["GCT_Effect_Poison"])._dose += amount;
        }

        /// <summary>
        /// Exactly one of the two cards is an enemy card, as for acid.
        /// </summary>
        public bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return (Model.Faction == Faction.Enemy) != (target.Faction == Faction.Enemy)
                && target.IntProperties.ContainsKey("Health")
                && target.IntProperties["Health"].Value > 0;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (!TestCanTargetForEffectsOptIn(target)) return;

            Inflict(target, Model.IntProperties["Poison"].Value);
            // A card played from the hand is spent once used.
            Model.OnDie();
        }

        public void OnTurnEnd()
        {
            if (_dose > 0 && Model.IntProperties.ContainsKey("Health"))
            {
                var health = Model.IntProperties["Health"];
                health.Value -= _dose;

                // Killed outside a fight, the card still leaves through Destroy so a Null card
                // takes its slot.
                if (health.Value <= 0 && Model.CurrentSlot != null)
                    CurrentDuel.EnqueueAction(new DuelAction_Destroy(Model));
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
