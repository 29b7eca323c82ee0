namespace ALDARO.Cards.GameCards.Traits.Effects
{
    internal class GCTP_Effect_VoidBarricade : GameCardTrait
    {
    }
}
