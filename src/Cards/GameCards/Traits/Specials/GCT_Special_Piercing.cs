using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// This card's attacks ignore the defender's Armour.
    /// </summary>
    internal class GCT_Special_Piercing : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.CombatEvent _doAttack;

        public GCT_Special_Piercing()
        {
            Name = "Piercing";
            ShowName = true;
            _doAttack = DoAttack;
        }

        public void DoAttack(Fight fight)
        {
            fight.IgnoreArmour = true;
        }

        protected override void Enable()
        {
            base.Enable();

            Model.DoAttack += _doAttack;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.DoAttack -= _doAttack;
        }
    }
}
