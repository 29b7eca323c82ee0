namespace ALDARO.Cards.GameCards.Traits.Placement
{
    internal class GCTE_Placement_ModSwarmBasic : GameCardTrait
    {
    }
}
