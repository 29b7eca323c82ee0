namespace ALDARO.Cards.GameCards.Traits.Specials
{
    internal class GCT_Special_Piercing : GameCardTrait
    {
    }
}
