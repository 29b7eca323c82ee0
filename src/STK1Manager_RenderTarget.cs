/*
 * Runs queued render callbacks on each draw and keeps each one queued until it returns true.
 * Callers enqueue a delegate with an integer priority through PushDelegate.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using ALDARO.GrabBag;

namespace ALDARO
{
    public class STK1Manager_RenderTarget : STK1Manager
    {
        #region Declarations

        public delegate bool RenderDelegate();

        // Need to store priorities with delegates. Simplest to use a separate queue.
        private PriorityQueue<RenderDelegate> _toRender = new PriorityQueue<RenderDelegate>();

        #endregion

        #region Construction

        public STK1Manager_RenderTarget(Game game): base(game, STK1_GameComponents.UpdatePriorities.Manager_RenderTarget, STK1_GameComponents.DrawPriorities.Manager_RenderTarget)
        {
            this.DisplayName = "Render Target Manager";
        }

        public void PushDelegate(RenderDelegate rd, int priority)
        {
            this._toRender.Enqueue(rd, priority);
        }

        /// <summary>
        /// Delegates returning true are dropped. Those returning false are collected, then pushed
        /// back with their original priority after the queue is cleared, so the queue is not
        /// modified while its nodes are enumerated.
        /// </summary>
        protected override void OnDraw()
        {
            List<PriorityQueue<RenderDelegate>.Node> toRetain = new List<PriorityQueue<RenderDelegate>.Node>();
            foreach (var f in this._toRender.Nodes)
            {
                if (!f.Value())
                    toRetain.Add(f);
            }

            this._toRender.Clear();
            foreach (var f in toRetain)
            {
                this.PushDelegate(f.Value, f.Priority);
            }

            base.OnDraw();
        }
        #endregion
    }
}
