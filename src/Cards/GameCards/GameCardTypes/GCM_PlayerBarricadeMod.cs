/*
 * Player modifier for barricades that adds armour and health bonuses. Only nonzero modifiers from
 * the file are stored. DoMod raises the target's base and current values by them, and UndoMod
 * lowers both by the same amounts.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_PlayerBarricadeMod : GCM_Player
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsDeployed = true;
            IsTargeted = false;
            InternalClassName = "BarricadeMod";
        }

        private void OnPlaceMod(GameCardModel model)
        {
            // This runs after the base PlayerOnPlace handler, which was subscribed first, so this
            // placement has already been paid. Afterwards the placed mod costs nothing to use or
            // target.
            IntProperties["APCost"].Value = 0;
        }

        private void DoModBarricade(GameCardModel model)
        {
            // The target must hold Armour and Health keys, as GCM_PlayerBarricade.Populate adds.
            // Armour with base 2 and current 2, given a +1 mod, becomes 3 and 3.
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

        private void UndoModBarricade(GameCardModel model)
        {
            // Reverses DoModBarricade using this mod's current values, so those values must stay
            // unchanged between the two calls.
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

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            OnPlace += OnPlaceMod;
            DoMod += DoModBarricade;
            UndoMod += UndoModBarricade;
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardPlayerBarricadeMod file = (FileTypes.Cards.GameCardPlayerBarricadeMod)card_file;
            if (file.ArmourModifier != 0)
                IntProperties.Add("Armour", new GameCardProperty<int>(this, file.ArmourModifier));
            if (file.HealthModifier != 0)
                IntProperties.Add("Health", new GameCardProperty<int>(this, file.HealthModifier));
            base.Populate(card_file);
        }
    }
}
