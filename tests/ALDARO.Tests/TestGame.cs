using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using ALDARO.Screens;
using ALDARO.Screens.Shelter.MenuScreens;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALDARO.Tests
{
    /// <summary>
    /// Tests that touch the running game carry [Collection("Game")].
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection
    {
    }

    /// <summary>
    /// One desktop game per test process, made and stepped on its own thread (the GL context
    /// stays there), with its data folder in a fresh temporary folder. Run every touch of game
    /// objects through Run.
    /// </summary>
    public static class TestGame
    {
        private static readonly object _lock = new object();
        private static readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();
        private static Thread _thread;
        private static Exception _startFailure;
        private static ALDARO_DesktopGame _game;

        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "aldaro-tests-" + Guid.NewGuid().ToString("N"));

        [DllImport("libSDL2-2.0.so.0")]
        private static extern void SDL_ShowWindow(IntPtr window);

        public static ALDARO_DesktopGame Game
        {
            get { Start(); return _game; }
        }

        private static void Start()
        {
            lock (_lock)
            {
                if (_thread == null)
                {
                    ManualResetEventSlim started = new ManualResetEventSlim();
                    Exception firstThrown = null;
                    EventHandler<System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs> watch = (s, e) =>
                    {
                        if (Thread.CurrentThread == _thread && firstThrown == null)
                            firstThrown = e.Exception;
                    };
                    _thread = new Thread(() =>
                    {
                        AppDomain.CurrentDomain.FirstChanceException += watch;
                        try
                        {
                            _game = new ALDARO_DesktopGame(DataFolder);
                            // The first frame initialises the game and loads its content.
                            _game.RunOneFrame();
                            // Game.Run shows the window once initialised; RunOneFrame does not.
                            SDL_ShowWindow(_game.Window.Handle);
                        }
                        catch (Exception ex)
                        {
                            // The game's crash handler needs the screens, so a failure before
                            // they exist hides the first exception behind its own: keep both.
                            _startFailure = firstThrown != null && firstThrown != ex ? new AggregateException(firstThrown.GetType().Name + ": " + firstThrown.Message, firstThrown, ex) : ex;
                        }
                        AppDomain.CurrentDomain.FirstChanceException -= watch;
                        started.Set();
                        foreach (Action action in _work.GetConsumingEnumerable())
                            action();
                    });
                    AppDomain.CurrentDomain.ProcessExit += (s, e) =>
                    {
                        if (Directory.Exists(DataFolder))
                            Directory.Delete(DataFolder, true);
                    };
                    _thread.IsBackground = true;
                    _thread.Name = "Game";
                    _thread.Start();
                    started.Wait();
                }
            }
            if (_startFailure != null)
                throw new InvalidOperationException("The test game could not start (is DISPLAY set, e.g. under xvfb-run, and is the content built?): " + _startFailure.Message, _startFailure);
        }

        public static T Run<T>(Func<T> f)
        {
            Start();
            if (Thread.CurrentThread == _thread)
                return f();
            TaskCompletionSource<T> result = new TaskCompletionSource<T>();
            _work.Add(() =>
            {
                try { result.SetResult(f()); }
                catch (Exception ex) { result.SetException(ex); }
            });
            return result.Task.GetAwaiter().GetResult();
        }

        public static void Run(Action action)
        {
            Run<bool>(() => { action(); return true; });
        }

        /// <summary>
        /// Runs that many frames (each an Update at the game's fixed 30 Hz step and a Draw).
        /// </summary>
        public static void Step(int frames)
        {
            Run(() =>
            {
                // Time spent outside Step must not count as frames to catch up.
                _game.ResetElapsedTime();
                for (int i = 0; i < frames; i++)
                    _game.RunOneFrame();
            });
        }

        /// <summary>
        /// Steps until the condition (checked on the game thread) holds, at most maxFrames frames.
        /// </summary>
        public static bool StepUntil(Func<bool> condition, int maxFrames)
        {
            return Run(() =>
            {
                _game.ResetElapsedTime();
                for (int i = 0; i < maxFrames; i++)
                {
                    if (condition())
                        return true;
                    _game.RunOneFrame();
                }
                return condition();
            });
        }

        /// <summary>
        /// Waits out the splash screens, then goes straight to the main menu from wherever the
        /// last test left the game (its TakeFocus drops any campaign or duel).
        /// </summary>
        public static void ToMainMenu()
        {
            Assert.True(StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name != "DevLayout_01" && ALDARO_Game.Manager_Screen.Layout.Name != "SplashLayout_01", 600), Describe());
            Run(() =>
            {
                if (ALDARO_Game.Manager_Screen.Layout.Name != "MainMenuLayout_01")
                    ALDARO_Game.Manager_Screen.TriggerTransition(new Screens.Transitions.TransitionInstant(ALDARO_Game.Manager_Screen.Layout, "MainMenuLayout_01"));
            });
            Assert.True(StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name == "MainMenuLayout_01", 120), Describe());
        }

        /// <summary>
        /// A new campaign's first playable location, loaded and shown on the duel layout with its
        /// tutorial off, as the duel start sequence leaves it.
        /// </summary>
        public static void StartDuel()
        {
            // The main menu drops any campaign or duel as it takes focus.
            ToMainMenu();
            Run(() =>
            {
                STK1Manager_Campaign cm = ALDARO_Game.Manager_Campaign;
                cm.KillSwitch();
                cm.StartNewCampaign(cm.Campaigns[0]);
                var locations = (System.Collections.Generic.Dictionary<string, GameLogic.Location>)typeof(GameLogic.Map)
                    .GetProperty("Locations", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(cm.CurrentMap);
                cm.StartDuel(System.Linq.Enumerable.First(locations.Values, l => l.IsValid));
                cm.CurrentDuel.ShowTutorial = false;
                // As the duel start sequence's loading screen does.
                ALDARO_Game.Manager_Asset.StartLoading();
            });
            Assert.True(StepUntil(() => ALDARO_Game.Manager_Campaign.CurrentDuel.CurrentState != null, 600), Describe());
            Run(() => ALDARO_Game.Manager_Screen.TriggerTransition(
                new Screens.Transitions.TransitionInstant(ALDARO_Game.Manager_Screen.Layout, "DuelLayout_01")));
        }

        /// <summary>
        /// A new campaign with map 1 complete, on the ally reward's options layout.
        /// </summary>
        public static void ToAllyReward()
        {
            ToMainMenu();
            Run(() =>
            {
                STK1Manager_Campaign campaigns = ALDARO_Game.Manager_Campaign;
                campaigns.KillSwitch();
                campaigns.StartNewCampaign(campaigns.Campaigns[0]);
                // As the dismissed map-complete card and map 1's end sequence leave it.
                campaigns.CurrentMap.Complete = true;
                ALDARO_Game.Manager_Screen.TriggerTransition(new Screens.Transitions.TransitionInstant(ALDARO_Game.Manager_Screen.Layout, "RewardAllyOptionsLayout_01"));
            });
            Assert.True(StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name == "RewardAllyOptionsLayout_01", 300), Describe());
        }

        /// <summary>
        /// The current layout's name, and the crash report if the game went to the crash screen.
        /// </summary>
        public static string Describe()
        {
            return Run(() =>
            {
                LayoutScreen layout = ALDARO_Game.Manager_Screen.Layout;
                string name = layout == null ? "(no layout)" : layout.Name;
                if (name == "ReportCrashLayout_01")
                    name += ": " + ((ReportCrashScreen)ALDARO_Game.Manager_Screen.GetScreen("ReportCrashScreen_01")).DebugMessage;
                return name;
            });
        }
    }
}
