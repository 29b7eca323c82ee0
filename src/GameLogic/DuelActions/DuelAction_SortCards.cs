/*
 * Moves several cards into new slots under one shared animation. Models and Slots are parallel
 * arrays: Models[i] ends in Slots[i], so Slots must be at least as long as Models. Only cards
 * whose slot changes animate on start. The reassignment happens at OnFrame index 30, and on
 * completion every slot in Slots is set back to idle.
 */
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
            for (int count = Models.Length, i = 0; i < count; i++)
            {
                // A card already in its target slot, e.g. Models[2] sitting in Slots[2], keeps its
                // current animation.
                if (Models[i].CurrentSlot != Slots[i])
                {
                    Models[i].CurrentSlot.Animation = AnimTrack.Replace;
                    Models[i].CurrentSlot.TimeSegment = TimeSegment;
                }
            }
            
            base.OnStart();
        }

        private void Calculate()
        {
            for (int count = Models.Length, i = 0; i < count; i++)
            {
                Models[i].CurrentSlot = Slots[i];
            }
        }

        protected override void OnComplete()
        {
            foreach (GameCardSlot slot in Slots)
            {
                slot.Animation = AnimTrack.Idle;
                slot.TimeSegment = null;
            }

            base.OnComplete();
        }
    }
}
