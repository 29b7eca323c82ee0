using System.Linq;

namespace ALDARO.Cards.GameCards.Traits.Placement
{
    /// <summary>
    /// An enemy creature that stacks: besides any slot its other placement traits allow, it may go
    /// onto an enemy creature of the same name on the table and becomes a child of it. The host
    /// gains this card's Health and carries "StackDepth", the number of creatures in the stack.
    /// </summary>
    internal class GCTE_Placement_CreatureStacking : GameCardTrait
    {
        /// <summary>
        /// Created once so Enable and Disable always add and remove the same handlers.
        /// </summary>
        private GameCardModel.TargetedTest _testCanPlaceOptIn;
        private GameCardModel.TargetedEvent _onPlace;
        private GameCardModel.TargetedEvent _doMod;
        private GameCardModel.TargetedEvent _undoMod;

        public GCTE_Placement_CreatureStacking()
        {
            // Not shown: GCTE_Combat_CreatureStacking, which a stacking card needs to fight as a
            // stack, shows the same name.
            Name = "Stacking";
            _testCanPlaceOptIn = TestCanPlaceOptIn;
            _onPlace = OnPlace;
            _doMod = DoMod;
            _undoMod = UndoMod;
        }

        public bool TestCanPlaceOptIn(GameCardModel target)
        {
            return target != Model
                && target.InternalClassName == "Creature"
                && target.Faction == Faction.Enemy
                && target.Name == Model.Name;
        }

        public void OnPlace(GameCardModel target)
        {
            // A card with several placement traits is stacked only when placed on a creature.
            if (target.Children.Contains(Model) || !TestCanPlaceOptIn(target))
                return;

            // The host stays on the table, so the view that the creature type unsubscribed on
            // placement is subscribed again.
            target.Card.View.Subscribe();
            Model.DoMod(target);
            target.OnModded(Model);
        }

        /// <summary>
        /// Runs before the host lists this card as a child.
        /// </summary>
        public void DoMod(GameCardModel host)
        {
            if (!TestCanPlaceOptIn(host))
                return;

            var health = host.IntProperties["Health"];
            health.BaseValue += Model.IntProperties["Health"].BaseValue;
            health.Value += Model.IntProperties["Health"].BaseValue;
            SetStackDepth(host, StackedChildren(host) + 2);
        }

        /// <summary>
        /// Runs while the host still lists this card as a child. Health lost in fights stays
        /// lost: the host keeps at most its reduced full Health.
        /// </summary>
        public void UndoMod(GameCardModel host)
        {
            if (!TestCanPlaceOptIn(host))
                return;

            var health = host.IntProperties["Health"];
            health.BaseValue -= Model.IntProperties["Health"].BaseValue;
            if (health.Value > health.BaseValue)
                health.Value = health.BaseValue;
            SetStackDepth(host, StackedChildren(host) + 1);
        }

        /// <summary>
        /// Children of the host that are creatures of its own name, this card left out.
        /// </summary>
        private int StackedChildren(GameCardModel host)
        {
            return host.Children.Count(c => c != Model && c.InternalClassName == "Creature" && c.Name == host.Name);
        }

        /// <summary>
        /// A stack of one is a lone creature again and carries no StackDepth.
        /// </summary>
        private static void SetStackDepth(GameCardModel host, int depth)
        {
            if (depth <= 1)
                host.IntProperties.Remove("StackDepth");
            else if (host.IntProperties.ContainsKey("StackDepth"))
                host.IntProperties["StackDepth"].Value = depth;
            else
                host.IntProperties.Add("StackDepth", new GameCardProperty<int>(host, depth, PropertyType.Value, true));
        }

        protected override void Enable()
        {
            base.Enable();

            Model.TestCanPlaceOptIn += _testCanPlaceOptIn;
            Model.OnPlace += _onPlace;
            Model.DoMod += _doMod;
            Model.UndoMod += _undoMod;
        }

        protected override void Disable()
        {
            base.Disable();

            Model.TestCanPlaceOptIn -= _testCanPlaceOptIn;
            Model.OnPlace -= _onPlace;
            Model.DoMod -= _doMod;
            Model.UndoMod -= _undoMod;
        }
    }
}
