using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// This card's attacks ignore a stack's wall line: all the damage lands, through as many
    /// levels as it takes.
    /// </summary>
    internal class GCTP_Special_KillStack : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.CombatEvent _doAttack;

        public GCTP_Special_KillStack()
        {
            Name = "Kill Stack";
            ShowName = true;
            _doAttack = DoAttack;
        }

        public void DoAttack(Fight fight)
        {
            fight.IgnoreStack = true;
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
