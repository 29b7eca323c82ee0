/*
 * Tests card effect traits inside the running game. Every test goes through InDuel, which waits
 * out the start-up screens, switches the time context to "Duel", builds an empty duel with NewDuel
 * and runs the test body in one game-thread call. Settle then steps frames until the duel is no
 * longer blocked, and the finally block drops the current duel and restores the context. Cards are
 * built by Make from a file description, trait names and custom numbers, and placed on the table
 * by Put. The static _duel field is shared by every helper, so checks run after InDuel returns
 * read the duel that test built.
 */
using System;
using System.Linq;
using ALDARO.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;
using ALDARO.GameLogic;
using ALDARO.GameLogic.DuelStates;
using Xunit;
using FC = ALDARO.FileTypes.Cards;

namespace ALDARO.Tests
{
    /// <summary>
    /// The effect traits, family by family, on cards built as Manager_Card.BuildCard builds them
    /// (the traits from the factory, the numbers from custom properties) on the table of a duel
    /// made current in the running game. Queued DuelActions play out on the game's own timeline.
    /// </summary>
    [Collection("Game")]
    public class EffectTraitTests
    {
        #region table
        /// <summary>
        /// A player-turn state with no selection handling of its own, for the player's cards.
        /// </summary>
        private const string PlayerSide = "PlayerTurnEnd";
        /// <summary>
        /// Kept after InDuel clears the campaign's current duel, so the TestGame.Run checks that
        /// follow a test still reach its cards and factions.
        /// </summary>
        private static Duel _duel;

        /// <summary>
        /// A fresh empty duel in the given state, with spare Null cards in the neutral graveyard.
        /// </summary>
        private static void NewDuel(string state)
        {
            // A campaign is started only when none has a map yet, using the first listed one;
            // later tests reuse it.
            STK1Manager_Campaign campaign = ALDARO_Game.Manager_Campaign;
            if (campaign.CurrentMap == null)
                campaign.StartNewCampaign(campaign.Campaigns[0]);

            // The location names no enemies, so the table holds only the cards each test places
            // itself.
            _duel = new Duel(new Location(new ALDARO.FileTypes.Campaign.Location { Enemies = new string[0] }));
            // The state is forced after Initialise and after the duel is made current, so the test
            // starts in the state it asked for whatever Initialise sets.
            _duel.Initialise();
            campaign.CurrentDuel = _duel;
            State(state);
            // Five AP, so two targeted cards at APCost 1 each leave 5 - 1 - 1 = 3, as the acid and
            // poison test checks.
            _duel.PlayerAP = 5;

            // After Destroy and Replace, tests expect a Null card in each slot that was freed;
            // three are kept ready.
            for (int i = 0; i < 3; i++)
                _duel.Factions[Faction.Neutral].Graveyard.AddTop(Make(new GCM_Null(), new FC.GameCard()).Card);
        }

        /// <summary>
        /// The duel's state is only set by its own state machine; the tests put it where they need.
        /// </summary>
        private static void State(string state)
        {
            // Set by reflection, so no focus change runs; the stun test calls OnTakeFocus and
            // OnLoseFocus by hand.
            typeof(Duel).GetProperty("CurrentState").SetValue(_duel, state);
        }

        /// <summary>
        /// Runs the test on the game thread, then lets the queued actions finish and drops the duel.
        /// </summary>
        private static void InDuel(string state, Action test)
        {
            // The main menu drops any campaign and duel as it takes focus, so the start-up
            // splashes must be over first.
            Assert.True(TestGame.StepUntil(() => !ALDARO_Game.Manager_Screen.Layout.Name.StartsWith("Splash") && ALDARO_Game.Manager_Screen.Layout.Name != "DevLayout_01", 900));

            // Duel actions play on a timeline that runs only in the duel layouts' time context.
            string context = TestGame.Run(() => ALDARO_Game.Manager_Time.CurrentContext);
            // The finally block restores the time context and clears the duel even when an
            // assertion fails, so later tests in the "Game" collection do not inherit them.
            try
            {
                // One game-thread call, so no frame runs between setting the context, building the
                // duel and the body; queued actions cannot start early.
                TestGame.Run(() => { ALDARO_Game.Manager_Time.CurrentContext = "Duel"; NewDuel(state); test(); });
                // Runs outside Run so that frames advance and the actions the body queued play out
                // before the checks after InDuel.
                Settle();
            }
            finally
            {
                TestGame.Run(() =>
                {
                    // Only the campaign's link goes; _duel still holds the finished duel.
                    ALDARO_Game.Manager_Campaign.CurrentDuel = null;
                    ALDARO_Game.Manager_Time.CurrentContext = context;
                });
            }
        }

