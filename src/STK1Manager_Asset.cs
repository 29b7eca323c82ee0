/*
 * Queues asset-loading callbacks and runs them one per update once loading is started, so loading
 * spreads over several updates. Callers enqueue work with AddLoadTask and then call StartLoading.
 * OnUpdate dequeues and invokes a single callback per update while the flag is set, and clears the
 * flag when the queue empties.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using ALDARO.Graphics;

namespace ALDARO
{
    public class STK1Manager_Asset : STK1Manager
    {
        /// <summary>
        /// True whenever callbacks are queued, even before StartLoading has been called.
        /// </summary>
        public bool AssetLoadPending { get { return _loaders.Count > 0; } }

        public delegate void AssetLoadDelegate( );

        bool _doLoad;

        Queue<AssetLoadDelegate> _loaders = new Queue<AssetLoadDelegate>( );

        public STK1Manager_Asset( Game game )
            : base( game, STK1_GameComponents.UpdatePriorities.Manager_Asset, STK1_GameComponents.DrawPriorities.Manager_Asset )
        {
            DisplayName = "Asset Manager";
        }

        public void AddLoadTask( AssetLoadDelegate loader )
        {
            _loaders.Enqueue( loader );
        }

        /// <summary>
        /// Only sets the flag when something is queued, so an empty queue never starts loading.
        /// </summary>
        public void StartLoading( )
        {
            if ( _loaders.Count > 0 )
            {
                _doLoad = true;
            }
        }

        protected override void LoadContent( )
        {
            base.LoadContent( );
        }

        protected override void UnloadContent( )
        {
            base.UnloadContent( );
        }

        protected override void OnUpdate( GameTime gameTime )
        {
            // update
            if ( _doLoad && AssetLoadPending )
            {
                AssetLoadDelegate loader = _loaders.Dequeue( );

                // A null entry is still dequeued, so it uses up that update without doing any
                // work.
                if ( loader != null )
                {
                    loader.Invoke( );
                }

                // Clearing the flag here means tasks queued later wait for another StartLoading
                // call.
                if ( _loaders.Count == 0 )
                {
                    _doLoad = false;
                }
            }

            base.OnUpdate( gameTime );
        }

        protected override void OnDraw( )
        {
            base.OnDraw( );
        }
    }
}
