using System;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Acid eats armour. On a card played from the hand it is a targeted effect: a card of the
    /// other side with armour left gets this trait with this card's "Acid" as its dose. On a card
    /// on the table it is that acid: at each of the card's turn ends its Armour drops by the dose,
    /// down to 0. On a mod it eats the host's Armour by the mod's own "Acid" while the mod is on
    /// it.
    /// </summary>
    internal class GCT_Effect_Acid : GameCardTrait
    {
        /// <summary>
        /// Which of the two jobs Enable took on, so Disable undoes the same one.
        /// </summary>
        private bool _onTable;
        /// <summary>
        /// The Armour eaten per turn.
        /// </summary>
        private int _dose;
        /// <summary>
        /// On a mod: the card it is on, which the acid eats instead.
        /// </summary>
        private GameCardModel _host;
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;
        private GameCardModel.CardEvent _onTurnEnd;
        private GameCardModel.TargetedEvent _doMod;
        private GameCardModel.TargetedEvent _undoMod;

        public GCT_Effect_Acid()
        {
            Name = "Acid";
            ShowName = true;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
            _onTurnEnd = OnTurnEnd;
            _doMod = DoMod;
            _undoMod = UndoMod;
        }

        /// <summary>
        /// Puts acid on a card: it gets this trait (if it lacks it) and the trait's dose grows by
        /// amount. An acid attack can call this as well.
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

        /// <summary>
        /// A mod is never on the table itself: it eats its host at the host's turn ends, by its own
        /// "Acid".
        /// </summary>
        public void DoMod(GameCardModel host)
        {
            _host = host;
            _dose = Model.IntProperties["Acid"].Value;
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

            if (_dose > 0 && victim.IntProperties.ContainsKey("Armour"))
            {
                var armour = victim.IntProperties["Armour"];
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