        /// <summary>
        /// Up to 600 frames for every queued action to finish; a duel still blocked after that
        /// fails the test.
        /// </summary>
        private static void Settle()
        {
            Assert.True(TestGame.StepUntil(() => !_duel.Blocked, 600));
        }

        /// <summary>
        /// Traits are space-separated; props are name, value pairs of custom int properties.
        /// </summary>
        private static T Make<T>(T model, FC.GameCard file, string traits = "", params object[] props) where T : GameCardModel
        {
            // The name is the model's type name, such as "GCM_Barricade".
            file.Name = typeof(T).Name;
            // A class the caller set on the file is kept; otherwise "Test".
            file.CardClass = file.CardClass ?? "Test";
            file.Description = "";
            // Empty entries are dropped, so the default "" gives a card with no traits.
            file.Traits = traits.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Props are read in pairs: ("Heal", 3) becomes one property Heal = 3; with integer
            // division a trailing odd item is ignored, and a value that is not a boxed int throws
            // on the cast.
            file.CustomIntProperties = Enumerable.Range(0, props.Length / 2)
                .Select(i => new FC.GameCard.IntProperty { Name = (string)props[2 * i], Value = (int)props[2 * i + 1] })
                .ToArray();
            model.Populate(file);

            GameCardView view = new GameCardView();
            // The view takes the duel's resource context, as a card built for the table would.
            view.ResContext = ALDARO_Game.ResourceContexts[RC.Duel];
            // The Card is not kept here; tests reach it through model.Card.
            new Card(model, new GameCardController(), view).Initialise();
            return model;
        }

        /// <summary>
        /// Places a card directly: slot, deployed flag and the active list, with no duel action
        /// queued.
        /// </summary>
        private static T Put<T>(T model, CardRow row, int column) where T : GameCardModel
        {
            model.CurrentSlot = new GameCardSlot(row, column);
            model.IsCurrentlyDeployed = true;
            _duel.ActiveCards.AddLast(model);
            return model;
        }

        private static GCM_EnemyCreature Creature(int column, int health, string traits = "", params object[] props)
        {
            // Attack 2, Armour 2, RollCost 1; only health varies. With Armour 2, acid at 1 a turn
            // needs two turns to strip it.
            return Put(Make(new GCM_EnemyCreature(), new FC.GameCardEnemyCreature { Attack = 2, Armour = 2, Health = health, RollCost = 1 }, traits, props), CardRow.EnemyDeploy, column);
        }

        private static GCM_Barricade Barricade(int column, int health)
        {
            // Armour 1; health varies per test.
            return Put(Make(new GCM_Barricade(), new FC.GameCardBarricade { Armour = 1, Health = health }), CardRow.Barricades, column);
        }

        private static GCM_PlayerInstantTargeted PlayerTargeted(string trait, params object[] props)
        {
            // APCost 1, the cost behind every AP figure these tests check.
            return Make(new GCM_PlayerInstantTargeted(), new FC.GameCardPlayerInstantTargeted { APCost = 1 }, trait, props);
        }

        private static GCM_PlayerInstant PlayerInstant(string trait, params object[] props)
        {
            return Make(new GCM_PlayerInstant(), new FC.GameCardPlayerInstant { APCost = 1 }, trait, props);
        }

