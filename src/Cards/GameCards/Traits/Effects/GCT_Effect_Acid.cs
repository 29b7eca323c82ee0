using System;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Acid eats armour. On a card played from the hand it is a targeted effect: a card of the
    /// other side with armour left gets this trait with this card's "Acid" as its dose. On a card
    /// on the table it is that acid: at each of the card's turn ends its Armour drops by the dose,
    /// down to 0. On a mod it eats the host's Armour by the mod's own "Acid" while the mod is on
    /// it.
    /// </summary>
    internal class GCT_Effect_Acid : GCT_Effect_Dose
    {
        public GCT_Effect_Acid()
            : base("Acid", "Acid", "Armour")
        {
        }

        /// <summary>
        /// Puts acid on a card: it gets this trait (if it lacks it) and the trait's dose grows by
        /// amount. An acid attack can call this as well.
        /// </summary>
        public static void Inflict(GameCardModel victim, int amount)
        {
            AddDose(victim, "GCT_Effect_Acid", amount);
        }

        protected override void Bite(GameCardModel victim, GameCardProperty<int> armour, int dose)
        {
            armour.Value = Math.Max(armour.Value - dose, 0);
        }
    }
}
