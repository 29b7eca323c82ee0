/*
 * Maps text names to trait classes so a trait can be named as a string and obtained as a
 * GameCardTrait object. The constructor registers each known trait type under a key spelled
 * exactly like its class name, and the indexer hands a name to the inherited Create. A trait
 * obtained this way starts unattached and disabled; its Enable hook runs only when Attach gives it
 * a GameCardModel and flips Enabled from false to true.
 */
using ALDARO.GrabBag;
using ALDARO.Cards.GameCards.Traits.Combat;
using ALDARO.Cards.GameCards.Traits.Effects;
using ALDARO.Cards.GameCards.Traits.Inflict;
using ALDARO.Cards.GameCards.Traits.Placement;
using ALDARO.Cards.GameCards.Traits.Specials;
using ALDARO.Cards.GameCards.Traits.Targeting;
using ALDARO.Cards.GameCards.Traits.Triggers;

namespace ALDARO.Cards.GameCards
{
    /// <summary>
    /// Keys are strings and products are typed as the base GameCardTrait, so the Enable and Disable
    /// overrides, driven by the Enabled setter, are what GameCardTrait itself calls on a trait.
    /// </summary>
    public class GameCardTraitFactory : BasicFactory<string, GameCardTrait>
    {
        /// <summary>
        /// A shorthand for Create that caches nothing itself, so each read such as
        /// factory["GCTP_Combat_Ammo"] calls Create again.
        /// </summary>
        public GameCardTrait this[string name] { get { return Create(name); } }

