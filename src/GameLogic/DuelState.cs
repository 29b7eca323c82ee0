/*
 * Base state for a duel's state flow: each state keeps its duel, its name, a Complete flag and the
 * name of the Next state for subclasses to set. Taking focus records the name in the debug info,
 * and losing focus clears Complete so a later focus starts incomplete. Update does nothing unless
 * ScreenSwitchPending is set, then calls HandleScreenSwitch, whose base version clears the flag so
 * the switch runs once.
 */
using System;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using ALDARO.Cards.GameCards;
using ALDARO.FileTypes.Campaign;
using ALDARO.Screens;
using ALDARO.Screens.Shelter;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Shelter.Layouts;


namespace ALDARO.GameLogic
{
	public class DuelState
	{
		public string Name;
		
		public Duel CurrentDuel { get; private set; }
		
		protected STK1Manager_Screen ScreenManager { get { return ALDARO_Game.Manager_Screen; } }
		protected LayoutScreen GetLayoutScreen(string name) { return (LayoutScreen)ScreenManager.GetScreen(name); }
		
		private GameCardModel _playerSelection;

		public DuelState(Duel duel, string name)
		{
			CurrentDuel = duel;
			Complete = false;
			Name = name;
		}
		
		public bool Complete { get; set; }
		public string Next { get; protected set; }

		public virtual void OnTakeFocus() { ALDARO_Game.Manager_Debug.GameStateInfo["CurrentDuelState"] = Name; }
		public virtual void OnLoseFocus() { Complete = false; }
		
		protected bool ScreenSwitchPending { get; set; }
		protected virtual void HandleScreenSwitch() { ScreenSwitchPending = false; }
		
		public virtual void Update() { if (ScreenSwitchPending) HandleScreenSwitch(); }
        
		public GameCardModel PlayerSelection
		{
			get { return _playerSelection; }
			// Assignments go through OnPlayerSelectionChange, which stores the value only after
			// handling the old selection.
			set { OnPlayerSelectionChange(value); }
		}

		protected virtual void OnPlayerSelectionChange(GameCardModel c) 
		{
			// A null value clears the selection, unsubscribing the previous card's view from mouse
			// events if it still has a Card.
			if (c == null)
			{
				if (_playerSelection != null && _playerSelection.Card != null)
					_playerSelection.Card.View.Unsubscribe();

				ALDARO_Game.Manager_Debug.GameStateInfo["SelectedCard"] = "None";
			}
			else
			{
				c.Card.View.Subscribe();
				ALDARO_Game.Manager_Debug.GameStateInfo["SelectedCard"] = c.Name;
			}

			_playerSelection = c;
		}

		public virtual void CancelAction() { }
	}
}
