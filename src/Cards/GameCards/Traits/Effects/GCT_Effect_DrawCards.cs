namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: the card's side draws "DrawCards" cards from its duel deck into its hand. A
    /// card on the table does it in the EnemyEffects state only.
    /// </summary>
    internal class GCT_Effect_DrawCards : GameCardTrait
    {
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;

        public GCT_Effect_DrawCards()
        {
            Name = "Draw Cards";
            ShowName = true;

            _testCanUseOptIn = TestCanUseOptIn;
            _onUse = OnUse;
        }

        public bool TestCanUseOptIn()
        {
            return (!Model.IsDeployed || CurrentDuel.CurrentState == "EnemyEffects")
                && CurrentDuel.Factions[Model.Faction].DuelDeck.Count > 0;
        }

        public void OnUse()
        {
            Card[] drawn;
            CurrentDuel.DrawCardsToHand(Model.IntProperties["DrawCards"].Value, out drawn, Model.Faction);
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
