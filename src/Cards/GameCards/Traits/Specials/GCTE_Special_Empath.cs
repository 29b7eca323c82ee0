namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// An empath links itself to its kin: at each of its turn starts every other enemy creature on
    /// the table gets GCTE_Special_EmpathSubject, through which the empath takes over their wounds.
    /// </summary>
    internal class GCTE_Special_Empath : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.CardEvent _onTurnStart;

        public GCTE_Special_Empath()
        {
            Name = "Empath";
            ShowName = true;
            _onTurnStart = OnTurnStart;
        }

        public void OnTurnStart()
        {
            foreach (GameCardModel gc in CurrentDuel.ActiveCards)
            {
                if (gc != Model && gc.Faction == Faction.Enemy && gc.InternalClassName == "Creature")
                    gc.Traits.Add("GCTE_Special_EmpathSubject");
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
