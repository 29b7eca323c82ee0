using System;
using Microsoft.Xna.Framework;
using ALDARO_GameComponents;

namespace ALDARO
{
    public class DORREVIK1Manager_Console : DORREVIK1Manager
    {
        public DORREVIK1Manager_Console(Game game)
            : base(game, UpdatePriorities.Manager_Console, DrawPriorities.Manager_Console)
        {
            DisplayName = "Console Manager";
        }

        /// <summary>
        /// Does nothing with the output, so device-event messages sent here are dropped.
        /// </summary>
        public void WriteLine(string mode, string line)
        {

        }
    }
}
