namespace ALDARO.Cards.GameCards.Traits.Combat
{
    internal class GCTP_Combat_Basic : GameCardTrait
    {
    }
}
