namespace ALDARO.Cards.GameCards.Traits.Effects
{
    internal class GCTE_Effect_Rage : GameCardTrait
    {
    }
}
