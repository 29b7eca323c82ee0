/*
 * Base model for player cards that cost action points. Populate reads APCost from the file, and
 * the three opt-out tests pass only while the duel's PlayerAP covers that cost. Placing the card,
 * using it, or using it on a target deducts the cost.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_Player : GameCardModel
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            InternalClassName = "PlayerBase";
            Faction = Faction.Player;
        }

        /// <summary>
        /// With PlayerAP 3 and APCost 2 the test returns true; with PlayerAP 1 it returns false.
        /// </summary>
        private bool PlayerCanPlaceOptOut(GameCardModel target) { return CurrentDuel.PlayerAP >= IntProperties["APCost"].Value; }
        private bool PlayerCanUseOptOut() { return CurrentDuel.PlayerAP >= IntProperties["APCost"].Value; }
        private bool PlayerCanTargetOptOut(GameCardModel target) { return CurrentDuel.PlayerAP >= IntProperties["APCost"].Value; }

        /// <summary>
        /// Deducts the current APCost, so a mod that later changes APCost affects the next payment:
        /// PlayerAP 5 minus a cost of 2 leaves 3.
        /// </summary>
        private void PlayerOnPlace(GameCardModel target) { CurrentDuel.PlayerAP -= IntProperties["APCost"].Value; }
        private void PlayerOnUse() { CurrentDuel.PlayerAP -= IntProperties["APCost"].Value; }
        private void PlayerOnUseTargeted(GameCardModel target) { CurrentDuel.PlayerAP -= IntProperties["APCost"].Value; }

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            TestCanPlaceOptOut += PlayerCanPlaceOptOut;
            TestCanTargetForCombatOptOut += PlayerCanTargetOptOut;
            TestCanUseOptOut += PlayerCanUseOptOut;
            OnPlace += PlayerOnPlace;
            OnUse += PlayerOnUse;
            OnUseTargeted += PlayerOnUseTargeted;
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardPlayer file = (FileTypes.Cards.GameCardPlayer)card_file;
            IntProperties.Add("APCost", new GameCardProperty<int>(this, file.APCost, PropertyType.Content));
            base.Populate(card_file);
        }
    }
}
