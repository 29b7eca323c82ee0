namespace ALDARO.Cards.GameCards.Traits.Inflict
{
    internal class GCTE_Inflict_DrainAP : GameCardTrait
    {
    }
}
