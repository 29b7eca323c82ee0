/*
 * Player card with required Damage and Ammo values that reports its type to the game as Gun.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class GameCardPlayerGun : GameCardPlayer
    {
        public int Damage;
        public int Ammo;

        //Content Pipeline Controls
        [ContentSerializerIgnore]
        public override string CardType { get { return "Gun"; } }
    }
}
