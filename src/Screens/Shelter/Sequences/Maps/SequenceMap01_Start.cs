/*
 * Plays the intro animation sequence with music track MUS_loop3, then moves to the layout named
 * Spacer30s; like the other sequence layouts it is non-modal.
 */
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.Sequences.Maps
{
    class SequenceMap01_Start : ST_AnimSequenceLayout
    {
        public SequenceMap01_Start()
            : base()
        {
            IsModal = false;
            SequencePath = @"Sequences/Campaign/SEQ_00_Intro";
            CompletionLayout = "Spacer30s";
            MusicTrack = "MUS_loop3";
        }
    }
}
