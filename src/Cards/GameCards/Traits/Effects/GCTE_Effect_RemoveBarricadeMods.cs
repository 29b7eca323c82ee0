using System.Collections.Generic;
using System.Linq;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: strips the non-enemy mods from a barricade, each mod undone and killed by
    /// DuelAction_RemoveMods. A creature does it in the EnemyEffects state only; an instant is
    /// spent.
    /// </summary>
    internal class GCTE_Effect_RemoveBarricadeMods : GCT_Effect_StripMods
    {
        public GCTE_Effect_RemoveBarricadeMods()
            : base("Remove Barricade Mods")
        {
        }

        protected override List<GameCardModel> ModsToStrip(GameCardModel target)
        {
            return target.Children.Where(mod => mod.Faction != Faction.Enemy).ToList();
        }

        public override bool TestCanTargetForEffectsOptIn(GameCardModel target)
        {
            return target.InternalClassName == "Barricade" && base.TestCanTargetForEffectsOptIn(target);
        }
    }
}
