namespace ALDARO.Cards.GameCards.Traits.Effects
{
    internal class GCT_Effect_DrawCards : GameCardTrait
    {
    }
}
