/*
 * Enemy modifier that, once deployed, boosts the stats of a creature it is applied to. Populate
 * stores only nonzero attack, armour or health modifiers, so a missing key means that stat is left
 * alone. DoMod adds each stored modifier to both the base and the current value of the matching
 * creature stat. UndoMod subtracts the same amounts, so the two calls cancel out.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_EnemyCreatureMod : GCM_Enemy
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsDeployed = true;
            IsTargeted = false;
            InternalClassName = "CreatureMod";
        }

        private void OnPlaceMod(GameCardModel model)
        {
        }

        private void DoModCreature(GameCardModel model)
        {
            // Only models whose InternalClassName is "Creature" are changed, and any other target
            // is ignored. The creature must hold the matching stat keys, which
            // GCM_EnemyCreature.Populate always adds.
            if (model.InternalClassName == "Creature")
            {
                if (IntProperties.ContainsKey("Attack"))
                {
                    // Raising BaseValue together with Value keeps the creature's current stat
                    // offset from its base unchanged: Attack with base 2 and current 1, given a +3
                    // mod, becomes base 5 and current 4.
                    model.IntProperties["Attack"].BaseValue += IntProperties["Attack"].Value;
                    model.IntProperties["Attack"].Value += IntProperties["Attack"].Value;
                }
                if (IntProperties.ContainsKey("Armour"))
                {
                    model.IntProperties["Armour"].BaseValue += IntProperties["Armour"].Value;
                    model.IntProperties["Armour"].Value += IntProperties["Armour"].Value;
                }
                if (IntProperties.ContainsKey("Health"))
                {
                    model.IntProperties["Health"].BaseValue += IntProperties["Health"].Value;
                    model.IntProperties["Health"].Value += IntProperties["Health"].Value;
                }
            }
        }

        private void UndoModCreature(GameCardModel model)
        {
            // Subtracts this mod's current values, so the creature is restored exactly only if
            // these values have not changed since DoModCreature ran: base 5 and current 4 with +3
            // go back to 2 and 1.
            if (model.InternalClassName == "Creature")
            {
                if (IntProperties.ContainsKey("Attack"))
                {
                    model.IntProperties["Attack"].BaseValue -= IntProperties["Attack"].Value;
                    model.IntProperties["Attack"].Value -= IntProperties["Attack"].Value;
                }
                if (IntProperties.ContainsKey("Armour"))
                {
                    model.IntProperties["Armour"].BaseValue -= IntProperties["Armour"].Value;
                    model.IntProperties["Armour"].Value -= IntProperties["Armour"].Value;
                }
                if (IntProperties.ContainsKey("Health"))
                {
                    model.IntProperties["Health"].BaseValue -= IntProperties["Health"].Value;
                    model.IntProperties["Health"].Value -= IntProperties["Health"].Value;
                }
            }
        }

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            OnPlace += OnPlaceMod;
            DoMod += DoModCreature;
            UndoMod += UndoModCreature;
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardEnemyCreatureMod file = (FileTypes.Cards.GameCardEnemyCreatureMod)card_file;
            if (file.AttackModifier != 0)
                IntProperties.Add("Attack", new GameCardProperty<int>(this, file.AttackModifier));
            if (file.ArmourModifier != 0)
                IntProperties.Add("Armour", new GameCardProperty<int>(this, file.ArmourModifier));
            if (file.HealthModifier != 0)
                IntProperties.Add("Health", new GameCardProperty<int>(this, file.HealthModifier));
            base.Populate(card_file);
        }
    }
}