        /// <summary>
        /// The current value, not BaseValue, so wounds and heals show.
        /// </summary>
        private static int Health(GameCardModel card) { return card.IntProperties["Health"].Value; }

        private static bool InGraveyard(GameCardModel card, Faction faction)
        {
            // Checks one faction's graveyard, since used cards go to their owner's.
            return _duel.Factions[faction].Graveyard.Cards.Contains(card.Card);
        }
        #endregion

        [Fact]
        public void AcidAndPoisonTickOnTheVictimAndPoisonKillsThroughDestroy()
        {
            GCM_EnemyCreature zombie = null;
            InDuel(PlayerSide, () =>
            {
                // Health 3, so poison at 2 leaves 1 after one turn and kills on the second.
                zombie = Creature(0, 3);
                GCM_Barricade wall = Barricade(4, 5);
                GCM_PlayerInstantTargeted acid = PlayerTargeted("GCT_Effect_Acid", "Acid", 1);
                GCM_PlayerInstantTargeted poison = PlayerTargeted("GCT_Effect_Poison", "Poison", 2);

                // The player's acid hits enemies only, never the neutral barricades.
                Assert.Equal(new GameCardModel[] { zombie }, acid.GetTargets());
                Assert.False(poison.CanTargetForEffects(wall));

                // Each use costs APCost 1, hence 5 - 2 = 3 AP below.
                acid.Target(zombie);
                poison.Target(zombie);
                Assert.True(InGraveyard(acid, Faction.Player));
                Assert.Equal(3, _duel.PlayerAP);

                // First turn end: acid takes armour 2 → 1, poison takes health 3 → 1; no action is
                // queued.
                zombie.OnTurnEnd();
                Assert.Equal(1, zombie.IntProperties["Armour"].Value);
                Assert.Equal(1, Health(zombie));
                Assert.False(_duel.Blocked);

                // Second turn end: armour 1 → 0 and poison exceeds the remaining health, so a
                // destroy is queued and the duel blocks until Settle lets it run.
                zombie.OnTurnEnd();
                Assert.Equal(0, zombie.IntProperties["Armour"].Value);
                Assert.True(_duel.Blocked);
            });

            // Destroy put a Null card in the slot and the creature in the enemy graveyard.
            TestGame.Run(() =>
            {
                // These checks run after Settle, once the queued destroy has played out.
                Assert.Null(zombie.CurrentSlot);
                Assert.True(InGraveyard(zombie, Faction.Enemy));
                Assert.Contains(_duel.ActiveCards, c => c.InternalClassName == "Null" && c.CurrentSlot.Column == 0);
            });
        }

