/*
 * Declares a Buffs class whose constructor does nothing and which holds no state.
 */
namespace ALDARO.GameLogic
{
    public class Buffs
    {
        public Buffs()
        {
            
        }
    }
}
