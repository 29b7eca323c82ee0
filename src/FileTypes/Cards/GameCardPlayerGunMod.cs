/*
 * Player card holding AP, damage and ammo modifiers, each optional in the content file and zero
 * when omitted; its type name is GunMod.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class GameCardPlayerGunMod : GameCardPlayer
    {
        [ContentSerializer(Optional = true)]
        public int APModifier;
        [ContentSerializer(Optional = true)]
        public int DamageModifier;
        [ContentSerializer(Optional = true)]
        public int AmmoModifier;

        //Content Pipeline Controls
        [ContentSerializerIgnore]
        public override string CardType { get { return "GunMod"; } }
    }
}
