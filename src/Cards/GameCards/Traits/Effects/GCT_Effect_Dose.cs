namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// A dose that eats one stat of a card at each of its turn ends. On a card played from the hand
    /// it is a targeted effect: a card of the other side with some of that stat left gets this
    /// trait with this card's dose property as its dose. On a card on the table it is that dose.
    /// On a mod it eats the host by the mod's own dose property while the mod is on it. Acid and
    /// poison differ only in the keys and in what the bite does.
    /// </summary>
    internal abstract class GCT_Effect_Dose : GameCardTrait
    {
        /// <summary>
        /// The int property that holds the dose on a card played from the hand or on a mod.
        /// </summary>
        private string _doseKey;
        /// <summary>
        /// The int property the dose eats.
        /// </summary>
        private string _statKey;
        /// <summary>
        /// Which of the two jobs Enable took on, so Disable undoes the same one.
        /// </summary>
        private bool _onTable;
        /// <summary>
        /// The stat eaten per turn.
        /// </summary>
        private int _dose;
        /// <summary>
        /// On a mod: the card it is on, which the dose eats instead.
        /// </summary>
        private GameCardModel _host;
        private GameCardModel.TargetedTest _testCanTargetForEffectsOptIn;
        private GameCardModel.TargetedEvent _onUseTargeted;
        private GameCardModel.CardEvent _onTurnEnd;
        private GameCardModel.TargetedEvent _doMod;
        private GameCardModel.TargetedEvent _undoMod;

        protected GCT_Effect_Dose(string name, string doseKey, string statKey)
        {
            Name = name;
            ShowName = true;
            _doseKey = doseKey;
            _statKey = statKey;

            _testCanTargetForEffectsOptIn = TestCanTargetForEffectsOptIn;
            _onUseTargeted = OnUseTargeted;
            _onTurnEnd = OnTurnEnd;
            _doMod = DoMod;
            _undoMod = UndoMod;
        }

        /// <summary>
        /// Puts a dose on a card: it gets the trait registered as traitName (if it lacks it) and
        /// that trait's dose grows by amount.
        /// </summary>
        protected static void AddDose(GameCardModel victim, string traitName, int amount)
        {
            victim.Traits.Add(traitName);
            ((GCT_Effect_Dose)victim.Traits[traitName])._dose += amount;
        }

        /// <summary>
        /// What one turn's dose does to the victim's stat (which the victim has).
        /// </summary>
        protected abstract void Bite(GameCardModel victim, GameCardProperty<int> stat, int dose);

        /// <summary>
        /// Exactly one of the two cards is an enemy card, so the player's dose never hits neutral
        /// barricades and the enemy's hits both.
        /// </summary>
        public bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return (Model.Faction == Faction.Enemy) != (target.Faction == Faction.Enemy)
                && target.IntProperties.ContainsKey(_statKey)
                && target.IntProperties[_statKey].Value > 0;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            if (!TestCanTargetForEffectsOptIn(target)) return;

            // The factory registers each trait under its class name.
            AddDose(target, GetType().Name, Model.IntProperties[_doseKey].Value);
            // A card played from the hand is spent once used.
            Model.OnDie();
        }

        /// <summary>
        /// A mod is never on the table itself: it eats its host at the host's turn ends, by its own
        /// dose property.
        /// </summary>
        public void DoMod(GameCardModel host)
        {
            _host = host;
            _dose = Model.IntProperties[_doseKey].Value;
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

            if (_dose > 0 && victim.IntProperties.ContainsKey(_statKey))
                Bite(victim, victim.IntProperties[_statKey], _dose);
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
