namespace ALDARO.Cards.GameCards.Traits.Combat
{
    internal class GCTE_Combat_CreatureBasic : GameCardTrait
    {
    }
}
