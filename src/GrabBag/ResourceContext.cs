/*
 * Wraps a content manager rooted at "Content" with a reference count and a countdown. Once the
 * last holder releases, each Tick counts down and unloads the content on the 20th tick unless
 * Acquire is called first.
 */
using System;
using Microsoft.Xna.Framework.Content;

namespace ALDARO.GrabBag
{
    public class ResourceContext
    {
        private int _references = 0;
        /// <summary>
        /// Starts at -1, so Tick on a context that was never released counts further below zero and
        /// never unloads.
        /// </summary>
        private int _counter = -1;

        public ContentManager Content { get; private set; }

        public ResourceContext(IServiceProvider service)
        {
            Content = new ContentManager(service, "Content");
        }

        public void Acquire()
        {
            _references++;
        }

        public void Release()
        {
            _references--;
            // Clamps at zero, so extra Release calls leave no negative count that a later Acquire
            // would have to cancel.
            if(_references <= 0)
            {
                _references = 0;
                _counter = 20;
            }
        }

        public void Tick()
        {
            if(_references == 0)
            {
                _counter--;
                if(_counter == 0)
                {
                    Content.Unload();
                }
            }
        }
    }
}
