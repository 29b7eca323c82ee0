using System;
using System.Linq;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;
using ALDARO.FileTypes.Cards;
using Xunit;

namespace ALDARO.Tests
{
    /// <summary>
    /// Placement and targeting traits reached as the game reaches them: named in a card file's
    /// Traits, built by the trait factory in GameCardModel.Populate, asked through CanPlace.
    /// </summary>
    public class PlacementTraitTests
    {
        static T Make<T>(GameCard file, string name, params string[] traits) where T : GameCardModel, new()
        {
            file.Name = name;
            file.CardClass = name;
            file.Traits = traits;
            var model = new T();
            model.Populate(file);
            return model;
        }

        static GCM_EnemyCreature Creature(string name, params string[] traits)
        {
            return Make<GCM_EnemyCreature>(new GameCardEnemyCreature { Attack = 1, Health = 3 }, name, traits);
        }

        static GCM_Null Null(CardRow row)
        {
            var model = Make<GCM_Null>(new GameCardNull(), "Null");
            model.CurrentSlot = new GameCardSlot(row, 0);
            return model;
        }

        [Fact]
        public void EnemyCreaturesPlaceOnlyWhereTheirTraitAllows()
        {
            var basic = Creature("Zombie", "GCTE_Placement_CreatureBasic");
            Assert.True(basic.CanPlace(Null(CardRow.EnemyDeploy)));
            Assert.False(basic.CanPlace(Null(CardRow.Barricades)));
            Assert.False(basic.CanPlace(Null(CardRow.PlayerDeploy)));
            Assert.False(basic.CanPlace(Creature("Zombie")));

            var jumper = Creature("Zombie", "GCTE_Placement_CreatureJumping");
            Assert.True(jumper.CanPlace(Null(CardRow.Barricades)));
            Assert.False(jumper.CanPlace(Null(CardRow.EnemyDeploy)));

            var stacker = Creature("Zombie", "GCTE_Placement_CreatureStacking");
            Assert.True(stacker.CanPlace(Creature("Zombie")));
            Assert.False(stacker.CanPlace(Creature("Runner")));
            Assert.False(stacker.CanPlace(stacker));
            Assert.False(stacker.CanPlace(Null(CardRow.EnemyDeploy)));
        }

        [Fact]
        public void EnemyModsGoOnlyOnTheirHostTypeWhileAModSlotIsFree()
        {
            var claws = Make<GCM_EnemyCreatureMod>(new GameCardEnemyCreatureMod { AttackModifier = 1 }, "Claws", "GCTE_Placement_ModCreatureBasic");
            var host = Creature("Zombie");
            Assert.True(claws.CanPlace(host));
            Assert.False(claws.CanPlace(Null(CardRow.EnemyDeploy)));
            // ModCount is 1: a host with one child has no free slot.
            host.OnModded(Creature("Zombie"));
            Assert.False(claws.CanPlace(host));

            var swarmMod = Make<GCM_EnemySwarmMod>(new GameCardEnemySwarmMod { RollModifier = 1 }, "Howl", "GCTE_Placement_ModSwarmBasic");
            Assert.True(swarmMod.CanPlace(Make<GCM_HeroSwarm>(new GameCardHeroSwarm(), "Horde")));
            Assert.False(swarmMod.CanPlace(Creature("Zombie")));

            var sabotage = Make<GCM_EnemyCreatureMod>(new GameCardEnemyCreatureMod(), "Rot", "GCTE_Placement_ModBarricadeBasic");
            Assert.True(sabotage.CanPlace(Make<GCM_Barricade>(new GameCardBarricade { Health = 5 }, "Fence")));
            Assert.False(sabotage.CanPlace(Creature("Zombie")));
        }

        [Fact]
        public void ExcludeTraitsRefusesTargetsCarryingAnEnabledListedTrait()
        {
            var file = new GameCardEnemyCreatureMod
            {
                CustomStringProperties = new[] { new GameCard.StringProperty { Name = "ExcludeTraits", Value = "GCT_Special_Piercing, GCTE_Placement_CreatureStacking" } }
            };
            var mod = Make<GCM_EnemyCreatureMod>(file, "Leech", "GCTE_Placement_ModCreatureBasic", "GCT_Target_ExcludeTraits");
            var stacker = Creature("Zombie", "GCTE_Placement_CreatureStacking");

            Assert.True(mod.CanPlace(Creature("Zombie")));
            Assert.False(mod.CanPlace(stacker));
            // A trait switched off by a mod's SubtractiveTraits no longer counts.
            stacker.Traits["GCTE_Placement_CreatureStacking"].Enabled = false;
            Assert.True(mod.CanPlace(stacker));
        }

        static readonly string[] TraitNames =
        {
            "GCTE_Placement_CreatureBasic", "GCTE_Placement_CreatureStacking", "GCTE_Placement_CreatureJumping",
            "GCTE_Placement_ModCreatureBasic", "GCTE_Placement_ModSwarmBasic", "GCTE_Placement_ModBarricadeBasic",
            "GCTP_Placement_GunBasic", "GCTP_Placement_GunMounted", "GCTP_Placement_Barricade",
            "GCTP_Placement_ModBarricade", "GCTP_Placement_ModGun", "GCTP_Placement_ModGunMount",
            "GCTP_Placement_ModSurvivor", "GCT_Target_ExcludeTraits", "GCTP_Target_BulletsOnly",
            "GCTP_Target_RifleSMG", "GCTP_Target_Pistol", "GCTP_Target_Scope"
        };

        static string Hooks(GameCardModel model)
        {
            var counts = typeof(GameCardModel).GetFields()
                .Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType))
                .Select(f => f.Name + "=" + (((Delegate)f.GetValue(model))?.GetInvocationList().Length ?? 0));
            return string.Join(",", counts) + ",comparer=" + (model.PlacementPriorityComparer != null);
        }

        [Fact]
        public void EnableAndDisableLeaveNoHandlerBehind()
        {
            foreach (var name in TraitNames)
            {
                var model = Creature("Zombie");
                var bare = Hooks(model);

                model.Traits.Add(name);
                var hooked = Hooks(model);
                Assert.NotEqual(bare, hooked);

                // A mod's SubtractiveTraits switch a trait off and on again.
                model.Traits[name].Enabled = false;
                Assert.Equal(bare, Hooks(model));
                model.Traits[name].Enabled = true;
                Assert.Equal(hooked, Hooks(model));

                model.Traits.Remove(name);
                Assert.Equal(bare, Hooks(model));
            }
        }
    }
}
