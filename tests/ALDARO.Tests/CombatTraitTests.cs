using System.Linq;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;
using ALDARO.FileTypes.Cards;
using ALDARO.GameLogic;
using Xunit;

namespace ALDARO.Tests
{
    /// <summary>
    /// Combat, inflict and special traits, on cards populated from card data as the game does and
    /// fought through Fight. Fights that kill nothing need no running game.
    /// </summary>
    public class CombatTraitTests
    {
        private static GameCard.IntProperty[] Props(params (string Name, int Value)[] props)
        {
            return props.Select(p => new GameCard.IntProperty { Name = p.Name, Value = p.Value }).ToArray();
        }

        private static GCM_EnemyCreature Creature(int attack, int armour, int health, string[] traits, params (string, int)[] props)
        {
            var m = new GCM_EnemyCreature();
            m.Populate(new GameCardEnemyCreature { Name = "Zombie", Attack = attack, Armour = armour, Health = health, RollCost = 1, Traits = traits, CustomIntProperties = Props(props) });
            return m;
        }

        private static GCM_PlayerGun Gun(int damage, params string[] traits)
        {
            var m = new GCM_PlayerGun();
            m.Populate(new GameCardPlayerGun { Name = "Gun", Damage = damage, Ammo = 2, APCost = 1, Traits = traits });
            return m;
        }

        private static int Hit(GameCardModel attacker, GameCardModel defender)
        {
            var fight = new Fight(attacker, defender);
            fight.Resolve();
            return defender.IntProperties["Health"].Value;
        }

        [Fact]
        public void CreatureLosesHealthPastItsArmourUnlessPierced()
        {
            // Attack 5 on Armour 2 takes 3; Piercing takes all 5; Armour 2 stops Attack 2 whole.
            Assert.Equal(7, Hit(Gun(5, "GCTP_Combat_Basic"), Creature(1, 2, 10, new[] { "GCTE_Combat_CreatureBasic" })));
            Assert.Equal(5, Hit(Gun(5, "GCTP_Combat_Basic", "GCT_Special_Piercing"), Creature(1, 2, 10, new[] { "GCTE_Combat_CreatureBasic" })));
            Assert.Equal(10, Hit(Gun(2, "GCTP_Combat_Basic"), Creature(1, 2, 10, new[] { "GCTE_Combat_CreatureBasic" })));

            // The stacking trait defends as a plain creature while it has no StackDepth.
            var single = Creature(1, 0, 4, new[] { "GCTE_Combat_CreatureStacking" });
            Assert.False(new Fight(Gun(3), single).StackedDefender);
            Assert.Equal(1, Hit(Gun(3), single));
        }

        [Fact]
        public void StackStopsAtTheWallLineUnlessKillStack()
        {
            // Three levels of 4 Health: Attack 6 stops at the wall line 8 and takes one level.
            var stack = Creature(1, 0, 4, new[] { "GCTE_Combat_CreatureStacking" }, ("StackDepth", 3));
            stack.IntProperties["Health"].Value = 12;
            var fight = new Fight(Gun(6), stack);
            Assert.True(fight.StackedDefender);
            Assert.Equal(4, fight.HealthPerStack);
            fight.Resolve();
            Assert.Equal(8, stack.IntProperties["Health"].Value);
            Assert.Equal(2, stack.IntProperties["StackDepth"].Value);

            // Short of the wall line no level goes.
            Assert.Equal(6, Hit(Gun(2), stack));
            Assert.Equal(2, stack.IntProperties["StackDepth"].Value);

            // KillStack lets all the damage through and takes a level per 4 hits.
            var killStack = Creature(1, 0, 4, new[] { "GCTE_Combat_CreatureStacking" }, ("StackDepth", 3));
            killStack.IntProperties["Health"].Value = 12;
            var gun = Gun(9, "GCTP_Special_KillStack");
            Assert.True(new Fight(gun, killStack).IgnoreStack);
            Assert.Equal(3, Hit(gun, killStack));
            Assert.Equal(1, killStack.IntProperties["StackDepth"].Value);

            // Armour still takes its share first: Attack 9 on Armour 2 leaves 7 hits.
            var armoured = Creature(1, 2, 4, new[] { "GCTE_Combat_CreatureStacking" }, ("StackDepth", 3));
            armoured.IntProperties["Health"].Value = 12;
            Assert.Equal(5, Hit(gun, armoured));
            Assert.Equal(2, armoured.IntProperties["StackDepth"].Value);
        }

        [Fact]
        public void AcidEatsTheDefendersArmourAfterTheHit()
        {
            var barricade = new GCM_Barricade();
            barricade.Populate(new GameCardBarricade { Name = "Wall", Armour = 3, Health = 20 });
            var acid = Creature(5, 0, 5, new[] { "GCTE_Combat_CreatureBasic", "GCT_Combat_Acid" }, ("Acid", 2));

            // The hit meets the full Armour 3, then the acid takes 2 of it.
            Assert.Equal(18, Hit(acid, barricade));
            Assert.Equal(1, barricade.IntProperties["Armour"].Value);
            // Next time Armour 1 takes 1 of the 5, and the acid stops at 0.
            Assert.Equal(14, Hit(acid, barricade));
            Assert.Equal(0, barricade.IntProperties["Armour"].Value);
        }
    }
}
