namespace ALDARO.Cards.GameCards.Traits.Specials
{
    internal class GCTE_Special_Symbiote : GameCardTrait
    {
    }
}