        [Fact]
        public void RemoveModsUndoesEachModAndDrawCardsFillsTheHand()
        {
            // Kept outside the lambda for the checks after the queued removals finish.
            GCM_PlayerGun gun = null;
            GCM_PlayerGunMod mod = null;
            GCM_PlayerBarricadeMod plate = null;
            GCM_Barricade wall = null;
            InDuel(PlayerSide, () =>
            {
                // Damage 2, Ammo 3; the mod adds 2 damage and 1 ammo, so Attack reads 2 + 2 = 4.
                gun = Put(Make(new GCM_PlayerGun(), new FC.GameCardPlayerGun { APCost = 1, Damage = 2, Ammo = 3 }), CardRow.PlayerDeploy, 0);
                mod = Make(new GCM_PlayerGunMod(), new FC.GameCardPlayerGunMod { DamageModifier = 2, AmmoModifier = 1 });
                // DoMod changes the numbers and OnModded attaches the mod to its host; both are
                // called, as a real play would.
                mod.DoMod(gun);
                gun.OnModded(mod);
                Assert.Equal(4, gun.IntProperties["Attack"].Value);

                wall = Barricade(1, 5);
                plate = Make(new GCM_PlayerBarricadeMod(), new FC.GameCardPlayerBarricadeMod { HealthModifier = 2 });
                plate.DoMod(wall);
                wall.OnModded(plate);

                // The player strips no mods of his own; the enemy does.
                Assert.False(PlayerTargeted("GCT_Effect_RemoveMods").CanTargetForEffects(gun));
                var crowbar = Make(new GCM_EnemyInstantTargeted(), new FC.GameCardEnemyInstantTargeted(), "GCT_Effect_RemoveMods");
                // The removal is queued; its result is checked after Settle.
                crowbar.Target(gun);
                Assert.True(InGraveyard(crowbar, Faction.Enemy));

                // The barricade-only form refuses a gun and takes the barricade's mods.
                var tearDown = Make(new GCM_EnemyInstantTargeted(), new FC.GameCardEnemyInstantTargeted(), "GCTE_Effect_RemoveBarricadeMods");
                Assert.False(tearDown.CanTargetForEffects(gun));
                tearDown.Target(wall);

                // Three blank player instants in the deck to be drawn.
                for (int i = 0; i < 3; i++)
                    _duel.Factions[Faction.Player].DuelDeck.AddTop(PlayerInstant("").Card);
                // Draws 2 of the 3: hand 2, deck 1.
                PlayerInstant("GCT_Effect_DrawCards", "DrawCards", 2).OnUse();
                Assert.Equal(2, _duel.Factions[Faction.Player].Hand.Count);
                Assert.Equal(1, _duel.Factions[Faction.Player].DuelDeck.Count);
                // A short deck hands over what it has, each view set up as in a full draw.
                PlayerInstant("GCT_Effect_DrawCards", "DrawCards", 2).OnUse();
                // Only one card was left, so the deck empties with three in hand.
                Assert.Equal(0, _duel.Factions[Faction.Player].DuelDeck.Count);
                Assert.All(_duel.Factions[Faction.Player].Hand.Cards, c => Assert.Equal(1, c.View.Subscribers));
            });

            TestGame.Run(() =>
            {
                // After the removal: Attack back to 2, base ammo 3 again, no children, mod in the
                // player's graveyard.
                Assert.Equal(2, gun.IntProperties["Attack"].Value);
                Assert.Equal(3, gun.IntProperties["Ammo"].BaseValue);
                Assert.Empty(gun.Children);
                Assert.True(InGraveyard(mod, Faction.Player));
                // The wall's base health is back to 5 without the plate's +2.
                Assert.Equal(5, wall.IntProperties["Health"].BaseValue);
                Assert.Empty(wall.Children);
            });
        }

        [Fact]
        public void EnemyHealsPickTheWeakestAndStopAtTheMaximum()
        {
            InDuel("EnemyEffects", () =>
            {
                // Health 6 at its maximum, so it is no target for its own heal.
                GCM_EnemyCreature nurse = Creature(0, 6, "GCTE_Effect_HealWeakest", "Heal", 3);
                GCM_EnemyCreature weak = Creature(1, 5);
                GCM_EnemyCreature weaker = Creature(2, 5);
                GCM_EnemyCreature self = Creature(3, 5, "GCTE_Effect_HealSelf", "Heal", 9);
                // Health 4 and 1, each below a maximum of 5; targets come weakest first.
                weak.IntProperties["Health"].Value = 4;
                weaker.IntProperties["Health"].Value = 1;

                // Unhurt cards are no target and an unhurt healer does not act.
                Assert.Equal(new GameCardModel[] { weaker, weak }, nurse.GetTargets());
                Assert.False(self.CanUse());

                // The weakest is healed by 3: 1 + 3 = 4.
                nurse.Target(nurse.GetFirstTarget());
                Assert.Equal(4, Health(weaker));

                // Heal 9 from 2 stops at the maximum of 5.
                self.IntProperties["Health"].Value = 2;
                Assert.True(self.CanUse());
                self.OnUse();
                Assert.Equal(5, Health(self));

                // Outside EnemyEffects a creature's heal does nothing.
                State("EnemyAttackBarricades");
                Assert.False(nurse.CanTargetForEffects(weak));
                nurse.OnUseTargeted(weak);
                Assert.Equal(4, Health(weak));

                // The instant heals every hurt creature, each up to its own maximum.
                Make(new GCM_EnemyInstant(), new FC.GameCardEnemyInstant(), "GCTE_Effect_HealAll", "Heal", 3).OnUse();
                Assert.Equal(5, Health(weak));
                Assert.Equal(5, Health(weaker));
                Assert.Equal(6, Health(nurse));
            });
        }

