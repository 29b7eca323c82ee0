namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: the enemy snatches a random card from the player's hand; it goes to the
    /// player's graveyard. A creature does it in the EnemyEffects state only.
    /// </summary>
    internal class GCTE_Effect_Snatch : GameCardTrait
    {
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;

        public GCTE_Effect_Snatch()
        {
            Name = "Snatch";
            ShowName = true;

            _testCanUseOptIn = TestCanUseOptIn;
            _onUse = OnUse;
        }

        public bool TestCanUseOptIn()
        {
            return (!Model.IsDeployed || CurrentDuel.CurrentState == "EnemyEffects")
                && CurrentDuel.Factions[Faction.Player].Hand.Count > 0;
        }

        public void OnUse()
        {
            if (!TestCanUseOptIn()) return;

            Card card = CurrentDuel.Factions[Faction.Player].Hand.GetRandom();

            CurrentDuel.RemoveCardsFromHand(card, Faction.Player);
            CurrentDuel.Factions[Faction.Player].Graveyard.AddTop(card);
            // The player may have lost the last card that keeps the duel going.
            CurrentDuel.CheckProgress();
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
