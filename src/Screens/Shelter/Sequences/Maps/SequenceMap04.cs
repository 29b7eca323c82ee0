/*
 * Defines the start and end sequence layouts for the fourth map; the end one plays the outro. On
 * each focus both choose their next layout from the ownership type: purchase layout for Trial,
 * main menu for Limited, and campaign map otherwise.
 */
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.Sequences.Maps
{
    class SequenceMap04_End : ST_AnimSequenceLayout
    {
        public SequenceMap04_End()
            : base()
        {
            IsModal = false;
            SequencePath = @"Sequences/Campaign/SEQ_07_Outro";
            CompletionLayout = "CampaignMapLayout_01";
        }
        public override void TakeFocus()
        {
            // The value is chosen on every focus, not just once in the constructor, so a change of
            // ownership type takes effect the next time the sequence is shown.
            switch (ALDARO_Game.Manager_Platform.GameType)
            {
                case GameOwnershipType.Trial:
                    CompletionLayout = "PurchaseLayout_01";
                    break;
                case GameOwnershipType.Limited:
                    CompletionLayout = "MainMenuLayout_01";
                    break;
                default:
                    CompletionLayout = "CampaignMapLayout_01";
                    break;
            }
            base.TakeFocus();
        }
    }

    class SequenceMap04_Start : ST_AnimSequenceLayout
    {
        public SequenceMap04_Start()
            : base()
        {
            IsModal = false;
            SequencePath = @"Sequences/Campaign/SEQ_06_Map4_Start";
            CompletionLayout = "CampaignMapLayout_01";
        }
        public override void TakeFocus()
        {
            // CompletionLayout is assigned ahead of base.TakeFocus because the base rebuilds the
            // Back and Complete transitions from it after its own focus handling.
            switch (ALDARO_Game.Manager_Platform.GameType)
            {
                case GameOwnershipType.Trial:
                    CompletionLayout = "PurchaseLayout_01";
                    break;
                case GameOwnershipType.Limited:
                    CompletionLayout = "MainMenuLayout_01";
                    break;
                default:
                    CompletionLayout = "CampaignMapLayout_01";
                    break;
            }
            base.TakeFocus();
        }
    }
}