        [Fact]
        public void CreatureEffectsActInEnemyEffectsOnly()
        {
            InDuel("EnemyAttackBarricades", () =>
            {
                // Barricade damage 3, player damage 4, rage 2; the player starts at 50 health.
                GCM_EnemyCreature batter = Creature(0, 5, "GCTE_Effect_DamageBarricade GCTE_Effect_DamagePlayer GCTE_Effect_Rage",
                    "BarricadeDamage", 3, "PlayerDamage", 4, "Rage", 2);
                GCM_Barricade wall = Barricade(4, 5);

                Assert.Empty(batter.GetTargets());
                Assert.False(batter.CanUse());
                batter.OnUseTargeted(wall);
                batter.OnUse();
                Assert.Equal(5, Health(wall));
                Assert.Equal(50, _duel.PlayerHealth);

                // In EnemyEffects the wall becomes its target.
                State("EnemyEffects");
                Assert.Equal(wall, batter.GetFirstTarget());
                batter.Target(wall);
                // 5 - 3 = 2, with no action queued.
                Assert.Equal(2, Health(wall));
                Assert.False(_duel.Blocked);
                // A second hit of 3 on 2 health queues the wall's destruction, so the duel blocks.
                batter.Target(wall);
                Assert.True(_duel.Blocked);

                // Rage comes with a wound and goes once healed; the player is hit meanwhile.
                batter.IntProperties["Health"].Value = 3;
                batter.OnUse();
                Assert.Equal(46, _duel.PlayerHealth);
                Assert.Equal(4, batter.IntProperties["Attack"].Value);
                // Back at full health, OnUse drops the rage bonus: Attack 2.
                batter.IntProperties["Health"].Value = 5;
                batter.OnUse();
                Assert.Equal(2, batter.IntProperties["Attack"].Value);
            });
        }

        [Fact]
        public void DevourResurrectSnatchAndFogChangeTheTableAndHands()
        {
            GCM_EnemyCreature glutton = null;
            GCM_Barricade wall = null;
            InDuel("EnemyEffects", () =>
            {
                // Column 2 sits in front of the wall in column 2; the barricade in column 3 is
                // weaker but not in front.
                glutton = Creature(2, 5, "GCTE_Effect_Devour");
                wall = Barricade(2, 4);
                GCM_Barricade aside = Barricade(3, 1);

                // Only the barricade in front, and only once it is weak enough to swallow.
                Assert.Empty(glutton.GetTargets());
                // Health 2 makes the wall weak enough to swallow.
                wall.IntProperties["Health"].Value = 2;
                Assert.Equal(new GameCardModel[] { wall }, glutton.GetTargets());
                glutton.Target(wall);
                // The swallowed wall's 2 health is added: 5 + 2 = 7.
                Assert.Equal(7, Health(glutton));

                // Killed while stunned, to check that resurrection clears both.
                GCM_EnemyCreature dead = Creature(4, 5);
                dead.IntProperties["Health"].Value = 0;
                dead.Stunned = true;
                dead.OnDie();
                GCM_EnemyCreature necromancer = Creature(0, 5, "GCTE_Effect_Resurrect");
                Assert.True(necromancer.CanUse());
                // The creature returns to the enemy hand at full health, unstunned, leaving the
                // graveyard empty of it.
                necromancer.OnUse();
                Assert.False(InGraveyard(dead, Faction.Enemy));
                Assert.Contains(dead.Card, _duel.Factions[Faction.Enemy].Hand.Cards);
                Assert.Equal(5, Health(dead));
                Assert.False(dead.Stunned);
                Assert.False(necromancer.CanUse());

                // Snatch discards the player's hand and FogOfWar 1 sets the draw modifier to -1.
                GCM_EnemyCreature grabber = Creature(1, 5, "GCTE_Effect_Snatch GCTE_Effect_FogOfWar", "FogOfWar", 1);
                Card held = PlayerInstant("").Card;
                _duel.Factions[Faction.Player].Hand.AddTop(held);
                grabber.OnUse();
                Assert.Equal(0, _duel.Factions[Faction.Player].Hand.Count);
                Assert.Contains(held, _duel.Factions[Faction.Player].Graveyard.Cards);
                Assert.Equal(-1, _duel.PlayerDrawModifier);
            });

            // Replace moved the creature into the barricade's slot and a Null card into its own.
            TestGame.Run(() =>
            {
                // Checked after Settle: Replace put the glutton in the barricade row and a Null
                // card in its own slot.
                Assert.Equal(CardRow.Barricades, glutton.CurrentSlot.Row);
                Assert.True(InGraveyard(wall, Faction.Neutral));
                Assert.Contains(_duel.ActiveCards, c => c.InternalClassName == "Null" && c.CurrentSlot.Row == CardRow.EnemyDeploy);
            });
        }

