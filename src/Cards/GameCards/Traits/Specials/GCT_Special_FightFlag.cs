using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards.Traits.Specials
{
    /// <summary>
    /// Marks each fight this card attacks in with a rule of the attack (Fight's Ignore flags).
    /// </summary>
    internal abstract class GCT_Special_FightFlag : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handler.
        /// </summary>
        private GameCardModel.CombatEvent _doAttack;

        protected GCT_Special_FightFlag(string name)
        {
            Name = name;
            ShowName = true;
            _doAttack = DoAttack;
        }

        public abstract void DoAttack(Fight fight);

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
