using System;
using Microsoft.Xna.Framework;
using static ALDARO.STK1_GameComponents;

namespace ALDARO
{
    public class STK1Manager_Console : STK1Manager
    {
        public STK1Manager_Console(Game game)
            : base(game, UpdatePriorities.Manager_Console, DrawPriorities.Manager_Console)
        {
            DisplayName = "Console Manager";
        }

        /// <summary>
        /// Writes the line to standard output, prefixed with its mode.
        /// </summary>
        public void WriteLine(string mode, string line)
        {
            Console.WriteLine("[" + mode + "] " + line);
        }
    }
}
