namespace ALDARO.Cards.GameCards.Traits.Combat
{
    internal class GCT_Combat_Poison : GameCardTrait
    {
    }
}
