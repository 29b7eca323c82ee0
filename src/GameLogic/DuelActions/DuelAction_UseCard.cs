/*
 * Plays a card's untargeted use: at OnFrame index 30 it calls the model's OnUse, with no logging
 * or slot animation.
 */
using ALDARO.Cards.GameCards;
using ALDARO.Time;

namespace ALDARO.GameLogic.DuelActions
{
    public class DuelAction_UseCard : DuelAction
    {
        public DuelAction_UseCard(GameCardModel model) : base(60)
        {
            Model = model;
            TimeSegment.OnFrame[30] = Use;
        }

        public GameCardModel Model;

        public void Use()
        {
            Model.OnUse();
        }
    }
}
