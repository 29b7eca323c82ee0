/*
 * Sequence audio entry whose only data is the name of a sound effect.
 */
namespace ALDARO.FileTypes.Screens.SequenceElements
{
    public class AudioElement
    {
        public string EffectName;
    }
}
