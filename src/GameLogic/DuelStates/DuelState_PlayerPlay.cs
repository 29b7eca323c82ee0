using System;
using System.Collections.Generic;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Cards.GameCards;
using ALDARO.GameLogic.DuelActions;

namespace ALDARO.GameLogic.DuelStates
{
    /// <summary>
    /// The player's play phase. A card is selected from the hand (or a deployed card from the
    /// table), then its target is picked on the table; untargeted cards are used at once. The
    /// phase ends when End Turn marks it complete.
    /// </summary>
    public class DuelState_PlayerPlay : DuelState
    {
        public DuelState_PlayerPlay(Duel duel, string name) : base(duel, name)
        {
            Next = "PlayerTurnEnd";
        }

        ST_DuelTableScreen TableScreen { get { return (ST_DuelTableScreen)ScreenManager.GetScreen("DuelTableScreen_01"); } }
        ST_CancelScreen CancelScreen { get { return (ST_CancelScreen)ScreenManager.GetScreen("CancelScreen_01"); } }

        public override void OnTakeFocus()
        {
            TableScreen.OnSelect = OnTableSelect;
            PlayerSelection = null;

            base.OnTakeFocus();
        }

        public override void OnLoseFocus()
        {
            PlayerSelection = null;
            CurrentDuel.SelectableCards = null;
            TableScreen.OnSelect = null;

            base.OnLoseFocus();
        }

        /// <summary>
        /// The draw normally ends on the play layout, but with nothing drawn, and after each
        /// attack (the attack layout returns to the main layout), the duel is on the main layout:
        /// the play layout is brought back from there.
        /// </summary>
        public override void Update()
        {
            if (ScreenManager.Layout == GetLayoutScreen("DuelLayout_01"))
            {
                ScreenSwitchPending = true;
            }

            base.Update();
        }

        protected override void HandleScreenSwitch()
        {
            GetLayoutScreen("DuelLayout_01").TriggerTransition("PlayerPlay");
            base.HandleScreenSwitch();
        }

        /// <summary>
        /// Runs on a pick from the hand or the table, and again with the same card whenever the
        /// queued actions finish, so the targets follow the table and a card that can no longer
        /// be played is let go.
        /// </summary>
        protected override void OnPlayerSelectionChange(GameCardModel c)
        {
            // A card that cannot be played now (too little AP, or no target) is refused.
            if (c != null && !CurrentDuel.IsPlayerCardValid(c))
            {
                c = null;
            }

            // An untargeted card needs no target: it leaves the hand and is used at once.
            if (c != null && !c.IsTargeted)
            {
                CurrentDuel.RemoveCardsFromHand(c.Card, Faction.Player);
                CurrentDuel.EnqueueAction(new DuelAction_UseCard(c));
                c = null;
            }

            // Running again with the same card leaves its view's subscription as it is.
            if (c != PlayerSelection) base.OnPlayerSelectionChange(c);

            if (c == null)
            {
                CancelScreen.Hide();
                CurrentDuel.SelectableCards = GetPlayableCards();
            }
            else
            {
                CurrentDuel.SelectableCards = c.GetTargets();
                CancelScreen.Show();
            }
        }

        /// <summary>
        /// A tap on a highlighted card: with a card selected it is that card's target, otherwise it
        /// selects a playable card on the table. Taps while actions play out are ignored.
        /// </summary>
        void OnTableSelect(GameCardModel gcm)
        {
            if (CurrentDuel.Blocked) return;

            GameCardModel selection = PlayerSelection;

            if (selection == null)
            {
                PlayerSelection = gcm;
                return;
            }

            // A card played from the hand leaves it; one already on the table stays where it is.
            CurrentDuel.RemoveCardsFromHand(selection.Card, Faction.Player);
            selection.Target(gcm);

            PlayerSelection = null;
        }

        /// <summary>
        /// With nothing selected, the table highlights the player's cards that can act now, such as
        /// a deployed gun with enough AP and a target.
        /// </summary>
        GameCardModel[] GetPlayableCards()
        {
            List<GameCardModel> playable = new List<GameCardModel>();

            foreach (GameCardModel gc in CurrentDuel.ActiveCards)
            {
                if (gc.Faction == Faction.Player
                    && gc.CurrentSlot != null
                    && CurrentDuel.IsPlayerCardValid(gc))
                {
                    playable.Add(gc);
                }
            }

            return playable.ToArray();
        }

        public override void CancelAction()
        {
            // The card stays where it was, in the hand or on the table.
            PlayerSelection = null;
        }
    }
}
