/*
 * Owns every named screen and the current layout, and moves between layouts through transitions.
 * Screen types are registered by string key in the constructor, and CreateScreen builds named
 * instances through the factory. SetStartingLayout must set the first layout before OnUpdate or
 * OnDraw run, since both throw without one. TriggerTransition switches off and holds input, loads
 * the target layout and starts the transition. While the transition runs, OnUpdate and OnDraw
 * serve only it, and on completion input is restored from the new layout's Inputs. Each switch
 * unloads the layout from two steps back, so at most the current and previous layouts stay loaded
 * by this manager.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Input;
using ALDARO.GrabBag;

namespace ALDARO
{
    public class STK1Manager_Screen : STK1Manager
    {
        #region Factories

        /// <summary>
        /// Maps the type keys registered in the constructor to screen classes; CreateScreen looks
        /// types up by these keys.
        /// </summary>
        protected ScreenFactory ScreenFactory = new ScreenFactory();

        #endregion

        #region Variables

        public LayoutScreen Layout { get; private set; }
        public LayoutScreen PreviousLayout { get; private set; }

        /// <summary>
        /// Non-null only while a transition runs; OnUpdate clears it when the transition completes.
        /// </summary>
        private ScreenTransition Transition;

        /// <summary>
        /// All screens created through CreateScreen, keyed by their unique name.
        /// </summary>
        private Dictionary<string, Screen> Screens = new Dictionary<string, Screen>();

        public int NumScreenTargets = 0;

        #endregion

        #region Construction
        public STK1Manager_Screen(Game game): base(game, STK1_GameComponents.UpdatePriorities.Manager_Screen, STK1_GameComponents.DrawPriorities.Manager_Screen)
        {
            this.DisplayName = "Screen Manager";

            this.ScreenFactory.Register<ST_ButtonScreen>("ButtonScreen");
            this.ScreenFactory.Register<ST_CaptureScreen>("CaptureScreen");
            this.ScreenFactory.Register<ST_CardDrawScreen>("CardDrawScreen");
            this.ScreenFactory.Register<ST_CardScrollScreen>("CardScrollScreen");
            this.ScreenFactory.Register<ST_CardPopUpScreen>("CardPopUpScreen");
            this.ScreenFactory.Register<ST_DebugScreen>("DebugScreen");
            this.ScreenFactory.Register<ST_DiceRollScreen>("DiceRollScreen");
            this.ScreenFactory.Register<ST_DuelTableScreen>("DuelTableScreen");
            this.ScreenFactory.Register<ST_DuelAttackScreen>("DuelAttackScreen");
            this.ScreenFactory.Register<ST_ListScreen>("ListScreen");
            this.ScreenFactory.Register<ST_RetractableScreen>("RetractableScreen");
            this.ScreenFactory.Register<ST_TabbedScreen>("TabbedScreen");
            this.ScreenFactory.Register<ST_AnimSequenceScreen>("AnimSequenceScreen");
            this.ScreenFactory.Register<ST_StaticImageScreen>("StaticImageScreen");
            this.ScreenFactory.Register<ST_OverlayScreen>("OverlayScreen");
            this.ScreenFactory.Register<ST_DuelStatusScreen>("DuelStatusScreen");
            this.ScreenFactory.Register<ST_CancelScreen>("CancelScreen");
            this.ScreenFactory.Register<ST_DiscardCancelScreen>("DiscardCancelScreen");
            this.ScreenFactory.Register<ST_LoadingScreen>("LoadingScreen");
            this.ScreenFactory.Register<ST_TutorialPopupScreen>("TutorialPopupScreen");
        }

        /// <summary>
        /// The name check comes before the factory call, so a duplicate name throws without
        /// creating a screen. type must be a key registered in the constructor. context is looked
        /// up in ALDARO_Game.ResourceContexts and assigned to the new screen.
        /// </summary>
        public Screen CreateScreen(string type, string name, RC context)
        {
            if (this.Screens.ContainsKey(name))
                throw new InvalidOperationException("Attempting to add screen multiple times. Use a unique name.");

            Screen s = this.ScreenFactory.GetScreen(type);
            this.Screens.Add(name, s);

            s.ResourceContext = ALDARO_Game.ResourceContexts[context];
            s.Name = name;
            return s;
        }

        /// <summary>
        /// Any failure of the dictionary lookup, including a missing or null name, is rethrown as
        /// KeyNotFoundException carrying the name.
        /// </summary>
        public Screen GetScreen(string name)
        {
            try
            {
                return this.Screens[name];
            }
            catch 
            {
                throw new KeyNotFoundException("Not found: " + name);
            }
        }

        /// <summary>
        /// Usable only once, while no layout is set. It loads, initialises, focuses and shows the
        /// layout directly, with no transition. The named screen must be a LayoutScreen, or the
        /// cast throws.
        /// </summary>
        protected void SetStartingLayout(string name)
        {
            if (this.Layout != null)
                throw new InvalidOperationException("Cannot set starting layout more than once!");

            if (this.PreviousLayout != null)
                this.PreviousLayout.UnloadContent();

            this.PreviousLayout = null;

            this.Layout = (LayoutScreen)this.GetScreen(name);

            this.Layout.LoadContent();
            this.Layout.Initialise();
            this.Layout.TakeFocus();
            this.Layout.ViewState = ScreenViewState.Visible;

            ALDARO_Game.Manager_Debug.GameStateInfo["CurrentScreenLayout"] = name;
        }

        /// <summary>
        /// Input is switched off and held first, so nothing reacts to input during the switch;
        /// OnUpdate restores it from the new layout. The previous layout is unloaded before the
        /// current one takes its place, and the new layout is loaded and initialised before the
        /// transition is reset and triggered. Calling this during a running transition replaces
        /// that transition.
        /// </summary>
        public void TriggerTransition(ScreenTransition transition)
        {
            ALDARO_Game.Manager_Input.SetEnabledInputs(InputSample.None);
            ALDARO_Game.Manager_Input.HoldInput = true;

            this.Transition = transition;

            if (PreviousLayout != null)
                this.PreviousLayout.UnloadContent();

            this.PreviousLayout = this.Layout;
            this.Layout = this.Transition.To;

            this.Layout.LoadContent();
            this.Layout.Initialise();

            // ADVERTISING
            ALDARO_Game.Manager_Advertising.AdsEnabled = this.Layout.ShowAds;

            this.Transition.Reset();
            this.Transition.Trigger();

            ALDARO_Game.Manager_Debug.GameStateInfo["CurrentScreenLayout"] = "* Transitioning *";
        }

        public void ForceQuit()
        {
            this.Game.Exit();
        }

        /// <summary>
        /// Initialises every screen created so far. Layouts are initialised again each time they
        /// become current.
        /// </summary>
        protected override void LoadContent()
        {
            foreach (Screen s in this.Screens.Values)
                s.Initialise();

            base.LoadContent();
        }

        /// <summary>
        /// Needs a non-null Layout; PreviousLayout is included whenever it is set.
        /// </summary>
        public void PauseRenderTargets()
        {
            this.Layout.PauseRenderTargets();
            if (this.PreviousLayout != null)
                this.PreviousLayout.PauseRenderTargets();
        }

        public void ResetRenderTargets()
        {
            this.Layout.ResetRenderTargets();
            if (this.PreviousLayout != null)
                this.PreviousLayout.ResetRenderTargets();
        }

        #endregion

        protected override void OnUpdate(GameTime gameTime)
        {
            // While a transition runs, only it is updated, and the layout's own Update is skipped
            // until Complete is true.
            if (this.Transition != null)
            {
                this.Transition.Update();
                if (!this.Transition.Complete)
                    return;

                this.Transition = null;
                // The new layout's input mask is applied before input is released, so the first
                // frame that checks input uses the new layout's handlers.
                ALDARO_Game.Manager_Input.SetEnabledInputs(this.Layout.Inputs);
                ALDARO_Game.Manager_Input.HoldInput = false;      // Note relies on the ordering of these.

                GC.Collect();   // This looks pretty good when committing memory...
            }

            if (this.Layout == null)
                throw new InvalidOperationException("Calling ScreenManager.Update() with no layout");

            ALDARO_Game.Manager_Debug.GameStateInfo["CurrentScreenLayout"] = this.Layout.Name;
            this.Layout.Update(gameTime);

            base.OnUpdate(gameTime);
        }

        protected override void OnDraw()
        {
            STK1Manager_Graphics g = ALDARO_Game.Manager_Graphics;
            g.Device.Clear(Color.Black);
            ALDARO_Game.Manager_Graphics.BeginSpriteBatch(true);

            // During a transition, the transition draws everything inside the same sprite batch.
            if (this.Transition != null)
                this.Transition.Draw(g.Sprite);
            else
            {
                if (this.Layout == null)
                    throw new InvalidOperationException("Calling ScreenManager.Draw() with no layout");

                this.Layout.Draw(g.Sprite);
            }

            ALDARO_Game.Manager_Graphics.EndSpriteBatch();
            base.OnDraw();
        }

        public override void OnResume()
        {
            base.OnResume();
        }
    }
}
