using ALDARO.Time;
using ALDARO.Cards.GameCards;

namespace ALDARO.GameLogic.DuelActions
{
    public class DuelAction_SortCards : DuelAction
    {
        public DuelAction_SortCards(GameCardModel[] models, GameCardSlot[] slots) : base(60)
        {
            Models = models;
            Slots = slots;
            TimeSegment.OnFrame[30] = Calculate;
        }
        
        public GameCardModel[] Models { get; private set; }
        public GameCardSlot[] Slots { get; private set; }

        protected override void OnStart()
        {
            // Only cards that will move get animated, and Models and Slots must match index by
            // index.
            for (int i = Models.Length, c = 0; c < i; c++ )
            {
                if (Models[c].CurrentSlot != Slots[c])
                {
                    Models[c].CurrentSlot.Animation = AnimTrack.Replace;
                    Models[c].CurrentSlot.TimeSegment = TimeSegment;
                }
            }
            
            base.OnStart();
        }

        /// <summary>
        /// Every model moves to its paired slot at the midpoint of the animation.
        /// </summary>
        private void Calculate()
        {
            for (int i = Models.Length, c = 0; c < i; c++)
            {
                Models[c].CurrentSlot = Slots[c];
            }
        }

        protected override void OnComplete()
        {
            // All target slots go back to idle, including those that never animated.
            foreach (GameCardSlot slot in Slots)
            {
                slot.Animation = AnimTrack.Idle;
                slot.TimeSegment = null;
            }

            base.OnComplete();
        }
    }
}
