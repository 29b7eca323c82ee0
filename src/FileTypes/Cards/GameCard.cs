/*
 * Content types for game cards. GameCard adds an illustration name, trait lists, and named int,
 * float and string custom properties. All of these are optional and default to empty arrays rather
 * than null. Each subclass overrides CardType with a fixed tag. Enemy types share RollCost from
 * GameCardEnemy, and hero types derive from GameCardHero. Because CardType is ignored by the
 * serializer, the tag always comes from the class that is loaded, never from the file.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class GameCard : Card
    {
        [ContentSerializer(Optional = true)]
        public string IllustrationTexture = "TEX_CardImage";

        /// <summary>
        /// The empty-array default lets an absent list iterate as zero items instead of being null.
        /// </summary>
        [ContentSerializer(Optional = true, CollectionItemName = "Trait")]
        public string[] Traits = new string[0];

        /// <summary>
        /// This list shares the "Trait" item name with Traits and SubtractiveTraits. Only the
        /// enclosing element, named after the field, tells the three apart.
        /// </summary>
        [ContentSerializer(Optional = true, CollectionItemName = "Trait")]
        public string[] AdditiveTraits = new string[0];

        [ContentSerializer(Optional = true, CollectionItemName = "Trait")]
        public string[] SubtractiveTraits = new string[0];

        [ContentSerializer(Optional = true, CollectionItemName = "Property")]
        public IntProperty[] CustomIntProperties = new IntProperty[0];

        [ContentSerializer(Optional = true, CollectionItemName = "Property")]
        public FloatProperty[] CustomFloatProperties = new FloatProperty[0];

        [ContentSerializer(Optional = true, CollectionItemName = "Property")]
        public StringProperty[] CustomStringProperties = new StringProperty[0];

        [ContentSerializerIgnore]
        public override string CardType
        {
            get
            {
                return "Game";
            }
        }

        /// <summary>
        /// A named integer value. ShowProperty is optional, so it is false unless the file sets it.
        /// The float and string variants below follow the same pattern.
        /// </summary>
        public class IntProperty
        {
            public string Name;
            public int Value;

            [ContentSerializer(Optional = true)]
            public bool ShowProperty;
        }

        public class FloatProperty
        {
            public string Name;
            public float Value;

            [ContentSerializer(Optional = true)]
            public bool ShowProperty;
        }

        public class StringProperty
        {
            public string Name;
            public string Value;

            [ContentSerializer(Optional = true)]
            public bool ShowProperty;
        }
    }

    /// <summary>
    /// Barricade card; Armour and Health are required integers.
    /// </summary>
    public class GameCardBarricade : GameCard
    {
        public int Armour;
        public int Health;

        [ContentSerializerIgnore]
        public override string CardType
        {
            get
            {
                return "Barricade";
            }
        }
    }

    /// <summary>
    /// RollCost is required for every enemy type below, because they all inherit it.
    /// </summary>
    public class GameCardEnemy : GameCard
    {
        public int RollCost;

        [ContentSerializerIgnore]
        public override string CardType
        {
            get
            {
                return "EnemyBase";
            }
        }
    }

    /// <summary>
    /// A creature needs Attack, Armour and Health, in addition to the inherited RollCost.
    /// </summary>
    public class GameCardEnemyCreature : GameCardEnemy
    {
        public int Attack;
        public int Armour;
        public int Health;

        [ContentSerializerIgnore]
        public override string CardType
        {
            get
            {
                return "Creature";
            }
        }
    }

    /// <summary>
    /// All four modifiers are optional and default to 0 when absent.
    /// </summary>
    public class GameCardEnemyCreatureMod : GameCardEnemy
    {
        [ContentSerializer(Optional = true)]
        public int APModifier;

        [ContentSerializer(Optional = true)]
        public int AttackModifier;

        [ContentSerializer(Optional = true)]
        public int ArmourModifier;

        [ContentSerializer(Optional = true)]
        public int HealthModifier;

        [ContentSerializerIgnore]
        public override string CardType
        {
            get
            {
                return "CreatureMod";
            }
        }
    }

    /// <summary>
    /// Adds no fields; only the tag differs from the enemy base.
    /// </summary>
    public class GameCardEnemyInstant : GameCardEnemy
    {
        [ContentSerializerIgnore]
        public override string CardType
        {
            get
            {
                return "EnemyInstant";
            }
        }
    }

    /// <summary>
    /// Derives from the instant type and overrides the tag again, so it reports
    /// "EnemyInstantTargeted", not "EnemyInstant".
    /// </summary>
    public class GameCardEnemyInstantTargeted : GameCardEnemyInstant
    {
        [ContentSerializerIgnore]
        public override string CardType
        {
            get
            {
                return "EnemyInstantTargeted";
            }
        }
    }

    /// <summary>
    /// RollModifier and DrawModifier are optional and default to 0.
    /// </summary>
    public class GameCardEnemySwarmMod : GameCardEnemy
    {
        [ContentSerializer(Optional = true)]
        public int RollModifier;

        [ContentSerializer(Optional = true)]
        public int DrawModifier;

        [ContentSerializerIgnore]
        public override string CardType
        {
            get
            {
                return "SwarmMod";
            }
        }
    }

    /// <summary>
    /// Adds no fields beyond GameCard; the survivor and swarm hero types build on it.
    /// </summary>
    public class GameCardHero : GameCard
    {
        [ContentSerializerIgnore]
        public override string CardType
        {
            get
            {
                return "Hero";
            }
        }
    }

    /// <summary>
    /// APAvailable is required; DrawModifier is optional and defaults to 0.
    /// </summary>
    public class GameCardHeroSurvivor : GameCardHero
    {
        public int APAvailable;

        [ContentSerializer(Optional = true)]
        public int DrawModifier;

        [ContentSerializerIgnore]
        public override string CardType
        {
            get
            {
                return "Survivor";
            }
        }
    }

    /// <summary>
    /// Both modifiers are optional and default to 0, as in the enemy swarm mod.
    /// </summary>
    public class GameCardHeroSwarm : GameCardHero
    {
        [ContentSerializer(Optional = true)]
        public int RollModifier;

        [ContentSerializer(Optional = true)]
        public int DrawModifier;

        [ContentSerializerIgnore]
        public override string CardType
        {
            get
            {
                return "Swarm";
            }
        }
    }

    /// <summary>
    /// Adds no fields and only reports the "Null" tag.
    /// </summary>
    public class GameCardNull : GameCard
    {
        [ContentSerializerIgnore]
        public override string CardType
        {
            get
            {
                return "Null";
            }
        }
    }
}