        [Fact]
        public void PlayerHealthStopsAtTheMaximumUnlessBoostedAndAPIsGainedAndCarried()
        {
            InDuel(PlayerSide, () =>
            {
                // Heal 10 at full health (50 of 50) is refused.
                GCM_PlayerInstant bandage = PlayerInstant("GCTP_Effect_HealPlayer", "Heal", 10);
                Assert.False(bandage.CanUse());
                _duel.PlayerHealth = 45;
                Assert.True(bandage.CanUse());
                // 45 + 10 stops at 50.
                bandage.OnUse();
                Assert.Equal(50, _duel.PlayerHealth);

                // Boost 5 raises both the maximum and the current health: 55.
                PlayerInstant("GCTP_Effect_BoostPlayerHealth", "BoostHealth", 5).OnUse();
                Assert.Equal(55, _duel.PlayerMaxHealth);
                Assert.Equal(55, _duel.PlayerHealth);

                // A mod heals at its host's turn start, up to the maximum.
                GameCardModel host = Put(Make(new GCM_PlayerBarricade(), new FC.GameCardPlayerBarricade { Armour = 1, Health = 5 }), CardRow.Barricades, 0);
                // Heal 3 at each turn start of its host, plus carrying AP.
                GCM_PlayerBarricadeMod kit = Make(new GCM_PlayerBarricadeMod(), new FC.GameCardPlayerBarricadeMod(), "GCTP_Effect_HealPlayerOnTurn GCTP_Effect_CarryAP", "Heal", 3);
                kit.DoMod(host);
                host.OnModded(kit);
                // 53 + 3 stops at 55.
                _duel.PlayerHealth = 53;
                host.OnTurnStart();
                Assert.Equal(55, _duel.PlayerHealth);

                // The instant costs 1 AP and gains 3: 2 - 1 + 3 = 4.
                _duel.PlayerAP = 2;
                PlayerInstant("GCTP_Effect_GainAP", "GainAP", 3).OnUse();
                Assert.Equal(4, _duel.PlayerAP);
                // Turn end moves the 4 unspent AP into the modifier and leaves 0.
                host.OnTurnEnd();
                Assert.Equal(4, _duel.PlayerAPModifier);
                Assert.Equal(0, _duel.PlayerAP);

                // Off the host, the mod no longer acts.
                kit.UndoMod(host);
                // Removed from its host, the mod adds nothing: the modifier stays 4.
                host.OnTurnEnd();
                Assert.Equal(4, _duel.PlayerAPModifier);
            });
        }

