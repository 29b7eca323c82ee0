/*
 * Plays the first map's closing animation sequence as a non-modal layout, then moves to the ally
 * reward options layout when it completes or Back is pressed.
 */
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.Sequences.Maps
{
    class SequenceMap01_End : ST_AnimSequenceLayout
    {
        public SequenceMap01_End()
            : base()
        {
            IsModal = false;
            SequencePath = @"Sequences/Campaign/SEQ_01_Map1_End";
            CompletionLayout = "RewardAllyOptionsLayout_01";
        }
    }
}
