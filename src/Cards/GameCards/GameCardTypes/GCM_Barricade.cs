/*
 * Neutral barricade card model that starts deployed and on the board, and loses health when it is
 * hit. Populate reads armour and health from the barricade card file into IntProperties before the
 * base Populate runs. InitialiseEventHandlers adds the damage handler to OnAttacked after the base
 * handlers are set up.
 */
using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_Barricade : GameCardModel
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsDeployed = true;
            IsCurrentlyDeployed = true;
            InternalClassName = "Barricade";
            Faction = Faction.Neutral;
        }

        private void _onTurnStart()
        {
        }

        private void _doDefend(Fight fight)
        {
        }

        private void _onAttacked(Fight fight)
        {
            // Only positive damage is subtracted, so a fight with zero or negative damage never
            // raises Health; with Health 5 and Damage 3 the value becomes 2.
            if (fight.Damage > 0)
                IntProperties["Health"].Value -= fight.Damage;
        }

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            OnTurnStart += _onTurnStart;
            DoDefend += _doDefend;
            OnAttacked += _onAttacked;
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardBarricade file = (FileTypes.Cards.GameCardBarricade)card_file;
            IntProperties.Add("Armour", new GameCardProperty<int>(this, file.Armour));
            IntProperties.Add("Health", new GameCardProperty<int>(this, file.Health));
            IntProperties.Add("ModCount", new GameCardProperty<int>(this, 1, PropertyType.None));
            base.Populate(card_file);
        }
    }
}
