namespace ALDARO.Cards.GameCards.Traits.Targeting
{
    internal class GCTP_Target_BulletsOnly : GameCardTrait
    {
    }
}
