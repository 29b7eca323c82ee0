/*
 * Plays the first-duel tutorial sequence with music, then moves straight into the duel layout
 * instead of back to the tutorial list; like the others it is non-modal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.Sequences
{
    class SequenceTutorialFirstDuel : ST_AnimSequenceLayout
    {
        public SequenceTutorialFirstDuel()
            : base()
        {
            IsModal = false;
            SequencePath = @"Sequences/Tutorials/SEQ_T1_FirstDuel";
            CompletionLayout = "DuelLayout_01";
            MusicTrack = "MUS_loop3";
        }
    }
}
