/*
 * Vibration entry with a required Duration and an optional alternate sound name.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Screens.SequenceElements
{
    public class VibrationElement
    {
        public int Duration;
        [ContentSerializer(Optional = true)]
        public string AlternateSound = string.Empty;
    }
}
