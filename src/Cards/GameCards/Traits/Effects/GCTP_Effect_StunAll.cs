/*
 * Stuns the enemy creatures on the table by setting Stunned on each active card whose
 * InternalClassName is Creature. The test lets the card be used only while at least one such
 * creature is not yet stunned. The handlers are tied to the model in Enable and Disable.
 */
using System.Linq;
using ALDARO.Cards.GameCards.GameCardTypes;

namespace ALDARO.Cards.GameCards.Traits.Effects
{
    /// <summary>
    /// Untargeted: stuns every enemy creature on the table, so each skips its next enemy turn (its
    /// attacks and effects) and recovers at that turn's end.
    /// </summary>
    internal class GCTP_Effect_StunAll : GameCardTrait
    {
        private GameCardModel.BasicTest _testCanUseOptIn;
        private GameCardModel.CardEvent _onUse;

        public GCTP_Effect_StunAll()
        {
            Name = "Stun All";
            ShowName = true;

            _testCanUseOptIn = TestCanUseOptIn;
            _onUse = OnUse;
        }

        public bool TestCanUseOptIn()
        {
            return CurrentDuel.ActiveCards.Any(card => card.InternalClassName == "Creature" && !((GCM_EnemyCreature)card).Stunned);
        }

        public void OnUse()
        {
            // Every creature is set, stunned or not; setting true again on one already stunned
            // leaves it stunned.
            foreach (GameCardModel card in CurrentDuel.ActiveCards)
            {
                if (card.InternalClassName == "Creature")
                    ((GCM_EnemyCreature)card).Stunned = true;
            }
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanUseOptIn += _testCanUseOptIn;
            Model.OnUse += _onUse;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanUseOptIn -= _testCanUseOptIn;
            Model.OnUse -= _onUse;
        }
    }
}
