/*
 * Collects diagnostics for crash reports and draws an FPS overlay. Other components write string
 * values into GameStateInfo, and GenerateDebugMessage joins the exception, those values and the
 * platform's device details into one text. A fixed ring of call records keeps the most recent
 * calls passed to PostCall, but only after InitialiseCallList has filled it. OnUpdate turns the
 * frames counted in OnDraw into a frames-per-second figure once per second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using static ALDARO.STK1_GameComponents;

namespace ALDARO
{
    /// <summary>
    /// The Debug Manager is reponsible for providing detailed information about the state of the game.
    /// It displayes the frame rate and builds a report of the game state when an exception is generated.
    /// </summary>
    public class STK1Manager_Debug : STK1Manager
    {
        //Debug Overlay Controls
        #region -------------------------------------------------------------- Overlay Control Constants
        private const bool ShowFPS = true;
        private const bool ShowMemory = false;
        private const bool ShowCards = false;
        private const bool ShowScreenTargets = false;
        #endregion

        //GameState Info
        #region -------------------------------------------------------------- GameState
        public Dictionary<string, string> GameStateInfo = new Dictionary<string, string>();
        #endregion

        #region --------------------------------------------------------------Basic Call List
        /// <summary>
        /// One slot of the call ring, holding the name, file and line passed to PostCall.
        /// </summary>
        class BasicCall
        {
            public string Name;
            public string File;
            public int Line;
        }
        /// <summary>
        /// Starts empty; InitialiseCallList gives it 10 reusable slots.
        /// </summary>
        private LinkedList<BasicCall> _callList = new LinkedList<BasicCall>();
        #endregion
        #region --------------------------------------------------------------Debug Overlay Constants
        /// <summary>
        /// Screen positions for overlay text; OnDraw draws the FPS string at _originFPS.
        /// </summary>
        private Vector2 _originMemPeak = new Vector2(  8, 8);
        private Vector2 _originMemCurrent = new Vector2(8, 40);
        private Vector2 _originActiveCards = new Vector2(240, 8);
        private Vector2 _originLoadedCards = new Vector2(240, 40);
        private Vector2 _originSubscribedCards = new Vector2(240, 72);
        private Vector2 _originScreenTargets = new Vector2(8, 760);
        private Vector2 _originFPS = new Vector2(8, 420);
        #endregion

        #region --------------------------------------------------------------Frame Information. 
        /// <summary>
        /// The last update's time, used for the RunTime line; null until the first update.
        /// </summary>
        private GameTime _gameTime;

        // Track current FPS
        private int _fps = 0;
        /// <summary>
        /// Frames drawn since the last one-second rollover.
        /// </summary>
        private int _frames = 0;
        private TimeSpan _elapsed = TimeSpan.Zero;

        #endregion 

        public STK1Manager_Debug(Game game)
            : base(game, UpdatePriorities.Manager_Debug, DrawPriorities.Manager_Debug)
        {
            DisplayName = "Debug Manager";

            // Adding the keys up front lets later writes replace a value with the indexer; a
            // second call would throw on the duplicate keys.
            InitialiseGameDetails();
        }

        /// <summary>
        /// Take information from the GameDetails Dictionary and the Device
        /// to create a structured debug message that can be written to a file.
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public string GenerateDebugMessage(Exception ex)
        {
            // The report is, in order: a notes line, the exception, the game state and the device
            // details.
            var sb = new StringBuilder();

            sb.AppendLine("_______________________ Please add any notes above this line _______________________");
            sb.AppendLine();

            sb.Append(GetExceptionDetails(ex));
            
            sb.AppendLine();
            sb.Append(GetGameDetails());

            sb.AppendLine();
            sb.Append(ALDARO_Game.Manager_Platform.GetDeviceDetails());
            sb.AppendLine();

            return sb.ToString();
        }
        string GetExceptionDetails(Exception ex)
        {
            var sb = new StringBuilder();

            sb.AppendLine("============== EXCEPTION ==============");
            sb.Append("Type:").AppendLine(ex.GetType().ToString());
            sb.AppendLine("Message:");
            sb.AppendLine(ex.Message);
            sb.AppendLine("Stack Trace:");
            sb.AppendLine(ex.StackTrace);
            sb.AppendLine("============== EXCEPTION ==============");

            return sb.ToString();
        }
        string GetGameDetails()
        {
            var sb = new StringBuilder();

            sb.AppendLine("============== GAME STATE INFO ==============");

            sb.AppendLine();

            // Skipped when the report is built before any update has run.
            if(_gameTime != null)
                sb.Append("RunTime: ").AppendLine(_gameTime.TotalGameTime.ToString());
            
            // Lists every key, including those still set to "Uninitialised".
            foreach (var pair in GameStateInfo)
                sb.Append(pair.Key).Append(": ").AppendLine(pair.Value);

            sb.AppendLine();
            
            sb.AppendLine("============== GAME STATE INFO ==============");

            return sb.ToString();
        }
        string GetBasicCallList()
        {
            var sb = new StringBuilder();

            sb.AppendLine("============== BASIC CALL LIST ==============");

            sb.AppendLine();
            // Slots run from least to most recently posted, because PostCall moves the slot it
            // reuses to the end.
            foreach (var c in _callList)
            {
                sb.Append("Name: ").AppendLine(c.Name);
                sb.Append("File: ").AppendLine(c.File);
                sb.Append("Line: ").AppendLine(c.Line.ToString());
                sb.AppendLine();
            }

            sb.AppendLine("============== BASIC CALL LIST ==============");

            return sb.ToString();
        }
        public void InitialiseGameDetails()
        {
            string uninitialised = "Uninitialised";
            
            GameStateInfo.Add("CurrentComponent", uninitialised);
            GameStateInfo.Add("CurrentScreenLayout", uninitialised);
            GameStateInfo.Add("GameType", uninitialised);
            GameStateInfo.Add("NumActiveCards", uninitialised);
            GameStateInfo.Add("NumLoadedCards", uninitialised);
            GameStateInfo.Add("NumSubscribedCards", uninitialised);
            GameStateInfo.Add("CurrentLocation", uninitialised);
            GameStateInfo.Add("SelectedCard", uninitialised);
            GameStateInfo.Add("TargetedCard", uninitialised);
            GameStateInfo.Add("CurrentDuelState", uninitialised);
            GameStateInfo.Add("CampaignLevel", uninitialised);
            GameStateInfo.Add("CampaignAlly", uninitialised);
            GameStateInfo.Add("NumCompletedLocations", uninitialised);
        }
        /// <summary>
        /// Must run before PostCall, which fails on an empty list; a second call doubles the slots
        /// to 20.
        /// </summary>
        public void InitialiseCallList()
        {
            for(int i = 0; i < 10; ++i)
                _callList.AddLast(new BasicCall());
        }
        /// <summary>
        /// Reuses the oldest slot: the first node is moved to the end and overwritten. With 10
        /// slots, the eleventh call replaces the first one.
        /// </summary>
        public void PostCall(string name, string file, int line)
        {
            var node = _callList.First;

            _callList.RemoveFirst();
            _callList.AddLast(node);

            node.Value.Name = name;
            node.Value.File = file;
            node.Value.Line = line;
        }

        #region Update and Draw
        protected override void OnUpdate(GameTime gameTime)
        {
            _elapsed += gameTime.ElapsedGameTime;

            // Subtracting one second, rather than resetting to zero, keeps the remainder, so 1.016
            // s leaves 0.016 s for the next window.
            if (_elapsed > TimeSpan.FromSeconds(1))
            {
                _elapsed -= TimeSpan.FromSeconds(1);
                _fps = _frames;
                _frames = 0;
            }

            _gameTime = gameTime;
            base.OnUpdate(gameTime);
        }
        protected override void OnDraw()
        {
            // Frames are counted only while debug display is on, so the FPS figure is 0 for the
            // first second after it is turned on.
            if (STKGame.Settings.ShowDebug)
            {
                _frames++;

                string fps = string.Format("FPS: {0}", _fps);
                STK1Manager_Graphics s = ALDARO_Game.Manager_Graphics;

                // A scaled batch, so the position is in virtual screen units.
                ALDARO_Game.Manager_Graphics.BeginSpriteBatch(true);
                s.Sprite.DrawString(s.FontDebug, fps, _originFPS, Color.LawnGreen);
                ALDARO_Game.Manager_Graphics.EndSpriteBatch();

                base.OnDraw();
            }
        }
        #endregion
    }
}
