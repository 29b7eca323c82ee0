namespace ALDARO.Cards.GameCards.Traits.Combat
{
    /// <summary>
    /// A gun that must re-arm after each shot: it fires once, then cannot target again until its
    /// next turn start (the player's turn start calls OnTurnStart on every player card in play).
    /// It goes with a combat trait that fires, such as GCTP_Combat_Basic.
    /// </summary>
    internal class GCTP_Combat_Delayed : GameCardTrait
    {
        private bool _armed = true;

        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanTargetForCombatOptOut;
        private GameCardModel.TargetedEvent _onUseTargeted;
        private GameCardModel.CardEvent _onTurnStart;

        public GCTP_Combat_Delayed()
        {
            Name = "Delayed";
            ShowName = true;
            _testCanTargetForCombatOptOut = TestCanTargetForCombatOptOut;
            _onUseTargeted = OnUseTargeted;
            _onTurnStart = OnTurnStart;
        }

        public bool TestCanTargetForCombatOptOut(GameCardModel target)
        {
            return _armed;
        }

        public void OnUseTargeted(GameCardModel target)
        {
            _armed = false;
        }

        public void OnTurnStart()
        {
            _armed = true;
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanTargetForCombatOptOut += _testCanTargetForCombatOptOut;
            Model.OnUseTargeted += _onUseTargeted;
            Model.OnTurnStart += _onTurnStart;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanTargetForCombatOptOut -= _testCanTargetForCombatOptOut;
            Model.OnUseTargeted -= _onUseTargeted;
            Model.OnTurnStart -= _onTurnStart;
        }
    }
}