        [Fact]
        public void StunMakesTheCreatureSkipItsNextEnemyTurn()
        {
            InDuel(PlayerSide, () =>
            {
                // Player damage 4, so an unstunned turn takes 50 to 46.
                GCM_EnemyCreature howler = Creature(0, 5, "GCTE_Effect_DamagePlayer", "PlayerDamage", 4);
                GCM_PlayerInstantTargeted taser = PlayerTargeted("GCTP_Effect_Stun");
                taser.Target(howler);
                Assert.True(howler.Stunned);
                // An already stunned creature is no stun target.
                Assert.False(PlayerTargeted("GCTP_Effect_Stun").CanTargetForEffects(howler));

                // The EnemyEffects state is driven by hand: focus, one update, focus lost.
                State("EnemyEffects");
                DuelState effects = _duel.States["EnemyEffects"];
                effects.OnTakeFocus();
                effects.Update();
                // The stunned creature acts on nothing, so the state completes at once with no
                // action queued and the player unhurt.
                Assert.True(effects.Complete);
                Assert.False(_duel.Blocked);
                Assert.Equal(50, _duel.PlayerHealth);
                effects.OnLoseFocus();

                // The stun ends with that enemy turn; the next one acts.
                howler.OnTurnEnd();
                effects.OnTakeFocus();
                effects.Update();
                Assert.True(_duel.Blocked);
                effects.OnLoseFocus();

                // StunAll stuns every enemy creature on the table.
                GCM_EnemyCreature other = Creature(1, 5);
                PlayerInstant("GCTP_Effect_StunAll").OnUse();
                Assert.True(howler.Stunned && other.Stunned);
            });
            TestGame.Run(() => Assert.Equal(46, _duel.PlayerHealth));
        }

        [Fact]
        public void ReloadRefillsAmmoRepairStopsAtTheMaximumAndVoidLeavesTheSlotEmpty()
        {
            GCM_Barricade voided = null;
            InDuel(PlayerSide, () =>
            {
                // Ammo 3, full, so Reload refuses it until it is emptied.
                GCM_PlayerGun gun = Put(Make(new GCM_PlayerGun(), new FC.GameCardPlayerGun { APCost = 1, Damage = 2, Ammo = 3 }), CardRow.PlayerDeploy, 0);
                GCM_PlayerInstantTargeted ammo = PlayerTargeted("GCTP_Effect_Reload");
                Assert.False(ammo.CanTargetForEffects(gun));
                gun.IntProperties["Ammo"].Value = 0;
                // Emptied the way combat marks it: 0 ammo plus the AmmoEmpty trait.
                gun.Traits.Add("GCTP_Combat_AmmoEmpty");
                Assert.False(PlayerTargeted("GCTP_Effect_ReloadRocket").CanTargetForEffects(gun));
                // Refills to the base 3 and removes the AmmoEmpty trait.
                ammo.Target(gun);
                Assert.Equal(3, gun.IntProperties["Ammo"].Value);
                Assert.False(gun.Traits.Contains("GCTP_Combat_AmmoEmpty"));

                GCM_Barricade hurt = Barricade(0, 6);
                GCM_Barricade hurter = Barricade(1, 6);
                hurt.IntProperties["Health"].Value = 4;
                hurter.IntProperties["Health"].Value = 2;
                // RepairWeakest picks the lowest: hurter 2 → 5, hurt untouched at 4.
                PlayerInstant("GCTP_Effect_RepairWeakest", "Repair", 3).OnUse();
                Assert.Equal(5, Health(hurter));
                Assert.Equal(4, Health(hurt));
                // Repair 5 on 4 stops at the maximum of 6.
                PlayerTargeted("GCTP_Effect_Repair", "Repair", 5).Target(hurt);
                Assert.Equal(6, Health(hurt));

                voided = Barricade(2, 6);
                PlayerTargeted("GCTP_Effect_VoidBarricade").Target(voided);
            });

            TestGame.Run(() =>
            {
                // Checked after Settle: unlike Destroy, Void leaves nothing in column 2 of the
                // barricade row.
                Assert.Null(voided.CurrentSlot);
                Assert.DoesNotContain(_duel.ActiveCards, c => c.CurrentSlot.Row == CardRow.Barricades && c.CurrentSlot.Column == 2);
            });
        }
    }
}
