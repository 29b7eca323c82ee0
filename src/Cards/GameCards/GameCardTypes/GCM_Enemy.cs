/*
 * Base model for enemy-faction cards, holding a roll cost read from the card file. Populate seeds
 * both the current and the base roll cost with the same file value. Later writes to RollCost
 * notify listeners through PostUpdate.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_Enemy : GameCardModel
    {
        private int _rollCost;
        private int _baseRollCost;

        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            InternalClassName = "EnemyBase";
            Faction = Faction.Enemy;
        }

        public int RollCost
        {
            get
            {
                return _rollCost;
            }
            set
            {
                _rollCost = value;
                PostUpdate("value");
            }
        }

        public int BaseRollCost
        {
            get
            {
                return _baseRollCost;
            }
            private set
            {
                _baseRollCost = value;
                PostUpdate("value");
            }
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardEnemy file = (FileTypes.Cards.GameCardEnemy)card_file;
            // Writes the fields directly rather than through the setters, so no PostUpdate is
            // posted while the card is being populated.
            _rollCost = _baseRollCost = file.RollCost;
            base.Populate(card_file);
        }
    }
}
