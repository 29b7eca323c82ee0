/*
 * Enemy creature model: a deployed, targeted card with attack, armour and health stats and a stun
 * flag that clears itself at the end of a turn. Populate adds the stat properties from the file,
 * plus a ModCount of 1 and an AttackType of "default". It then calls the base Populate, so the
 * roll cost is also read.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_EnemyCreature : GCM_Enemy
    {
        private bool _stunned;

        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsDeployed = true;
            IsTargeted = true;
            IsImportant = true;
            InternalClassName = "Creature";
        }

        public bool Stunned
        {
            get
            {
                return _stunned;
            }
            set
            {
                _stunned = value;
                PostUpdate("value");
            }
        }

        private void _onPlace(GameCardModel target)
        {
            // Placing this card on a target unsubscribes the target card's view.
            target.Card.View.Unsubscribe();
        }

        private void _onTurnEnd()
        {
            // The check skips the setter, and its PostUpdate, when the creature is already
            // unstunned.
            if (Stunned)
                Stunned = false;
        }

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            OnTurnEnd += _onTurnEnd;
            OnPlace += _onPlace;
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardEnemyCreature file = (FileTypes.Cards.GameCardEnemyCreature)card_file;
            IntProperties.Add("Attack", new GameCardProperty<int>(this, file.Attack));
            IntProperties.Add("Armour", new GameCardProperty<int>(this, file.Armour));
	        IntProperties.Add("Health", new GameCardProperty<int>(this, file.Health));
            IntProperties.Add("ModCount", new GameCardProperty<int>(this, 1, PropertyType.None));
            StringProperties.Add("AttackType", new GameCardProperty<string>(this, "default", PropertyType.Value));
            base.Populate(card_file);
        }
    }
}
