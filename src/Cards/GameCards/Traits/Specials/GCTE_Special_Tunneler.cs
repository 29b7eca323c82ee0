namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// A creature that tunnels under the barricades. It changes no test of its own: while it is
    /// enabled, the creature's Inflict traits reach the player from the EnemyDeploy row as well as
    /// from the Barricades row.
    /// </summary>
    internal class GCTE_Special_Tunneler : GameCardTrait
    {
        public GCTE_Special_Tunneler()
        {
            Name = "Tunneler";
            ShowName = true;
        }
    }
}
