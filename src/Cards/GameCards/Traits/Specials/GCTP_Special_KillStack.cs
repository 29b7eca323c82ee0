using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// This card's attacks ignore a stack's wall line: all the damage lands, through as many
    /// levels as it takes.
    /// </summary>
    internal class GCTP_Special_KillStack : GCT_Special_FightFlag
    {
        public GCTP_Special_KillStack() : base("Kill Stack")
        {
        }

        public override void DoAttack(Fight fight)
        {
            fight.IgnoreStack = true;
        }
    }
}
