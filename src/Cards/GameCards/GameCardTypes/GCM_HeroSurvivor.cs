/*
 * Player-faction hero with action points and an optional draw modifier. At each turn end it adds
 * its DrawMod, when present, to the duel's PlayerDrawModifier.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_HeroSurvivor : GCM_Hero
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            InternalClassName = "Survivor";
            Faction = Faction.Player;
        }

        private void ModDraw()
        {
            // DrawMod exists only when the file gave a nonzero value or a survivor mod has added
            // one, so an absent key means no change to draws.
            if (IntProperties.ContainsKey("DrawMod"))
                CurrentDuel.PlayerDrawModifier += IntProperties["DrawMod"].Value;
        }

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            OnTurnEnd += ModDraw;
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardHeroSurvivor file = (FileTypes.Cards.GameCardHeroSurvivor)card_file;
            IntProperties.Add("ActionPoints", new GameCardProperty<int>(this, file.APAvailable, PropertyType.Value));
            if (file.DrawModifier != 0)
                IntProperties.Add("DrawMod", new GameCardProperty<int>(this, file.DrawModifier));
            IntProperties.Add("ModCount", new GameCardProperty<int>(this, 1, PropertyType.Value));
            base.Populate(card_file);
        }
    }
}
