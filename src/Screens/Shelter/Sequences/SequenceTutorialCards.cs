/*
 * Plays the cards tutorial sequence with music track MUS_loop3, then returns to the tutorial list
 * when it ends or Back is pressed.
 */
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.Sequences
{
    class SequenceTutorialCards : ST_AnimSequenceLayout
    {
        public SequenceTutorialCards()
            : base()
        {
            IsModal = false;
            SequencePath = @"Sequences/Tutorials/SEQ_T1_Cards";
            CompletionLayout = "TutorialListLayout_01";
            MusicTrack = "MUS_loop3";
        }
    }
}
