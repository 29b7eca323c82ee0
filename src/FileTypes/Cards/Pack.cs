/*
 * Plain content record that holds a pack's name, its card set and a string array of cards.
 */
namespace ALDARO.FileTypes.Cards
{
    public class Pack
    {
        public string Name;
        public string CardSet;
        public string[] Cards;
    }
}
