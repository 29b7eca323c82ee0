namespace ALDARO.Cards.GameCards.Traits.Placement
{
    internal class GCTP_Placement_ModBarricade : GameCardTrait
    {
    }
}
