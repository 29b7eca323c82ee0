using ALDARO.GameLogic.DuelActions;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Poison eats health. On a card played from the hand it is a targeted effect: a card of the
    /// other side with health left gets this trait with this card's "Poison" as its dose. On a
    /// card on the table it is that poison: at each of the card's turn ends its Health drops by the
    /// dose, and a card brought to 0 is destroyed as a fight's victim is. On a mod it poisons the
    /// host by the mod's own "Poison" while the mod is on it.
    /// </summary>
    internal class GCT_Effect_Poison : GCT_Effect_Dose
    {
        public GCT_Effect_Poison()
            : base("Poison", "Poison", "Health")
        {
        }

        /// <summary>
        /// Puts poison on a card: it gets this trait (if it lacks it) and the trait's dose grows by
        /// amount. A poison attack can call this as well.
        /// </summary>
        public static void Inflict(GameCardModel victim, int amount)
        {
            AddDose(victim, "GCT_Effect_Poison", amount);
        }

        protected override void Bite(GameCardModel victim, GameCardProperty<int> health, int dose)
        {
            health.Value -= dose;

            // Killed outside a fight, the card still leaves through Destroy so a Null card
            // takes its slot.
            if (health.Value <= 0 && victim.CurrentSlot != null)
                CurrentDuel.EnqueueAction(new DuelAction_Destroy(victim));
        }
    }
}
