using ALDARO.Cards.GameCards.Traits.Effects;
using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// A hit that gets through the armour and leaves the defender alive poisons it, as the poison
    /// effect does: the victim gets GCT_Effect_Poison, whose dose grows by this card's "Poison"
    /// (1 when the card has none), and loses that much Health at each of its turn ends.
    /// </summary>
    internal class GCT_Combat_Poison : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.CombatEvent _onDefended;

        public GCT_Combat_Poison()
        {
            Name = "Poison";
            ShowName = true;
            _onDefended = OnDefended;
        }

        /// <summary>
        /// Runs after the defender has taken the hit (Fight.Resolve).
        /// </summary>
        public void OnDefended(Fight fight)
        {
            if (fight.Damage <= 0 || fight.Defender.IntProperties["Health"].Value <= 0)
                return;

            GCT_Effect_Poison.Inflict(fight.Defender, Model.IntProperties.ContainsKey("Poison") ? Model.IntProperties["Poison"].Value : 1);
        }

        protected override void Enable()
        {
            base.Enable();

            Model.OnDefended += _onDefended;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.OnDefended -= _onDefended;
        }
    }
}
