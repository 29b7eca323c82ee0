using System.Linq;

namespace ALDARO.Cards.GameCards.Traits.Targeting
{
    /// <summary>
    /// A scope mod that fits only guns that can take a scope: those whose CardClass is in the
    /// card's "ScopeClasses" string property (a comma-separated list), or "Rifle" when the card
    /// has none.
    /// </summary>
    internal class GCTP_Target_Scope : GCTP_Target_GunClass
    {
        public GCTP_Target_Scope()
            : base("Scope", "Rifle")
        {
        }

        public override bool TestCanPlaceOptOut(GameCardModel target)
        {
            GameCardProperty<string> classes;
            if (!Model.StringProperties.TryGetValue("ScopeClasses", out classes))
                return base.TestCanPlaceOptOut(target);

            return classes.Value.Split(',').Any(c => c.Trim() == target.CardClass);
        }
    }
}
