/*
 * Plays the first-play tutorial sequence with music, then moves on to the campaign map layout
 * rather than the tutorial list; like the others it is non-modal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.Sequences
{
    class SequenceTutorialFirstPlay : ST_AnimSequenceLayout
    {
        public SequenceTutorialFirstPlay()
            : base()
        {
            IsModal = false;
            SequencePath = @"Sequences/Tutorials/SEQ_T1_FirstPlay";
            CompletionLayout = "CampaignMapLayout_01";
            MusicTrack = "MUS_loop3";
        }
    }
}
