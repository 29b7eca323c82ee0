/*
 * Creates screens by string key through the inherited BasicFactory Create.
 */
using ALDARO.GrabBag;

namespace ALDARO.Screens
{
    public class ScreenFactory : BasicFactory<string, Screen>
    {
        public Screen GetScreen(string type)
        {
            return Create(type);
        }
    }
}
