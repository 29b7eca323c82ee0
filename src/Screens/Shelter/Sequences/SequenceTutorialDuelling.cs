/*
 * Plays the duelling tutorial sequence with music track MUS_loop3, then returns to the tutorial
 * list when it ends or Back is pressed.
 */
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.Sequences
{
    class SequenceTutorialDuelling : ST_AnimSequenceLayout
    {
        public SequenceTutorialDuelling()
            : base()
        {
            IsModal = false;
            SequencePath = @"Sequences/Tutorials/SEQ_T1_Duelling";
            CompletionLayout = "TutorialListLayout_01";
            MusicTrack = "MUS_loop3";
        }
    }
}
