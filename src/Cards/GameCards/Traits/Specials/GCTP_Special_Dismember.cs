namespace ALDARO.Cards.GameCards.Traits.Specials
{
    internal class GCTP_Special_Dismember : GameCardTrait
    {
    }
}
