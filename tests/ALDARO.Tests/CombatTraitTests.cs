using System;
using System.Linq;
using System.Reflection;
using ALDARO.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;
using ALDARO.FileTypes.Cards;
using ALDARO.GameLogic;
using ALDARO.GameLogic.DuelActions;
using ALDARO.Screens;
using ALDARO.Screens.Transitions;
using Xunit;

namespace ALDARO.Tests
{
    /// <summary>
    /// Combat, inflict and special traits, on cards populated from card data as the game does and
    /// fought through Fight. Fights that kill nothing need no running game; the rest run on the
    /// table of a duel made current in the running game, its DuelActions on the game's timeline.
    /// </summary>
    [Collection("Game")]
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

            // KillStack lets all the damage through, a level per 4 hits, after the armour's share:
            // Attack 9 on Armour 2 leaves 7 hits.
            var gun = Gun(9, "GCTP_Special_KillStack");
            var armoured = Creature(1, 2, 4, new[] { "GCTE_Combat_CreatureStacking" }, ("StackDepth", 3));
            armoured.IntProperties["Health"].Value = 12;
            Assert.True(new Fight(gun, armoured).IgnoreStack);
            Assert.Equal(5, Hit(gun, armoured));
            Assert.Equal(2, armoured.IntProperties["StackDepth"].Value);
        }

        [Fact]
        public void DisableTakesOffEveryHandlerEnableAdded()
        {
            // Every combat, inflict and special name the factory registers.
            FieldInfo table = typeof(GrabBag.BasicFactory<string, GameCardTrait>).GetField("CreateFunctors", BindingFlags.NonPublic | BindingFlags.Instance);
            string[] names = ((System.Collections.IDictionary)table.GetValue(new GameCardTraitFactory())).Keys.Cast<string>()
                .Where(n => n.Contains("_Combat_") || n.Contains("_Inflict_") || n.Contains("_Special_")).ToArray();
            Assert.Equal(26, names.Length);
            foreach (string name in names)
            {
                GameCardModel model = name.StartsWith("GCTP_") ? Gun(1) : Creature(1, 0, 1, new string[0]);
                Func<string> hooks = () => string.Join(",", typeof(GameCardModel).GetFields()
                    .Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType))
                    .Select(f => ((Delegate)f.GetValue(model)).GetInvocationList().Length))
                    + (model.IntProperties.ContainsKey("Ammo") && model.IntProperties["Ammo"].OnPropertyChange != null);
                string bare = hooks();

                model.Traits.Add(name);
                string hooked = hooks();
                model.Traits[name].Enabled = false;
                Assert.True(bare == hooks(), name);
                model.Traits[name].Enabled = true;
                Assert.Equal(hooked, hooks());
                model.Traits.Remove(name);
                Assert.True(bare == hooks(), name);
            }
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

        #region duel table
        private static Duel _duel;

        /// <summary>
        /// Runs each step on the game thread over a fresh empty duel in the given state (spare Null
        /// cards in the neutral graveyard) and lets its queued actions play out, as the duel waits
        /// for them between two moves; then drops the duel. Attacks play their screen from the
        /// About layout (the main menu's focus ends the campaign) and come back there.
        /// </summary>
        private static void InDuel(string state, params Action[] steps)
        {
            TestGame.ToMainMenu();
            LayoutScreen menu = null, home = null, attack = null;
            ScreenTransition oldContinue = null, oldSkip = null;
            string context = TestGame.Run(() => ALDARO_Game.Manager_Time.CurrentContext);
            try
            {
                TestGame.Run(() =>
                {
                    menu = ALDARO_Game.Manager_Screen.Layout;
                    home = (LayoutScreen)ALDARO_Game.Manager_Screen.GetScreen("AboutLayout_01");
                    attack = (LayoutScreen)ALDARO_Game.Manager_Screen.GetScreen("DuelAttackLayout_01");
                    ALDARO_Game.Manager_Screen.TriggerTransition(new TransitionInstant(menu, home));
                });
                Assert.True(TestGame.StepUntil(() => ALDARO_Game.Manager_Screen.Layout == home, 600), TestGame.Describe());
                TestGame.Run(() =>
                {
                    STK1Manager_Campaign campaign = ALDARO_Game.Manager_Campaign;
                    campaign.StartNewCampaign(campaign.Campaigns[0]);
                    _duel = new Duel(new Location(new ALDARO.FileTypes.Campaign.Location { Enemies = new string[0] }));
                    _duel.Initialise();
                    campaign.CurrentDuel = _duel;
                    typeof(Duel).GetProperty("CurrentState").SetValue(_duel, state);
                    _duel.PlayerAP = 5;
                    for (int i = 0; i < 3; i++)
                        _duel.Factions[Faction.Neutral].Graveyard.AddTop(Make(new GCM_Null(), new GameCard()).Card);

                    // As the enemy states do, the attack screen is given its way in and out.
                    oldContinue = attack.Transitions["Continue"];
                    oldSkip = attack.Transitions["Skip"];
                    home.Transitions["Attack"] = new TransitionInstant(home, attack);
                    attack.Transitions["Continue"] = attack.Transitions["Skip"] = new TransitionInstant(attack, home);
                });
                foreach (Action step in steps)
                {
                    TestGame.Run(step);
                    Settle(home);
                }
            }
            finally
            {
                TestGame.Run(() =>
                {
                    ALDARO_Game.Manager_Campaign.CurrentDuel = null;
                    ALDARO_Game.Manager_Time.CurrentContext = context;
                    if (oldContinue != null) { attack.Transitions["Continue"] = oldContinue; attack.Transitions["Skip"] = oldSkip; }
                    if (home != null) home.Transitions.Remove("Attack");
                });
                TestGame.ToMainMenu();
            }
        }

        /// <summary>
        /// Duel actions tick only in the duel's time context, which the home layout's focus takes
        /// away again when the attack screen comes back to it.
        /// </summary>
        private static void Settle(LayoutScreen home)
        {
            Assert.True(TestGame.StepUntil(() =>
            {
                ALDARO_Game.Manager_Time.CurrentContext = "Duel";
                return !_duel.Blocked && ALDARO_Game.Manager_Screen.Layout == home;
            }, 900), TestGame.Describe());
        }

        /// <summary>
        /// Populates the model from the file with the traits and custom int properties (name,
        /// value pairs) and gives it a card and view, as Manager_Card.BuildCard does.
        /// </summary>
        private static T Make<T>(T model, GameCard file, string traits = "", params object[] props) where T : GameCardModel
        {
            file.Name = file.Name ?? typeof(T).Name;
            file.CardClass = file.CardClass ?? "Test";
            file.Description = file.Description ?? "Test";
            file.Traits = traits.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            file.CustomIntProperties = Enumerable.Range(0, props.Length / 2)
                .Select(i => new GameCard.IntProperty { Name = (string)props[2 * i], Value = (int)props[2 * i + 1] }).ToArray();
            model.Populate(file);

            GameCardView view = new GameCardView();
            view.ResContext = ALDARO_Game.ResourceContexts[RC.Duel];
            new ALDARO.Cards.Card(model, new GameCardController(), view).Initialise();
            return model;
        }

        private static T Put<T>(T model, CardRow row, int column) where T : GameCardModel
        {
            model.CurrentSlot = new GameCardSlot(row, column);
            model.IsCurrentlyDeployed = true;
            _duel.ActiveCards.AddLast(model);
            return model;
        }

        private static GCM_EnemyCreature Zombie(CardRow row, int column, int attack, int health, string traits = "GCTE_Combat_CreatureBasic", params object[] props)
        {
            return Put(Make(new GCM_EnemyCreature(), new GameCardEnemyCreature { Name = "Zombie", Attack = attack, Health = health, RollCost = 1 }, traits, props), row, column);
        }

        private static GCM_PlayerGun PlacedGun(int column, int damage, int ammo, string traits = "GCTP_Combat_Basic")
        {
            return Put(Make(new GCM_PlayerGun(), new GameCardPlayerGun { Damage = damage, Ammo = ammo, APCost = 1 }, traits), CardRow.PlayerDeploy, column);
        }

        private static bool Destroyed(GameCardModel card)
        {
            return card.CurrentSlot == null && _duel.Factions[card.Faction].Graveyard.Cards.Contains(card.Card);
        }
        #endregion

        [Fact]
        public void AttacksResolveThroughTheAttackScreenAndKillsAreDestroyed()
        {
            GCM_EnemyCreature zombie = null, other = null;
            GCM_Barricade wall = null, wall2 = null;
            InDuel("EnemyAttackBarricades", () =>
            {
                zombie = Zombie(CardRow.EnemyDeploy, 2, 4, 3);
                wall = Put(Make(new GCM_Barricade(), new GameCardBarricade { Armour = 1, Health = 3 }), CardRow.Barricades, 2);
                wall2 = Put(Make(new GCM_Barricade(), new GameCardBarricade { Armour = 1, Health = 3 }), CardRow.Barricades, 3);
                other = Zombie(CardRow.EnemyDeploy, 3, 1, 3);

                // A creature attacks only the barricade in its own column, as the state asks it.
                Assert.Equal(new GameCardModel[] { wall }, zombie.GetTargets());
                zombie.Target(zombie.GetFirstTarget());
                // In EnemyEffects the same call is an effect's, and no attack is made.
                typeof(Duel).GetProperty("CurrentState").SetValue(_duel, "EnemyEffects");
                other.OnUseTargeted(wall2);
            });
            // Attack 4 on Armour 1 takes the 3 Health: the barricade is replaced by a Null card.
            Assert.True(Destroyed(wall));
            Assert.Equal(3, wall2.IntProperties["Health"].Value);
            Assert.Contains(_duel.ActiveCards, c => c.InternalClassName == "Null" && c.CurrentSlot.Row == CardRow.Barricades && c.CurrentSlot.Column == 2);

            InDuel("PlayerPlay", () =>
            {
                zombie = Zombie(CardRow.EnemyDeploy, 0, 1, 2);
                // The killing blow of a Fight queues the Destroy.
                Fight fight = new Fight(PlacedGun(0, 2, 3), zombie);
                fight.Resolve();
                Assert.True(fight.Deadly);
                Assert.True(_duel.Blocked);
            });
            Assert.True(Destroyed(zombie));
        }

        [Fact]
        public void AStackLosesItsStackedCreaturesAsTheAttackScreenShows()
        {
            GCM_EnemyCreature host = null;
            GCM_EnemyCreature[] stacked = new GCM_EnemyCreature[2];
            const string crawler = "GCTE_Placement_CreatureStacking GCTE_Combat_CreatureStacking";
            var screen = TestGame.Run(() => ALDARO_Game.Manager_Screen.GetScreen("DuelAttackScreen_01"));
            Func<string, int> shown = field => (int)screen.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
            InDuel("PlayerPlay", () =>
            {
                // Three creatures of 4 Health in one stack.
                host = Zombie(CardRow.EnemyDeploy, 0, 1, 4, crawler);
                for (int i = 0; i < 2; i++)
                {
                    stacked[i] = Make(new GCM_EnemyCreature(), new GameCardEnemyCreature { Name = "Zombie", Attack = 1, Health = 4, RollCost = 1 }, crawler);
                    stacked[i].Target(host);
                }
            }, () =>
            {
                Assert.Equal(12, host.IntProperties["Health"].Value);
                // Attack 6 stops at the wall line 8 and the top creature comes off.
                PlacedGun(0, 6, 1).Target(host);
            }, () =>
            {
                Assert.Equal(8, host.IntProperties["Health"].Value);
                Assert.Equal(2, host.IntProperties["StackDepth"].Value);
                Assert.Equal((8, 2), (shown("Health"), shown("StackDepth")));
                Assert.Contains(stacked[1].Card, _duel.Factions[Faction.Enemy].Graveyard.Cards);
                // KillStack: Attack 5 goes through the wall line and takes a level.
                PlacedGun(1, 5, 1, "GCTP_Combat_Basic GCTP_Special_KillStack").Target(host);
            }, () =>
            {
                Assert.Equal((3, 1), (shown("Health"), shown("StackDepth")));
                Assert.Equal(3, host.IntProperties["Health"].Value);
                Assert.Empty(host.Children);
                Assert.False(host.IntProperties.ContainsKey("StackDepth"));
            });
        }

        [Fact]
        public void GunsStopWhenOutOfAmmoOrUnarmedAndMeleeIsSpent()
        {
            GCM_EnemyCreature zombie = null;
            GCM_PlayerGun gun = null, slow = null;
            InDuel("PlayerPlay", () =>
            {
                zombie = Zombie(CardRow.EnemyDeploy, 1, 1, 20);
                gun = PlacedGun(1, 3, 1, "GCTP_Combat_Basic GCTP_Combat_Ammo");
                Assert.True(gun.CanTargetForCombat(zombie));
                gun.Target(zombie);
                Assert.Equal(4, _duel.PlayerAP);
                Assert.Equal(0, gun.IntProperties["Ammo"].Value);
                Assert.True(gun.Traits.Contains("GCTP_Combat_AmmoEmpty"));
                Assert.False(gun.CanTargetForCombat(zombie));
            }, () =>
            {
                // A reload fills the Ammo and the gun fires again.
                gun.IntProperties["Ammo"].Reset();
                Assert.False(gun.Traits.Contains("GCTP_Combat_AmmoEmpty"));
                Assert.True(gun.CanTargetForCombat(zombie));

                // A delayed gun re-arms at its turn start.
                slow = PlacedGun(2, 3, 1, "GCTP_Combat_Basic GCTP_Combat_Delayed");
                slow.Target(zombie);
                Assert.False(slow.CanTargetForCombat(zombie));
            }, () =>
            {
                slow.OnTurnStart();
                Assert.True(slow.CanTargetForCombat(zombie));
            }, () =>
            {
                // A melee card strikes once and goes to the graveyard.
                GCM_PlayerMelee knife = Make(new GCM_PlayerMelee(), new GameCardPlayerMelee { Damage = 2, APCost = 1 }, "GCTP_Combat_Melee");
                Assert.Equal(new GameCardModel[] { zombie }, knife.GetTargets());
                knife.Target(zombie);
                Assert.Contains(knife.Card, _duel.Factions[Faction.Player].Graveyard.Cards);
                Assert.Equal(2, _duel.PlayerAP);
            });
            // Each of the three strikes resolved on the zombie: 20 - 3 - 3 - 2.
            Assert.Equal(12, zombie.IntProperties["Health"].Value);
        }

        [Fact]
        public void EnemiesInTheBarricadesRowHurtThePlayerOrTakeHisAP()
        {
            GCM_EnemyCreature bloater = null;
            InDuel("EnemyAttackPlayer", () =>
            {
                GCM_EnemyCreature far = Zombie(CardRow.EnemyDeploy, 0, 3, 2, "GCTE_Inflict_Damage");
                far.OnTurnStart();
                Assert.Equal(50, _duel.PlayerHealth);
                // A tunneler reaches the player from there.
                Zombie(CardRow.EnemyDeploy, 1, 2, 2, "GCTE_Inflict_Damage GCTE_Special_Tunneler").OnTurnStart();
                Assert.Equal(48, _duel.PlayerHealth);

                // At the barricades the state's attack action makes it hit.
                GCM_EnemyCreature near = Zombie(CardRow.Barricades, 2, 3, 2, "GCTE_Inflict_Damage GCTE_Inflict_DrainAP", "DrainAP", 2);
                _duel.EnqueueAction(new DuelAction_EnemyAttackPlayer(near));
                Zombie(CardRow.Barricades, 3, 1, 2, "GCTE_Inflict_StealAP").OnTurnStart();
                bloater = Zombie(CardRow.Barricades, 4, 1, 2, "GCTE_Inflict_Kamikaze", "Explosive", 6);
                bloater.OnTurnStart();
                Assert.Equal(42, _duel.PlayerHealth);
                Assert.Equal(-1, _duel.PlayerAPModifier);
                Assert.Equal(1, _duel.EnemyRollModifier);
            });
            Assert.Equal(39, _duel.PlayerHealth);
            Assert.Equal(-3, _duel.PlayerAPModifier);
            Assert.True(Destroyed(bloater));
        }

        [Fact]
        public void CreaturesRefuseAttackersOutOfRangeOrWithoutScope()
        {
            InDuel("PlayerPlay", () =>
            {
                GCM_EnemyCreature hard = Zombie(CardRow.EnemyDeploy, 0, 1, 5, "GCTE_Combat_CreatureBasic GCTE_Special_HardTarget");
                GCM_EnemyCreature high = Zombie(CardRow.EnemyDeploy, 1, 1, 5, "GCTE_Combat_CreatureBasic GCTE_Special_OutOfReach");
                GCM_EnemyCreature near = Zombie(CardRow.Barricades, 2, 1, 5);
                GCM_PlayerGun plain = PlacedGun(1, 1, 1), scoped = PlacedGun(2, 1, 1, "GCTP_Combat_Basic GCTP_Special_Scoped");
                GCM_PlayerGun sniper = PlacedGun(3, 1, 1, "GCTP_Combat_Basic GCTP_Combat_LongRanged");
                GCM_PlayerGun shotgun = PlacedGun(1, 1, 1, "GCTP_Combat_Basic GCTP_Combat_ShortRanged");
                GCM_PlayerMelee knife = Make(new GCM_PlayerMelee(), new GameCardPlayerMelee { Damage = 2, APCost = 1 }, "GCTP_Combat_Melee");

                Assert.Equal(new GameCardModel[] { high, near }, plain.GetTargets());
                Assert.Equal(new GameCardModel[] { hard, high, near }, scoped.GetTargets());
                Assert.Equal(new GameCardModel[] { hard, high, near }, sniper.GetTargets());
                // Short range: the Barricades row or its own column, and never out of reach.
                Assert.Equal(new GameCardModel[] { near }, shotgun.GetTargets());
                Assert.Equal(new GameCardModel[] { near }, knife.GetTargets());
                // No AP, no shot.
                _duel.PlayerAP = 0;
                Assert.Empty(sniper.GetTargets());
            });
        }

        [Fact]
        public void EnemySpecialsBoostHealAndAttachAtTurnStart()
        {
            GCM_EnemyCreature host = null, symbiote = null;
            InDuel("EnemyAttackPlayer", () =>
            {
                GCM_EnemyCreature booster = Zombie(CardRow.EnemyDeploy, 1, 1, 5, "GCTE_Special_BoostNeighbours", "Boost", 2);
                GCM_EnemyCreature left = Zombie(CardRow.EnemyDeploy, 0, 1, 5), far = Zombie(CardRow.EnemyDeploy, 3, 1, 5);
                booster.OnTurnStart();
                booster.OnTurnStart();
                Assert.Equal(3, left.IntProperties["Attack"].Value);
                Assert.Equal(1, far.IntProperties["Attack"].Value);
                booster.OnDie();
                Assert.Equal(1, left.IntProperties["Attack"].Value);

                // The empath takes over up to 2 of a wounded kin's wounds, keeping 1 Health.
                GCM_EnemyCreature empath = Zombie(CardRow.EnemyDeploy, 4, 1, 3, "GCTE_Special_Empath", "Empath", 2);
                far.IntProperties["Health"].Value = 1;
                empath.OnTurnStart();
                far.OnTurnStart();
                Assert.Equal(3, far.IntProperties["Health"].Value);
                Assert.Equal(1, empath.IntProperties["Health"].Value);

                host = Zombie(CardRow.Barricades, 2, 1, 4);
                symbiote = Zombie(CardRow.Barricades, 3, 2, 3, "GCTE_Combat_CreatureBasic GCTE_Special_Symbiote");
                symbiote.OnTurnStart();
            });
            // The symbiote left its slot to a Null card and lends the host its Attack and Health.
            Assert.Equal(new GameCardModel[] { symbiote }, host.Children);
            Assert.Null(symbiote.CurrentSlot);
            Assert.Equal(3, host.IntProperties["Attack"].Value);
            Assert.Equal(7, host.IntProperties["Health"].Value);
        }

        [Fact]
        public void ACardWithSevenShownPropertiesLaysOutSixIcons()
        {
            GameCardView view = null;
            InDuel("PlayerPlay", () =>
            {
                // Card data may show any number of the properties that have icons.
                GCM_EnemyCreature creature = new GCM_EnemyCreature();
                creature.Populate(new GameCardEnemyCreature { Name = "Shown", CardClass = "Test", Description = "Test", Attack = 1, Health = 5, RollCost = 1,
                    CustomIntProperties = new[] { "Acid", "Poison", "Explosive", "StackDepth", "RollMod", "APMod", "DrawMod" }
                        .Select(n => new GameCard.IntProperty { Name = n, Value = 1, ShowProperty = true }).ToArray() });
                view = new GameCardView();
                view.ResContext = ALDARO_Game.ResourceContexts[RC.Duel];
                new ALDARO.Cards.Card(creature, new GameCardController(), view).Initialise();
                Put(creature, CardRow.EnemyDeploy, 0);
                view.Subscribe();
            }, () =>
            {
                Assert.True(view.IsLoaded);
                Assert.Equal(6, view.DrawableIcons.Select(i => i.IconOrigin).Distinct().Count());
            });
        }

        [Fact]
        public void PoisonTicksAndDismemberedVictimsLeaveNoCorpse()
        {
            GCM_EnemyCreature poisoned = null, victim = null;
            InDuel("PlayerPlay", () =>
            {
                GCM_PlayerGun gun = PlacedGun(0, 1, 1, "GCTP_Combat_Basic GCT_Combat_Poison GCTP_Special_Dismember");
                poisoned = Zombie(CardRow.EnemyDeploy, 0, 1, 4);
                new Fight(gun, poisoned).Resolve();
                poisoned.OnTurnEnd();
                Assert.Equal(2, poisoned.IntProperties["Health"].Value);
                poisoned.OnTurnEnd();
                poisoned.OnTurnEnd();

                victim = Zombie(CardRow.EnemyDeploy, 1, 1, 1);
                new Fight(gun, victim).Resolve();
            });
            // Poison kills through Destroy; a dismembered victim is in no graveyard.
            Assert.True(Destroyed(poisoned));
            Assert.Null(victim.CurrentSlot);
            Assert.DoesNotContain(victim.Card, _duel.Factions[Faction.Enemy].Graveyard.Cards);
        }
    }
}