        /// <summary>
        /// All registration happens in this constructor, so a new trait class must be added to this
        /// list before any name lookup can reach it. Keys are string literals rather than nameof,
        /// so renaming a trait class leaves its old key unchanged unless the string is edited too.
        /// </summary>
        public GameCardTraitFactory()
        {
            // The eight GCT_ entries come first: two combat, four effect, one special and one
            // targeting trait, each keyed by its own class name.
            Register<GCT_Combat_Acid>("GCT_Combat_Acid");
            Register<GCT_Combat_Poison>("GCT_Combat_Poison");
            Register<GCT_Effect_Acid>("GCT_Effect_Acid");
            Register<GCT_Effect_Poison>("GCT_Effect_Poison");
            Register<GCT_Effect_DrawCards>("GCT_Effect_DrawCards");
            Register<GCT_Effect_RemoveMods>("GCT_Effect_RemoveMods");
            Register<GCT_Special_Piercing>("GCT_Special_Piercing");
            Register<GCT_Target_ExcludeTraits>("GCT_Target_ExcludeTraits");
            // The thirty GCTE_ entries follow, grouped as placement, combat, inflict, effect and
            // special traits in that order.
            Register<GCTE_Placement_CreatureBasic>("GCTE_Placement_CreatureBasic");
            Register<GCTE_Placement_CreatureStacking>("GCTE_Placement_CreatureStacking");
            Register<GCTE_Placement_CreatureJumping>("GCTE_Placement_CreatureJumping");
            Register<GCTE_Placement_ModCreatureBasic>("GCTE_Placement_ModCreatureBasic");
            Register<GCTE_Placement_ModSwarmBasic>("GCTE_Placement_ModSwarmBasic");
            Register<GCTE_Placement_ModBarricadeBasic>("GCTE_Placement_ModBarricadeBasic");
            Register<GCTE_Combat_CreatureBasic>("GCTE_Combat_CreatureBasic");
            Register<GCTE_Combat_CreatureStacking>("GCTE_Combat_CreatureStacking");
            // Inflict traits sit between the combat and effect groups; the listing order is kept
            // only for reading, since each key is registered separately.
            Register<GCTE_Inflict_Damage>("GCTE_Inflict_Damage");
            Register<GCTE_Inflict_Kamikaze>("GCTE_Inflict_Kamikaze");
            Register<GCTE_Inflict_DrainAP>("GCTE_Inflict_DrainAP");
            Register<GCTE_Inflict_StealAP>("GCTE_Inflict_StealAP");
            Register<GCTE_Effect_DamageBarricade>("GCTE_Effect_DamageBarricade");
            Register<GCTE_Effect_DamagePlayer>("GCTE_Effect_DamagePlayer");
            Register<GCTE_Effect_Devour>("GCTE_Effect_Devour");
            Register<GCTE_Effect_FogOfWar>("GCTE_Effect_FogOfWar");
            Register<GCTE_Effect_HealAll>("GCTE_Effect_HealAll");
            Register<GCTE_Effect_HealSelf>("GCTE_Effect_HealSelf");
            Register<GCTE_Effect_HealWeakest>("GCTE_Effect_HealWeakest");
            Register<GCTE_Effect_Rage>("GCTE_Effect_Rage");
            Register<GCTE_Effect_RemoveBarricadeMods>("GCTE_Effect_RemoveBarricadeMods");
            Register<GCTE_Effect_Resurrect>("GCTE_Effect_Resurrect");
            Register<GCTE_Effect_Snatch>("GCTE_Effect_Snatch");
            Register<GCTE_Special_BoostNeighbours>("GCTE_Special_BoostNeighbours");
            Register<GCTE_Special_Empath>("GCTE_Special_Empath");
            Register<GCTE_Special_EmpathSubject>("GCTE_Special_EmpathSubject");
            Register<GCTE_Special_HardTarget>("GCTE_Special_HardTarget");
            Register<GCTE_Special_OutOfReach>("GCTE_Special_OutOfReach");
            Register<GCTE_Special_Symbiote>("GCTE_Special_Symbiote");
            Register<GCTE_Special_Tunneler>("GCTE_Special_Tunneler");
            // The thirty-six GCTP_ entries close the list, grouped as placement, combat, effect,
            // trigger, targeting and special traits.
            Register<GCTP_Placement_GunBasic>("GCTP_Placement_GunBasic");
            Register<GCTP_Placement_GunMounted>("GCTP_Placement_GunMounted");
            Register<GCTP_Placement_Barricade>("GCTP_Placement_Barricade");
            Register<GCTP_Placement_ModBarricade>("GCTP_Placement_ModBarricade");
            Register<GCTP_Placement_ModGun>("GCTP_Placement_ModGun");
            Register<GCTP_Placement_ModGunMount>("GCTP_Placement_ModGunMount");
            Register<GCTP_Placement_ModSurvivor>("GCTP_Placement_ModSurvivor");
            Register<GCTP_Combat_Basic>("GCTP_Combat_Basic");
            Register<GCTP_Combat_Melee>("GCTP_Combat_Melee");
            Register<GCTP_Combat_Delayed>("GCTP_Combat_Delayed");
            Register<GCTP_Combat_Ammo>("GCTP_Combat_Ammo");
            Register<GCTP_Combat_AmmoEmpty>("GCTP_Combat_AmmoEmpty");
            Register<GCTP_Combat_ShortRanged>("GCTP_Combat_ShortRanged");
            Register<GCTP_Combat_LongRanged>("GCTP_Combat_LongRanged");
            Register<GCTP_Effect_Reload>("GCTP_Effect_Reload");
            Register<GCTP_Effect_ReloadRocket>("GCTP_Effect_ReloadRocket");
            Register<GCTP_Effect_Repair>("GCTP_Effect_Repair");
            Register<GCTP_Effect_RepairWeakest>("GCTP_Effect_RepairWeakest");
            Register<GCTP_Effect_GainAP>("GCTP_Effect_GainAP");
            Register<GCTP_Effect_CarryAP>("GCTP_Effect_CarryAP");
            Register<GCTP_Effect_HealPlayer>("GCTP_Effect_HealPlayer");
            Register<GCTP_Effect_HealPlayerOnTurn>("GCTP_Effect_HealPlayerOnTurn");
            Register<GCTP_Effect_BoostPlayerHealth>("GCTP_Effect_BoostPlayerHealth");
            Register<GCTP_Effect_Stun>("GCTP_Effect_Stun");
            Register<GCTP_Effect_StunAll>("GCTP_Effect_StunAll");
            Register<GCTP_Effect_VoidBarricade>("GCTP_Effect_VoidBarricade");
            // Trigger traits are registered like every other entry, under their class name, with
            // nothing here that sets them apart.
            Register<GCTP_Trigger_OnDie>("GCTP_Trigger_OnDie");
            Register<GCTP_Trigger_OnAttacked>("GCTP_Trigger_OnAttacked");
            Register<GCTP_Target_BulletsOnly>("GCTP_Target_BulletsOnly");
            Register<GCTP_Target_RifleSMG>("GCTP_Target_RifleSMG");
            Register<GCTP_Target_Shotgun>("GCTP_Target_Shotgun");
            Register<GCTP_Target_Pistol>("GCTP_Target_Pistol");
            Register<GCTP_Target_Scope>("GCTP_Target_Scope");
            Register<GCTP_Special_KillStack>("GCTP_Special_KillStack");
            Register<GCTP_Special_Dismember>("GCTP_Special_Dismember");
            // Last registration; with it the factory holds seventy-four keys in total.
            Register<GCTP_Special_Scoped>("GCTP_Special_Scoped");
        }
    }
}
