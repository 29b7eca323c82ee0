using System;
using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// Every hit of this card eats into the defender's Armour by the card's "Acid" value (1 when
    /// the card has none), down to 0. The armour is gone for the next fights, not this one.
    /// </summary>
    internal class GCT_Combat_Acid : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.CombatEvent _onDefended;

        public GCT_Combat_Acid()
        {
            Name = "Acid";
            ShowName = true;
            _onDefended = OnDefended;
        }

        /// <summary>
        /// Runs after the defender has taken the hit (Fight.Resolve).
        /// </summary>
        public void OnDefended(Fight fight)
        {
            int acid = Model.IntProperties.ContainsKey("Acid") ? Model.IntProperties["Acid"].Value : 1;
            var armour = fight.Defender.IntProperties["Armour"];

            armour.Value = Math.Max(0, armour.Value - acid);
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
