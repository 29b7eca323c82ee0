namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// A scoped gun. It changes no test of its own: the creatures' GCTE_Special_HardTarget lets an
    /// attacker through while this trait is enabled on it. A scope mod grants it through its
    /// AdditiveTraits.
    /// </summary>
    internal class GCTP_Special_Scoped : GameCardTrait
    {
        public GCTP_Special_Scoped()
        {
            Name = "Scoped";
            ShowName = true;
        }
    }
}
