/*
 * Names the three lifecycle states a card can be in: active, inactive or hibernating.
 */
namespace ALDARO.Cards
{
    public enum CardState
    {
        Active,
        Inactive,
        Hibernating
    }
}
