/*
 * Player modifier for guns that changes their AP cost, attack and ammo. Populate stores only
 * nonzero damage, AP and ammo modifiers, under the keys "Attack", "APMod" and "Ammo". DoMod adds
 * each to the target's base and current value, and UndoMod subtracts them again.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_PlayerGunMod : GCM_Player
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsDeployed = true;
            IsTargeted = false;
            InternalClassName = "GunMod";
        }

        public int APModifier { get; private set; }

        private void OnPlaceMod(GameCardModel model)
        {
            // This runs after the base PlayerOnPlace, which was subscribed first, so the placement
            // is paid before this mod's own APCost drops to 0.
            IntProperties["APCost"].Value = 0;
        }

        private void DoModGun(GameCardModel model)
        {
            // APMod is applied to the target's APCost, which GCM_Player charges on each placement
            // and use: a gun costing 2 with an APMod of -1 then costs 1.
            if (IntProperties.ContainsKey("APMod"))
            {
                model.IntProperties["APCost"].BaseValue += IntProperties["APMod"].Value;
                model.IntProperties["APCost"].Value += IntProperties["APMod"].Value;
            }
            // The target must hold Attack and Ammo keys, as GCM_PlayerGun.Populate adds.
            if (IntProperties.ContainsKey("Attack"))
            {
                model.IntProperties["Attack"].BaseValue += IntProperties["Attack"].Value;
                model.IntProperties["Attack"].Value += IntProperties["Attack"].Value;
            }
            if (IntProperties.ContainsKey("Ammo"))
            {
                model.IntProperties["Ammo"].BaseValue += IntProperties["Ammo"].Value;
                model.IntProperties["Ammo"].Value += IntProperties["Ammo"].Value;
            }
        }

        private void UndoModGun(GameCardModel model)
        {
            // Undo subtracts this mod's current values, so it restores the gun only if they match
            // the values DoModGun used; the gun costing 1 returns to 2.
            if (IntProperties.ContainsKey("APMod"))
            {
                model.IntProperties["APCost"].BaseValue -= IntProperties["APMod"].Value;
                model.IntProperties["APCost"].Value -= IntProperties["APMod"].Value;
            }
            if (IntProperties.ContainsKey("Attack"))
            {
                model.IntProperties["Attack"].BaseValue -= IntProperties["Attack"].Value;
                model.IntProperties["Attack"].Value -= IntProperties["Attack"].Value;
            }
            if (IntProperties.ContainsKey("Ammo"))
            {
                model.IntProperties["Ammo"].BaseValue -= IntProperties["Ammo"].Value;
                model.IntProperties["Ammo"].Value -= IntProperties["Ammo"].Value;
            }
        }

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            OnPlace += OnPlaceMod;
            DoMod += DoModGun;
            UndoMod += UndoModGun;
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardPlayerGunMod file = (FileTypes.Cards.GameCardPlayerGunMod)card_file;
            if (file.DamageModifier != 0)
                IntProperties.Add("Attack", new GameCardProperty<int>(this, file.DamageModifier));
            if (file.APModifier != 0)
                IntProperties.Add("APMod", new GameCardProperty<int>(this, file.APModifier));
            if (file.AmmoModifier != 0)
                IntProperties.Add("Ammo", new GameCardProperty<int>(this, file.AmmoModifier));
            base.Populate(card_file);
        }
    }
}
