using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Poison eats health. On a card played from the hand it is a targeted effect: a card of the
    /// other side with health left gets this trait with this card's "Poison" as its dose. On a
    /// card on the table it is that poison: at each of the card's turn ends its Health drops by the
    /// dose, and a card brought to 0 is destroyed as a fight's victim is. On a mod it poisons the
    /// host by the mod's own "Poison" while the mod is on it.
    /// </summary>
    internal class GCT_Effect_Poison : GameCardTrait
    {
        /// <summary>
        /// Which of the two jobs Enable took on, so Disable undoes the same one.
        /// </summary>
        private bool _onTable;
        /// <summary>
        /// The Health eaten per turn.
        /// </summary>
        private int _dose;
        /// <summary>
        /// On a mod: the card it is on, which the poison eats instead.
        /// </summary>
        private GameCardModel _host;
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;
        private GameCardModel.CardEvent _onTurnEnd;
        private GameCardModel.TargetedEvent _doMod;
        private GameCardModel.TargetedEvent _undoMod;

        public GCT_Effect_Poison()
        {
            Name = "Poison";
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
            _onTurnEnd = OnTurnEnd;
            _doMod = DoMod;
            _undoMod = UndoMod;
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

        /// <summary>
        /// A mod is never on the table itself: it eats its host at the host's turn ends, by its own
        /// "Poison".
        /// </summary>
        public void DoMod(GameCardModel host)
        {
            _host = host;
            _dose = Model.IntProperties["Poison"].Value;
            host.OnTurnEnd += _onTurnEnd;
        }

        public void UndoMod(GameCardModel host)
        {
            host.OnTurnEnd -= _onTurnEnd;
            _host = null;
            _dose = 0;
        }

        public void OnTurnEnd()
        {
            GameCardModel victim = _host ?? Model;

            if (_dose > 0 && victim.IntProperties.ContainsKey("Health"))
            {
                var health = victim.IntProperties["Health"];
                health.Value -= _dose;

                // Killed outside a fight, the card still leaves through Destroy so a Null card
                // takes its slot.
                if (health.Value <= 0 && victim.CurrentSlot != null)
                    CurrentDuel.EnqueueAction(new DuelAction_Destroy(victim));
            }
        }

        protected override void Enable()
        {
            base.Enable();

            _onTable = Model.IsDeployed;

            if (_onTable)
            {
                Model.OnTurnEnd += _onTurnEnd;
                Model.DoMod += _doMod;
                Model.UndoMod += _undoMod;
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
                Model.DoMod -= _doMod;
                Model.UndoMod -= _undoMod;
            }
            else
            {
                Model.TestCanTargetForEffectsOptIn -= _testCanTargetForEffectsOptIn;
                Model.OnUseTargeted -= _onUseTargeted;
            }
        }
    }
}
