namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// A long-ranged gun. It changes no test of its own: the creatures' GCTE_Special_HardTarget
    /// and GCTE_Special_OutOfReach let an attacker through while this trait is enabled on it. It
    /// goes with a combat trait that fires, such as GCTP_Combat_Basic.
    /// </summary>
    internal class GCTP_Combat_LongRanged : GameCardTrait
    {
        public GCTP_Combat_LongRanged()
        {
            Name = "Long Range";
            ShowName = true;
        }
    }
}
