/*
 * Contract for an input trigger: a handler, an enabled switch and a check against the input state.
 */
namespace ALDARO.Input
{
    public interface IInputTrigger
    {
        InputHandler Handler { get; set; }
        bool Enabled { get; set; }
        void Check( InputState input );
    }
}
