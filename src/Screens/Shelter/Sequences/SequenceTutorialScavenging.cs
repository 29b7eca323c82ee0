/*
 * Plays the scavenging tutorial sequence with music track MUS_loop3, then returns to the tutorial
 * list when it ends or Back is pressed.
 */
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.Sequences
{
    class SequenceTutorialScavenging : ST_AnimSequenceLayout
    {
        public SequenceTutorialScavenging()
            : base()
        {
            IsModal = false;
            SequencePath = @"Sequences/Tutorials/SEQ_T1_Scavenging";
            CompletionLayout = "TutorialListLayout_01";
            MusicTrack = "MUS_loop3";
        }
    }
}
