using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// This card's attacks ignore the defender's Armour.
    /// </summary>
    internal class GCT_Special_Piercing : GCT_Special_FightFlag
    {
        public GCT_Special_Piercing() : base("Piercing")
        {
        }

        public override void DoAttack(Fight fight)
        {
            fight.IgnoreArmour = true;
        }
    }
}
