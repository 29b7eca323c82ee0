/*
 * Defines two sequence layouts for the second map. The start layout plays its animation and then
 * goes to the campaign map. The end layout picks its next layout from the game's ownership type
 * each time it gains focus.
 */
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.Sequences.Maps
{
    class SequenceMap02_End : ST_AnimSequenceLayout
    {
        public SequenceMap02_End()
            : base()
        {
            IsModal = false;
            SequencePath = @"Sequences/Campaign/SEQ_03_Map2_End";
            CompletionLayout = "RewardAllyOptionsLayout_01";
        }
        public override void TakeFocus()
        {
            // Trial goes to the purchase layout, Limited to the main menu and anything else to the
            // reward options. This is set before base.TakeFocus, which rebuilds the Back and
            // Complete transitions from CompletionLayout.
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

    class SequenceMap02_Start : ST_AnimSequenceLayout
    {
        public SequenceMap02_Start()
            : base()
        {
            IsModal = false;
            SequencePath = @"Sequences/Campaign/SEQ_02_Map2_Start";
            CompletionLayout = "CampaignMapLayout_01";
        }
    }
}
