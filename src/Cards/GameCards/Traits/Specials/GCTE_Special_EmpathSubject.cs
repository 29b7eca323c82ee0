using System;

namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// The receiving side of GCTE_Special_Empath: at this creature's turn start a living empath on
    /// the table takes over up to its "Empath" value (1 when it has none) of this creature's
    /// wounds, healing it and losing as much Health itself, never below 1.
    /// </summary>
    internal class GCTE_Special_EmpathSubject : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.CardEvent _onTurnStart;

        public GCTE_Special_EmpathSubject()
        {
            Name = "Empath Link";
            _onTurnStart = OnTurnStart;
        }

        public void OnTurnStart()
        {
            var health = Model.IntProperties["Health"];

            foreach (GameCardModel gc in CurrentDuel.ActiveCards)
            {
                GameCardTrait empath = gc.Traits["GCTE_Special_Empath"];

                if (gc == Model || gc.Faction != Faction.Enemy || empath == null || !empath.Enabled)
                    continue;

                var empathHealth = gc.IntProperties["Health"];
                int share = gc.IntProperties.ContainsKey("Empath") ? gc.IntProperties["Empath"].Value : 1;
                int moved = Math.Min(share, Math.Min(health.BaseValue - health.Value, empathHealth.Value - 1));

                if (moved > 0)
                {
                    health.Value += moved;
                    empathHealth.Value -= moved;
                }

                return;
            }
        }

        protected override void Enable()
        {
            base.Enable();

            Model.OnTurnStart += _onTurnStart;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.OnTurnStart -= _onTurnStart;
        }
    }
}
