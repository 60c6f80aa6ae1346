/*
 * Runs one player-controlled platform character: reading input, switching weapons and build mode,
 * moving under gravity and friction against the level's block grid, swinging attacks that damage
 * blocks and characters, placing blocks, taking hits, dying and drawing the matching sprite. Each
 * frame the caller fills CurrentGamePadState and PreviousGamePadState and then calls Update.
 * Update reads the input helpers, advances the animation timers and runs UpdateMovement, which
 * does the vertical pass before the horizontal one. It then checks enemy contact and item pickup,
 * and calls OnDeath once Health reaches zero. Draw then picks a texture list from
 * CurrentMovementState, Direction and the swing state. Much of the state lives on the static
 * Program object: the current level and its block array, the camera's block range, keyboard
 * states, elapsed time, and the Pixels and Gems totals.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace SyviVan
{
    /// <summary>
    /// Input flows in through the public gamepad fields and Program's keyboard states. The
    /// Left/Right helpers do more than test input: they also change Speed and Direction, so every
    /// call to them counts as a movement step.
    /// </summary>
    public class Player
    {
        #region [Variables]
        /// <summary>
        /// Taken from the idle texture in the constructor. It sizes every Draw call and the
        /// collision, attack and clamp boxes, which are inset 70 units from each side.
        /// </summary>
        private int width;
        /// <summary>
        /// Also taken from the idle texture. The collision box drops 60 units from the top and 4
        /// from the bottom of this height.
        /// </summary>
        public int Height;

        /// <summary>
        /// These are seconds per animation frame. The 6 walking frames loop in 6 × 0.075 = 0.45 s,
        /// and the 6 celebrating frames take the same time.
        /// </summary>
        private const float WALKING_FRAME_TIME = 0.075f;
        private const float CELEBRATING_FRAME_TIME = 0.075f;

        /// <summary>
        /// This is the window in which letting go of the jump button cuts the rise to
        /// JUMP_CURB_SPEED. A full jump at 1000 with gravity 1900 peaks after 1000/1900 ≈ 0.53 s,
        /// so the window covers the whole ascent.
        /// </summary>
        private const float DEFAULT_JUMP_TIMER = 0.55f;

        private const float DAMAGE_COOLDOWN_TIME = 1.5f;
   
        /// <summary>
        /// Upward speed given at death, where negative Y is up. Once the last burn frame shows,
        /// gravity 1900 slows it, so the body rises 1100²/(2·1900) ≈ 318 units before falling.
        /// </summary>
        private const float DEATH_LEAP_Y_SPEED = -1100;
        /// <summary>
        /// With 5 dying frames at 0.1 s each, the frame sequence ends well inside the 3 s before
        /// the state turns to Dead.
        /// </summary>
        private const float DIEING_FRAME_TIME = 0.1f;
        private const float DIEING_RESTART_TIME = 3;


        /// <summary>
        /// This is how long after a hit CheckEnemyCollissions ignores contact and Draw renders at
        /// half strength.
        /// </summary>
        private const float HIT_TIME = 1.3f;

        private const float STANDING_FRAME_TIME = 0.1f;

        /// <summary>
        /// This scales the horizontal speed limit while airborne: 800 × 1.1 = 880, compared with
        /// 800 on the ground.
        /// </summary>
        private const float AIR_DRAG = 1.1f;

        /// <summary>
        /// For this long after a hit, the steering branches in UpdateXPosition are skipped, so the
        /// knockback isn't braked away by held direction input.
        /// </summary>
        private const float NO_CONTROL_TIME = 0.5f;

        /// <summary>
        /// When the jump button is released early, an upward speed faster than this is cut to -500,
        /// which gives a short hop.
        /// </summary>
        private const float JUMP_CURB_SPEED = -500;

        /// <summary>
        /// This is added to Speed.X, away from the enemy, on each hit. The speed clamp in
        /// UpdateXPosition then caps it at 800 on the ground or 880 in the air.
        /// </summary>
        private const float HIT_SPEED = 1500;

        /// <summary>
        /// Tuning values are set in the constructor. They act per second, because all motion is
        /// scaled by the elapsed frame time.
        /// </summary>
        private float maxXSpeed;
        private float maxYSpeed;
        private float movementAcceleration;
        private float movementDeceleration;
        private float gravity;
        private float jumpSpeed;
        /// <summary>
        /// These count down per frame, and each advances its animation frame when it reaches zero.
        /// </summary>
        private float walkingTimer;
        private float dieingTimer;
        private float jumpTimer;
        /// <summary>
        /// Extra braking per second, applied when input points against the current horizontal
        /// speed. It comes on top of the acceleration the held helper adds.
        /// </summary>
        private float directionChangeDeceleration;
        private float dieingRestartTimer;
        private float standingTimer;
        private float celebratingTimer;
        /// <summary>
        /// UpdateYPosition sets this. It gates jumping, ground friction and the choice between the
        /// ground and air speed limits.
        /// </summary>
        private bool onGround;
        /// <summary>
        /// UpdateXPosition sets this when a block stopped the horizontal move during this update.
        /// </summary>
        private bool collissionFound;

        /// <summary>
        /// Draw recomputes this every call: plain white, halved while hitTimer runs.
        /// </summary>
        private Color drawColor;


        /// <summary>
        /// This is the world position of the block-placement preview. Vector2.Zero means there is
        /// no valid spot, and both Draw and the X-press placement check for it.
        /// </summary>
        private Vector2 AddBlockPosition;

        /// <summary>
        /// These are the grid cell found by GetAddBlockPosition. Update reuses them to place the
        /// block, so they must come from the same update's call.
        /// </summary>
        private int AddX;
        private int AddY;

        private Texture2D addBlock;
        private Texture2D attackTarget;

        /// <summary>
        /// Holding a shoulder button longer than this repeats the block-type step, once roughly
        /// every 0.15 s.
        /// </summary>
        private const float SHOULDER_HELD_TIME = 0.15f;

        /// <summary>
        /// These build up while the shoulder button stays down and are zeroed on release or after
        /// each step.
        /// </summary>
        private float leftShoulderHeldTimer;
        private float rightShoulderHeldTimer;

        /// <summary>
        /// This holds the seconds the jump button has been down without a break. JumpHeld fills it,
        /// and a landing checks it to buffer a jump pressed just before touching down.
        /// </summary>
        private float heldTimer = 0;

        #region [Mining]

        /// <summary>
        /// Seconds per swing frame, by weapon. A 5-frame swing lasts about 0.25 s with the pick,
        /// 0.125 s with the fish and 0.75 s with the hammer.
        /// </summary>
        private const float PICK_AXE_FRAME_TIME = 0.05f;
        private const float FISH_FRAME_TIME = 0.025f;
        private const float HAMMER_FRAME_TIME = 0.15f;

        /// <summary>
        /// Index into the 5-entry weapon and swinging lists, running 0 to 4. The swing ends when it
        /// would pass 4.
        /// </summary>
        private int pickAxeFrame;
        private float pickAxeFrameTimer;
        private bool isPickAxing;

        /// <summary>
        /// Makes sure one swing deals damage only once, even though the frame-3 check runs on every
        /// update spent at that frame.
        /// </summary>
        private bool attackHit;

        #endregion

        /// <summary>
        /// The caller must copy the old state into PreviousGamePadState and read a new
        /// CurrentGamePadState each frame. All the "Pressed" helpers compare the two to detect the
        /// first frame of a press.
        /// </summary>
        public GamePadState CurrentGamePadState;
        public GamePadState PreviousGamePadState;

        /// <summary>
        /// While this is above zero, held direction input doesn't steer. OnHit sets it and Update
        /// counts it down.
        /// </summary>
        public float NoControlTimer;

        /// <summary>
        /// While this is set, RightHeld reports true, so the player walks right on their own. It
        /// also blocks left input and jumping.
        /// </summary>
        public bool GoToNextLevel;
        public bool LoadNextLevel;

        /// <summary>
        /// Chooses whether X swings the weapon (Attack) or places blocks (AddBlocks). The Y button
        /// toggles it.
        /// </summary>
        public Mode CurrentMode;

        private Texture2D red;
        private Texture2D green;

        /// <summary>
        /// When true, direction input accelerates gradually. When false, it sets Speed.X straight
        /// to the maximum.
        /// </summary>
        public bool AccelerationOnToggle;

        /// <summary>
        /// OnDeath casts this to PlayerIndex, so it must hold a value before the player can die:
        /// casting a null nullable throws.
        /// </summary>
        public PlayerIndex? CurrentPlayerIndex;

        /// <summary>
        /// Top-left corner of the sprite. Collision, attack and placement math all offset from this
        /// corner.
        /// </summary>
        public Vector2 Position;
        public Vector2 InitialPosition;
        public Vector2 Speed;
        /// <summary>
        /// Only X is used, and the Left/Right helpers set it to -1 or 1. It picks the left or right
        /// texture list and the side of the attack box.
        /// </summary>
        public Vector2 Direction;

        public int Health;

        /// <summary>
        /// Indices into the texture lists of the same name. Update wraps the walking, standing and
        /// celebrating ones at the length of their lists.
        /// </summary>
        public int CurrentWalkingFrame;
        public int CurrentJumpingFrame;
        public int CurrentDieingFrame;
        public int CurrentStandingFrame;
        public int CurrentHurtFrame;

        /// <summary>
        /// Left and right lists are indexed by the same counter, and the wrap checks use only the
        /// left list's count, so each pair must have the same length.
        /// </summary>
        public List<Texture2D> StandingRightTextures;
        public List<Texture2D> StandingLeftTextures;
        public List<Texture2D> WalkingRightTextures;
        public List<Texture2D> WalkingLeftTextures;
        public List<Texture2D> JumpingRightTextures;
        public List<Texture2D> JumpingLeftTextures;
        public List<Texture2D> FallingLeftTextures;
        public List<Texture2D> FallingRightTextures;
        public List<Texture2D> DieingRightTextures;
        public List<Texture2D> DieingLeftTextures;
        public List<Texture2D> HurtRightTextures;
        public List<Texture2D> HurtLeftTextures;
        public List<Texture2D> CelebratingLeftTextures;
        public List<Texture2D> CelebratingRightTextures;
        public List<Texture2D> DuckingLeftTextures;
        public List<Texture2D> DuckingRightTextures;
        public List<Texture2D> PickAxeRightTextures;
        public List<Texture2D> PickAxeLeftTextures;
        public List<Texture2D> HammerRightTextures;
        public List<Texture2D> HammerLeftTextures;
        public List<Texture2D> FishRightTextures;
        public List<Texture2D> FishLeftTextures;
        public List<Texture2D> SwingingRightTextures;
        public List<Texture2D> SwingingLeftTextures;
        public List<Texture2D> SwingingJumpingRightTextures;
        public List<Texture2D> SwingingJumpingLeftTextures;

        /// <summary>
        /// UpdateMovement rewrites this every live update from onGround and input. Dieing, Dead and
        /// GameOver stop the live branch of Update.
        /// </summary>
        public MovementState CurrentMovementState;

        public float EnemyBoundSpeed;
        public float SmallEnemyBoundSpeed;

        public bool MapOn;

        public int MaxHealth;

        /// <summary>
        /// Set when the player can't afford a block placement. The constructor starts it false and
        /// this class only ever sets it to true.
        /// </summary>
        public bool OutOfPixels;

        /// <summary>
        /// Doubles as an index into Program.UIBackgroundObjects, so the shoulder buttons keep it
        /// between Grass01 and that list's last index.
        /// </summary>
        public BackgroundObjectType CurrentBackgroundObjectType;

        /// <summary>
        /// Picks the burn or the hurt death animation and the hit sound. Each enemy contact or
        /// killing block overwrites it with that source's fire flag.
        /// </summary>
        public bool FireDeath;

        /// <summary>
        /// A bounce waiting to happen: the next grounded update turns it into an upward kick of
        /// BounceSpeed in place of a normal jump.
        /// </summary>
        public bool IsBounced;

        /// <summary>
        /// Raised in OnDeath and cleared only by ResetNewLevel, so it counts deaths within one
        /// level.
        /// </summary>
        public int DeathCount;

        public int CurrentCelebratingFrame;

        public bool PlayerMovedOnHorizontalPlatform;

        /// <summary>
        /// Subtracted from Speed.Y when a pending bounce fires. Positive values push upward.
        /// </summary>
        public float BounceSpeed;

        public Weapon CurrentWeapon;

        #endregion

        /// <summary>
        /// Loads every texture through the given ContentManager, so a missing asset makes
        /// construction fail. It then sets the movement tuning, starting health and facing.
        /// </summary>
        public Player(ContentManager content)
        {
            // Starting at zero lets the first enemy contact count right away.
            hitTimer = 0;
            //Init timers
            walkingTimer = WALKING_FRAME_TIME;
            dieingTimer = DIEING_FRAME_TIME;
            standingTimer = STANDING_FRAME_TIME;
            celebratingTimer = CELEBRATING_FRAME_TIME;

            // The player starts in Attack mode with the pick, so X swings right away.
            CurrentMode = Mode.Attack;

            CurrentBackgroundObjectType = BackgroundObjectType.Grass01;

            CurrentWeapon = Weapon.Pick;

            IsBounced = false;

            CurrentMovementState = MovementState.Walking;
            CurrentWalkingFrame = 0;
            CurrentJumpingFrame = 0;
            CurrentDieingFrame = 0;
            CurrentStandingFrame = 0;
            CurrentCelebratingFrame = 0;
            CurrentHurtFrame = 0;

            NoControlTimer = 0;

            GoToNextLevel = false;
            LoadNextLevel = false;

            red = content.Load<Texture2D>("Debug\\Red");
            green = content.Load<Texture2D>("Debug\\Green");

            // The placement preview and the attack-target overlay, both drawn at half strength in
            // Draw.
            this.addBlock = content.Load<Texture2D>("UI\\AddBlock");
            this.attackTarget = content.Load<Texture2D>("UI\\AttackTarget");

            // Until an enemy or killing block sets otherwise, deaths use the burn animation and
            // the fire sound.
            FireDeath = true;

            MapOn = true;

            OutOfPixels = false;

            #region [Mining]
            pickAxeFrame = 0;
            pickAxeFrameTimer = 0;
            // Starting with the swing flag set and a zero timer makes the first updates play the
            // swing sequence through once before it clears.
            isPickAxing = true;
            #endregion

            #region[Animation Loading]

            WalkingLeftTextures = new List<Texture2D>();
            WalkingRightTextures = new List<Texture2D>();
            JumpingLeftTextures = new List<Texture2D>();
            JumpingRightTextures = new List<Texture2D>();
            FallingLeftTextures = new List<Texture2D>();
            FallingRightTextures = new List<Texture2D>();
            DieingRightTextures = new List<Texture2D>();
            DieingLeftTextures = new List<Texture2D>();
            StandingLeftTextures = new List<Texture2D>();
            StandingRightTextures = new List<Texture2D>();
            DuckingLeftTextures = new List<Texture2D>();
            DuckingRightTextures = new List<Texture2D>();
            CelebratingLeftTextures = new List<Texture2D>();
            CelebratingRightTextures = new List<Texture2D>();
            HurtLeftTextures = new List<Texture2D>();
            HurtRightTextures = new List<Texture2D>();

            PickAxeLeftTextures = new List<Texture2D>();
            PickAxeRightTextures = new List<Texture2D>();

            HammerLeftTextures = new List<Texture2D>();
            HammerRightTextures = new List<Texture2D>();

            FishLeftTextures = new List<Texture2D>();
            FishRightTextures = new List<Texture2D>();

            SwingingLeftTextures = new List<Texture2D>();
            SwingingRightTextures= new List<Texture2D>();

            SwingingJumpingLeftTextures = new List<Texture2D>();
            SwingingJumpingRightTextures = new List<Texture2D>();

            // Five burn frames. Their count sets how far CurrentDieingFrame runs during death.
            Texture2D burnRight00 = content.Load<Texture2D>("Characters\\MainCharNormBurnRight00");
            Texture2D burnRight01 = content.Load<Texture2D>("Characters\\MainCharNormBurnRight01");
            Texture2D burnRight02 = content.Load<Texture2D>("Characters\\MainCharNormBurnRight02");
            Texture2D burnRight03 = content.Load<Texture2D>("Characters\\MainCharNormBurnRight03");
            Texture2D burnRight04 = content.Load<Texture2D>("Characters\\MainCharNormBurnRight04");

            this.DieingRightTextures.Add(burnRight00);
            this.DieingRightTextures.Add(burnRight01);
            this.DieingRightTextures.Add(burnRight02);
            this.DieingRightTextures.Add(burnRight03);
            this.DieingRightTextures.Add(burnRight04);

            // Five entries from two images, so CurrentDieingFrame indexes this list exactly as it
            // does the five-frame burn list.
            Texture2D hurtRight00 = content.Load<Texture2D>("Characters\\MainCharNormHurtRight00");
            Texture2D hurtRight01 = content.Load<Texture2D>("Characters\\MainCharNormHurtRight01");

            this.HurtRightTextures.Add(hurtRight00);
            this.HurtRightTextures.Add(hurtRight00);
            this.HurtRightTextures.Add(hurtRight01);
            this.HurtRightTextures.Add(hurtRight01);
            this.HurtRightTextures.Add(hurtRight01);

            Texture2D hurtLeft00 = content.Load<Texture2D>("Characters\\MainCharNormHurtLeft00");
            Texture2D hurtLeft01 = content.Load<Texture2D>("Characters\\MainCharNormHurtLeft01");

            this.HurtLeftTextures.Add(hurtLeft00);
            this.HurtLeftTextures.Add(hurtLeft00);
            this.HurtLeftTextures.Add(hurtLeft01);
            this.HurtLeftTextures.Add(hurtLeft01);
            this.HurtLeftTextures.Add(hurtLeft01);

            Texture2D burnLeft00 = content.Load<Texture2D>("Characters\\MainCharNormBurnLeft00");
            Texture2D burnLeft01 = content.Load<Texture2D>("Characters\\MainCharNormBurnLeft01");
            Texture2D burnLeft02 = content.Load<Texture2D>("Characters\\MainCharNormBurnLeft02");
            Texture2D burnLeft03 = content.Load<Texture2D>("Characters\\MainCharNormBurnLeft03");
            Texture2D burnLeft04 = content.Load<Texture2D>("Characters\\MainCharNormBurnLeft04");

            this.DieingLeftTextures.Add(burnLeft00);
            this.DieingLeftTextures.Add(burnLeft01);
            this.DieingLeftTextures.Add(burnLeft02);
            this.DieingLeftTextures.Add(burnLeft03);
            this.DieingLeftTextures.Add(burnLeft04);

            // A single rising and a single falling frame, so CurrentJumpingFrame must stay at 0
            // for Draw to index them.
            Texture2D normMainCharJumpLeft00 = content.Load<Texture2D>("Characters\\MainCharNormJumpLeft00");
            Texture2D normMainCharJumpRight00 = content.Load<Texture2D>("Characters\\MainCharNormJumpRight00");

            this.JumpingLeftTextures.Add(normMainCharJumpLeft00);
            this.JumpingRightTextures.Add(normMainCharJumpRight00);

            Texture2D normMainCharFallLeft00 = content.Load<Texture2D>("Characters\\MainCharNormFallLeft00");
            Texture2D normCharFallRight00 = content.Load<Texture2D>("Characters\\MainCharNormFallRight00");

            this.FallingLeftTextures.Add(normMainCharFallLeft00);
            this.FallingRightTextures.Add(normCharFallRight00);

            // Six run frames. Update wraps CurrentWalkingFrame using this left list's count for
            // both directions.
            Texture2D normMainCharRunLeft00 = content.Load<Texture2D>("Characters\\MainCharNormRunLeft00");
            Texture2D normMainCharRunLeft01 = content.Load<Texture2D>("Characters\\MainCharNormRunLeft01");
            Texture2D normMainCharRunLeft02 = content.Load<Texture2D>("Characters\\MainCharNormRunLeft02");
            Texture2D normMainCharRunLeft03 = content.Load<Texture2D>("Characters\\MainCharNormRunLeft03");
            Texture2D normMainCharRunLeft04 = content.Load<Texture2D>("Characters\\MainCharNormRunLeft04");
            Texture2D normMainCharRunLeft05 = content.Load<Texture2D>("Characters\\MainCharNormRunLeft05");

            this.WalkingLeftTextures.Add(normMainCharRunLeft00);
            this.WalkingLeftTextures.Add(normMainCharRunLeft01);
            this.WalkingLeftTextures.Add(normMainCharRunLeft02);
            this.WalkingLeftTextures.Add(normMainCharRunLeft03);
            this.WalkingLeftTextures.Add(normMainCharRunLeft04);
            this.WalkingLeftTextures.Add(normMainCharRunLeft05);

            Texture2D normMainCharRunRight00 = content.Load<Texture2D>("Characters\\MainCharNormRunRight00");
            Texture2D normMainCharRunRight01 = content.Load<Texture2D>("Characters\\MainCharNormRunRight01");
            Texture2D normMainCharRunRight02 = content.Load<Texture2D>("Characters\\MainCharNormRunRight02");
            Texture2D normMainCharRunRight03 = content.Load<Texture2D>("Characters\\MainCharNormRunRight03");
            Texture2D normMainCharRunRight04 = content.Load<Texture2D>("Characters\\MainCharNormRunRight04");
            Texture2D normMainCharRunRight05 = content.Load<Texture2D>("Characters\\MainCharNormRunRight05");

            this.WalkingRightTextures.Add(normMainCharRunRight00);
            this.WalkingRightTextures.Add(normMainCharRunRight01);
            this.WalkingRightTextures.Add(normMainCharRunRight02);
            this.WalkingRightTextures.Add(normMainCharRunRight03);
            this.WalkingRightTextures.Add(normMainCharRunRight04);
            this.WalkingRightTextures.Add(normMainCharRunRight05);

            Texture2D normMainCharIdleLeft00 = content.Load<Texture2D>("Characters\\MainCharNormIdleLeft00");
            Texture2D normMainCharBlinkLeft00 = content.Load<Texture2D>("Characters\\MainCharNormBlinkLeft00");
            Texture2D normMainCharBlinkLeft01 = content.Load<Texture2D>("Characters\\MainCharNormBlinkLeft01");

            Texture2D normMainCharIdleRight00 = content.Load<Texture2D>("Characters\\MainCharNormIdleRight00");
            Texture2D normMainCharBlinkRight00 = content.Load<Texture2D>("Characters\\MainCharNormBlinkRight00");
            Texture2D normMainCharBlinkRight01 = content.Load<Texture2D>("Characters\\MainCharNormBlinkRight01");

            // Twelve idle entries and then two blink frames. At 0.1 s per frame the loop runs 1.4
            // s, with the blink filling the last 0.2 s.
            this.StandingLeftTextures.Add(normMainCharIdleLeft00);
            this.StandingLeftTextures.Add(normMainCharIdleLeft00);
            this.StandingLeftTextures.Add(normMainCharIdleLeft00);
            this.StandingLeftTextures.Add(normMainCharIdleLeft00);
            this.StandingLeftTextures.Add(normMainCharIdleLeft00);
            this.StandingLeftTextures.Add(normMainCharIdleLeft00);
            this.StandingLeftTextures.Add(normMainCharIdleLeft00);
            this.StandingLeftTextures.Add(normMainCharIdleLeft00);
            this.StandingLeftTextures.Add(normMainCharIdleLeft00);
            this.StandingLeftTextures.Add(normMainCharIdleLeft00);
            this.StandingLeftTextures.Add(normMainCharIdleLeft00);
            this.StandingLeftTextures.Add(normMainCharIdleLeft00);
            this.StandingLeftTextures.Add(normMainCharBlinkLeft00);
            this.StandingLeftTextures.Add(normMainCharBlinkLeft01);

            this.StandingRightTextures.Add(normMainCharIdleRight00);
            this.StandingRightTextures.Add(normMainCharIdleRight00);
            this.StandingRightTextures.Add(normMainCharIdleRight00);
            this.StandingRightTextures.Add(normMainCharIdleRight00);
            this.StandingRightTextures.Add(normMainCharIdleRight00);
            this.StandingRightTextures.Add(normMainCharIdleRight00);
            this.StandingRightTextures.Add(normMainCharIdleRight00);
            this.StandingRightTextures.Add(normMainCharIdleRight00);
            this.StandingRightTextures.Add(normMainCharIdleRight00);
            this.StandingRightTextures.Add(normMainCharIdleRight00);
            this.StandingRightTextures.Add(normMainCharIdleRight00);
            this.StandingRightTextures.Add(normMainCharIdleRight00);
            this.StandingRightTextures.Add(normMainCharBlinkRight00);
            this.StandingRightTextures.Add(normMainCharBlinkRight01);

            // Ducking uses the plain idle frame, loaded again by the same asset name.
            Texture2D normMainCharIdleLeft = content.Load<Texture2D>("Characters\\MainCharNormIdleLeft00");
            Texture2D normMainCharIdleRight = content.Load<Texture2D>("Characters\\MainCharNormIdleRight00");

            this.DuckingLeftTextures.Add(normMainCharIdleLeft);
            this.DuckingRightTextures.Add(normMainCharIdleRight);

            Texture2D mainCharVictoryLeft00 = content.Load<Texture2D>("Characters\\MainCharNormVictoryLeft00");
            Texture2D mainCharVictoryLeft01 = content.Load<Texture2D>("Characters\\MainCharNormVictoryLeft01");
            Texture2D mainCharVictoryLeft02 = content.Load<Texture2D>("Characters\\MainCharNormVictoryLeft02");
            Texture2D mainCharVictoryLeft03 = content.Load<Texture2D>("Characters\\MainCharNormVictoryLeft03");
            Texture2D mainCharVictoryLeft04 = content.Load<Texture2D>("Characters\\MainCharNormVictoryLeft04");
            Texture2D mainCharVictoryLeft05 = content.Load<Texture2D>("Characters\\MainCharNormVictoryLeft05");

            this.CelebratingLeftTextures.Add(mainCharVictoryLeft00);
            this.CelebratingLeftTextures.Add(mainCharVictoryLeft01);
            this.CelebratingLeftTextures.Add(mainCharVictoryLeft02);
            this.CelebratingLeftTextures.Add(mainCharVictoryLeft03);
            this.CelebratingLeftTextures.Add(mainCharVictoryLeft04);
            this.CelebratingLeftTextures.Add(mainCharVictoryLeft05);

            Texture2D mainCharVictoryRight00 = content.Load<Texture2D>("Characters\\MainCharNormVictoryRight00");
            Texture2D mainCharVictoryRight01 = content.Load<Texture2D>("Characters\\MainCharNormVictoryRight01");
            Texture2D mainCharVictoryRight02 = content.Load<Texture2D>("Characters\\MainCharNormVictoryRight02");
            Texture2D mainCharVictoryRight03 = content.Load<Texture2D>("Characters\\MainCharNormVictoryRight03");
            Texture2D mainCharVictoryRight04 = content.Load<Texture2D>("Characters\\MainCharNormVictoryRight04");
            Texture2D mainCharVictoryRight05 = content.Load<Texture2D>("Characters\\MainCharNormVictoryRight05");

            this.CelebratingRightTextures.Add(mainCharVictoryRight00);
            this.CelebratingRightTextures.Add(mainCharVictoryRight01);
            this.CelebratingRightTextures.Add(mainCharVictoryRight02);
            this.CelebratingRightTextures.Add(mainCharVictoryRight03);
            this.CelebratingRightTextures.Add(mainCharVictoryRight04);
            this.CelebratingRightTextures.Add(mainCharVictoryRight05);

            #region [Mining]
            // The first pick image is added twice to make five entries. pickAxeFrame runs 0–4 and
            // also indexes the five-entry swinging body lists.
            Texture2D pickingRight00 = content.Load<Texture2D>("Characters\\PickingRight_p0000");
            Texture2D pickingRight01 = content.Load<Texture2D>("Characters\\PickingRight_p0001");
            Texture2D pickingRight02 = content.Load<Texture2D>("Characters\\PickingRight_p0002");
            Texture2D pickingRight03 = content.Load<Texture2D>("Characters\\PickingRight_p0003");

            PickAxeRightTextures.Add(pickingRight00);
            PickAxeRightTextures.Add(pickingRight00);

            PickAxeRightTextures.Add(pickingRight01);
            PickAxeRightTextures.Add(pickingRight02);
            PickAxeRightTextures.Add(pickingRight03);

            Texture2D pickingLeft00 = content.Load<Texture2D>("Characters\\PickingLeft_p0000");
            Texture2D pickingLeft01 = content.Load<Texture2D>("Characters\\PickingLeft_p0001");
            Texture2D pickingLeft02 = content.Load<Texture2D>("Characters\\PickingLeft_p0002");
            Texture2D pickingLeft03 = content.Load<Texture2D>("Characters\\PickingLeft_p0003");

            PickAxeLeftTextures.Add(pickingLeft00);
            PickAxeLeftTextures.Add(pickingLeft00);

            PickAxeLeftTextures.Add(pickingLeft01);
            PickAxeLeftTextures.Add(pickingLeft02);
            PickAxeLeftTextures.Add(pickingLeft03);

            Texture2D fishingLeft00 = content.Load<Texture2D>("Characters\\FishLeft_p0000");
            Texture2D fishingLeft01 = content.Load<Texture2D>("Characters\\FishLeft_p0001");
            Texture2D fishingLeft02 = content.Load<Texture2D>("Characters\\FishLeft_p0002");
            Texture2D fishingLeft03 = content.Load<Texture2D>("Characters\\FishLeft_p0003");

            FishLeftTextures.Add(fishingLeft00);
            FishLeftTextures.Add(fishingLeft00);

            FishLeftTextures.Add(fishingLeft01);
            FishLeftTextures.Add(fishingLeft02);
            FishLeftTextures.Add(fishingLeft03);

            Texture2D hammerLeft00 = content.Load<Texture2D>("Characters\\HammerLeft_p0000");
            Texture2D hammerLeft01 = content.Load<Texture2D>("Characters\\HammerLeft_p0001");
            Texture2D hammerLeft02 = content.Load<Texture2D>("Characters\\HammerLeft_p0002");
            Texture2D hammerLeft03 = content.Load<Texture2D>("Characters\\HammerLeft_p0003");

            HammerLeftTextures.Add(hammerLeft00);
            HammerLeftTextures.Add(hammerLeft00);

            HammerLeftTextures.Add(hammerLeft01);
            HammerLeftTextures.Add(hammerLeft02);
            HammerLeftTextures.Add(hammerLeft03);

            Texture2D fishingRight00 = content.Load<Texture2D>("Characters\\FishRight_p0000");
            Texture2D fishingRight01 = content.Load<Texture2D>("Characters\\FishRight_p0001");
            Texture2D fishingRight02 = content.Load<Texture2D>("Characters\\FishRight_p0002");
            Texture2D fishingRight03 = content.Load<Texture2D>("Characters\\FishRight_p0003");

            FishRightTextures.Add(fishingRight00);
            FishRightTextures.Add(fishingRight00);

            FishRightTextures.Add(fishingRight01);
            FishRightTextures.Add(fishingRight02);
            FishRightTextures.Add(fishingRight03);

            Texture2D hammerRight00 = content.Load<Texture2D>("Characters\\HammerRight_p0000");
            Texture2D hammerRight01 = content.Load<Texture2D>("Characters\\HammerRight_p0001");
            Texture2D hammerRight02 = content.Load<Texture2D>("Characters\\HammerRight_p0002");
            Texture2D hammerRight03 = content.Load<Texture2D>("Characters\\HammerRight_p0003");

            HammerRightTextures.Add(hammerRight00);
            HammerRightTextures.Add(hammerRight00);

            HammerRightTextures.Add(hammerRight01);
            HammerRightTextures.Add(hammerRight02);
            HammerRightTextures.Add(hammerRight03);

            // Body frames drawn over the weapon frames during a standing or walking swing. Both
            // are indexed by pickAxeFrame, so both must hold at least five entries.
            Texture2D swingingRight00 = content.Load<Texture2D>("Characters\\MainCharNormSwingingRight_0000");
            Texture2D swingingRight01 = content.Load<Texture2D>("Characters\\MainCharNormSwingingRight_0001");
            Texture2D swingingRight02 = content.Load<Texture2D>("Characters\\MainCharNormSwingingRight_0002");
            Texture2D swingingRight03 = content.Load<Texture2D>("Characters\\MainCharNormSwingingRight_0003");
            Texture2D swingingRight04 = content.Load<Texture2D>("Characters\\MainCharNormSwingingRight_0004");

            SwingingRightTextures.Add(swingingRight00);
            SwingingRightTextures.Add(swingingRight01);
            SwingingRightTextures.Add(swingingRight02);
            SwingingRightTextures.Add(swingingRight03);
            SwingingRightTextures.Add(swingingRight04);

            // Airborne swing body frames, also five, for swings that happen while Jumping.
            Texture2D swingingJumpingRight00 = content.Load<Texture2D>("Characters\\MainCharNormPickingJumpingRight_00");
            Texture2D swingingJumpingRight01 = content.Load<Texture2D>("Characters\\MainCharNormPickingJumpingRight_01");
            Texture2D swingingJumpingRight02 = content.Load<Texture2D>("Characters\\MainCharNormPickingJumpingRight_02");
            Texture2D swingingJumpingRight03 = content.Load<Texture2D>("Characters\\MainCharNormPickingJumpingRight_03");
            Texture2D swingingJumpingRight04 = content.Load<Texture2D>("Characters\\MainCharNormPickingJumpingRight_04");

            SwingingJumpingRightTextures.Add(swingingJumpingRight00);
            SwingingJumpingRightTextures.Add(swingingJumpingRight01);
            SwingingJumpingRightTextures.Add(swingingJumpingRight02);
            SwingingJumpingRightTextures.Add(swingingJumpingRight03);
            SwingingJumpingRightTextures.Add(swingingJumpingRight04);


            Texture2D swingingJumpingLeft00 = content.Load<Texture2D>("Characters\\MainCharNormPickingJumpingLeft_00");
            Texture2D swingingJumpingLeft01 = content.Load<Texture2D>("Characters\\MainCharNormPickingJumpingLeft_01");
            Texture2D swingingJumpingLeft02 = content.Load<Texture2D>("Characters\\MainCharNormPickingJumpingLeft_02");
            Texture2D swingingJumpingLeft03 = content.Load<Texture2D>("Characters\\MainCharNormPickingJumpingLeft_03");
            Texture2D swingingJumpingLeft04 = content.Load<Texture2D>("Characters\\MainCharNormPickingJumpingLeft_04");

            SwingingJumpingLeftTextures.Add(swingingJumpingLeft00);
            SwingingJumpingLeftTextures.Add(swingingJumpingLeft01);
            SwingingJumpingLeftTextures.Add(swingingJumpingLeft02);
            SwingingJumpingLeftTextures.Add(swingingJumpingLeft03);
            SwingingJumpingLeftTextures.Add(swingingJumpingLeft04);

            Texture2D swingingLeft00 = content.Load<Texture2D>("Characters\\MainCharNormSwingingLeft_0000");
            Texture2D swingingLeft01 = content.Load<Texture2D>("Characters\\MainCharNormSwingingLeft_0001");
            Texture2D swingingLeft02 = content.Load<Texture2D>("Characters\\MainCharNormSwingingLeft_0002");
            Texture2D swingingLeft03 = content.Load<Texture2D>("Characters\\MainCharNormSwingingLeft_0003");
            Texture2D swingingLeft04 = content.Load<Texture2D>("Characters\\MainCharNormSwingingLeft_0004");

            SwingingLeftTextures.Add(swingingLeft00);
            SwingingLeftTextures.Add(swingingLeft01);
            SwingingLeftTextures.Add(swingingLeft02);
            SwingingLeftTextures.Add(swingingLeft03);
            SwingingLeftTextures.Add(swingingLeft04);

            #endregion

            #endregion

            // The idle image sets the sprite size for every animation, so all frames are drawn
            // stretched to these dimensions.
            width = normMainCharIdleLeft00.Width;
            Height = normMainCharIdleLeft00.Height;
            Direction = new Vector2(1, 0);
            // With these values, speeding up from rest to the 800 ground cap takes about 800/900 ≈
            // 0.9 s. Friction stops it again in 800/2200 ≈ 0.36 s.
            maxXSpeed = 800;
            maxYSpeed = 1500;
            movementAcceleration = 900;
            movementDeceleration = 2200;
            gravity = 1900;
            jumpSpeed = 1000;
            Health = 3;
            MaxHealth = 3;

            EnemyBoundSpeed = -600;
            SmallEnemyBoundSpeed = -300;

            // Turning from full speed brakes at 2000 plus the 900 acceleration per second, so 800
            // drops to 0 in about 0.28 s.
            directionChangeDeceleration = 2000;

            // Position hasn't been set yet here, so this stores the default (0,0). ResetNewLevel
            // captures the real start point later.
            InitialPosition = Position;

            AccelerationOnToggle = true;

            DeathCount = 0;
            // Starts with no placement target.
            AddBlockPosition = Vector2.Zero;
        }

        /// <summary>
        /// Input helpers and timers run first, then mode logic, then movement, enemy contact, item
        /// pickup and the death check. Dying players only play out the death animation and count
        /// down to Dead.
        /// </summary>
        public void Update(GameTime gameTime, ContentManager content, SoundBank soundBank, GameObject currentGameObject, Awardments currentAwardments)
        {
            // Runs before movement so a landing in this same update sees how long jump has been
            // held.
            JumpHeld(); //Sets amount of time the player has hosted the A/Space Button

            //Check to see if player changes weapons
            if (ButtonBPressed())
            {
                soundBank.PlayCue("ChangeMode");

                // Cycling relies on the enum order, with Fish last. The Hammer check must come
                // before the Fish check: an unbought hammer falls back to Fish, which is then
                // checked in turn, so with neither bought the cycle always returns to Pick.
                CurrentWeapon = CurrentWeapon + 1;

                if (CurrentWeapon == Weapon.Hammer && !Program.Store.StoreItemsSold[6])
                {
                    CurrentWeapon = Weapon.Fish;
                }

                if (CurrentWeapon == Weapon.Fish && !Program.Store.StoreItemsSold[5])
                {
                    CurrentWeapon = Weapon.Pick;
                }

                // The wrap sends any step past the last enum value back to Pick.
                if (CurrentWeapon > Weapon.Fish)
                {
                    CurrentWeapon = Weapon.Pick;
                }
            }

            //Check if mining
            if (isPickAxing)
            {
                // The swing animation advances whatever the movement state, so a swing started on
                // the ground keeps playing in the air.
                pickAxeFrameTimer -= Program.ElapsedTime;

                if (pickAxeFrameTimer < 0)
                {
                    // The delay for the next frame depends on the weapon. The very first interval
                    // of each swing is always the pick's, because the swing start sets
                    // PICK_AXE_FRAME_TIME.
                    pickAxeFrame++;

                    switch (CurrentWeapon)
                    {
                        case Weapon.Pick:
                            pickAxeFrameTimer = PICK_AXE_FRAME_TIME;
                            break;
                        case Weapon.Fish:
                            pickAxeFrameTimer = FISH_FRAME_TIME;
                            break;
                        case Weapon.Hammer:
                            pickAxeFrameTimer = HAMMER_FRAME_TIME;
                            break;
                    }

                    // The swing ends as the index reaches 5. Update runs before Draw, so index 5
                    // is never drawn.
                    if (pickAxeFrame > 4)
                    {
                        isPickAxing = false;
                    }
                }
            }


            // The timers only build up while the button stays down, and they give the auto-repeat
            // below.
            if (ButtonLeftShoulderHeld())
            {
                leftShoulderHeldTimer += Program.ElapsedTime;
            }
            else
            {
                leftShoulderHeldTimer = 0;
            }

            if (ButtonRightShoulderHeld())
            {
                rightShoulderHeldTimer += Program.ElapsedTime;
            }
            else
            {
                rightShoulderHeldTimer = 0;
            }

            // Y on the gamepad or Tab on the keyboard flips between Attack and AddBlocks on the
            // first frame of the press.
            if (ButtonYPressed())
            {
                soundBank.PlayCue("ChangeMode");

                if (CurrentMode == Mode.Attack)
                {
                    CurrentMode = Mode.AddBlocks;
                }
                else
                {
                    CurrentMode = Mode.Attack;
                }
            }

            // Recomputed every update so the preview follows the player, and so AddX/AddY are
            // current when X places a block further down.
            if (CurrentMode == Mode.AddBlocks)
            {
                AddBlockPosition = GetAddBlockPosition();
            }

            // A fresh press steps at once and zeroes the timer. Holding then steps again each time
            // the timer passes 0.15 s.
            if (ButtonRightShoulderPressed() || rightShoulderHeldTimer > SHOULDER_HELD_TIME)
            {
                rightShoulderHeldTimer = 0;

                // The upper bound is the last index of Program.UIBackgroundObjects, so stepping
                // stops there without wrapping.
                if ((int)CurrentBackgroundObjectType < Program.UIBackgroundObjects.Count - 1)
                {
                    soundBank.PlayCue("ChangeBlock");
                    CurrentBackgroundObjectType = CurrentBackgroundObjectType + 1;
                }
            }

            if (ButtonLeftShoulderPressed() || leftShoulderHeldTimer > SHOULDER_HELD_TIME)
            {
                leftShoulderHeldTimer = 0;

                // Grass01 is the lower bound, and stepping stops there.
                if (CurrentBackgroundObjectType > BackgroundObjectType.Grass01)
                {
                    soundBank.PlayCue("ChangeBlock");
                    CurrentBackgroundObjectType = CurrentBackgroundObjectType - 1;
                }
            }

            // The normal branch for a living player. Dieing gets the death branch below, and Dead
            // or GameOver do nothing here.
            if (CurrentMovementState != MovementState.Dieing && CurrentMovementState != MovementState.Dead && CurrentMovementState != MovementState.GameOver)
            {
                // Counts down here, before UpdateXPosition reads it, so a 0.5 s stun ends on the
                // update where it drops to zero or below.
                if (NoControlTimer > 0)
                {
                    NoControlTimer -= Program.ElapsedTime;
                }

                // Only the looping animations advance here. Jumping uses one fixed frame and dying
                // is handled in its own branch.
                switch (this.CurrentMovementState)
                {
                    case MovementState.Walking:
                        if (walkingTimer > 0)
                        {
                            walkingTimer -= Utilities.GetElapsedTime(gameTime);
                        }
                        else
                        {
                            walkingTimer = WALKING_FRAME_TIME;
                            CurrentWalkingFrame++;

                            // Wraps with the left list's count, which means the right list must be
                            // just as long.
                            if (CurrentWalkingFrame > WalkingLeftTextures.Count - 1)
                            {
                                CurrentWalkingFrame = 0;
                            }
                        }
                        break;
                    case MovementState.Standing:
                        if (standingTimer > 0)
                        {
                            standingTimer -= Program.ElapsedTime;
                        }
                        else
                        {
                            standingTimer = STANDING_FRAME_TIME;
                            CurrentStandingFrame++;

                            if (CurrentStandingFrame > StandingLeftTextures.Count - 1)
                            {
                                CurrentStandingFrame = 0;
                            }
                        }
                        break;
                    case MovementState.Celebrating:
                        if (celebratingTimer > 0)
                        {
                            celebratingTimer -= Utilities.GetElapsedTime(gameTime);
                        }
                        else
                        {
                            celebratingTimer = CELEBRATING_FRAME_TIME;
                            CurrentCelebratingFrame++;

                            if (CurrentCelebratingFrame > CelebratingLeftTextures.Count - 1)
                            {
                                CurrentCelebratingFrame = 0;
                            }
                        }
                        break;
                    default:
                        break;
                }

                // Holding X (or the X key) starts a new swing on the first update after the
                // previous one finishes, so keeping it down chains swings.
                if (CurrentMode == Mode.Attack)
                {
                    if (ButtonXHeld() && !isPickAxing)
                    {
                        soundBank.PlayCue("Swing");

                        pickAxeFrame = 0;
                        pickAxeFrameTimer = PICK_AXE_FRAME_TIME;
                        isPickAxing = true;
                        attackHit = false;
                    }

                    // Damage lands once per swing, on the first update of frame 3. Characters are
                    // only hit once their own HitTimer has run out.
                    if (isPickAxing && !attackHit && pickAxeFrame == 3)
                    {
                        attackHit = true;

                        // Checks only the blocks in the camera's visible range. Max bounds are
                        // exclusive, so a block the attack box overlaps outside that range is
                        // missed.
                        for (int x = Program.CurrentCamera.MinXBlock; x < Program.CurrentCamera.MaxXBlock; x++)
                        {
                            for (int y = Program.CurrentCamera.MinYBlock; y < Program.CurrentCamera.MaxYBlock; y++)
                            {
                                if (Program.CurrentLevel.LevelBlocks[x, y] != null && Program.CurrentLevel.LevelBlocks[x, y].Health > 0 &&
                                    Program.CurrentLevel.LevelBlocks[x, y].ObjectRectangle.Intersects(AttackRectangle))
                                {
                                    // Weapon damage comes off the block's health. With 30 health,
                                    // for example, a pick needs 3 hits and a hammer 2 (30 → 5 →
                                    // -20).
                                    Program.CurrentLevel.LevelBlocks[x, y].Health -= this.Damage();

                                    Program.CurrentLevel.LevelBlocks[x, y].Hit();

                                    // A destroyed block adds its Pixels to the player's total and
                                    // is removed from the grid, which also frees the cell for
                                    // placement and collision.
                                    if (Program.CurrentLevel.LevelBlocks[x, y].Health <= 0)
                                    {
                                        Program.Pixels += Program.CurrentLevel.LevelBlocks[x, y].Pixels;

                                        Program.CurrentLevel.LevelBlocks[x, y].Killed();
                                        Program.CurrentLevel.LevelBlocks[x, y] = null;
                                        soundBank.PlayCue("BlockExplode");
                                    }
                                    else
                                        soundBank.PlayCue("BlockHit");
                                }
                            }
                        }

                        // Only Active characters whose own HitTimer has run out can be struck, so
                        // one swing hurts each character at most once.
                        foreach (Character currentCharacter in Program.CurrentLevel.CurrentCharacters)
                        {
                            if (currentCharacter.CurrentStatus == Status.Active && currentCharacter.HitTimer <= 0 &&
                                AttackRectangle.Intersects(currentCharacter.CollissionRectangle))
                            {
                                currentCharacter.Health -= this.Damage();

                                if (currentCharacter.Health > 0)
                                {
                                    currentCharacter.Hit(soundBank);
                                }
                                else
                                {
                                    currentCharacter.Killed(soundBank, true);
                                }
                            }
                        }
                    }
                }
                else if (CurrentMode == Mode.AddBlocks)
                {
                    // Placement needs a fresh X press and a valid preview cell. AddX/AddY come
                    // from the GetAddBlockPosition call made earlier in this update.
                    if (ButtonXPressed() && AddBlockPosition != Vector2.Zero)
                    {
                        // A BackgroundObject is built just to learn the cost of the chosen type,
                        // and it is discarded if the player can't pay.
                        BackgroundObject backgroundObject = new BackgroundObject(content, Program.UIBackgroundObjects[(int)CurrentBackgroundObjectType].CurrentBackgroundObjectType);

                        if (backgroundObject.Cost <= Program.Pixels)
                        {
                            soundBank.PlayCue("BlockHit");
                            // Grid to world: both axes use BACKGROUND_BLOCK_WIDTH, so blocks are
                            // square. Cell (3, 5) lands at (3W, 5W).
                            backgroundObject.Position = new Vector2(AddX * GameObject.BACKGROUND_BLOCK_WIDTH, AddY * GameObject.BACKGROUND_BLOCK_WIDTH);
                            Program.CurrentLevel.LevelBlocks[AddX, AddY] = backgroundObject;

                            Program.Pixels -= backgroundObject.Cost;
                        }
                        else
                        {
                            soundBank.PlayCue("Buzzer");
                            OutOfPixels = true;
                        }
                    }
                }

                // Movement comes before the contact checks, so enemy and item overlaps are tested
                // at this frame's new position.
                UpdateMovement(gameTime, Program.CurrentLevel, content, soundBank);
                CheckEnemyCollissions(gameTime, Program.CurrentLevel, soundBank, currentAwardments);

                // Items in their CanCollectTimer delay are skipped even when overlapping.
                foreach(Item currentItem in Program.CurrentLevel.CurrentItems.ListOfItems)
                {
                    if (currentItem.Active && currentItem.CanCollectTimer <= 0 &&
                        currentItem.CollissionRectangle.Intersects(this.CollissionRectangle))
                    {
                        currentItem.Collected(this, soundBank, Program.CurrentLevel, currentAwardments);
                    }
                }

                // Health is checked after movement and contact, so a hit in this update that drops
                // it to zero starts the death sequence in the same update.
                if (Health <= 0)
                {
                    this.OnDeath(soundBank);
                }
            }
            else if (CurrentMovementState == MovementState.Dieing)
            {
                // Dying shows the death frames first. The leap only starts moving once the last
                // frame is reached.
                if (dieingTimer > 0)
                {
                    dieingTimer -= Program.ElapsedTime;
                }
                else
                {
                    // With 5 frames, the index climbs to 4 and then stays there while the body
                    // moves.
                    if (CurrentDieingFrame < DieingRightTextures.Count - 1)
                    {
                        dieingTimer = DIEING_FRAME_TIME;
                        CurrentDieingFrame++;
                    }
                    else
                    {
                        // Gravity and vertical motion only, with no collision checks, so the body
                        // rises from DEATH_LEAP_Y_SPEED and falls off the screen.
                        Speed = new Vector2(Speed.X, Speed.Y + gravity * Program.ElapsedTime);
                        this.Position = new Vector2(Position.X, Position.Y + Speed.Y * Program.ElapsedTime);
                    }
                }

                // The 3 s count runs alongside the animation. When it expires the state becomes
                // Dead and this class stops updating the player.
                if (dieingRestartTimer > 0)
                {
                    dieingRestartTimer -= Program.ElapsedTime;
                }
                else
                {
                    CurrentMovementState = MovementState.Dead;
                }
            }
        }

        /// <summary>
        /// Revives the player for another attempt. Position moves to X = (MaxXPosition -
        /// MinXPosition)/2, Y = 0, so with Min 0 and Max 4000 the player appears at X 2000 on the
        /// top row.
        /// </summary>
        public void Reset()
        {
            hitTimer = 0;

            CurrentMovementState = MovementState.Standing;

            Position.X = (Program.CurrentLevel.MaxXPosition - Program.CurrentLevel.MinXPosition) / 2;
            Position.Y = 0;
            // Health is refilled from Program.CurrentPlayer's MaxHealth, not from this instance's
            // field.
            Health = Program.CurrentPlayer.MaxHealth;
            LoadNextLevel = false;
            GoToNextLevel = false;
            Speed = Vector2.Zero;
            Direction = new Vector2(1, 0);
            CurrentMovementState = MovementState.Standing;
            CurrentDieingFrame = 0;
            FireDeath = true;
            // A zero swing timer means any swing still flagged as playing advances on the next
            // update.
            pickAxeFrameTimer = 0;
        }

        /// <summary>
        /// Sets up a new level: the current Position becomes InitialPosition before Reset moves the
        /// player.
        /// </summary>
        public void ResetNewLevel()
        {
            this.InitialPosition = this.Position;
            // Clearing the count here makes DeathCount a per-level total.
            this.DeathCount = 0;
            this.Reset();
        }

        /// <summary>
        /// Damage per hit for the current weapon, used for both blocks and characters. Values
        /// outside the three listed weapons deal 1.
        /// </summary>
        public int Damage()
        {
            switch(CurrentWeapon)
            {
                case Weapon.Pick:
                    return 10;
                case Weapon.Fish:
                    return 4;
                case Weapon.Hammer:
                    return 25;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Enemy contact damage. The player is hit by at most one enemy per update, and not at all
        /// while hitTimer counts down.
        /// </summary>
        private void CheckEnemyCollissions(GameTime gameTime, Level currentLevel, SoundBank soundBank, Awardments currentAwardments)
        {
            // The timer only counts down on updates where no contact is tested. The update on
            // which it reaches zero or below is still skipped.
            if (hitTimer > 0)
            {
                hitTimer -= Program.ElapsedTime;
            }
            else
            {
                foreach (Character currentCharacter in currentLevel.CurrentCharacters)
                {
                    if (currentCharacter.CurrentStatus == Status.Active)
                    {
                        if (CollissionRectangle.Intersects(currentCharacter.CollissionRectangle) &&
                            hitTimer <= 0)
                        {
                            // The enemy's fire flag sets both the hit sound and, if this hit
                            // kills, the death animation.
                            this.FireDeath = currentCharacter.FireEnemy;
                            this.OnHit(soundBank, currentCharacter.Position);

                                // Leaving after the first hit matters: OnHit sets hitTimer, and a
                                // second touching enemy mustn't take another life in the same
                                // update.
                                break;
                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Costs one health point, starts the stun and invulnerability timers, plays a sound chosen
        /// by FireDeath and knocks the player sideways away from enemyPosition.
        /// </summary>
        public void OnHit(SoundBank soundBank, Vector2 enemyPosition)
        {
            this.Health--;
            NoControlTimer = NO_CONTROL_TIME;

            hitTimer = HIT_TIME;

            if (FireDeath)
                soundBank.PlayCue("Hit");
            else
                soundBank.PlayCue("NonFireDeath2");

            // The push goes away from the source's X. If the two X values are equal the player is
            // pushed left.
            if (this.Position.X > enemyPosition.X)
            {
                this.Speed.X += HIT_SPEED;
            }
            else
            {
                this.Speed.X -= HIT_SPEED;
            }
        }

        /// <summary>
        /// Starts the death sequence. It is called from Update when Health drops to zero or below,
        /// and it also takes a share of the player's Gems.
        /// </summary>
        public void OnDeath(SoundBank soundBank)
        {
            DeathCount++;
            CurrentMovementState = MovementState.Dieing;
            // The 3 s restart count runs in Update's dying branch and switches the state to Dead
            // when it ends.
            dieingRestartTimer = DIEING_RESTART_TIME;
            Speed = new Vector2(0, DEATH_LEAP_Y_SPEED);
            // Clearing the held time and any pending bounce keeps a buffered jump or bounce from
            // firing on the next attempt.
            heldTimer = 0;
            IsBounced = false;
            if (FireDeath)
                soundBank.PlayCue("OnFire");
            // Throws if CurrentPlayerIndex is null, because the nullable is cast straight to
            // PlayerIndex.
            Program.RumbleObject.Rumble_Killed((PlayerIndex)CurrentPlayerIndex);

            // Gems above 1000 lose a flat 1000. Otherwise half is taken, so 600 becomes 300.
            if (Program.Gems > 1000)
            {
                Program.Gems -= 1000;
            }
            else
            {
                Program.Gems -= Program.Gems / 2;
            }
        }

        #region [Movement]
        /// <summary>
        /// The vertical pass runs first so onGround is current when the horizontal pass chooses
        /// ground friction and limits. The state is then derived from the result.
        /// </summary>
        private void UpdateMovement(GameTime gameTime, Level currentLevel, ContentManager content, SoundBank soundBank)
        {
            UpdateYPosition(gameTime, currentLevel, soundBank);

            UpdateXPosition(gameTime, currentLevel, content, soundBank);


            // In the air the state is always Jumping. Draw then chooses the rising or falling
            // frame from the sign of Speed.Y.
            if (!onGround)
            {
                CurrentMovementState = MovementState.Jumping;
            }
            else
            {
                // && binds tighter than ||, so the player stands when horizontal speed is zero or
                // when neither direction is held.
                if (Speed.X == 0 || !LeftHeld() && !RightHeld())
                {
                    CurrentMovementState = MovementState.Standing;
                }
                else
                {
                    CurrentMovementState = MovementState.Walking;
                }
            }


            // Counted down after both passes, so the early-release check only works for
            // DEFAULT_JUMP_TIMER seconds after a jump.
            if (jumpTimer > 0)
            {
                jumpTimer -= Utilities.GetElapsedTime(gameTime);
            }
        }

        /// <summary>
        /// Moves first and then resolves ground, ceiling and background-object collisions. Each one
        /// snaps Position.Y so the collision box sits against the surface it hit.
        /// </summary>
        private void UpdateYPosition(GameTime gameTime, Level currentLevel, SoundBank soundBank)
        {
            // The move uses the speed from the previous update, and gravity is added after it.
            Position.Y += Speed.Y * Program.ElapsedTime;


            // The level's ground test also records LastCollissionBlock, which the grounded branch
            // uses to snap and to detect snow.
            if (!currentLevel.CheckGroundCollission())
            {
                //Makes it so there is control over the jumpspeed
                if (jumpTimer > 0 && (CurrentGamePadState.Buttons.A == ButtonState.Released && Program.CurrentKeyboardState.IsKeyUp(Keys.Space)) &&
                    Speed.Y < JUMP_CURB_SPEED)
                {
                    // Early release turns a rise faster than -500 into -500. Released 0.1 s after
                    // a -1000 jump, for example, speed has only reached about -810 and is cut to
                    // -500, which trims the arc.
                    Speed.Y = JUMP_CURB_SPEED;                   
                }

                // Gravity builds up only while airborne. On the ground Speed.Y is zeroed.
                Speed = new Vector2(Speed.X, Speed.Y + gravity * Program.ElapsedTime);

                onGround = false;
            }
            else
            {
                // Zeroing Speed.Y here is what makes the Speed.Y == 0 test below set onGround.
                Speed.Y = 0;

                // Standing on a Snow01 block lowers ground friction to 15% in UpdateXPosition.
                if(currentLevel.LevelBlocks[(int)currentLevel.LastCollissionBlock.X, (int)currentLevel.LastCollissionBlock.Y] != null &&
                    currentLevel.LevelBlocks[(int)currentLevel.LastCollissionBlock.X, (int)currentLevel.LastCollissionBlock.Y].CurrentBackgroundObjectType == BackgroundObjectType.Snow01)
                {
                    onSnow = true;
                }
                else
                {
                    onSnow = false;
                }

                // Only the first grounded update after being airborne counts as a landing, for the
                // sound and for the buffered jump.
                if (!onGround)
                {
                    soundBank.PlayCue("Land");

                    // A jump pressed less than 0.4 s before touching down fires on landing, unless
                    // the background collision objects report contact.
                    if (heldTimer > 0 && heldTimer < 0.4f)
                    {
                        if (!currentLevel.CurrentBackgroundCollissionObjects.HasCollission)
                        {
                            this.Jump(soundBank);
                            IsBounced = false;
                        }
                    }
                }

                if (Speed.Y == 0)
                {
                    onGround = true;
                }

                // Puts the collision box bottom on the block top. The box ends at Position.Y +
                // Height - 4, so Position.Y = blockTop - Height + 4.
                Position.Y = currentLevel.LevelBlocks[(int)currentLevel.LastCollissionBlock.X, (int)currentLevel.LastCollissionBlock.Y].ObjectRectangle.Y - this.Height + 4;
            }

            // A jump starts only on a fresh press (or a pending bounce) while grounded, not during
            // a level exit or celebration.
            if (onGround && !GoToNextLevel && CurrentMovementState != MovementState.Celebrating && (JumpPressed() || IsBounced))
            {
                // A bounce zeroes jumpTimer, so releasing the button can't cut a bounce short.
                if (IsBounced)
                {
                    soundBank.PlayCue("BounceBlock");
                    Speed.Y -= BounceSpeed;
                    jumpTimer = 0;
                }
                else
                {
                    Jump(soundBank);
                }

                IsBounced = false;
            }

            // Terminal fall speed is 1500. Only downward speed is capped.
            if (Speed.Y > maxYSpeed)
            {
                Speed.Y = maxYSpeed;
            }

            // Hitting a ceiling always ends the jump-curb window. The snap only happens while
            // moving up.
            if (Program.CurrentLevel.CheckCeilingCollission())
            {
                jumpTimer = 0;
                if (Speed.Y < 0)
                {
                    soundBank.PlayCue("HitBlock");
                    // Puts the collision box top, 60 units below Position.Y, at the block's bottom
                    // edge: blockTop + W - 60.
                    this.Position.Y = currentLevel.LevelBlocks[(int)currentLevel.LastCollissionBlock.X, (int)currentLevel.LastCollissionBlock.Y].ObjectRectangle.Y + GameObject.BACKGROUND_BLOCK_WIDTH - 60;
                    Speed.Y = 0;
                }
            }

            // Solid background objects get the same treatment as grid blocks: land on top when
            // falling, stop underneath when rising.
            if (currentLevel.CurrentBackgroundCollissionObjects.CheckVerticleRectangleCollission(CollissionRectangle, Speed, Height, this, soundBank))
            {
                jumpTimer = 0;
                if (Speed.Y > 0)
                {
                    // Same landing snap as for grid blocks, with the box bottom on the object's
                    // top edge.
                    Position.Y = currentLevel.CurrentBackgroundCollissionObjects.LastCollission.Y - Height + 4;
                }
                else
                {
                    // Puts the collision box top on the object's bottom edge, using the same
                    // 60-unit top inset as the ceiling snap.
                    Position.Y = currentLevel.CurrentBackgroundCollissionObjects.LastCollission.Y + currentLevel.CurrentBackgroundCollissionObjects.LastCollission.Height - 60;

                    BackgroundObjectType bgType = currentLevel.CurrentBackgroundCollissionObjects.LastCollissionObjectType;

                    soundBank.PlayCue("HitBlock");

                    // Hitting the underside of a killing object counts as an enemy hit, and
                    // SpikeDeaths is raised even when the hit isn't fatal.
                    if (currentLevel.CurrentBackgroundCollissionObjects[currentLevel.CurrentBackgroundCollissionObjects.LastCollissionIndex].KillPlayer == true)
                    {
                        this.FireDeath = currentLevel.CurrentBackgroundCollissionObjects[currentLevel.CurrentBackgroundCollissionObjects.LastCollissionIndex].FireBlock;

                        this.OnHit(soundBank, currentLevel.CurrentBackgroundCollissionObjects[currentLevel.CurrentBackgroundCollissionObjects.LastCollissionIndex].Position);
                        Program.SpikeDeaths++;
                    }
                }

                Speed.Y = 0;
            }

            if (Speed.Y > 0 && Position.Y > currentLevel.MinYPosition)
            {
                Position.Y = currentLevel.MaxYPosition - Height;
            }

            if (Speed.Y < 0 && Position.Y < currentLevel.MaxYPosition)
            {
                Position.Y = currentLevel.MinYPosition;
            }
        }

        /// <summary>
        /// The upward speed is subtracted from the current Speed.Y rather than replacing it, and
        /// the jump-curb window opens.
        /// </summary>
        private void Jump(SoundBank soundBank)
        {
            soundBank.PlayCue("Jump");
            Speed.Y -= jumpSpeed;
            jumpTimer = DEFAULT_JUMP_TIMER;
        }

        /// <summary>
        /// UpdateYPosition sets this from the block last stood on. Only ground friction reads it.
        /// </summary>
        bool onSnow = false;

        /// <summary>
        /// RightHeld and LeftHeld add the acceleration as a side effect of being tested, so this
        /// method only adds turn braking and no-input friction. It then caps the speed, moves, and
        /// resolves block and level-edge collisions.
        /// </summary>
        private void UpdateXPosition(GameTime gameTime, Level currentLevel, ContentManager content, SoundBank soundBank)
        {
            // RightHeld runs before the stun check, so its acceleration still applies during
            // NoControlTimer. Only the turn braking is skipped, and the friction branch runs
            // instead.
            if (RightHeld() && NoControlTimer <= 0)
            {
                // Moving left while right is held adds extra braking, stopping at zero rather than
                // crossing over. The held helper's acceleration does the rest.
                if (Speed.X < 0)
                {
                    Speed.X += directionChangeDeceleration * Program.ElapsedTime;

                    if (Speed.X > 0)
                    {
                        Speed.X = 0;
                    }
                }
            }
            else if (!GoToNextLevel && LeftHeld() && NoControlTimer <= 0)
            {
                // The mirror of the right-turn braking. It is reached only when right isn't held,
                // and never while GoToNextLevel is set.
                if (Speed.X > 0)
                {
                    Speed.X -= directionChangeDeceleration * Program.ElapsedTime;

                    if (Speed.X < 0)
                    {
                        Speed.X = 0;
                    }
                }
            }
            else
            {
                // Friction applies only on the ground. In the air, speed is kept until input or a
                // wall changes it.
                if (onGround)
                {
                    if (Speed.X > 0)
                    {
                        if (onSnow)
                        {
                            // Snow keeps 15% of normal friction, 330 per second, so sliding to a
                            // stop from 800 takes about 2.4 s compared with 0.36 s.
                            Speed.X -= movementDeceleration * 0.15f * Program.ElapsedTime;
                        }
                        else
                        {
                            Speed.X -= movementDeceleration * Program.ElapsedTime;
                        }

                        if (Speed.X < 0)
                        {
                            Speed.X = 0;
                        }
                    }
                    else if (Speed.X < 0)
                    {
                        if (onSnow)
                        {
                            Speed.X += movementDeceleration * 0.15f * Program.ElapsedTime;
                        }
                        else
                        {
                            Speed.X += movementDeceleration * Program.ElapsedTime;
                        }

                        if (Speed.X > 0)
                        {
                            Speed.X = 0;
                        }
                    }
                }
            }

            // Ground speed is capped at ±800. A knockback of 1500 from rest is cut to 800 here.
            if (onGround)
            {
                if (Speed.X > maxXSpeed)
                {
                    Speed.X = maxXSpeed;
                }
                else if (Speed.X < maxXSpeed * -1)
                {
                    Speed.X = maxXSpeed * -1;
                }
            }
            else
            {
                // The air cap is 10% higher, ±880, so a running jump can briefly go a bit faster
                // than running.
                if (Speed.X > maxXSpeed * AIR_DRAG)
                {
                    Speed.X = maxXSpeed * AIR_DRAG;
                }
                else if (Speed.X < maxXSpeed * AIR_DRAG * -1)
                {
                    Speed.X = maxXSpeed * AIR_DRAG * -1;
                }
            }

            // The level's collision test below is expected to read this updated Position, so the
            // move has to come first.
            Position.X += Speed.X * Program.ElapsedTime;

            collissionFound = false;

            // On a block hit the player is pushed back against the block face and horizontal speed
            // drops to zero. Speed exactly zero moves nothing.
            if (currentLevel.CheckRectangleCollission())
            {
                collissionFound = true;

                if (Speed.X > 0)
                {
                    // Puts the collision box right edge, at Position.X + width - 70, one unit
                    // before the block: X = blockX - width - 1 + 70.
                    Position.X = currentLevel.LevelBlocks[(int)currentLevel.LastCollissionBlock.X, (int)currentLevel.LastCollissionBlock.Y].Position.X - width - 1 + 70;
                }
                else if (Speed.X < 0)
                {
                    // Puts the collision box left edge, at Position.X + 70, one unit past the
                    // block's right side: X = blockX + W + 1 - 70.
                    Position.X = currentLevel.LevelBlocks[(int)currentLevel.LastCollissionBlock.X, (int)currentLevel.LastCollissionBlock.Y].Position.X + GameObject.BACKGROUND_BLOCK_WIDTH + 1 - 70;
                }

                Speed = new Vector2(0, Speed.Y);
            }

            // The level edges clamp the sprite's full width, not the inset collision box.
            if (Position.X < currentLevel.MinXPosition)
            {
                Position.X = currentLevel.MinXPosition;
            }

            // Uses the whole sprite width, so the right clamp keeps the sprite's right edge one
            // unit inside MaxXPosition.
            if (Position.X + width > currentLevel.MaxXPosition)
            {
                Position.X = currentLevel.MaxXPosition - width - 1;
            }
        }

        /// <summary>
        /// The body used for enemy, item and killing-block contact. It is inset 70 units on both
        /// sides, 60 from the top and 4 from the bottom of the sprite.
        /// </summary>
        public Rectangle CollissionRectangle
        {
            get
            {
                // Width - 140 and Height - 64 follow from those insets. With a 300 × 300 sprite
                // the box would be 160 × 236, starting 70 right and 60 down.
                return new Rectangle(Convert.ToInt32(Position.X + 70), Convert.ToInt32(Position.Y + 60), width - 140, Height - 4 - 60);
            }
        }

        /// <summary>
        /// A one-unit-high strip just under the collision box, spanning the same width. It gives a
        /// probe for what lies beneath the player.
        /// </summary>
        public Rectangle UnderPlayerRectangle
        {
            get
            {
                return new Rectangle(Convert.ToInt32(Position.X + 70), Convert.ToInt32(Position.Y + Height + 1 - 4), width - 140, 1);
            }
        }

        /// <summary>
        /// A one-block square next to the facing side, used for hit tests and drawn as the attack
        /// target. Its height shifts with Up or Down held.
        /// </summary>
        public Rectangle AttackRectangle
        {
            get
            {
                // Up raises the box to 4 below the sprite top, Down lowers it to 140, and the
                // default is 70.
                int yAdd = 0;

                if (UpHeld())
                {
                    yAdd = 4;
                }
                else if(DownHeld())
                {
                    yAdd = 140;
                }
                else
                {
                    yAdd = 70;
                }

                // Facing right, the square starts at the collision box's right edge, Position.X +
                // width - 70.
                if (Direction.X == 1)
                {
                    return new Rectangle((int)Position.X + width - 70, (int)Position.Y + yAdd, GameObject.BACKGROUND_BLOCK_WIDTH, GameObject.BACKGROUND_BLOCK_WIDTH);
                }
                else
                {
                    // Facing left, the square ends at the collision box's left edge, Position.X +
                    // 70.
                    return new Rectangle((int)Position.X - GameObject.BACKGROUND_BLOCK_WIDTH + 70, (int)Position.Y + yAdd, GameObject.BACKGROUND_BLOCK_WIDTH, GameObject.BACKGROUND_BLOCK_WIDTH);
                }
               
            }
        }

        /// <summary>
        /// The invulnerability countdown after a hit. It gates enemy contact and dims the sprite in
        /// Draw.
        /// </summary>
        private float hitTimer;

        #endregion

        /// <summary>
        /// The weapon frame, when swinging, is drawn first and the body frame on top, both
        /// stretched to the idle size at Position. The mode overlay goes last.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            drawColor = Color.White;

            // Multiplying the colour by 0.5 scales all four channels, so the sprite is drawn
            // dimmed and half transparent during invulnerability.
            if (hitTimer > 0)
            {
                drawColor = drawColor * 0.5f;
            }

            // The weapon overlay goes under every movement state while a swing plays, so it also
            // shows during celebration or dying.
            if (isPickAxing)
            {
                switch (CurrentWeapon)
                {
                    case Weapon.Pick:
                        if (Direction.X > 0)
                        {
                            spriteBatch.Draw(
                            PickAxeRightTextures[pickAxeFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                            drawColor);
                        }
                        else
                        {
                            spriteBatch.Draw(
                            PickAxeLeftTextures[pickAxeFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                            drawColor);
                        }
                        break;
                    case Weapon.Fish:
                        if (Direction.X > 0)
                        {
                            spriteBatch.Draw(
                            FishRightTextures[pickAxeFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                            drawColor);
                        }
                        else
                        {
                            spriteBatch.Draw(
                            FishLeftTextures[pickAxeFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                            drawColor);
                        }
                        break;
                    case Weapon.Hammer:
                        if (Direction.X > 0)
                        {
                            spriteBatch.Draw(
                            HammerRightTextures[pickAxeFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                            drawColor);
                        }
                        else
                        {
                            spriteBatch.Draw(
                            HammerLeftTextures[pickAxeFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                            drawColor);
                        }
                        break;
                    default:
                        break;
                }
            }

            // Each state picks a texture list from facing and swing state. Dead and GameOver draw
            // no body.
            switch (CurrentMovementState)
            {
                case MovementState.Standing:
                    // During a swing the swinging body frames, indexed by pickAxeFrame, replace
                    // the idle or run frames.
                    if (isPickAxing)
                    {
                        if (Direction.X > 0)
                        {
                            spriteBatch.Draw(
                            SwingingRightTextures[pickAxeFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                            drawColor);
                        }
                        else
                        {
                            spriteBatch.Draw(
                                SwingingLeftTextures[pickAxeFrame],
                                new Rectangle(
                                    Convert.ToInt32(Position.X),
                                    Convert.ToInt32(Position.Y),
                                    width,
                                    Height),
                                drawColor);
                        }
                    }
                    else
                    {
                        if (Direction.X > 0)
                        {
                            spriteBatch.Draw(
                            StandingRightTextures[CurrentStandingFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                            drawColor);
                        }
                        else
                        {
                            spriteBatch.Draw(
                                StandingLeftTextures[CurrentStandingFrame],
                                new Rectangle(
                                    Convert.ToInt32(Position.X),
                                    Convert.ToInt32(Position.Y),
                                    width,
                                    Height),
                                drawColor);
                        }
                    }
                    break;
                case MovementState.Walking:
                    if (isPickAxing)
                    {
                        if (Direction.X > 0)
                        {
                            spriteBatch.Draw(
                            SwingingRightTextures[pickAxeFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                            drawColor);
                        }
                        else
                        {
                            spriteBatch.Draw(
                                SwingingLeftTextures[pickAxeFrame],
                                new Rectangle(
                                    Convert.ToInt32(Position.X),
                                    Convert.ToInt32(Position.Y),
                                    width,
                                    Height),
                                drawColor);
                        }
                    }
                    else
                    {
                        if (Direction.X > 0)
                        {
                            spriteBatch.Draw(
                            WalkingRightTextures[CurrentWalkingFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                            drawColor);
                        }
                        else
                        {
                            spriteBatch.Draw(
                                WalkingLeftTextures[CurrentWalkingFrame],
                                new Rectangle(
                                    Convert.ToInt32(Position.X),
                                    Convert.ToInt32(Position.Y),
                                    width,
                                    Height),
                                drawColor);
                        }
                    }
                    break;
                case MovementState.Jumping:
                    if (isPickAxing)
                    {
                        if (Direction.X > 0)
                        {
                            spriteBatch.Draw(
                            SwingingJumpingRightTextures[pickAxeFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                            drawColor);
                        }
                        else
                        {
                            spriteBatch.Draw(
                                SwingingJumpingLeftTextures[pickAxeFrame],
                                new Rectangle(
                                    Convert.ToInt32(Position.X),
                                    Convert.ToInt32(Position.Y),
                                    width,
                                    Height),
                                drawColor);
                        }
                    }
                    else
                    {
                        if (Direction.X > 0)
                        {
                            // Negative Y speed means rising. Zero or downward speed shows the
                            // falling frame.
                            if (Speed.Y < 0)
                            {
                                spriteBatch.Draw(
                                JumpingRightTextures[CurrentJumpingFrame],
                                new Rectangle(
                                    Convert.ToInt32(Position.X),
                                    Convert.ToInt32(Position.Y),
                                    width,
                                    Height),
                                drawColor);
                            }
                            else
                            {
                                spriteBatch.Draw(
                                FallingRightTextures[CurrentJumpingFrame],
                                new Rectangle(
                                    Convert.ToInt32(Position.X),
                                    Convert.ToInt32(Position.Y),
                                    width,
                                    Height),
                                drawColor);
                            }
                        }
                        else
                        {
                            if (Speed.Y < 0)
                            {
                                spriteBatch.Draw(
                                JumpingLeftTextures[CurrentJumpingFrame],
                                new Rectangle(
                                    Convert.ToInt32(Position.X),
                                    Convert.ToInt32(Position.Y),
                                    width,
                                    Height),
                                drawColor);
                            }
                            else
                            {
                                spriteBatch.Draw(
                                FallingLeftTextures[CurrentJumpingFrame],
                                new Rectangle(
                                    Convert.ToInt32(Position.X),
                                    Convert.ToInt32(Position.Y),
                                    width,
                                    Height),
                                drawColor);
                            }
                        }
                    }
                    break;
                case MovementState.Dieing:
                    // Burn frames for a fire death, hurt frames otherwise, always at full colour
                    // whatever hitTimer is.
                    if (FireDeath)
                    {
                        if (Direction.X > 0)
                        {
                            spriteBatch.Draw(
                            DieingRightTextures[CurrentDieingFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                                Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(
                                DieingLeftTextures[CurrentDieingFrame],
                                new Rectangle(
                                    Convert.ToInt32(Position.X),
                                    Convert.ToInt32(Position.Y),
                                    width,
                                    Height),
                                    Color.White);
                        }
                    }
                    else
                    {
                        if (Direction.X > 0)
                        {
                            spriteBatch.Draw(
                            HurtRightTextures[CurrentDieingFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                                Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(
                                HurtLeftTextures[CurrentDieingFrame],
                                new Rectangle(
                                    Convert.ToInt32(Position.X),
                                    Convert.ToInt32(Position.Y),
                                    width,
                                    Height),
                                    Color.White);
                        }
                    }
                    break;
                case MovementState.Celebrating:
                    if (Direction.X > 0)
                        {
                            spriteBatch.Draw(
                            CelebratingRightTextures[CurrentCelebratingFrame],
                            new Rectangle(
                                Convert.ToInt32(Position.X),
                                Convert.ToInt32(Position.Y),
                                width,
                                Height),
                            drawColor);
                        }
                        else
                        {
                            spriteBatch.Draw(
                                CelebratingLeftTextures[CurrentCelebratingFrame],
                                new Rectangle(
                                    Convert.ToInt32(Position.X),
                                    Convert.ToInt32(Position.Y),
                                    width,
                                    Height),
                                drawColor);
                        }
                    break;
            }
            // The attack target is drawn at half strength in Attack mode. In AddBlocks mode the
            // preview is drawn only when a valid cell was found.
            if (CurrentMode == Mode.Attack)
            {
                spriteBatch.Draw(attackTarget, AttackRectangle, Color.White * 0.5f);
            }
            else if (CurrentMode == Mode.AddBlocks)
            {
                if (AddBlockPosition != Vector2.Zero)
                {
                    spriteBatch.Draw(addBlock, AddBlockPosition, Color.White * 0.5f);
                }
            }
        }

        #region [GetAddBlockPosition]
        /// <summary>
        /// Picks the grid cell for block placement in front of the player, stepping upward over
        /// occupied cells. It returns the cell's world position, or Vector2.Zero when nothing fits,
        /// and leaves AddX/AddY set for Update.
        /// </summary>
        private Vector2 GetAddBlockPosition()
        {
            // Up aims one row higher and Down one row lower than the default row.
            int yOffset = 0;

            if (UpHeld())
            {
                yOffset = -GameObject.BACKGROUND_BLOCK_WIDTH;
            }
            else if (DownHeld())
            {
                yOffset = GameObject.BACKGROUND_BLOCK_WIDTH;
            }

            if (Direction.X == 1)
            {
                // Convert.ToInt32 rounds to nearest rather than truncating. With the collision
                // box's right edge at 2W, (2W + 0.75W)/W = 2.75 rounds to column 3, just ahead of
                // the player.
                AddX = Convert.ToInt32(((Position.X + width - 70 + (GameObject.BACKGROUND_BLOCK_WIDTH * 0.75f)) / GameObject.BACKGROUND_BLOCK_WIDTH));
                // The row comes from 100 units below the sprite top plus the Up/Down offset,
                // rounded to the nearest row.
                AddY = Convert.ToInt32(((Position.Y + 100 + yOffset) / GameObject.BACKGROUND_BLOCK_WIDTH));
            }
            else
            {
                // Facing left uses Position.X itself and steps back 0.75 of a block before
                // rounding.
                AddX = Convert.ToInt32(((Position.X) - (GameObject.BACKGROUND_BLOCK_WIDTH * 0.75f)) / GameObject.BACKGROUND_BLOCK_WIDTH);
                AddY = Convert.ToInt32(((Position.Y + 100 + yOffset) / GameObject.BACKGROUND_BLOCK_WIDTH));
                
            }
            // Any column or row outside the block array gives Vector2.Zero, so the preview and
            // placement turn off.
            if (AddX >= 0)
            {
                if (AddX < Program.CurrentLevel.LevelBlocks.GetLength(0))
                {
                    if (AddY >= 0)
                    {
                        if (AddY < Program.CurrentLevel.LevelBlocks.GetLength(1))
                        {
                            // Cells that are empty or hold an inactive block count as free.
                            bool tryAddY = false;

                            if (Program.CurrentLevel.LevelBlocks[AddX, AddY] == null || !Program.CurrentLevel.LevelBlocks[AddX, AddY].Active)
                            {
                                tryAddY = true;
                            }

                            // When the aimed cell is taken, the search moves up one row, and gives
                            // up if that leaves the top of the grid.
                            if (!tryAddY)
                            {
                                AddY--;

                                if (AddY >= 0)
                                {
                                    if (AddY >= Program.CurrentLevel.LevelBlocks.GetLength(1))
                                    {
                                        AddY = 0;
                                        return Vector2.Zero;
                                    }
                                }
                                else
                                {
                                    AddY = 0;
                                    return Vector2.Zero;
                                }
                            }

                            // Each of these repeated steps checks the current row. If it is free,
                            // tryAddY is set and the row is kept. If it is taken, the search moves
                            // up again. Later steps do nothing once a free row is found.
                            if (!tryAddY && Program.CurrentLevel.LevelBlocks[AddX, AddY] != null && Program.CurrentLevel.LevelBlocks[AddX, AddY].Active)
                            {
                                AddY--;

                                if (AddY >= 0)
                                {
                                    if (AddY >= Program.CurrentLevel.LevelBlocks.GetLength(1))
                                    {
                                        AddY = 0;
                                        return Vector2.Zero;
                                    }
                                }
                                else
                                {
                                    AddY = 0;
                                    return Vector2.Zero;
                                }
                            }
                            else
                            {
                                tryAddY = true;
                            }

                            // In all, the aimed cell and up to three cells above it are tried.
                            // With rows 10 and 9 taken and row 8 free, row 8 is returned.
                            if (!tryAddY && Program.CurrentLevel.LevelBlocks[AddX, AddY] != null && Program.CurrentLevel.LevelBlocks[AddX, AddY].Active)
                            {
                                AddY--;

                                if (AddY >= 0)
                                {
                                    if (AddY >= Program.CurrentLevel.LevelBlocks.GetLength(1))
                                    {
                                        AddY = 0;
                                        return Vector2.Zero;
                                    }
                                }
                                else
                                {
                                    AddY = 0;
                                    return Vector2.Zero;
                                }
                            }
                            else
                            {
                                tryAddY = true;
                            }

                            if (!tryAddY && Program.CurrentLevel.LevelBlocks[AddX, AddY] != null && Program.CurrentLevel.LevelBlocks[AddX, AddY].Active)
                            {
                                AddY--;

                                if (AddY >= 0)
                                {
                                    if (AddY >= Program.CurrentLevel.LevelBlocks.GetLength(1))
                                    {
                                        AddY = 0;
                                        return Vector2.Zero;
                                    }
                                }
                                else
                                {
                                    AddY = 0;
                                    return Vector2.Zero;
                                }
                            }
                            else
                            {
                                tryAddY = true;
                            }

                            // Returns the free cell's world position, AddX × W by AddY × W, the
                            // same point Update uses when placing.
                            if (tryAddY)
                            {
                                return new Vector2(AddX * GameObject.BACKGROUND_BLOCK_WIDTH, AddY * GameObject.BACKGROUND_BLOCK_WIDTH);
                            }
                            
                        }
                        else
                        {
                            AddY = 0;
                            return Vector2.Zero;
                        }
                    }
                    else
                    {
                        AddY = 0;
                        return Vector2.Zero;
                    }

                }
                else
                {
                    return Vector2.Zero;
                }

            }
            else
            {
                return Vector2.Zero;
            }

            // Reached when four stacked cells are all taken, so nothing is offered.
            return Vector2.Zero;
        }

        #endregion

        #region [Buttons Held] - Are buttons, and keyboard buttons that make the up or down movement true or false

        /// <summary>
        /// The D-pad, the Up arrow key or the left stick pushed past 0.25 all count. The 0.25 acts
        /// as a dead zone for the stick.
        /// </summary>
        private bool UpHeld()
        {
            if (CurrentGamePadState.DPad.Up == ButtonState.Pressed || Program.CurrentKeyboardState.IsKeyDown(Keys.Up))
            {
                return true;
            }
            else if (CurrentGamePadState.ThumbSticks.Left.Y > 0.25f)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirror of UpHeld, with the stick below -0.25.
        /// </summary>
        private bool DownHeld()
        {
            if (CurrentGamePadState.DPad.Down == ButtonState.Pressed || Program.CurrentKeyboardState.IsKeyDown(Keys.Down))
            {
                return true;
            }
            else if (CurrentGamePadState.ThumbSticks.Left.Y < -0.25f)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Besides answering, this speeds the player up to the left and faces them left. Every call
        /// in an update adds one more step, so call sites affect speed.
        /// </summary>
        private bool LeftHeld()
        {
            if (CurrentGamePadState.DPad.Left == ButtonState.Pressed || Program.CurrentKeyboardState.IsKeyDown(Keys.Left))
            {
                if (AccelerationOnToggle)
                {
                    // D-pad or keyboard input adds the full acceleration, 900 per second.
                    Speed.X -= movementAcceleration * Program.ElapsedTime;
                }
                else
                {
                    // With gradual acceleration off, speed jumps straight to -800.
                    Speed.X = maxXSpeed * -1;
                }

                Direction.X = -1;
                return true;
            }
            else if (CurrentGamePadState.ThumbSticks.Left.X < -0.25f)
            {
                if (AccelerationOnToggle)
                {
                    // Stick input scales acceleration by how far it is pushed: at -0.5 it adds 450
                    // per second.
                    Speed.X -= movementAcceleration * Program.ElapsedTime * CurrentGamePadState.ThumbSticks.Left.X * -1;
                }
                else
                {
                    Speed.X = maxXSpeed * -1;
                }

                Direction.X = -1;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Mirror of LeftHeld, with the same side effects on Speed and Direction.
        /// </summary>
        private bool RightHeld()
        {
            // GoToNextLevel counts as holding right, which makes the player walk out of the level
            // on their own.
            if (CurrentGamePadState.DPad.Right == ButtonState.Pressed || GoToNextLevel || Program.CurrentKeyboardState.IsKeyDown(Keys.Right))
            {
                if (AccelerationOnToggle)
                {
                    Speed.X += movementAcceleration * Program.ElapsedTime;
                }
                else
                {
                    Speed.X = maxXSpeed;
                }

                Direction.X = 1;
                return true;
            }
            else if (CurrentGamePadState.ThumbSticks.Left.X > 0.25f)
            {
                if (AccelerationOnToggle)
                {
                    Speed.X += movementAcceleration * Program.ElapsedTime * CurrentGamePadState.ThumbSticks.Left.X;
                }
                else
                {
                    Speed.X = maxXSpeed;
                }

                Direction.X = 1;
                return true;
            }

            return false;
        }
        #endregion

        #region [Jump] - This is called to see if the player wants to jump

        /// <summary>
        /// Used for jump button, only true on the frame the button is first pushed
        /// </summary>
        /// <returns>'True' if 'A' button or spacebar is pushed once on the Gamepad or Keyboard</returns>
        private bool JumpPressed()
        {
            // The same first-frame test as ButtonAPressed. Jump starts in UpdateYPosition go
            // through this one.
            if (CurrentGamePadState.Buttons.A == ButtonState.Pressed && PreviousGamePadState.Buttons.A == ButtonState.Released)
            {
                return true;
            }
            else if (Program.CurrentKeyboardState.IsKeyDown(Keys.Space) && Program.PreviousKeyboardState.IsKeyUp(Keys.Space))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tracks how long the jump button has been held down, in seconds
        /// </summary>
        /// <returns>'True' while the jump button is held, adding the elapsed time to the held timer; otherwise resets the timer</returns>
        private bool JumpHeld()
        {
            if (CurrentGamePadState.Buttons.A == ButtonState.Pressed)
            {
                heldTimer += Program.ElapsedTime;
                return true;
            }
            else if (Program.CurrentKeyboardState.IsKeyDown(Keys.Space))
            {
                heldTimer += Program.ElapsedTime;
                return true;
            }
            // Any frame with neither A nor Space down resets the count. The landing buffer
            // therefore only sees one unbroken hold.
            heldTimer = 0;
            return false;
        }
        #endregion

        #region [Buttons X,A,B,Y,Shoulders,]

        /// <summary>
        /// Used if X button in pressed to return a True or False statement
        /// </summary>
        /// <returns>'True' or 'False' given the status of the X button or key on the Gamepad and Keyboard</returns>
        public bool ButtonXPressed()
        {
            //If the X button is pressed on the gamepad or the X key is pressed on the keyboard for the first time
            if (CurrentGamePadState.Buttons.X == ButtonState.Pressed && PreviousGamePadState.Buttons.X == ButtonState.Released)
            {
                return true;
            }
            else if (Program.CurrentKeyboardState.IsKeyDown(Keys.X) && Program.PreviousKeyboardState.IsKeyUp(Keys.X))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True on every frame X or the X key is down. Attack mode uses this so holding chains
        /// swings.
        /// </summary>
        public bool ButtonXHeld()
        {
            if (CurrentGamePadState.Buttons.X == ButtonState.Pressed)
            {
                return true;
            }
            else if (Program.CurrentKeyboardState.IsKeyDown(Keys.X))
            {
                return true;
            }
            return false;
        }
        public bool ButtonAPressed()
        {
            //If the A button is pressed on the gamepad or the Space key is pressed on the keyboard for the first time
            if (CurrentGamePadState.Buttons.A == ButtonState.Pressed && PreviousGamePadState.Buttons.A == ButtonState.Released)
            {
                return true;
            }
            else if (Program.CurrentKeyboardState.IsKeyDown(Keys.Space) && Program.PreviousKeyboardState.IsKeyUp(Keys.Space))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gamepad only, with no keyboard equivalent, so weapons can't be changed from the
        /// keyboard.
        /// </summary>
        public bool ButtonBPressed()
        {
            if (CurrentGamePadState.Buttons.B == ButtonState.Pressed && PreviousGamePadState.Buttons.B == ButtonState.Released)
            {
                return true;
            }
            return false;
        }

        public bool ButtonYPressed()
        {
            //If the Y button is pressed on the gamepad or the Tab key is pressed on the keyboard for the first time
            if (CurrentGamePadState.Buttons.Y == ButtonState.Pressed && PreviousGamePadState.Buttons.Y == ButtonState.Released)
            {
                return true;
            }
            else if (Program.CurrentKeyboardState.IsKeyDown(Keys.Tab) && Program.PreviousKeyboardState.IsKeyUp(Keys.Tab))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gamepad only. Together with the held timers, it steps the block type.
        /// </summary>
        public bool ButtonLeftShoulderPressed()
        {
            if (CurrentGamePadState.Buttons.LeftShoulder == ButtonState.Pressed && PreviousGamePadState.Buttons.LeftShoulder == ButtonState.Released)
            {
                return true;
            }
            return false;
        }

        public bool ButtonRightShoulderPressed()
        {
            if (CurrentGamePadState.Buttons.RightShoulder == ButtonState.Pressed && PreviousGamePadState.Buttons.RightShoulder == ButtonState.Released)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True on every frame the button is down. Update uses it to build up the auto-repeat
        /// timer.
        /// </summary>
        public bool ButtonLeftShoulderHeld()
        {
            if (CurrentGamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }

        public bool ButtonRightShoulderHeld()
        {
            if (CurrentGamePadState.Buttons.RightShoulder == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
