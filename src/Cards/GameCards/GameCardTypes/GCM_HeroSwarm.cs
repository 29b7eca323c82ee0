/*
 * Enemy-faction hero that, at the start of every turn, adds its RollMod and DrawMod to the duel's
 * enemy roll and draw modifiers. With RollMod 2, for example, the enemy roll modifier grows by 2
 * at each turn start.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_HeroSwarm : GCM_Hero
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            InternalClassName = "Swarm";
            Faction = Faction.Enemy;
        }

        private void ModRolls()
        {
            // There is no key check here: Populate always adds RollMod and DrawMod, even when the
            // file value is zero, and swarm mods rely on those keys as well.
            CurrentDuel.EnemyRollModifier += IntProperties["RollMod"].Value;
        }

        private void ModDraw()
        {
            CurrentDuel.EnemyDrawModifier += IntProperties["DrawMod"].Value;
        }

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            OnTurnStart += ModRolls;
            OnTurnStart += ModDraw;
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardHeroSwarm file = (FileTypes.Cards.GameCardHeroSwarm)card_file;
            IntProperties.Add("RollMod", new GameCardProperty<int>(this, file.RollModifier, PropertyType.Value));
            IntProperties.Add("DrawMod", new GameCardProperty<int>(this, file.DrawModifier, PropertyType.Value));
            IntProperties.Add("ModCount", new GameCardProperty<int>(this, 1, PropertyType.Value));
            base.Populate(card_file);
        }
    }
}
