/*
 * Deployed, targeted player weapon with attack, ammo, a ModCount of 1 and an AttackType of
 * "default", costing APCost through GCM_Player. Placing it on a target unsubscribes that target
 * card's view.
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_PlayerGun : GCM_Player
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsDeployed = true;
            IsTargeted = true;
            IsImportant = true;
            InternalClassName = "Gun";
        }

        private void _onPlace(GameCardModel target)
        {
            target.Card.View.Unsubscribe();
        }

        protected override void InitialiseEventHandlers()
        {
            base.InitialiseEventHandlers();
            OnPlace += _onPlace;
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardPlayerGun file = (FileTypes.Cards.GameCardPlayerGun)card_file;
            // The file's Damage value is stored under the "Attack" key, the same key that
            // GCM_PlayerGunMod adjusts and that the creature and melee cards also use.
            IntProperties.Add("Attack", new GameCardProperty<int>(this, file.Damage));
            IntProperties.Add("Ammo", new GameCardProperty<int>(this, file.Ammo));
            IntProperties.Add("ModCount", new GameCardProperty<int>(this, 1, PropertyType.Value));
            StringProperties.Add("AttackType", new GameCardProperty<string>(this, "default", PropertyType.Value));
            base.Populate(card_file);
        }
    }
}
