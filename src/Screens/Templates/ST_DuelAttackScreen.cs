/*
 * Plays out one attack of a duel as an animated screen. Assigning Fight subscribes to both card
 * views, copies the attacker's attack and the defender's armour, health and stack depth, and plans
 * a queue of floating minus-one counters with frame-keyed activations on a new TimeSegment. As the
 * timeline fires those activations, ActivateCounter moves counters from the pending queue to the
 * active list, and each counter decrements one displayed value on its first Update, so the numbers
 * tick down with the animation. Update also slides black bars off both card illustrations and,
 * once no counters are active and IsResolved is set, triggers the layout's Continue transition.
 * UpdateLayout sizes the card areas from the virtual screen height and recomputes every icon and
 * counter position from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ALDARO.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.GameLogic;
using ALDARO.GrabBag;
using ALDARO.Time;

namespace ALDARO.Screens.Templates
{
	// NOTE This implementation uses numerous hard-coded values and thus only functions well on a small number of screen resolutions.
	public class ST_DuelAttackScreen: Screen
	{
		/// <summary>
		/// Card illustration geometry used unscaled at an 800-high layout: cards are 444 by 328,
		/// inset 18 from the left, the top card starts at 96, and a 12 gap separates the two cards.
		/// </summary>
		private const int _illusW = 444;
		private const int _illusH = 328;
		private const int _illusRegionTop = 96;
		private const int _illusRegionMid = 12;
		private const int _illusBorder = 18;
		
		protected enum SwipeState
		{
			None,
			Idle,
			Swipe
		}
		
		#region State and Behaviours
		protected SwipeState SwipeStateTop { get; private set; }
		protected SwipeState SwipeStateBottom { get; private set; }
		
		/// <summary>
		/// Puts all four blackout bars back over their card rectangles and restarts the frame
		/// count, so the swipe in Update replays from the start; UpdateLayout calls this after
		/// moving the rectangles so the bars cover the new card areas.
		/// </summary>
		protected void ResetSwipe()
		{
			_borderSwipeTopL = _boundaryCardTop;
			_borderSwipeTopR = _boundaryCardTop;
			_borderSwipeBottomL = _boundaryCardBottom;
			_borderSwipeBottomR = _boundaryCardBottom;
			
			_frameCounter = 0;		
		}
		
		/// <summary>
		/// Counts Update calls since the last ResetSwipe; only the swipe bar timing reads it.
		/// </summary>
		private int _frameCounter;
		private Rectangle _borderSwipeTopL = new Rectangle();
		private Rectangle _borderSwipeTopR = new Rectangle();
		private Rectangle _borderSwipeBottomL = new Rectangle();
		private Rectangle _borderSwipeBottomR = new Rectangle();
		#endregion
		
		#region Properties
		/// <remarks>This needs to be set before values can be loaded from it.</remarks>
		public Fight Fight
		{
			get { return _fight; }
			// The old pair of views is unsubscribed before the new fight replaces it. The copied
			// values must be assigned before InitialiseTimeSegment, because InitialiseCounters
			// plans its counters from Attack, Armour, Health, StackDepth and the flags.
			set
			{
				if(_fight != null)
				{
					_fight.Attacker.Card.View.Unsubscribe();
					_fight.Defender.Card.View.Unsubscribe();
				}
				
				_fight = value;
				
				if(_fight != null)
				{
					_attacker = _fight.Attacker.Card.View;
					_defender = _fight.Defender.Card.View;
					
					_attacker.Subscribe();
					_defender.Subscribe();
					
					Attack = _fight.Attack;
					Armour = _fight.Armour;
					Health = _fight.Defender.IntProperties["Health"].Value;
					IgnoreArmour = _fight.IgnoreArmour;
					
					Stacked = _fight.StackedDefender;
					IgnoreStack = _fight.IgnoreStack;
					HealthPerStack = _fight.HealthPerStack;
					
					// StackDepth is read from the defender only when stacked; otherwise it is 0,
					// which also hides the stack icon in DrawContents.
					if(Stacked) StackDepth = _fight.Defender.IntProperties["StackDepth"].Value;
					else StackDepth = 0;
					
					InitialiseTimeSegment();
				}		
			}
		}
		private CardView _attacker;
		private CardView _defender;
		private Fight _fight;
		
		public GameCardModel Attacker
		{
			// Reads the view set by the last assigned Fight, so it throws a NullReferenceException
			// if no Fight has been assigned yet.
			get { return (GameCardModel)_attacker.Card.Model; }
		}
		
		public GameCardModel Defender
		{
			get { return (GameCardModel)_defender.Card.Model; }
		}

		public string AttackerName = "Uninitialised";

		/// <summary>
		/// The starting rectangles match the 800-high layout: 436 is 96 + 328 + 12.
		/// </summary>
		private Rectangle _boundaryCardTop = new Rectangle(_illusBorder, _illusRegionTop, _illusW, _illusH);
		private Rectangle _boundaryCardBottom = new Rectangle(_illusBorder, 436, _illusW, _illusH);
		
		public bool IgnoreArmour;
		public bool Stacked;
		public bool IgnoreStack;
		public int HealthPerStack;
		#endregion
		
		#region Counter Activation
		/// <summary>
		/// Counters are planned into the pending queue in display order, and each ActivateCounter
		/// call moves the next one to the active list, so InitialiseCounters must register exactly
		/// one activation per enqueued counter, at the frame that counter should appear.
		/// </summary>
		private Queue<AttackCounter> _pendingAttackCounters = new Queue<AttackCounter>();
		private LinkedList<AttackCounter> _activeAttackCounters = new LinkedList<AttackCounter>();
		private Timeline _timeline;
		private TimeSegment _timeSegment;
		
		/// <summary>
		/// Counters created here are not using context-sensitive constructors, and will require special set-up.
		/// </summary>
		public void InitialiseCounters(TimeSegment time)
		{
			// Values to track during activation pass.
			int health = Health;
			int armour = Armour;
			int attack = Attack;
			int depth = StackDepth;
			
			// Base delay in frames.
			int delay = 75;
			
			// Consume damage and armour first.
			if(Armour > 0 && !IgnoreArmour)
			{
				// Each point of attack absorbed by armour queues an attack and an armour counter,
				// and ActivateCounter is registered twice at one frame so both start together.
				// Example: Attack 3 and Armour 2 queue pairs at frames 75 and 80, leave attack 1,
				// and the next phase begins at frame 100 after the extra 15.
				for(int i = 0; i < Armour && i < Attack; i++)
				{
					_pendingAttackCounters.Enqueue(new AC_Attack(this));
					_pendingAttackCounters.Enqueue(new AC_Armour(this));
					
					time.OnFrame.Add(delay, ActivateCounter);
					time.OnFrame[delay] += ActivateCounter;
					
					armour--;
					attack--;
					delay += 5;
				}
				
				delay += 15;
			}
			
			#region Stacked Defender
			if(Stacked)
			{
				// HealthPerStack is the modulo divisor in the ignore-stack branch and a multiplier
				// in the other, so it must be non-zero for the ignore-stack branch.
				int healthPerStack = HealthPerStack;
				
				// Deal with the fights that the attacker wins.
				if(attack > 0)
				{
					// Ignore the stack.
					if(IgnoreStack)
					{
						// Counts hits dealt in this branch, so every HealthPerStack hits can add a
						// stack counter.
						int j = 0;
						
						for(int i = 0; i < attack; i++)
						{
							_pendingAttackCounters.Enqueue(new AC_Health(this));
							_pendingAttackCounters.Enqueue(new AC_Attack(this));
							
							time.OnFrame.Add(delay, ActivateCounter);
							time.OnFrame[delay] += ActivateCounter;
							
							health--;
							j++;
							
							// A stack counter joins the same frame every HealthPerStack hits,
							// except when the defender is on its last stack and still has more
							// than 1 health. Example: HealthPerStack 2 and attack 4 add stack
							// counters at the second and fourth hits.
							if(j % healthPerStack == 0)
							{
								if(health <= 1 || depth != 1)
								{
									_pendingAttackCounters.Enqueue(new AC_Stack(this));
									time.OnFrame[delay] += ActivateCounter;
								}
							}

							delay += 5;
						}
					}
					
					// Use the stack.
					else
					{
						// The wall line is the health at which the top stack is gone. Example:
						// StackDepth 3 and HealthPerStack 2 give wallLine 4; from health 6 and
						// attack 3, hits five frames apart bring health to 4, a stack counter
						// joins the second hit's frame, and the loop stops, so the third attack
						// point produces no counters.
						int originalDepth = StackDepth - 1;
						int wallLine = originalDepth * healthPerStack;
						
						for(int i = 0; i < attack; i++)
						{
							_pendingAttackCounters.Enqueue(new AC_Attack(this));
							time.OnFrame.Add(delay, ActivateCounter);
							
							_pendingAttackCounters.Enqueue(new AC_Health(this));
							time.OnFrame[delay] += ActivateCounter;
							
							health--;

							// Reaching the wall line removes a stack.
							if(health == wallLine)
							{
								_pendingAttackCounters.Enqueue(new AC_Stack(this));
								time.OnFrame[delay] += ActivateCounter;
								
								depth--;
								break;
							}
							
							delay += 5;
						}
						
					}
				}
			}
			#endregion

			#region Normal Defender
			else
			{
				// Each attack point left after armour queues a health counter and an attack
				// counter at one frame, with consecutive hits five frames apart.
				if(attack > 0)
				{
					for(int i = 0; i < attack; i++)
					{
						_pendingAttackCounters.Enqueue(new AC_Health(this));
						time.OnFrame.Add(delay, ActivateCounter);
						health--;
						
						_pendingAttackCounters.Enqueue(new AC_Attack(this));
						time.OnFrame[delay] += ActivateCounter;
						
						delay += 5;
					}
				}
			}
			#endregion
		}
		
		/// <summary>
		/// Runs from the time segment's frame events; once the pending queue is empty, further
		/// calls are ignored.
		/// </summary>
		public void ActivateCounter()
		{
			if(_pendingAttackCounters.Count == 0) return;
			_activeAttackCounters.AddLast(_pendingAttackCounters.Dequeue());
		}
		
		/// <summary>
		/// The timeline is created and registered with the time manager under DuelAttackScreen only
		/// on the first call; every call plans a fresh segment's counters completely before
		/// enqueueing that segment.
		/// </summary>
		public void InitialiseTimeSegment()
		{
			STK1Manager_Time time = ALDARO_Game.Manager_Time;
			
			if(_timeline == null)
			{
				_timeline = new Timeline("Duel");
				time.Timelines.Add("DuelAttackScreen", _timeline);
			}
			
			_timeSegment = new TimeSegment(1200);
			InitialiseCounters(_timeSegment);
			
			_timeline.Enqueue(_timeSegment);
		}
		#endregion
		
		#region Counters
		/// <summary>
		/// A floating minus-one marker whose first Update applies its effect through Initialise,
		/// then rises and fades over Duration updates; each subclass chooses the start position,
		/// the screen value it decrements and any sound or vibration.
		/// </summary>
		public class AttackCounter
		{
			protected delegate void ValueModifier();
			
			protected ST_DuelAttackScreen Screen;
			protected Vector2 Position = new Vector2();
			protected bool Positive = true;
			protected ValueModifier Modifier;
			
			public int Counter;
			public int Duration = 20;
			private Color DrawColour = new Color(255, 255, 255, 255);
			
			protected AttackCounter(ST_DuelAttackScreen screen)
			{
				Screen = screen;	
			}
			
			public void Update()
			{
				// Initialise runs only when Counter is still 0, so the displayed value changes
				// when the counter appears rather than when it was queued.
				if(Counter == 0) Initialise();
				Counter++;
				
				Position.Y -= 5;
				
				// Fades linearly to clear: with Duration 20, Counter 1 gives 19/20 of 255, about
				// 242, and Counter 20 gives 0, the update after which the screen removes the
				// counter.
				float alpha = Duration - Counter;
				alpha /= Duration;
				alpha *= 255;
				DrawColour.R = (byte)alpha;
				DrawColour.G = (byte)alpha;
				DrawColour.B = (byte)alpha;
				DrawColour.A = (byte)alpha;
			}
			
			public void Draw(SpriteBatch sprite)
			{
				// Uses the enclosing screen's static font, so LoadStatic must have run before any
				// counter is drawn.
				string value = (Positive)? "+1": "-1";
				sprite.DrawString(_featureFont, value, Position, DrawColour, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
			}
			
			public virtual void Initialise()
			{
			}
		}
		
		public class AC_Attack: AttackCounter
		{
			public AC_Attack(ST_DuelAttackScreen screen): base(screen)
			{
			}
			
			/// <summary>
			/// Each decrement below is guarded at zero, so a surplus counter leaves the value at 0
			/// rather than negative.
			/// </summary>
			public override void Initialise()
			{
				Positive = false;
				// Vector2 is a struct, so the counter gets its own copy of the cached anchor and
				// rising 5 pixels per update does not move the shared position.
				Position = ST_DuelAttackScreen.PositionCounterAttack;
				
				// Modify counter.
				if(Screen.Attack > 0) Screen.Attack--;
			}
		}

		public class AC_Armour: AttackCounter
		{
			public AC_Armour(ST_DuelAttackScreen screen): base(screen)
			{
			}
			
			public override void Initialise()
			{
				Positive = false;
				Position = ST_DuelAttackScreen.PositionCounterArmour;
				
				// Modify counter.
				if(Screen.Armour > 0) Screen.Armour--;

				// Play a sound.
				ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
			}
		}
		
		public class AC_Health: AttackCounter
		{
			/// <summary>
			/// Vibration length for each health hit, used only when the game settings enable
			/// vibration.
			/// </summary>
			private TimeSpan buzz = TimeSpan.FromMilliseconds(200);
			
			public AC_Health(ST_DuelAttackScreen screen): base(screen)
			{
			}
			
			public override void Initialise()
			{
				Positive = false;
				Position = ST_DuelAttackScreen.PositionCounterHealth;
				
				// Modify counter.
				if(Screen.Health > 0) Screen.Health--;
				
				// Play a sound.
				ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_hard");
				if(((ALDARO_Game)ALDARO_Game.Manager_Campaign.Game).Settings.Vibrate) ALDARO_Game.Manager_Platform.Vibrate(buzz);
			}
		}
		
		public class AC_Stack: AttackCounter
		{
			public AC_Stack(ST_DuelAttackScreen screen): base(screen)
			{
			}
			
			/// <summary>
			/// A StackDepth of 1 greys the stack icon in DrawContents, and 0 hides it.
			/// </summary>
			public override void Initialise()
			{
				Positive = false;
				Position = ST_DuelAttackScreen.PositionCounterStack;

				// Modify counter.
				if(Screen.StackDepth > 0) Screen.StackDepth--;
			}
		}
		#endregion
		
		#region Content
		/// <summary>
		/// Shared by all instances and loaded once through LoadStatic, which sets this flag after
		/// the first load.
		/// </summary>
		private static bool _staticLoaded;
		private static Texture2D _textureSwipe;
		private static SpriteFont _featureFont;
		private static Texture2D _iconTexture;
		private static Texture2D _skullTexture;
		
		/// <summary>
		/// Per-instance illustrations of the current attacker and defender, loaded in Load.
		/// </summary>
		private Texture2D _illustrationAttacker;
		private Texture2D _illustrationDefender;

		/// <remarks>Values bind-loaded below as they need to be loaded via the load/unload cycle.</remarks>
		private int Attack;
		/// <summary>
		/// The displayed values: the Fight setter copies them in and each counter's Initialise
		/// lowers one, which the nested counter classes can do because nested types may access
		/// private members of the enclosing class.
		/// </summary>
		private int Armour;
		private int Health;
		private int StackDepth;
		
		/// <summary>
		/// Where new counters appear; UpdateLayout recomputes them from the card rectangles, and
		/// being static they are shared by every instance.
		/// </summary>
		private static Vector2 PositionCounterAttack = new Vector2();
		private static Vector2 PositionCounterHealth = new Vector2();
		private static Vector2 PositionCounterArmour = new Vector2();
		private static Vector2 PositionCounterStack = new Vector2();
		
		private Rectangle _sourceSwipeTopL = new Rectangle(0, 0, 256, 128);
		private Rectangle _sourceSwipeTopR = new Rectangle(256, 128, -256, -128);
		private Rectangle _sourceSwipeBottomL = new Rectangle(0, 0, 256, 128);
		private Rectangle _sourceSwipeBottomR = new Rectangle(256, 128, -256, -128);
		/// <summary>
		/// Update increments _frameCounter before checking these bounds, so the top bars move on
		/// frames 15 to 44 and the bottom bars on 45 to 74, each bar travelling 30 times 50, or
		/// 1500 pixels, outwards.
		/// </summary>
		private int _swipeStartTop = 15;
		private int _swipeStartBottom = 45;
		private int _swipeEndTop = 45;
		private int _swipeEndBottom = 75;
		private int _swipeAmount = 50;
		
		/// <summary>
		/// Greys out a stat that is spent or does not apply.
		/// </summary>
		private Color _disabledColour = new Color(32, 32, 32, 128);
		private Vector2 _originAttackerDamageIcon = new Vector2(20, 112);
		private Vector2 _originAttackerDamageText = new Vector2(70, 108);
		private Vector2 _originDefenderArmourIcon = new Vector2(20, 560);
		private Vector2 _originDefenderArmourText = new Vector2(70, 556);
		private Vector2 _originDefenderHealthIcon = new Vector2(20, 640);
		private Vector2 _originDefenderHealthText = new Vector2(70, 636);
		private Vector2 _originDefenderStackIcon = new Vector2(332, 640);
		private Vector2 _originDefenderStackText = new Vector2(396, 636);
		
		private Rectangle _sourceIconDamage = new Rectangle(128, 0, 64, 64);
		private Rectangle _sourceIconArmour = new Rectangle(64, 0, 64, 64);
		private Rectangle _sourceIconHealth = new Rectangle(0, 0, 64, 64);
		private Rectangle _sourceIconStack = new Rectangle(64, 64, 64, 64);
		
		private Rectangle _sourceIconSkull = new Rectangle(0, 256, 256, 256);
		/// <summary>
		/// Overwritten by UpdateLayout, which places the skull inside the bottom card and scales it
		/// with _counterScale.
		/// </summary>
		private Rectangle _destIconSkull = new Rectangle(220, 500, 256, 256);

		/// <remarks>Local to update layout, changes icon sizes / positions.</remarks>
		private float _counterScale = 1.0f;
		#endregion
		
		public ST_DuelAttackScreen()
		{
		}
		
		protected override void LoadStatic(ContentManager content)
		{
			if(!_staticLoaded)
			{
				_featureFont = content.Load<SpriteFont>("Fonts/BMF_FeatureLarge");
				_iconTexture = content.Load<Texture2D>("Textures/System/TEX_GameIcons");
				_skullTexture = content.Load<Texture2D>("Textures/System/TEX_GameIconsLarge");
				_textureSwipe = content.Load<Texture2D>("Textures/System/TEX_Swipe");
				
				_staticLoaded = true;
			}
			
			base.LoadStatic(content);
		}
		
		/// <summary>
		/// Illustrations load only for views already set, so Fight must be assigned before this
		/// runs; otherwise both stay null and DrawContents skips the illustrations.
		/// </summary>
		protected override void Load(ContentManager content)
		{
			// Loading image assets associated with View contents.
			_illustrationAttacker = (_attacker != null)? content.Load<Texture2D>(((GameCardModel)_attacker.Card.Model).IllustrationTexture): null;
			_illustrationDefender = (_defender != null)? content.Load<Texture2D>(((GameCardModel)_defender.Card.Model).IllustrationTexture): null;
			
			base.Load(content);
		}
		
		/// <summary>
		/// Assigning null to Fight here unsubscribes both card views.
		/// </summary>
		public override void UnloadContent()
		{
			_illustrationAttacker = null;
			_illustrationDefender = null;
			Fight = null;
			
			base.UnloadContent();
		}

		public override void Update (GameTime gameTime)
		{
			_frameCounter++;
			
			#region Swipe Transitioning Blackout Bars
			if(_frameCounter >= _swipeStartTop && _frameCounter < _swipeEndTop)
			{
				_borderSwipeTopL.X -= _swipeAmount;
				_borderSwipeTopR.X += _swipeAmount;
			}
			
			if(_frameCounter >= _swipeStartBottom && _frameCounter < _swipeEndBottom)
			{
				_borderSwipeBottomL.X -= _swipeAmount;
				_borderSwipeBottomR.X += _swipeAmount;
			}
			#endregion
			
			#region Updating Attack Counters
			// Iterates over a copy because removing from the linked list inside its own foreach
			// would throw; each counter is dropped on the update where Counter reaches Duration.
			foreach(AttackCounter counter in _activeAttackCounters.ToArray())
			{
				counter.Update();
				if(counter.Counter == counter.Duration) _activeAttackCounters.Remove(counter);
			}
			#endregion
			
			#region Proceed Game and Return
			// Continue needs both no active counters and IsResolved; clearing IsResolved straight
			// away makes the transition fire once per resolution.
			if(_activeAttackCounters.Count == 0 && IsResolved)
			{
				CurrentLayout.TriggerTransition("Continue");
				IsResolved = false;
			}
			#endregion

			base.Update (gameTime);
		}
		
		/// <summary>
		/// Nothing in this class sets it true; Update reads it and clears it.
		/// </summary>
		public bool IsResolved;
		
		protected override void DrawContents (SpriteBatch sprite)
		{
			STK1Manager_Graphics graphics = ALDARO_Game.Manager_Graphics;
			graphics.Device.Clear(Color.Black);
			
			#region Illustration
			if(_illustrationAttacker != null && _illustrationDefender != null)
			{
				sprite.Draw(_illustrationAttacker, _boundaryCardTop, Color.White);
				sprite.Draw(_illustrationDefender, _boundaryCardBottom, Color.White);
			}
			#endregion
			
			#region Counters
			// Attack greys out at 0, armour greys at 0 or when IgnoreArmour is set, and health is
			// always drawn white.
			Color colourCounter = (Attack > 0)? Color.White: _disabledColour;
			sprite.Draw(_iconTexture, _originAttackerDamageIcon, _sourceIconDamage, colourCounter, 0, Vector2.Zero, _counterScale, SpriteEffects.None, 0);
			sprite.DrawString(_featureFont, Attack.ToString(), _originAttackerDamageText, colourCounter, 0, Vector2.Zero, _counterScale, SpriteEffects.None, 0);
			
			colourCounter = (Armour > 0 && !IgnoreArmour)? Color.White: _disabledColour;
			sprite.Draw(_iconTexture, _originDefenderArmourIcon, _sourceIconArmour, colourCounter, 0, Vector2.Zero, _counterScale, SpriteEffects.None, 0);
			sprite.DrawString(_featureFont, Armour.ToString(), _originDefenderArmourText, colourCounter, 0, Vector2.Zero, _counterScale, SpriteEffects.None, 0);
			
			colourCounter = Color.White;
			sprite.Draw(_iconTexture, _originDefenderHealthIcon, _sourceIconHealth, colourCounter, 0, Vector2.Zero, _counterScale, SpriteEffects.None, 0);
			sprite.DrawString(_featureFont, Health.ToString(), _originDefenderHealthText, colourCounter, 0, Vector2.Zero, _counterScale, SpriteEffects.None, 0);
			
			// The stack stat is shown only for a stacked defender and greys out on the last stack.
			if(StackDepth > 0)
			{
				colourCounter = (StackDepth > 1)? Color.White: _disabledColour;
				sprite.Draw(_iconTexture, _originDefenderStackIcon, _sourceIconStack, colourCounter, 0, Vector2.Zero, _counterScale, SpriteEffects.None, 0);
				sprite.DrawString(_featureFont, StackDepth.ToString(), _originDefenderStackText, colourCounter, 0, Vector2.Zero, _counterScale, SpriteEffects.None, 0);
			}
			#endregion
			
			#region Transitioning Blackout Bars
			if(_textureSwipe != null)
			{
				sprite.Draw(_textureSwipe, _borderSwipeTopL, _sourceSwipeTopL, Color.Black);
				sprite.Draw(_textureSwipe, _borderSwipeTopR, _sourceSwipeTopR, Color.Black);
				sprite.Draw(_textureSwipe, _borderSwipeBottomL, _sourceSwipeBottomL, Color.Black);
				sprite.Draw(_textureSwipe, _borderSwipeBottomR, _sourceSwipeBottomR, Color.Black);
			}
			#endregion
			
			#region Attack Counters
			foreach(AttackCounter counter in _activeAttackCounters) counter.Draw(sprite);
			#endregion
			
			#region Destroyed Indicator
			// The skull marks the defender as destroyed once the displayed health has been counted
			// down to 0.
			if(Health == 0)
			{
				sprite.Draw(_skullTexture, _destIconSkull, _sourceIconSkull, Color.White);
			}
			#endregion
			
			base.DrawContents (sprite);
		}
		
		public override void UpdateLayout (bool ads)
		{
			// Internal layout changes.
			int screenH = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
			
			// Ads take 80 from the usable height, and adSpace is what remains beyond 800, negative
			// on shorter screens.
			if(ads)
			{
				screenH -= 80;				
			}
			
			int adSpace = (screenH - 800);
			
			switch(ValueComparer.Compare(screenH, 800))
			{
				case ComparisonResult.EqualTo:
				{
					// Dimensions of card areas of screen.
					_boundaryCardTop.X = _illusBorder;
					_boundaryCardTop.Y = _illusRegionTop;
					_boundaryCardTop.Width = _illusW;
					_boundaryCardTop.Height = _illusH;
					
					_boundaryCardBottom.X = _illusBorder;
					_boundaryCardBottom.Y = _illusRegionTop + _illusH + _illusRegionMid;
					_boundaryCardBottom.Width = _illusW;
					_boundaryCardBottom.Height = _illusH;
					
					_counterScale = 1;
					break;
				}
				// Extra height is split evenly above and below the cards: screenH 900 gives
				// adSpace 100, moving the top card to 146 and the bottom card to 486 at full size.
				case ComparisonResult.GreaterThan:
				{
					// Dimensions of card areas of screen.
					_boundaryCardTop.X = _illusBorder;
					_boundaryCardTop.Y = _illusRegionTop + (adSpace / 2);
					_boundaryCardTop.Width = _illusW;
					_boundaryCardTop.Height = _illusH;
					
					_boundaryCardBottom.X = _illusBorder;
					_boundaryCardBottom.Y = _illusRegionTop + _illusH + _illusRegionMid + (adSpace / 2);
					_boundaryCardBottom.Width = _illusW;
					_boundaryCardBottom.Height = _illusH;
					
					_counterScale = 1;
					break;
				}
				// Shorter screens scale both cards by totalH over 668. Example: screenH 720 gives
				// totalH 588 and a factor of about 0.88, so cards become 390 by 288, the bottom
				// card is right-aligned at X 72 and starts at Y 396, and icons and text scale by
				// the same factor.
				case ComparisonResult.LessThan:
				{
					// Abridgement to handle spacing values.
					int spaceTop = 36;
					int spaceBot = 704 - spaceTop;
					int totalH = screenH - _illusRegionTop - spaceTop;
					
					// Handles miniaturisation.
					float scaleSpaceFactor = (float)totalH / spaceBot;
					
					_boundaryCardTop.Width = (int)(_illusW * scaleSpaceFactor);
					_boundaryCardTop.Height = (int)(_illusH * scaleSpaceFactor);
					_boundaryCardBottom.Width = (int)(_illusW * scaleSpaceFactor);
					_boundaryCardBottom.Height = (int)(_illusH * scaleSpaceFactor);
					
					// Dimensions of card areas of screen.
					_boundaryCardTop.X = _illusBorder;
					_boundaryCardTop.Y = _illusRegionTop;
					_boundaryCardBottom.X = (_illusBorder + _illusW) - _boundaryCardBottom.Width;
					_boundaryCardBottom.Y = _illusRegionTop + _boundaryCardTop.Height + _illusRegionMid;
					
					_counterScale = scaleSpaceFactor;
					break;
				}
			}
			
			// Cache special points on boundaries.
			PositionCounterAttack = GetPointInsideRectangle(_boundaryCardTop, 24, 10);
			PositionCounterHealth = GetPointInsideRectangle(_boundaryCardBottom, 24, 68);
			PositionCounterArmour = GetPointInsideRectangle(_boundaryCardBottom, 24, 42);
			PositionCounterStack = GetPointInsideRectangle(_boundaryCardBottom, 94, 68);
			
			_originAttackerDamageIcon = GetPointInsideRectangle(_boundaryCardTop, 1, 5);
			_originAttackerDamageText = GetPointInsideRectangle(_boundaryCardTop, _illusRegionMid, 4);
			_originDefenderArmourIcon = GetPointInsideRectangle(_boundaryCardBottom, 1, 38);
			_originDefenderArmourText = GetPointInsideRectangle(_boundaryCardBottom, _illusRegionMid, 37);
			_originDefenderHealthIcon = GetPointInsideRectangle(_boundaryCardBottom, 1, 62);
			_originDefenderHealthText = GetPointInsideRectangle(_boundaryCardBottom, _illusRegionMid, 61);
			_originDefenderStackIcon = GetPointInsideRectangle(_boundaryCardBottom, 70, 62);
			_originDefenderStackText = GetPointInsideRectangle(_boundaryCardBottom, 86, 61);
			
			// The skull scales with the cards, for example 256 becomes 225 at a factor of 0.88.
			Vector2 skullOrigin = GetPointInsideRectangle(_boundaryCardBottom, 45, 20);
			_destIconSkull.X = (int)skullOrigin.X;
			_destIconSkull.Y = (int)skullOrigin.Y;
			_destIconSkull.Width = (int)(256 * _counterScale);
			_destIconSkull.Height = (int)(256 * _counterScale);
			
			ResetSwipe();
			
			base.UpdateLayout (ads);
		}
		
	}
}
