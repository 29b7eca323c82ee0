/*
 * Targeted, undeployed player attack card costing APCost through GCM_Player. Populate stores the
 * file's Damage as "Attack", together with an AttackType of "default".
 */
namespace ALDARO.Cards.GameCards.GameCardTypes
{
    public class GCM_PlayerMelee : GCM_Player
    {
        protected override void InitialiseFlags()
        {
            base.InitialiseFlags();
            IsTargeted = true;
            IsDeployed = false;
            IsImportant = true;
            InternalClassName = "Melee";
        }

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            FileTypes.Cards.GameCardPlayerMelee file = (FileTypes.Cards.GameCardPlayerMelee)card_file;
            // No ModCount is added here, unlike the gun and barricade cards.
            IntProperties.Add("Attack", new GameCardProperty<int>(this, file.Damage));
            StringProperties.Add("AttackType", new GameCardProperty<string>(this, "default", PropertyType.Value));
            base.Populate(card_file);
        }
    }
}
