/*
 * Base for game components that takes update and draw order from the given priorities and runs
 * every frame's work through a guarded path. Update and Draw are sealed: each writes the
 * component's display name to the debug state, calls the OnUpdate or OnDraw hook, then the base
 * method, and passes any exception to the game's CatchException rather than letting it escape.
 * Pause and Resume switch Enabled off and back while remembering its previous value.
 */
using System;
using Microsoft.Xna.Framework;


namespace ALDARO
{
    public class STK1Manager : Microsoft.Xna.Framework.DrawableGameComponent
    {
        public STK1Manager(Microsoft.Xna.Framework.Game game, STK1_GameComponents.UpdatePriorities uPriority,
            STK1_GameComponents.DrawPriorities dPriority)
            : base(game)
        {
            base.UpdateOrder = (int)uPriority;
            base.DrawOrder = (int)dPriority;
            // The cast throws InvalidCastException if the game is not an ALDARO_Game, so these
            // components only work inside that game type.
            this.STKGame = (ALDARO.ALDARO_Game)game;
        }

        public string DisplayName { get; protected set; }

        public ALDARO_Game STKGame { get; private set; }

        bool _enabled = true;

        public void Pause() 
        {
            // Saving the prior value lets Resume leave an already disabled component disabled; a
            // second Pause before Resume overwrites the saved value with false.
            _enabled = base.Enabled;
            base.Enabled = false;
        }

        public void Resume()
        {
            base.Enabled = _enabled;
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnResume()
        {
        }

        protected virtual void OnUpdate(GameTime gameTime)
        {
        }

        protected virtual void OnDraw()
        {
        }

        /// Standard Manager Code
        public sealed override void Update(GameTime gameTime)
        {
            try
            {
                // Recording the name before the hook runs means a caught exception can be traced
                // to the component and phase that raised it.
                ALDARO_Game.Manager_Debug.GameStateInfo["CurrentComponent"] = this.DisplayName + "(Update)";
                OnUpdate(gameTime);
                base.Update(gameTime);
            }
            catch (Exception exception)
            {
                this.STKGame.CatchException(exception);
            }
        }

        public sealed override void Draw(GameTime gameTime)
        {
            try
            {
                ALDARO_Game.Manager_Debug.GameStateInfo["CurrentComponent"] = this.DisplayName + "(Draw)";
                OnDraw();
                base.Draw(gameTime);
            }
            catch (Exception exception)
            {
                this.STKGame.CatchException(exception);
            }
        }
    }
}
