using System.Collections.Generic;
using System.Linq;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Targeted: strips the other side's mods from a card, each mod undone and killed by
    /// DuelAction_RemoveMods. A card on the table does it in the EnemyEffects state only; a card
    /// played from the hand is spent.
    /// </summary>
    internal class GCT_Effect_RemoveMods : GCT_Effect_StripMods
    {
        public GCT_Effect_RemoveMods()
            : base("Remove Mods")
        {
        }

        /// <summary>
        /// The mods of the other side on target: exactly one of the mod and this card is an enemy
        /// card.
        /// </summary>
        protected override List<GameCardModel> ModsToStrip(GameCardModel target)
        {
            return target.Children
                .Where(mod => (mod.Faction == Faction.Enemy) != (Model.Faction == Faction.Enemy))
                .ToList();
        }
    }
}
