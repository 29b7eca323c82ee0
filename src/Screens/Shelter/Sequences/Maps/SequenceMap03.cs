/*
 * Defines the start and end sequence layouts for the third map. Both choose their next layout from
 * the game's ownership type whenever they take focus. A trial copy goes to the purchase layout and
 * a limited copy to the main menu; other copies continue.
 */
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.Sequences.Maps
{
    class SequenceMap03_End : ST_AnimSequenceLayout
    {
        public SequenceMap03_End()
            : base()
        {
            IsModal = false;
            SequencePath = @"Sequences/Campaign/SEQ_05_Map3_End";
            CompletionLayout = "RewardAllyOptionsLayout_01";
        }
        public override void TakeFocus()
        {
            // The default branch restores the constructor's target, so the choice always follows
            // the current ownership type.
            switch (ALDARO_Game.Manager_Platform.GameType)
            {
                case GameOwnershipType.Trial:
                    CompletionLayout = "PurchaseLayout_01";
                    break;
                case GameOwnershipType.Limited:
                    CompletionLayout = "MainMenuLayout_01";
                    break;
                default:
                    CompletionLayout = "RewardAllyOptionsLayout_01";
                    break;
            }
            base.TakeFocus();
        }
    }

    class SequenceMap03_Start : ST_AnimSequenceLayout
    {
        public SequenceMap03_Start()
            : base()
        {
            IsModal = false;
            SequencePath = @"Sequences/Campaign/SEQ_04_Map3_Start";
            CompletionLayout = "CampaignMapLayout_01";
        }
        public override void TakeFocus()
        {
            // Routes the same way as the end layout, except that a full copy returns to the
            // campaign map. It must run before base.TakeFocus, which builds the transitions from
            // CompletionLayout.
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
