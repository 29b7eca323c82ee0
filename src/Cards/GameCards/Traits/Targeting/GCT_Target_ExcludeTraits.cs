namespace ALDARO.Cards.GameCards.Traits.Targeting
{
    internal class GCT_Target_ExcludeTraits : GameCardTrait
    {
    }
}
