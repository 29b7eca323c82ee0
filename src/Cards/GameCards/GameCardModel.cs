/*
 * Holds a game card's rule state: named int, float and string properties, a trait dictionary, and
 * replaceable delegate slots for legality tests, game events and target ordering. The constructor
 * runs InitialiseFlags, InitialiseTests, InitialiseEventHandlers and InitialiseChildren, which
 * subclasses may override, and then assigns a sequential ID. Each legality check passes only if at
 * least one opt-in test passes and no opt-out test fails. Targeting filters the current duel's
 * active cards through these checks and sorts them with a comparer when one is set. Modding links
 * cards: a modder adds or disables traits on its target and records the changes so UndoMod can
 * revert them, while the modded card lists its modders in Children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALDARO.FileTypes.Cards;
using ALDARO.GameLogic.DuelActions;
using Microsoft.Xna.Framework;
using ALDARO.GameLogic;

namespace ALDARO.Cards.GameCards
{
    public class GameCardModel : CardModel
    {
        #region delegates
        public delegate bool BasicTest();
        public delegate void CardEvent();
        public delegate void TargetedEvent(GameCardModel target);
        /// <summary>
        /// The argument is the other card. In the BeTargeted opt-outs it is the card doing the
        /// targeting, because those chains are read from the target.
        /// </summary>
        public delegate bool TargetedTest(GameCardModel other);
        public delegate void CombatEvent(Fight fight);
        #endregion

        /// <summary>
        /// Default illustration path, used until Populate or the setter replaces it.
        /// </summary>
        private string _illustrationTexture                     = "Textures/Cards/Illustrations/TEX_CardImage";

        #region properties
        /// <summary>
        /// Keyed by property name from the card file. Populate uses Dictionary.Add, so a duplicate
        /// name in one file throws an ArgumentException.
        /// </summary>
        public Dictionary<string, GameCardProperty<int>> IntProperties { get; private set; }
        public Dictionary<string, GameCardProperty<float>> FloatProperties { get; private set; }
        public Dictionary<string, GameCardProperty<string>> StringProperties { get; private set; }
        
        /// <summary>
        /// Single factory shared by every card model and by TraitDictionary lookups.
        /// </summary>
        protected static GameCardTraitFactory TraitFactory
        {
            get { return _traitFactory; }
        }

        public TraitDictionary Traits { get; private set; }
        /// <summary>
        /// Both arrays stay null until Populate assigns them, and _doMod iterates them, so the
        /// default DoMod needs a populated card.
        /// </summary>
        public string[] AdditiveTraits { get; private set; }
        public string[] SubtractiveTraits { get; private set; }
        /// <summary>
        /// Records only the traits this card actually added or disabled on a target, so _undoMod
        /// reverts its own changes and nothing that was already there.
        /// </summary>
        public List<string> AppliedAdditiveTraits { get; private set; }
        public List<string> AppliedSubtractiveTraits { get; private set; }
        
        /// <summary>
        /// Set true by _onPlace and false by _onDie. Together with IsDeployed it marks a deployable
        /// card that has not been placed yet, a state that Target, GetTargets, GetNumTargets and
        /// IsTargeted all test.
        /// </summary>
        public bool IsCurrentlyDeployed;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1817:DoNotCallPropertiesThatCloneValuesInLoops", Justification="Will fix if performance problems arise from this area.")]
        public GameCardSlot CurrentSlot
        {
            get;
            set;
        }

        /// <summary>
        /// Hit test against the slot's selection rectangle. All four edges are inclusive, so a tap
        /// exactly on the border counts. A card with no slot is never selected.
        /// </summary>
        public bool IsSelected(Vector2 tap)
        {
            if(CurrentSlot == null)
            {
                return false;
            }

            Rectangle boundary = CurrentSlot.SelectionBoundary;

            if(tap.X >= boundary.Left && 
                tap.X <= boundary.Right && 
                tap.Y <= boundary.Bottom &&
                tap.Y >= boundary.Top)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cards that have modded this card. _onModded appends the modder, and _onUnmodded removes
        /// it.
        /// </summary>
        public LinkedList<GameCardModel> Children { get; private set; }
        private bool _isTargeted;
        
        public void InitialiseChildren()
        {
            Children = new LinkedList<GameCardModel>();
        }

        public void ClearChildren()
        {
            // Iterates over a snapshot because OnUnmodded removes the child from Children inside
            // the loop, and changing the live LinkedList during foreach would throw.
            foreach (var child in Children.ToArray())
            {
                // The child reverts the traits it changed on this card, and then OnUnmodded drops
                // the child and calls the child's OnDie.
                child.UndoMod(this);
                OnUnmodded(child);
            }

            Children.Clear();
        }
        #endregion
        
        #region tests
        public bool IsImportant;
        /// <summary>
        /// Each test field can hold a chain of handlers built with +=. The Can* methods walk the
        /// chain one handler at a time instead of relying on the delegate's single return value.
        /// </summary>
        public TargetedTest TestCanPlaceOptIn;
        public TargetedTest TestCanPlaceOptOut;
        public BasicTest TestCanUseOptIn;
        public BasicTest TestCanUseOptOut;
        public TargetedTest TestCanTargetForCombatOptIn;
        public TargetedTest TestCanTargetForCombatOptOut;
        /// <summary>
        /// These BeTargeted opt-outs are read from the target card, so a target can veto being
        /// chosen even when the attacker's own chains allow it.
        /// </summary>
        public TargetedTest TestCanBeTargetedForCombatOptOut;
        public TargetedTest TestCanTargetForEffectsOptIn;
        public TargetedTest TestCanTargetForEffectsOptOut;
        public TargetedTest TestCanBeTargetedForEffectsOptOut;
        #endregion
        
        #region events
        public CardEvent OnTurnStart;
        public CardEvent OnTurnEnd;

        public TargetedEvent OnPlace;
        public CardEvent OnUse;
        public TargetedEvent OnUseTargeted;
        public CardEvent OnDie;
        public TargetedEvent OnKill;

        /// <summary>
        /// DoMod and UndoMod run on the modding card with the modded card as argument, while
        /// OnModded and OnUnmodded run on the modded card with the modder as argument, as
        /// ClearChildren shows.
        /// </summary>
        public TargetedEvent DoMod;
        public TargetedEvent UndoMod;
        public TargetedEvent OnModded;
        public TargetedEvent OnUnmodded;

        public CombatEvent DoAttack;
        public CombatEvent DoDefend;
        public CombatEvent OnAttacked;
        public CombatEvent OnDefended;
        #endregion
        
        #region comparators
        /// <summary>
        /// A null comparer leaves the matching cards in ActiveCards order.
        /// </summary>
        public IComparer<GameCardModel> PlacementPriorityComparer;
        public IComparer<GameCardModel> CombatTargetPriorityComparer;
        public IComparer<GameCardModel> EffectTargetPriorityComparer;
		#endregion
        
        /// <summary>
        /// Looked up on every access. _onDie and GetTargets dereference it without a check, so they
        /// need an active duel; the count and list helpers return nothing when it is null.
        /// </summary>
        public Duel CurrentDuel { get { return ALDARO_Game.Manager_Campaign.CurrentDuel; } }
        
        // Constructor
        public GameCardModel() : base()
        {
            IntProperties               = new Dictionary<string, GameCardProperty<int>>();
            FloatProperties             = new Dictionary<string, GameCardProperty<float>>();
            StringProperties            = new Dictionary<string, GameCardProperty<string>>();
            Traits                      = new TraitDictionary(this);
            AppliedAdditiveTraits       = new List<string>();
            AppliedSubtractiveTraits    = new List<string>();

            InitialiseFlags();
            InitialiseTests();
            InitialiseEventHandlers();
            InitialiseChildren();

            // The static counter is shared by all subclasses and is never reset, so the first
            // model ever built gets 0, the next gets 1, and so on.
            ID = _idIterator++;
        }

        public string IllustrationTexture
        {
            get
            {
                return _illustrationTexture;
            }
            set
            {
                _illustrationTexture = value;
                // Also runs during Populate, so loading a card posts a "content" update.
                PostUpdate("content");
            }
        }

        public Faction Faction { get; protected set; }
        public bool IsDeployed { get; set; }
        /// <summary>
        /// True when the flag is set, and also true for a deployable card not yet placed regardless
        /// of the flag. Setting it to false therefore has no visible effect in that state.
        /// </summary>
        public bool IsTargeted
        {
            get
            {
                if (_isTargeted)
                {
                    return true;
                }

                if (IsDeployed && !IsCurrentlyDeployed)
                {
                    return true;
                }

                return false;
            }
            set
            {
                _isTargeted = value;
            }
        }
        public string InternalClassName { get; protected set; }

        public int ID { get; private set; }
        private static int _idIterator = 0;

        /// <summary>
        /// Overrides set their own class name and faction. DrawableGameDeck leaves out of its count
        /// any card whose class name is "Null".
        /// </summary>
        protected virtual void InitialiseFlags()
        {
            IsDeployed      = false;
            IsTargeted      = false;
            InternalClassName = "Base";
            Faction = Faction.Neutral;
        }

        // ANY NEW TESTS GO HERE
        // ATTACH FIRST IN THE SET!
        #region tests
        public bool CanPlace(GameCardModel target)
        {
            // Opt-ins act as an OR that stops at the first pass, and opt-outs act as an AND that
            // stops at the first failure. With only the defaults the result is false; if a
            // subclass adds an opt-in returning true, the result becomes true unless some opt-out
            // returns false.
            bool result = false;

            // GetInvocationList needs a non-null chain. InitialiseTests always adds a default
            // handler, so the chain is only empty if an override skips the base call.
            foreach (TargetedTest test in TestCanPlaceOptIn.GetInvocationList())
            {
                if(test(target))
                {
                    result = true;
                    break;
                }
            }

            if (result)
            {
                foreach(TargetedTest test in TestCanPlaceOptOut.GetInvocationList())
                {
                    if(test(target) == false)
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        public bool CanUse()
        {
            bool result = false;

            foreach (BasicTest test in TestCanUseOptIn.GetInvocationList())
            {
                if (test())
                {
                    result = true;
                    break;
                }
            }

            if (result)
            {
                foreach (BasicTest test in TestCanUseOptOut.GetInvocationList())
                {
                    if (test() == false)
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        public bool CanTargetForCombat(GameCardModel other)
        {
            bool result = false;

            // Rejects a null target before its chains are read in the third stage.
            if (other == null)
                return false;

            foreach (TargetedTest test in TestCanTargetForCombatOptIn.GetInvocationList())
            {
                if (test(other))
                {
                    result = true;
                    break;
                }
            }

            if (result)
            {
                foreach (TargetedTest test in TestCanTargetForCombatOptOut.GetInvocationList())
                {
                    if (test(other) == false)
                    {
                        result = false;
                        break;
                    }
                }
            }

            if (result)
            {
                // Third stage: the target's own veto chain is asked, with this card passed as the
                // one doing the targeting.
                foreach (TargetedTest test in other.TestCanBeTargetedForCombatOptOut.GetInvocationList())
                {
                    if (test(this) == false)
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        public bool CanTargetForEffects(GameCardModel other)
        {
            bool result = false;

            if (other == null)
                return false;

            // Follows the same three stages as CanTargetForCombat, using the effect chains.
            foreach (TargetedTest test in TestCanTargetForEffectsOptIn.GetInvocationList())
            {
                if (test(other))
                {
                    result = true;
                    break;
                }
            }

            if (result)
            {
                foreach (TargetedTest test in TestCanTargetForEffectsOptOut.GetInvocationList())
                {
                    if (test(other) == false)
                    {
                        result = false;
                        break;
                    }
                }
            }

            if (result)
            {
                foreach (TargetedTest test in other.TestCanBeTargetedForEffectsOptOut.GetInvocationList())
                {
                    if (test(this) == false)
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        #region default test implementations
        /// <summary>
        /// Default opt-ins return false, so a base card can place, use or target nothing until a
        /// subclass adds an opt-in that returns true. Default opt-outs return true and never veto.
        /// </summary>
        private bool _canPlaceOptIn(GameCardModel other)
        {
            return false;
        }

        private bool _canPlaceOptOut(GameCardModel other)
        {
            return true;
        }

        private bool _canUseOptIn()
        {
            return false;
        }

        private bool _canUseOptOut()
        {
            return true;
        }

        private bool _canTargetForCombatOptIn(GameCardModel other)
        {
            return false;
        }

        private bool _canTargetForCombatOptOut(GameCardModel other)
        {
            return true;
        }

        private bool _canBeTargetedForCombatOptOut(GameCardModel other)
        {
            return true;
        }

        private bool _canTargetForEffectsOptIn(GameCardModel other)
        {
            return false;
        }

        private bool _canTargetForEffectsOptOut(GameCardModel other)
        {
            return true;
        }

        private bool _canBeTargetedForEffectsOptOut(GameCardModel other)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Uses +=, so an override that calls the base method keeps these defaults first in the
        /// invocation list, ahead of its own handlers.
        /// </summary>
        protected virtual void InitialiseTests()
        {
            TestCanPlaceOptIn                       += _canPlaceOptIn;
            TestCanPlaceOptOut                      += _canPlaceOptOut;

            TestCanUseOptIn                         += _canUseOptIn;
            TestCanUseOptOut                        += _canUseOptOut;

            TestCanTargetForCombatOptIn             += _canTargetForCombatOptIn;
            TestCanTargetForCombatOptOut            += _canTargetForCombatOptOut;
            TestCanBeTargetedForCombatOptOut        += _canBeTargetedForCombatOptOut;

            TestCanTargetForEffectsOptIn            += _canTargetForEffectsOptIn;
            TestCanTargetForEffectsOptOut           += _canTargetForEffectsOptOut;
            TestCanBeTargetedForEffectsOptOut       += _canBeTargetedForEffectsOptOut;
        }
        #endregion

        // ANY NEW EVENTS GO HERE
        // ATTACH FIRST IN THE SET!
        #region event handlers
        #region default event implementations
        private void _onTurnStart()
        { }

        private void _onTurnEnd()
        { }

        /// <summary>
        /// Marking the card as currently deployed ends the not-yet-placed state, so Target and
        /// GetTargets switch from placement to use or combat.
        /// </summary>
        private void _onPlace(GameCardModel target)
        {
            Card.View.Subscribe();
            IsCurrentlyDeployed = true;
        }

        private void _onUse()
        { }

        private void _onUseTargeted(GameCardModel target)
        { }
        
        private void _onDie()
        {
            // Order matters: modders are released first, then the card goes to the top of its
            // faction's graveyard and leaves ActiveCards, which removes it from every target list.
            // Its flags and view subscribers are then reset. Only important cards make the duel
            // re-check its progress.
            ClearChildren();
            // Requires the duel's Factions lookup to contain this card's faction.
            CurrentDuel.Factions[Faction].Graveyard.AddTop(Card);
            CurrentDuel.ActiveCards.Remove(this);
            IsCurrentlyDeployed = false;
            Card.View.ClearSubscribers();
            PostUpdate("reset");

            if (IsImportant)
            {
                CurrentDuel.CheckProgress();
            }
        }

        private void _onKill(GameCardModel target)
        { }

        private void _doMod(GameCardModel target)
        {
            Card.View.Subscribe();
            // Adds only traits the target lacks and records each one, so traits the target already
            // had survive a later undo.
            foreach (string trait in AdditiveTraits)
            {
                if (!target.Traits.Contains(trait))
                {
                    target.Traits.Add(trait);
                    AppliedAdditiveTraits.Add(trait);
                }
            }

            foreach (string trait in SubtractiveTraits)
            {
                if (target.Traits.Contains(trait))
                {
                    // Disables the trait instead of removing it, so _undoMod can re-enable the
                    // same instance with its state intact.
                    target.Traits[trait].Enabled = false;
                    AppliedSubtractiveTraits.Add(trait);
                }
            }
        }

        private void _undoMod(GameCardModel target)
        {
            foreach (string trait in AppliedAdditiveTraits)
            {
                // Removing a name the target no longer has does nothing.
                target.Traits.Remove(trait);
            }

            AppliedAdditiveTraits.Clear();

            foreach (string trait in AppliedSubtractiveTraits)
            {
                // Expects every recorded trait to still be present on the target; the indexer
                // returns null for a missing name.
                target.Traits[trait].Enabled = true;
            }

            AppliedSubtractiveTraits.Clear();
            Card.View.Unsubscribe();
        }

        private void _onModded(GameCardModel target)
        {
            // only update value because this is really only used for trait usages
            // trait usages really only relate to the value property
            // and belongs in target's chain!
            PostUpdate("value");
            // Modders are kept in the order they arrived, and ClearChildren releases them in that
            // order.
            Children.AddLast(target);
        }

        private void _onUnmodded(GameCardModel target)
        {
            // only update value because this is really only used for trait usages
            // trait usages really only relate to the value property
            // and belongs in target's chain!
            PostUpdate("value");
            Children.Remove(target);
            // Unmodding kills the modder itself. Its _onDie then clears its own Children and sends
            // it to the graveyard.
            target.OnDie();
        }

        private void _doAttack(Fight fight)
        { }

        private void _doDefend(Fight fight)
        { }

        private void _onAttacked(Fight fight)
        { }

        private void _onDefended(Fight fight)
        { }
        #endregion

        /// <summary>
        /// Uses plain assignment, unlike InitialiseTests, so an override replaces a handler unless
        /// it chains the default itself.
        /// </summary>
        protected virtual void InitialiseEventHandlers()
        {
            OnTurnStart                     = _onTurnStart;
            OnTurnEnd                       = _onTurnEnd;
            OnPlace                         = _onPlace;
            OnUse                           = _onUse;
            OnUseTargeted                   = _onUseTargeted;
            OnDie                           = _onDie;
            OnKill                          = _onKill;
            DoMod                           = _doMod;
            UndoMod                         = _undoMod;
            OnModded                        = _onModded;
            OnUnmodded                      = _onUnmodded;
            DoAttack                        = _doAttack;
            DoDefend                        = _doDefend;
            OnAttacked                      = _onAttacked;
            OnDefended                      = _onDefended;
        }
        #endregion

        // This method enforces the target distinction between cards.
        public void Target(GameCardModel target)
        {
            // A card that is not yet placed queues a placement action for the duel to run later,
            // while any other card applies its targeted use right away.
            if (IsDeployed && !IsCurrentlyDeployed)
            {
                CurrentDuel.EnqueueAction(new DuelAction_PlaceCard(this, target));
            }
            else
            {
                OnUseTargeted(target);
            }
        }

        public int GetNumTargets()
        {
            if (IsDeployed && !IsCurrentlyDeployed)
            {
                return GetNumValidPlacementSlots();
            }

            // A card that is valid for both combat and effects is counted twice. For example, two
            // cards that each pass both checks give 4.
            return GetNumValidCombatTargets()
                + GetNumValidEffectTargets();
        }
        
        public GameCardModel[] GetTargets()
        {
            if (IsDeployed && !IsCurrentlyDeployed)
            {
                return GetValidPlacementSlots();
            }

            // Priority: placement for cards not yet placed, then effect targets during the
            // "EnemyEffects" state, then combat for deployed cards. Other cards take effect
            // targets when any exist and fall back to combat otherwise.
            if (CurrentDuel.CurrentState == "EnemyEffects")
            {
                return GetValidEffectTargets();
            }

            if (IsDeployed)
            {
                return GetValidCombatTargets();
            }

            if (GetNumValidEffectTargets() != 0)
            {
                return GetValidEffectTargets();
            }
            else
            {
                return GetValidCombatTargets();
            }
        }

        public GameCardModel GetFirstTarget()
        {
            // Because the lists are sorted by the card's comparer when one is set, the comparer
            // decides which card comes first. The method returns null when there are no targets.
            var targets = GetTargets();
            if (targets != null && targets.Length > 0)
            {
                return targets[0];
            }

            return null;
        }

        #region target computation methods
        // How many valid placement slots for either faction?
        private int GetNumValidPlacementSlots()
        {
            int targets = 0;

            if (CurrentDuel != null && CurrentDuel.ActiveCards != null)
            {
                // ActiveCards includes this card, so whether a card can count itself depends only
                // on its own tests.
                foreach (GameCardModel card in CurrentDuel.ActiveCards)
                {
                    if (CanPlace(card))
                        targets++;
                }
            }

            return targets;
        }

        // Valid placement slots for this card model.
        // Uses the cards priority rules (if any).
        private GameCardModel[] GetValidPlacementSlots()
        {
            List<GameCardModel> targets = new List<GameCardModel>();

            if (CurrentDuel != null && CurrentDuel.ActiveCards != null)
            {
                foreach (GameCardModel card in CurrentDuel.ActiveCards)
                {
                    if (CanPlace(card))
                        targets.Add(card);
                }
            }

            if (PlacementPriorityComparer != null)
            {
                // List.Sort is not stable, so cards that the comparer ranks equal may come out in
                // any order.
                targets.Sort(PlacementPriorityComparer);
            }
            return targets.ToArray();
        }

        // How many combat targets are available to this card?
        private int GetNumValidCombatTargets()
        {
            int targets = 0;

            if (CurrentDuel != null && CurrentDuel.ActiveCards != null)
            {
                foreach (GameCardModel card in CurrentDuel.ActiveCards)
                {
                    if (CanTargetForCombat(card))
                        targets++;
                }
            }

            return targets;
        }

        // Valid combat targets available to this card.
        // Uses the cards priority rules (if any).
        private GameCardModel[] GetValidCombatTargets()
        {
            List<GameCardModel> targets = new List<GameCardModel>();

            if (CurrentDuel != null && CurrentDuel.ActiveCards != null)
            {
                foreach (GameCardModel card in CurrentDuel.ActiveCards)
                {
                    if (CanTargetForCombat(card))
                        targets.Add(card);
                }
            }

            if (CombatTargetPriorityComparer != null)
            {
                targets.Sort(CombatTargetPriorityComparer);
            }

            return targets.ToArray();
        }

        // How many useage targets are available to this card?
        private int GetNumValidEffectTargets()
        {
            int targets = 0;

            if (CurrentDuel != null && 
                CurrentDuel.ActiveCards != null)
            {
                foreach (GameCardModel card in CurrentDuel.ActiveCards)
                {
                    if (CanTargetForEffects(card))
                    {
                        targets++;
                    }
                }
            }

            return targets;
        }

        // Valid effect targets for this card.
        // Uses the cards priority rules (if any).
        private GameCardModel[] GetValidEffectTargets()
        {
            List<GameCardModel> targets = new List<GameCardModel>();

            if (CurrentDuel != null &&
                CurrentDuel.ActiveCards != null)
            {
                foreach (GameCardModel card in CurrentDuel.ActiveCards)
                {
                    if (CanTargetForEffects(card))
                    {
                        targets.Add(card);
                    }
                }
            }

            if (EffectTargetPriorityComparer != null)
            {
                targets.Sort(EffectTargetPriorityComparer);
            }

            return targets.ToArray();
        }
        #endregion

        #region child classes
        /// <summary>
        /// Wraps a name-to-trait map and keeps each trait attached to the owning model, posting an
        /// update on every real change.
        /// </summary>
        public class TraitDictionary
        {
            private GameCardModel _model;
            private Dictionary<string, GameCardTrait> _traits = new Dictionary<string, GameCardTrait>();

            public TraitDictionary(GameCardModel model)
            {
                _model = model;
            }

            public GameCardTrait this[string name]
            {
                get
                {
                    GameCardTrait result;
                    if(_traits.TryGetValue(name, out result))
                    {
                        return result;
                    }
                    else
                    {
                        // An unknown name returns null instead of throwing.
                        return null;
                    }
                }
            }

            public bool Contains(string name)
            {
                return _traits.ContainsKey(name);
            }

            public void Add(string name, GameCardTrait trait)
            {
                // A duplicate name is ignored, and the passed trait is not attached.
                if(!_traits.ContainsKey(name))
                {
                    _traits.Add(name, trait);
                    trait.Attach(_model);
                    _model.PostUpdate();
                }
            }

            public void Add(string name)
            {
                if(!_traits.ContainsKey(name))
                {
                    // The trait comes from the shared factory; it is attached and the model is
                    // updated just like in the two-argument Add.
                    var trait = TraitFactory[name];
                    _traits.Add(name, trait);
                    trait.Attach(_model);
                    _model.PostUpdate();
                }
            }

            public void Remove(string name)
            {
                GameCardTrait result;
                if(_traits.TryGetValue(name, out result))
                {
                    // Detaches the trait before dropping it from the map.
                    result.Detach();
                    _traits.Remove(name);
                    _model.PostUpdate();
                }
            }

            // Gets names in display format.
            public string[] GetDisplayNames()
            {
                List<string> result = new List<string>();

                foreach(var trait in _traits.Values.ToArray())
                {
                    // Hides traits disabled by subtractive mods, as well as those not flagged for
                    // display.
                    if(trait.ShowName && trait.Enabled)
                    {
                        result.Add(trait.Name);
                    }
                }

                if(result.Count == 0)
                {
                    // Returns null instead of an empty array when no trait qualifies.
                    return null;
                }

                return result.ToArray();
            }

            // This should only be used for controls.
            public string GetDisplayName(string key)
            {
                // Reads from the shared factory rather than this card's traits, so it also works
                // for names the card does not have. It returns an empty string when the factory
                // gives null.
                var trait = TraitFactory[key];
                if(trait != null)
                {
                    return trait.Name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        #endregion

        public override void Populate(FileTypes.Cards.Card card_file)
        {
            // The cast requires a GameCard file, and Populate should run once per model because
            // the property dictionaries use Add.
            FileTypes.Cards.GameCard card = (FileTypes.Cards.GameCard)card_file;
            IllustrationTexture = "Textures/Cards/Illustrations/" + card.IllustrationTexture;

            #region Custom properties
            foreach (FileTypes.Cards.GameCard.IntProperty p in card.CustomIntProperties)
            {
                // Each custom property starts with its base value equal to its value and with type
                // Value, so later writes post a "value" update.
                IntProperties.Add(p.Name, new GameCardProperty<int>(this, p.Value, PropertyType.Value, p.ShowProperty));
            }

            foreach (FileTypes.Cards.GameCard.FloatProperty p in card.CustomFloatProperties)
            {
                FloatProperties.Add(p.Name, new GameCardProperty<float>(this, p.Value, PropertyType.Value, p.ShowProperty));
            }

            foreach (FileTypes.Cards.GameCard.StringProperty p in card.CustomStringProperties)
            {
                StringProperties.Add(p.Name, new GameCardProperty<string>(this, p.Value, PropertyType.Value, p.ShowProperty));
            }
            #endregion

            #region Traits
            // Require all traits!
            foreach(string trait in card.Traits)
            {
                // Duplicate names in the file are ignored by Add, and the first instance is kept.
                Traits.Add(trait, TraitFactory[trait]);
            }
            #endregion

            // Stored as given and read later by _doMod.
            AdditiveTraits = card.AdditiveTraits;
            SubtractiveTraits = card.SubtractiveTraits;

            // Base fields are populated only after the game-specific ones.
            base.Populate(card);
        }

        private static GameCardTraitFactory _traitFactory = new GameCardTraitFactory();
    }
}
