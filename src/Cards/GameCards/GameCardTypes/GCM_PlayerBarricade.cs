/*
 * Player-owned barricade that is deployed and untargeted, and pays its APCost through GCM_Player.
 * It takes positive fight damage off Health and, when placed on a target, unsubscribes the target
 * card's view. Populate adds armour, health and a ModCount of 1.
 */
using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_PlayerBarricade : GCM_Player
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsDeployed = true;
            IsTargeted = false;
            InternalClassName = "Barricade";
        }

        private void _onPlace(GameCardModel target)
        {
            target.Card.View.Unsubscribe();
        }

        private void _onTurnStart()
        {
        }

        private void _doDefend(Fight fight)
        {
        }

        private void _onAttacked(Fight fight)
        {
            // Damage of zero or less is ignored; Health 4 hit for 6 becomes -2, because the
            // subtraction has no lower bound.
            if (fight.Damage > 0)
                IntProperties["Health"].Value -= fight.Damage;
        }

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            OnTurnStart += _onTurnStart;
            DoDefend += _doDefend;
            OnAttacked += _onAttacked;
            OnPlace += _onPlace;
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardPlayerBarricade file = (FileTypes.Cards.GameCardPlayerBarricade)card_file;
            IntProperties.Add("Armour", new GameCardProperty<int>(this, file.Armour));
            IntProperties.Add("Health", new GameCardProperty<int>(this, file.Health));
            IntProperties.Add("ModCount", new GameCardProperty<int>(this, 1, PropertyType.Value));
            base.Populate(card_file);
        }
    }
}
