/*
 * Tests placement and targeting traits in two ways. The first class builds card models straight
 * from card-file objects through Populate and asks CanPlace against Null slot cards, creatures,
 * swarms and barricades. It also fingerprints a model's delegate fields to check that enabling,
 * disabling and removing each trait restores them exactly. The second class works on the shared
 * game thread. It starts a duel, builds shipped cards by key and reads their GetTargets, then
 * places each card through Target, stepping frames until the duel is unblocked before checking
 * slots, children and active cards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;
using ALDARO.FileTypes.Cards;
using ALDARO.GameLogic;
using ALDARO.Screens.Transitions;
using Xunit;

namespace ALDARO.Tests
{
    /// <summary>
    /// Placement and targeting traits reached as the game reaches them: named in a card file's
    /// Traits, built by the trait factory in GameCardModel.Populate, asked through CanPlace.
    /// </summary>
    public class PlacementTraitTests
    {
        /// <summary>
        /// Name and CardClass get the same string, so one argument names the card for any check
        /// that compares either one. Traits must be set before Populate, because Populate builds
        /// the model's traits from the file. The new() constraint lets this one helper build every
        /// model type used here.
        /// </summary>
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
            // Every creature built here has Attack 1 and Health 3. Only its name and traits
            // differ, and the name is what the stacking checks below compare.
            return Make<GCM_EnemyCreature>(new GameCardEnemyCreature { Attack = 1, Health = 3 }, name, traits);
        }

        static GCM_Null Null(CardRow row)
        {
            // Row-based placement traits read the row from CurrentSlot, so each Null card is given
            // a slot in the requested row, always at column 0.
            var model = Make<GCM_Null>(new GameCardNull(), "Null");
            model.CurrentSlot = new GameCardSlot(row, 0);
            return model;
        }

        [Fact]
        public void EnemyCreaturesPlaceOnlyWhereTheirTraitAllows()
        {
            var basic = Creature("Zombie", "GCTE_Placement_CreatureBasic");
            // A basic creature fits only an empty enemy deploy slot: not the barricade row, not
            // the player's row, and not on top of another creature.
            Assert.True(basic.CanPlace(Null(CardRow.EnemyDeploy)));
            Assert.False(basic.CanPlace(Null(CardRow.Barricades)));
            Assert.False(basic.CanPlace(Null(CardRow.PlayerDeploy)));
            Assert.False(basic.CanPlace(Creature("Zombie")));

            var jumper = Creature("Zombie", "GCTE_Placement_CreatureJumping");
            // Jumping reverses the rows allowed: a barricade-row slot is accepted and an enemy
            // deploy slot is refused.
            Assert.True(jumper.CanPlace(Null(CardRow.Barricades)));
            Assert.False(jumper.CanPlace(Null(CardRow.EnemyDeploy)));

            var stacker = Creature("Zombie", "GCTE_Placement_CreatureStacking");
            // Stacking needs an occupied target of the same name: another Zombie is accepted, a
            // Runner is not, and so is an empty slot.
            Assert.True(stacker.CanPlace(Creature("Zombie")));
            Assert.False(stacker.CanPlace(Creature("Runner")));
            // The card's own model is refused even though its name matches.
            Assert.False(stacker.CanPlace(stacker));
            Assert.False(stacker.CanPlace(Null(CardRow.EnemyDeploy)));
        }

        [Fact]
        public void EnemyModsGoOnlyOnTheirHostTypeWhileAModSlotIsFree()
        {
            // The host kind comes from the placement trait, so this mod accepts a bare creature
            // and refuses an empty slot.
            var claws = Make<GCM_EnemyCreatureMod>(new GameCardEnemyCreatureMod { AttackModifier = 1 }, "Claws", "GCTE_Placement_ModCreatureBasic");
            var host = Creature("Zombie");
            Assert.True(claws.CanPlace(host));
            Assert.False(claws.CanPlace(Null(CardRow.EnemyDeploy)));
            // ModCount is 1: a host with one child has no free slot.
            host.OnModded(Creature("Zombie"));
            Assert.False(claws.CanPlace(host));

            // A swarm mod accepts a hero swarm and refuses a creature.
            var swarmMod = Make<GCM_EnemySwarmMod>(new GameCardEnemySwarmMod { RollModifier = 1 }, "Howl", "GCTE_Placement_ModSwarmBasic");
            Assert.True(swarmMod.CanPlace(Make<GCM_HeroSwarm>(new GameCardHeroSwarm(), "Horde")));
            Assert.False(swarmMod.CanPlace(Creature("Zombie")));

            // The model class is the same creature-mod type as Claws, yet the barricade trait
            // makes it accept a barricade and refuse a creature, so the trait alone decides the
            // host kind.
            var sabotage = Make<GCM_EnemyCreatureMod>(new GameCardEnemyCreatureMod(), "Rot", "GCTE_Placement_ModBarricadeBasic");
            Assert.True(sabotage.CanPlace(Make<GCM_Barricade>(new GameCardBarricade { Health = 5 }, "Fence")));
            Assert.False(sabotage.CanPlace(Creature("Zombie")));
        }

        [Fact]
        public void ExcludeTraitsRefusesTargetsCarryingAnEnabledListedTrait()
        {
            // ExcludeTraits reads its list from the string property of the same name. The second
            // entry follows a comma and a space and is still matched against the stacker.
            var file = new GameCardEnemyCreatureMod
            {
                CustomStringProperties = new[] { new GameCard.StringProperty { Name = "ExcludeTraits", Value = "GCT_Special_Piercing, GCTE_Placement_CreatureStacking" } }
            };
            // The mod carries a placement trait and the exclude trait together; the exclusion can
            // only narrow what the placement trait already allows.
            var mod = Make<GCM_EnemyCreatureMod>(file, "Leech", "GCTE_Placement_ModCreatureBasic", "GCT_Target_ExcludeTraits");
            var stacker = Creature("Zombie", "GCTE_Placement_CreatureStacking");

            // A plain Zombie carries neither listed trait, so only the placement trait decides
            // here.
            Assert.True(mod.CanPlace(Creature("Zombie")));
            Assert.False(mod.CanPlace(stacker));
            // A trait switched off by a mod's SubtractiveTraits no longer counts.
            stacker.Traits["GCTE_Placement_CreatureStacking"].Enabled = false;
            Assert.True(mod.CanPlace(stacker));
        }

        /// <summary>
        /// Each name is added, in turn, to a bare enemy creature. Player-side GCTP traits are
        /// included because the hook test checks only attached handlers, not whether placement
        /// makes sense. Every entry must attach at least one handler or a comparer, or the NotEqual
        /// check fails.
        /// </summary>
        static readonly string[] TraitNames =
        {
            "GCTE_Placement_CreatureBasic", "GCTE_Placement_CreatureStacking", "GCTE_Placement_CreatureJumping",
            "GCTE_Placement_ModCreatureBasic", "GCTE_Placement_ModSwarmBasic", "GCTE_Placement_ModBarricadeBasic",
            "GCTP_Placement_GunBasic", "GCTP_Placement_GunMounted", "GCTP_Placement_Barricade",
            "GCTP_Placement_ModBarricade", "GCTP_Placement_ModGun", "GCTP_Placement_ModGunMount",
            "GCTP_Placement_ModSurvivor", "GCT_Target_ExcludeTraits", "GCTP_Target_BulletsOnly",
            "GCTP_Target_RifleSMG", "GCTP_Target_Pistol", "GCTP_Target_Scope"
        };

        /// <summary>
        /// Builds a fingerprint from every public field of GameCardModel whose type is a delegate,
        /// written as name=count, where count is the invocation-list length and a null field counts
        /// as 0. It then appends whether PlacementPriorityComparer is set. A handler subscribed
        /// twice raises a count to 2, so a double subscription also changes the string.
        /// </summary>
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
            // Each trait gets a fresh creature, so handlers left behind by one trait cannot hide
            // or fake another's.
            foreach (var name in TraitNames)
            {
                var model = Creature("Zombie");
                var bare = Hooks(model);

                model.Traits.Add(name);
                var hooked = Hooks(model);
                Assert.NotEqual(bare, hooked);

                // A mod's SubtractiveTraits switch a trait off and on again.
                model.Traits[name].Enabled = false;
                // Disabling must detach everything that Add attached, back to the exact bare
                // counts.
                Assert.Equal(bare, Hooks(model));
                model.Traits[name].Enabled = true;
                // Re-enabling must give the same counts as the first add, not doubled ones.
                Assert.Equal(hooked, Hooks(model));

                model.Traits.Remove(name);
                // Removal after re-enabling must also leave nothing attached.
                Assert.Equal(bare, Hooks(model));
            }
        }
    }

    /// <summary>
    /// The shipped cards placed on a running duel's table: Target queues DuelAction_PlaceCard,
    /// whose OnPlace runs the traits.
    /// </summary>
    [Collection("Game")]
    public class PlacementTraitDuelTests
    {
        /// <summary>
        /// Read on each use, so it always follows the duel created by the latest StartDuel.
        /// </summary>
        static Duel D { get { return ALDARO_Game.Manager_Campaign.CurrentDuel; } }
        static string LayoutName { get { return ALDARO_Game.Manager_Screen.Layout.Name; } }

        /// <summary>
        /// Waits, for at most 600 frames, until the duel start sequence leaves the duel unblocked,
        /// then sets PlayerAP to 100 before any card is placed.
        /// </summary>
        static void StartDuel()
        {
            TestGame.StartDuel();
            Assert.True(TestGame.StepUntil(() => !D.Blocked, 600), TestGame.Describe());
            TestGame.Run(() => D.PlayerAP = 100);
        }

        static GameCardModel Build(string key)
        {
            return TestGame.Run(() =>
            {
                // The card keys used below come from these two sets, so both are loaded before
                // building.
                ALDARO_Game.Manager_Card.LoadCardSet("Cards/GameCards/CSET_GamePack_Human_01");
                ALDARO_Game.Manager_Card.LoadCardSet("Cards/GameCards/CSET_GamePack_Zombie_01");
                return (GameCardModel)ALDARO_Game.Manager_Card.BuildCard(key, RC.Duel).Model;
            });
        }

        static GameCardModel[] Targets(GameCardModel card)
        {
            return TestGame.Run(() => card.GetTargets());
        }

        static void Place(GameCardModel card, GameCardModel target)
        {
            // Target queues the place action, and the duel stays blocked while it plays out.
            // Assertions therefore wait until it unblocks, for at most 300 frames.
            TestGame.Run(() => card.Target(target));
            Assert.True(TestGame.StepUntil(() => !D.Blocked, 300), TestGame.Describe());
        }

        static bool IsNull(GameCardModel c, CardRow row)
        {
            return c.InternalClassName == "Null" && c.CurrentSlot.Row == row;
        }

        /// <summary>
        /// A unit takes the Null card's slot; the Null card leaves the table for the neutral pool.
        /// </summary>
        static void PlaceUnit(GameCardModel card, GameCardModel target)
        {
            // Captured first, because placement clears the target's CurrentSlot.
            GameCardSlot slot = target.CurrentSlot;
            Place(card, target);
            TestGame.Run(() =>
            {
                Assert.Same(slot, card.CurrentSlot);
                Assert.Null(target.CurrentSlot);
                Assert.Contains(card, D.ActiveCards);
                Assert.DoesNotContain(target, D.ActiveCards);
                // The displaced Null card goes to the neutral faction's graveyard, not to either
                // side's.
                Assert.Contains(target.Card, D.Factions[Faction.Neutral].Graveyard.Cards);
            });
        }

        static void PlaceMod(GameCardModel mod, GameCardModel host)
        {
            Place(mod, host);
            TestGame.Run(() =>
            {
                // A mod becomes a child of its host, holds no slot of its own, and is not an
                // active card.
                Assert.Contains(mod, host.Children);
                Assert.Null(mod.CurrentSlot);
                Assert.DoesNotContain(mod, D.ActiveCards);
            });
        }

        [Fact]
        public void PlayerUnitsTakeTheirSlotAndModsGoOnTheHostsTheyFit()
        {
            StartDuel();

            var pistol = Build("HumanPistol");
            GameCardModel[] targets = Targets(pistol);
            // At the start of the duel all five player deploy slots are empty Null cards.
            Assert.Equal(5, targets.Length);
            Assert.All(targets, t => Assert.True(IsNull(t, CardRow.PlayerDeploy)));
            PlaceUnit(pistol, targets.First(t => t.CurrentSlot.Column == 0));

            // The first barricade pack stands in columns 2 to 4: a mounted gun goes only behind it.
            var mg = Build("HumanMountedGun");
            targets = Targets(mg);
            Assert.Equal(new[] { 2, 3, 4 }, targets.Select(t => t.CurrentSlot.Column).OrderBy(c => c));
            PlaceUnit(mg, targets[0]);

            var sandbags = Build("HumanSandbags");
            targets = Targets(sandbags);
            // The barricade pack fills columns 2 to 4 of 5, so only 2 empty barricade slots remain
            // for the sandbags.
            Assert.Equal(2, targets.Length);
            Assert.All(targets, t => Assert.True(IsNull(t, CardRow.Barricades)));
            PlaceUnit(sandbags, targets[0]);

            // Gun mods by class: the laser sight fits the pistol, the ammo belt the mounted gun;
            // then both have used their one mod slot.
            var laser = Build("HumanLaserSight");
            Assert.Equal(new[] { pistol }, Targets(laser));
            PlaceMod(laser, pistol);
            var belt = Build("HumanAmmoBelt");
            Assert.Equal(new[] { mg }, Targets(belt));
            PlaceMod(belt, mg);
            // The pistol and the mounted gun each already hold their single mod, so hollow points
            // find no host.
            Assert.Empty(Targets(Build("HumanHollowPoints")));

            var wire = Build("HumanBarbedWire");
            targets = Targets(wire);
            // Four barricades: the pack's 3 plus the sandbags just placed.
            Assert.Equal(4, targets.Length);
            Assert.All(targets, t => Assert.Equal("Barricade", t.InternalClassName));
            PlaceMod(wire, sandbags);

            var backpack = Build("HumanBackpack");
            targets = Targets(backpack);
            Assert.NotEmpty(targets);
            Assert.All(targets, t => Assert.IsType<GCM_HeroSurvivor>(t));
            PlaceMod(backpack, targets[0]);
        }

        [Fact]
        public void EnemyCreaturesTakeTheirSlotStackOrJumpAndModsGoOnTheirHosts()
        {
            StartDuel();

            var walker = Build("ZombieWalker");
            GameCardModel[] targets = Targets(walker);
            // All five enemy deploy slots start as empty Null cards.
            Assert.Equal(5, targets.Length);
            Assert.All(targets, t => Assert.True(IsNull(t, CardRow.EnemyDeploy)));
            PlaceUnit(walker, targets[0]);

            // A second crawler may stack on the first: the host gains its Health and a StackDepth.
            var crawler = Build("ZombieCrawler");
            PlaceUnit(crawler, Targets(crawler)[0]);
            var second = Build("ZombieCrawler");
            Assert.Contains(crawler, Targets(second));
            // The walker has a different name, so the second crawler cannot stack on it.
            Assert.DoesNotContain(walker, Targets(second));
            int health = crawler.IntProperties["Health"].Value;
            PlaceMod(second, crawler);
            Assert.Equal(2, crawler.IntProperties["StackDepth"].Value);
            // Stacking adds the second crawler's Health to the host's: for example, 3 plus 3 gives
            // 6 on the crawler.
            Assert.Equal(health + second.IntProperties["Health"].Value, crawler.IntProperties["Health"].Value);

            // The runner jumps past the barricades when it can.
            var runner = Build("ZombieRunner");
            targets = Targets(runner);
            // The first target is a barricade-row slot even though deploy slots are also offered,
            // so the runner's targets come ordered with the barricade row first.
            Assert.True(IsNull(targets[0], CardRow.Barricades));
            Assert.Contains(targets, t => IsNull(t, CardRow.EnemyDeploy));
            PlaceUnit(runner, targets[0]);

            // Creature mods go on creatures with a free mod slot (not the full stack).
            var armour = Build("ZombieArmour");
            targets = Targets(armour);
            // The crawler is left out because its one mod slot holds the stacked crawler. Both
            // lists are sorted by ID because the order of targets is not part of the check.
            Assert.Equal(new[] { walker, runner }.OrderBy(c => c.ID), targets.OrderBy(c => c.ID));
            PlaceMod(armour, walker);

            var frenzy = Build("ZombieFrenzy");
            targets = Targets(frenzy);
            Assert.NotEmpty(targets);
            Assert.All(targets, t => Assert.IsType<GCM_HeroSwarm>(t));
            PlaceMod(frenzy, targets[0]);

            var rot = Build("ZombieRot");
            targets = Targets(rot);
            // No sandbags are placed in this test, so only the pack's 3 barricades are targets.
            Assert.Equal(3, targets.Length);
            Assert.All(targets, t => Assert.Equal("Barricade", t.InternalClassName));
            PlaceMod(rot, targets[0]);
        }
    }
}
