/*
 * Runs one enemy of a tile-based platformer: the constructor picks sprite frames, speed, health,
 * jump settings, reward and particle colour by enemy type, and Update moves the enemy each frame.
 * Update does nothing unless the enemy's collision box overlaps the block range the camera shows.
 * Inside that range it advances the timers and animation, then moves the enemy, unless a recent
 * hit has frozen it. Walkers apply gravity and snap to the ground or ceiling before moving
 * sideways, while flyers move sideways and then bounce vertically. Movement and collision read the
 * shared Program.CurrentLevel block grid, Program.CurrentCamera and Program.ElapsedTime. Draw
 * culls against the rectangle from the latest Update, and Killed marks the enemy dead and, for a
 * kill by the player, pays a reward and may drop an item.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SyviVan
{
    public class Character
    {
        const float MOVE_IN_ENEMY_RANGE_X = 1600f;
        const float MOVE_IN_ENEMY_RANGE_Y = 960f;
        const float DEATH_TIME = 1.5f;
        const float THWOMP_DOWN_SPEED = 500f;
        const float THWOMP_UP_SPEED = 200f;
        const float BOSS_TO_PLATFORM_TIME = 6f;
        const float BOSS_JUMP_SPEED = -1000f;
        const float BOSS_JUMP_X_SPEED = 300f;
        /// <summary>
        /// Seconds between trail snapshots. Three snapshots are kept, so the trail reaches back
        /// about 0.15 seconds.
        /// </summary>
        const float PREVIOUS_POSITION_TIME = 0.05f;
        const float DANCE_TIME = 4f;
        /// <summary>
        /// Seconds per frame of the Dieing animation, which stops at frame 5.
        /// </summary>
        const float DIEING_FRAME_TIME = 0.1f;
        const float BOSS_BUNNY_HOP = -450f;
        const float DEATH_LEAP_Y_SPEED = -1600f;
        const float BOSS_DEATH_GRAVITY = 1900f;
        const float BOSS_DANCE_X_SPEED = 50f;
        /// <summary>
        /// Seconds an enemy stays frozen and tinted red after Hit.
        /// </summary>
        const float HIT_TIME = 0.25f;
        /// <summary>
        /// Gravity is added only while the fall speed is below this. At 990 px/s with a 1/60 s
        /// tick, one step gives about 1006.7, after which no more gravity is added, so the fall
        /// speed settles just above 1000 and the 1200 maxYSpeed clamp is not reached by gravity
        /// alone.
        /// </summary>
        const float MAX_FALLING_SPEED = 1000f;

        List<Texture2D> walkingRightTextures;
        List<Texture2D> walkingLeftTextures;
        List<Texture2D> deathRightTextures;
        List<Texture2D> deathLeftTextures;
        List<Texture2D> shellTextures;
        List<Texture2D> jumpingRightTextures;
        List<Texture2D> jumpingLeftTextures;
        List<Texture2D> fallRightTextures;
        List<Texture2D> fallLeftTextures;
        List<Texture2D> flyingRightTextures;
        List<Texture2D> flyingLeftTextures;
        List<Texture2D> dieingTextures;

        Color drawColor;
        public int CharacterID;
        int currentWalkingFrame;
        int currentFlyingFrame;
        int currentDieingFrame;
        public int Width;
        public int Height;
        public CharacterType CurrentCharacterType;
        public MovementType CurrentMovementType;
        float gravity;
        float maxYSpeed;
        public Vector2 Speed;
        float currentWalkingTime;
        float currentWalkingFrameTime;
        public bool FireEnemy;
        float movementDeceleration;
        float maxXSpeed;
        public Vector2 Direction;
        public Vector2 Position;
        public Vector2 InitialPosition;
        public Vector2 InitialDirection;
        public bool SpawnFirebats;
        float jumpSpeed;
        /// <summary>
        /// idleTimer is the per-type wait after landing. idleTime is the live countdown, which is
        /// loaded from idleTimer on each landing and decremented in Update only while on the
        /// ground.
        /// </summary>
        float idleTimer;
        float idleTime;
        float bossToPlatformTimer;
        public bool WalkOffEdge;
        public Status CurrentStatus;
        bool onGround;
        public bool ShellEnemy;
        public bool ThwompEnemy;
        public bool FlyingEnemy;
        public int Health;
        public float HitTimer;
        /// <summary>
        /// Grid indices (column, row) of the block last hit by CheckGroundCollission or
        /// CheckCeilingCollission. UpdateYPosition reads it right after those calls to snap the
        /// enemy to that block.
        /// </summary>
        public Vector2 LastCollissionBlock;
        Texture2D red;
        bool jumpingEnemy;
        float dieingFrameTimer;
        float deathTimer;
        float currentFlyingFrameTime;
        /// <summary>
        /// Per-type speed captured at the end of the constructor, so Reset can restore a Speed.X
        /// that UpdateXPosition set to zero.
        /// </summary>
        Vector2 initialSpeed;
        bool crushPlayer;
        float danceTimer;
        public bool Spawned;
        Rectangle characterRectangle;
        Rectangle underPlayerRectangle;
        Rectangle belowBossRectangle;
        float playerOffset;
        Rectangle screenRectangle;
        /// <summary>
        /// Set by UpdateYPosition before CheckCeilingCollission runs. Its X and Y choose the grid
        /// window that method searches, and the method then replaces it with the strip it actually
        /// tests.
        /// </summary>
        Rectangle aboveEnemyRectangle;
        bool collissionFound;

        Particle.ParticleType currentParticleType;
        int pixels;
        bool hasTrail;
        /// <summary>
        /// Counts down to the next trail snapshot. Its starting value of 0 makes the first
        /// UpdateAnimation take a snapshot at once.
        /// </summary>
        float previousPositionTimer;
        /// <summary>
        /// Trail snapshots, newest first. Draw renders them with the opacities 0.3, 0.2 and 0.1 set
        /// in the constructor.
        /// </summary>
        public Vector2 PreviousPosition1;
        public Vector2 PreviousPosition2;
        public Vector2 PreviousPosition3;
        Color previousDrawColor1;
        Color previousDrawColor2;
        Color previousDrawColor3;

        /// <summary>
        /// World-space area covered by the camera's visible block range. Update rebuilds it each
        /// frame, and Draw reuses it, so Draw culls against the value from the latest Update.
        /// </summary>
        private Rectangle inPlayerRangeRectangle = new Rectangle(0, 0, 0, 0);

        /// <summary>
        /// Fire enemies get a smaller box: 16 px trimmed from each side and 32 px from the top,
        /// with the bottom edge kept. A 64x64 sprite at (100, 200) gives (116, 232, 32, 32), whose
        /// bottom is still 264. Update uses this box for the range test.
        /// </summary>
        public Rectangle CollissionRectangle
        {
            get
            {
                switch (CurrentCharacterType)
                {
                    case CharacterType.FireEnemyA:
                    case CharacterType.FireEnemyB:
                        return new Rectangle(Convert.ToInt32(Position.X + 16), Convert.ToInt32(Position.Y + 32), Width - 32, Height - 32);

                    default:
                        return new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height);
                }
            }
        }

        /// <summary>
        /// Whole sprite box. Block collision and Draw culling use this rectangle instead of the
        /// trimmed one.
        /// </summary>
        public Rectangle FullRectangle
        {
            get
            {
                return new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height); 
            }
        }

        /// <summary>
        /// A 10 px strip along the top edge of the sprite.
        /// </summary>
        public Rectangle TopRectangle
        {
            get
            {
                return new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, 10);
            }
        }

        /// <summary>
        /// A 1 px strip that starts one row below the bottom edge, leaving a 1 px gap. A 48 px tall
        /// enemy snapped to Y = 591 over a block whose top is 640 gets a strip at Y = 640, so it
        /// touches the block's top row and the enemy stays grounded.
        /// </summary>
        public Rectangle UnderPlayerRectangle
        {
            get
            {
                return new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y + Height + 1), Width, 1);
            }
        }
#region Testing
        Vector2 debugPreviousPosition;
        Vector2 debugPreviousSpeed;
#endregion
        /// <summary>
        /// Shared defaults are set first. The switch then overrides them for each known type, and a
        /// type the switch does not match keeps the defaults, with no textures loaded and zero
        /// size.
        /// </summary>
        public Character(CharacterType initialCharacterType, ContentManager content) 
        {
            Spawned = false;
            CharacterID = 0;
            CurrentStatus = Status.Active;
            walkingLeftTextures = new List<Texture2D>();
            walkingRightTextures = new List<Texture2D>();
            deathLeftTextures = new List<Texture2D>();
            deathRightTextures = new List<Texture2D>();
            shellTextures = new List<Texture2D>();

            jumpingLeftTextures = new List<Texture2D>();
            jumpingRightTextures = new List<Texture2D>();
            fallLeftTextures = new List<Texture2D>();
            fallRightTextures = new List<Texture2D>();
            flyingLeftTextures = new List<Texture2D>();
            flyingRightTextures = new List<Texture2D>();
            dieingTextures = new List<Texture2D>();

            SpawnFirebats = false;
            drawColor = Color.White;
            // The trail copies fade from 0.3 to 0.2 to 0.1 opacity. Multiplying a Color scales
            // alpha along with RGB.
            previousDrawColor1 = new Color(1f, 1f, 1f) * 0.3f;
            previousDrawColor2 = new Color(1f, 1f, 1f) * 0.2f;
            previousDrawColor3 = new Color(1f, 1f, 1f) * 0.1f;
            currentWalkingFrame = 0;
            currentFlyingFrame = 0;
            currentDieingFrame = 0;
            CurrentCharacterType = initialCharacterType;
            CurrentMovementType = MovementType.Standing; // Default
            // Gravity is 1000 pixels per second squared, and the speed limits are set here.
            gravity = 1000f;
            maxYSpeed = 1200f;
            maxXSpeed = 300f;
            movementDeceleration = 1000f;
            // Default walking frame length. currentWalkingTime starts at the full length, so the
            // first frame switch happens after one whole period.
            currentWalkingFrameTime = 0.25f;
            currentWalkingTime = currentWalkingFrameTime;

            WalkOffEdge = true;
            red = content.Load<Texture2D>("Debug\\Red");
            jumpingEnemy = false;
            jumpSpeed = 0;
            deathTimer = 0;
            ShellEnemy = false;
            idleTime = 0f;
            idleTimer = 0f;
            bossToPlatformTimer = 0f;
            InitialDirection = Vector2.Zero;
            FlyingEnemy = false;
            ThwompEnemy = false;
            crushPlayer = false;
            FireEnemy = true;
            hasTrail = false;

            // Each case loads that type's frames and sets its physics, health, particle colour and
            // the pixel reward paid by Killed.
            switch (CurrentCharacterType)
            {

                case CharacterType.FireEnemyA:
                    {
                        Texture2D leftA = content.Load<Texture2D>("Characters\\FireEnemy_A_Idle_Left0000");
                        Texture2D leftB = content.Load<Texture2D>("Characters\\FireEnemy_A_Idle_Left0001");
                        Texture2D leftC = content.Load<Texture2D>("Characters\\FireEnemy_A_Idle_Left0002");
                        walkingLeftTextures.Add(leftA);
                        walkingLeftTextures.Add(leftB);
                        walkingLeftTextures.Add(leftC);

                        Texture2D rightA = content.Load<Texture2D>("Characters\\FireEnemy_A_Idle_Right0000");
                        Texture2D rightB = content.Load<Texture2D>("Characters\\FireEnemy_A_Idle_Right0001");
                        Texture2D rightC = content.Load<Texture2D>("Characters\\FireEnemy_A_Idle_Right0002");
                        walkingRightTextures.Add(rightA);
                        walkingRightTextures.Add(rightB);
                        walkingRightTextures.Add(rightC);

                        Texture2D jumpRight = content.Load<Texture2D>("Characters\\FireEnemy_A_JumpRight");
                        jumpingRightTextures.Add(jumpRight);

                        Texture2D jumpLeft = content.Load<Texture2D>("Characters\\FireEnemy_A_JumpLeft");
                        jumpingLeftTextures.Add(jumpLeft);

                        Texture2D fallRight = content.Load<Texture2D>("Characters\\FireEnemy_A_FallRight");
                        fallRightTextures.Add(fallRight);
                        Texture2D fallLeft = content.Load<Texture2D>("Characters\\FireEnemy_A_FallLeft");
                        fallLeftTextures.Add(fallLeft);

                        // The collision size comes from the first idle frame, so every frame of
                        // the type is drawn stretched to this size.
                        Width = leftA.Width;
                        Height = leftA.Height;
                        CurrentMovementType = MovementType.Walking;
                        Direction = new Vector2(1, 0);
                        Speed = new Vector2(150, 0);

                        WalkOffEdge = true;
                        currentWalkingFrameTime = 0.15f;
                        jumpingEnemy = true;
                        // Upward launch speed. With gravity at 1000 px/s², the peak is about 350²
                        // / 2000 ≈ 61 px above the takeoff point.
                        jumpSpeed = 350f;
                        // Seconds this enemy waits on the ground after landing before it jumps
                        // again.
                        idleTimer = 0.25f;

                        // Only the two fire enemies turn on the trail, which Draw builds from the
                        // jump and fall frames.
                        hasTrail = true;

                        // Health is set here but is not changed anywhere in this class. Pixels is
                        // the amount added to Program.Pixels on a kill by the player.
                        Health = 8;
                        currentParticleType = Particle.ParticleType.EnemyOrange;
                        pixels = 40;
                        
                        break;
                    }

                case CharacterType.FireEnemyB:
                   {
                        Texture2D leftA = content.Load<Texture2D>("Characters\\FireEnemy_B_Idle_Left0000");
                        Texture2D leftB = content.Load<Texture2D>("Characters\\FireEnemy_B_Idle_Left0001");
                        Texture2D leftC = content.Load<Texture2D>("Characters\\FireEnemy_B_Idle_Left0002");
                        walkingLeftTextures.Add(leftA);
                        walkingLeftTextures.Add(leftB);
                        walkingLeftTextures.Add(leftC);

                        Texture2D rightA = content.Load<Texture2D>("Characters\\FireEnemy_B_Idle_Right0000");
                        Texture2D rightB = content.Load<Texture2D>("Characters\\FireEnemy_B_Idle_Right0001");
                        Texture2D rightC = content.Load<Texture2D>("Characters\\FireEnemy_B_Idle_Right0002");
                        walkingRightTextures.Add(rightA);
                        walkingRightTextures.Add(rightB);
                        walkingRightTextures.Add(rightC);

                        Texture2D jumpRight = content.Load<Texture2D>("Characters\\FireEnemy_B_JumpRight");
                        jumpingRightTextures.Add(jumpRight);

                        Texture2D jumpLeft = content.Load<Texture2D>("Characters\\FireEnemy_B_JumpLeft");
                        jumpingLeftTextures.Add(jumpLeft);

                        Texture2D fallRight = content.Load<Texture2D>("Characters\\FireEnemy_B_FallRight");
                        fallRightTextures.Add(fallRight);
                        Texture2D fallLeft = content.Load<Texture2D>("Characters\\FireEnemy_B_FallLeft");
                        fallLeftTextures.Add(fallLeft);

                        Width = leftA.Width;
                        Height = leftA.Height;
                        CurrentMovementType = MovementType.Walking;
                        Direction = new Vector2(1, 0);
                        Speed = new Vector2(150, 0);

                        WalkOffEdge = true;
                        currentWalkingFrameTime = 0.15f;
                        jumpingEnemy = true;
                        // Jumps about 750² / 2000 ≈ 281 px high, against about 61 px for
                        // FireEnemyA, and waits three times as long between jumps.
                        jumpSpeed = 750f;
                        idleTimer = 0.75f;

                        hasTrail = true;

                        Health = 8;
                        currentParticleType = Particle.ParticleType.EnemyOrange;
                        pixels = 40;

                        break;
                    }

                case CharacterType.FireBat:
                    {
                        Texture2D leftA = content.Load<Texture2D>("Characters\\FireBat01Left");
                        Texture2D leftB = content.Load<Texture2D>("Characters\\FireBat02Left");
                        Texture2D leftC = content.Load<Texture2D>("Characters\\FireBat03Left");
                        flyingLeftTextures.Add(leftA);
                        flyingLeftTextures.Add(leftB);
                        flyingLeftTextures.Add(leftC);

                        Texture2D rightA = content.Load<Texture2D>("Characters\\FireBat01Right");
                        Texture2D rightB = content.Load<Texture2D>("Characters\\FireBat02Right");
                        Texture2D rightC = content.Load<Texture2D>("Characters\\FireBat03Right");
                        flyingRightTextures.Add(rightA);
                        flyingRightTextures.Add(rightB);
                        flyingRightTextures.Add(rightC);

                        Width = leftA.Width;
                        Height = leftA.Height;

                        // Direction.Y stays 0 and Speed.Y is 0, so UpdateYPositionFlying skips
                        // vertical movement and the bat flies level, bouncing only sideways.
                        FlyingEnemy = true;
                        CurrentMovementType = MovementType.Flying;
                        Direction = new Vector2(1, 0);
                        Speed = new Vector2(250, 0);

                        currentFlyingFrameTime = 0.1f;
                        Health = 4;

                        currentParticleType = Particle.ParticleType.EnemyOrange;
                        pixels = 20;

                        break;
                    }

                case CharacterType.BlackFireBat:
                    {
                        Texture2D leftA = content.Load<Texture2D>("Characters\\BlackFireBat01Left");
                        Texture2D leftB = content.Load<Texture2D>("Characters\\BlackFireBat02Left");
                        Texture2D leftC = content.Load<Texture2D>("Characters\\BlackFireBat03Left");
                        flyingLeftTextures.Add(leftA);
                        flyingLeftTextures.Add(leftB);
                        flyingLeftTextures.Add(leftC);

                        Texture2D rightA = content.Load<Texture2D>("Characters\\BlackFireBat01Right");
                        Texture2D rightB = content.Load<Texture2D>("Characters\\BlackFireBat02Right");
                        Texture2D rightC = content.Load<Texture2D>("Characters\\BlackFireBat03Right");
                        flyingRightTextures.Add(rightA);
                        flyingRightTextures.Add(rightB);
                        flyingRightTextures.Add(rightC);

                        Width = leftA.Width;
                        Height = leftA.Height;

                        FlyingEnemy = true;
                        CurrentMovementType = MovementType.Flying;
                        Direction = new Vector2(1, 0);
                        Speed = new Vector2(350, 0);

                        currentFlyingFrameTime = 0.1f;
                        drawColor = Color.Black;
                        Health = 2;
                        currentParticleType = Particle.ParticleType.Black;
                        pixels = 10;
                        FireEnemy = false;

                        break;
                    }

                case CharacterType.Slug:
                    {
                        Texture2D leftA = content.Load<Texture2D>("Characters\\SlugLeft1");
                        Texture2D leftB = content.Load<Texture2D>("Characters\\SlugLeft2");
                        walkingLeftTextures.Add(leftA);
                        walkingLeftTextures.Add(leftB);

                        Texture2D rightA = content.Load<Texture2D>("Characters\\SlugRight1");
                        Texture2D rightB = content.Load<Texture2D>("Characters\\SlugRight2");
                        walkingRightTextures.Add(rightA);
                        walkingRightTextures.Add(rightB);

                        // Slugs reuse their first walking frame for the jump and fall slots, so
                        // those lists are never empty.
                        Texture2D jumpRight = content.Load<Texture2D>("Characters\\SlugRight1");
                        jumpingRightTextures.Add(jumpRight);

                        Texture2D jumpLeft = content.Load<Texture2D>("Characters\\SlugLeft1");
                        jumpingLeftTextures.Add(jumpLeft);

                        Texture2D fallRight = content.Load<Texture2D>("Characters\\SlugRight1");
                        fallRightTextures.Add(fallRight);
                        Texture2D fallLeft = content.Load<Texture2D>("Characters\\SlugLeft1");
                        fallLeftTextures.Add(fallLeft);

                        Width = leftA.Width;
                        Height = leftA.Height;
                        CurrentMovementType = MovementType.Walking;
                        Direction = new Vector2(1, 0);
                        Speed = new Vector2(120, 0);

                        WalkOffEdge = true;
                        currentWalkingFrameTime = 0.1f;
                        // With jumpingEnemy false, the slug never launches, and UpdateXPosition
                        // never zeroes its Speed.X while idle.
                        jumpingEnemy = false;
                        jumpSpeed = 0;
                        idleTimer = 0.25f;

                        hasTrail = false;

                        Health = 4;
                        currentParticleType = Particle.ParticleType.EnemyGreen;
                        pixels = 30;
                        FireEnemy = false;

                        break;
                    }

                case CharacterType.GiantSlug:
                    {
                        Texture2D leftA = content.Load<Texture2D>("Characters\\GiantSlugLeft1");
                        Texture2D leftB = content.Load<Texture2D>("Characters\\GiantSlugLeft2");
                        walkingLeftTextures.Add(leftA);
                        walkingLeftTextures.Add(leftB);

                        Texture2D rightA = content.Load<Texture2D>("Characters\\GiantSlugRight1");
                        Texture2D rightB = content.Load<Texture2D>("Characters\\GiantSlugRight2");
                        walkingRightTextures.Add(rightA);
                        walkingRightTextures.Add(rightB);

                        Texture2D jumpRight = content.Load<Texture2D>("Characters\\GiantSlugRight1");
                        jumpingRightTextures.Add(jumpRight);

                        Texture2D jumpLeft = content.Load<Texture2D>("Characters\\GiantSlugLeft1");
                        jumpingLeftTextures.Add(jumpLeft);

                        Texture2D fallRight = content.Load<Texture2D>("Characters\\GiantSlugRight1");
                        fallRightTextures.Add(fallRight);
                        Texture2D fallLeft = content.Load<Texture2D>("Characters\\GiantSlugLeft1");
                        fallLeftTextures.Add(fallLeft);

                        Width = leftA.Width;
                        Height = leftA.Height;
                        CurrentMovementType = MovementType.Walking;
                        Direction = new Vector2(1, 0);
                        Speed = new Vector2(80, 0);

                        WalkOffEdge = true;
                        currentWalkingFrameTime = 0.1f;
                        jumpingEnemy = false;
                        jumpSpeed = 0;
                        idleTimer = 0.25f;

                        hasTrail = false;

                        Health = 10;
                        currentParticleType = Particle.ParticleType.EnemyGreen;
                        pixels = 50;
                        FireEnemy = false;

                        break;
                    }

                case CharacterType.Bug:
                    {
                        Texture2D leftA = content.Load<Texture2D>("Characters\\BugLeft1");
                        Texture2D leftB = content.Load<Texture2D>("Characters\\BugLeft2");
                        Texture2D leftC = content.Load<Texture2D>("Characters\\BugLeft3");
                        flyingLeftTextures.Add(leftA);
                        flyingLeftTextures.Add(leftB);
                        flyingLeftTextures.Add(leftC);

                        Texture2D rightA = content.Load<Texture2D>("Characters\\BugRight1");
                        Texture2D rightB = content.Load<Texture2D>("Characters\\BugRight2");
                        Texture2D rightC = content.Load<Texture2D>("Characters\\BugRight3");
                        flyingRightTextures.Add(rightA);
                        flyingRightTextures.Add(rightB);
                        flyingRightTextures.Add(rightC);

                        Width = leftA.Width;
                        Height = leftA.Height;

                        FlyingEnemy = true;
                        CurrentMovementType = MovementType.Flying;
                        Direction = new Vector2(1, 0);
                        // Moves at 450 px/s sideways and 100 px/s vertically.
                        // UpdateYPositionFlying overwrites Direction.Y every frame, so the 0 set
                        // here lasts only until the first update.
                        Speed = new Vector2(450, 100);

                        currentFlyingFrameTime = 0.1f;
                        drawColor = Color.Black;
                        Health = 2;
                        currentParticleType = Particle.ParticleType.EnemyOrange;
                        pixels = 10;
                        FireEnemy = false;

                        break;
                    }

                case CharacterType.Ghost:
                    {
                        Texture2D leftA = content.Load<Texture2D>("Characters\\GhostLeft");
                        flyingLeftTextures.Add(leftA);

                        Texture2D rightA = content.Load<Texture2D>("Characters\\GhostRight");
                        flyingRightTextures.Add(rightA);

                        Width = leftA.Width;
                        Height = leftA.Height;

                        FlyingEnemy = true;
                        CurrentMovementType = MovementType.Flying;
                        // Starts moving diagonally. Each axis bounces on its own off level bounds
                        // and blocks, which traces a zig-zag path.
                        Direction = new Vector2(1, 1);
                        Speed = new Vector2(250, 100);

                        currentFlyingFrameTime = 0.1f;
                        drawColor = Color.Black;
                        Health = 20;
                        currentParticleType = Particle.ParticleType.EnemyBigBlue;
                        pixels = 50;
                        FireEnemy = false;

                        break;
                    }

                case CharacterType.GiantGhost:
                    {
                        Texture2D leftA = content.Load<Texture2D>("Characters\\GiantGhostLeft");
                        flyingLeftTextures.Add(leftA);

                        Texture2D rightA = content.Load<Texture2D>("Characters\\GiantGhostRight");
                        flyingRightTextures.Add(rightA);

                        Width = leftA.Width;
                        Height = leftA.Height;

                        FlyingEnemy = true;
                        CurrentMovementType = MovementType.Flying;
                        Direction = new Vector2(1, 1);
                        Speed = new Vector2(250, 100);

                        currentFlyingFrameTime = 0.1f;
                        drawColor = Color.Black;
                        Health = 20;
                        currentParticleType = Particle.ParticleType.EnemyBigBlue;
                        pixels = 50;
                        FireEnemy = false;

                        break;
                    }

            } // End switch

            // Taken after the switch, so it holds the per-type speed rather than the shared
            // default.
            initialSpeed = Speed;
        }

        public void Update(GameTime gameTime, Level currentLevel, Player currentPlayer, SoundBank soundBank, Camera currentCamera)
        {
            // Block indices become pixels. For MinXBlock 10, MaxXBlock 30 and a 32 px tile width,
            // the range starts at X = 320 and is 640 px wide.
            inPlayerRangeRectangle = new Rectangle((int)(Program.CurrentCamera.MinXBlock * Program.TILE_WIDTH),
                                                    (int)(Program.CurrentCamera.MinYBlock * Program.TILE_HEIGHT),
                                                    (int)((Program.CurrentCamera.MaxXBlock - Program.CurrentCamera.MinXBlock) * Program.TILE_WIDTH),
                                                    (int)((Program.CurrentCamera.MaxYBlock - Program.CurrentCamera.MinYBlock) * Program.TILE_HEIGHT));

            // An enemy outside the camera range is frozen. Its animation, hit timer, idle
            // countdown and position all stay as they are until it comes back into range.
            if (inPlayerRangeRectangle.Intersects(CollissionRectangle))
            {
                UpdateAnimation(gameTime);

                // The wait between jumps counts down only while the enemy stands on the ground.
                if (jumpingEnemy && idleTime > 0 && onGround)
                {
                    idleTime -= Program.ElapsedTime;
                }

                // While HitTimer is positive the enemy is frozen in place. UpdateAnimation has
                // already decremented HitTimer this frame.
                if (HitTimer <= 0)
                {
                    if (FlyingEnemy)
                    {
                        // Flyers move sideways first, then vertically. Neither step applies
                        // gravity.
                        UpdateXPosition(soundBank);
                        UpdateYPositionFlying(soundBank);
                    }
                    else
                    {
                        // Walkers resolve the vertical step first, so onGround and idleTime are
                        // current when UpdateXPosition decides whether to stop for the jump wait.
                        UpdateYPosition(soundBank);
                        UpdateXPosition(soundBank);
                    }
                }
            }
        }

        private void UpdateYPosition(SoundBank soundBank)
        {
            // Plain Euler step: the position moves by the current speed times the frame time
            // before any collision test.
            Position.Y = Position.Y + (Speed.Y * Program.ElapsedTime);

            // Check ground collision
            bool collissionFound = CheckGroundCollission();

            if (!collissionFound)
            {
                // No ground under the enemy. Marking it airborne makes the next landing play the
                // sound and restart the jump wait.
                onGround = false;

                if (Speed.Y < MAX_FALLING_SPEED)
                {
                    Speed.Y = Speed.Y + (gravity * Program.ElapsedTime);
                }
            }
            else
            {
                // Landing clears the vertical speed so the enemy rests on the block.
                Speed.Y = 0;
                if (!onGround)
                {
                    // The sound and the wait start only on the frame the enemy goes from airborne
                    // to grounded. onGround starts out false, so the first touchdown also counts.
                    soundBank.PlayCue("Land");

                    idleTime = idleTimer;
                }
                onGround = true;

                // Snaps the enemy so that its bottom edge (exclusive) sits 1 px above the block's
                // top. FullRectangle then does not overlap the floor, so UpdateXPosition does not
                // treat the floor as a wall. For a block at Y = 640 and Height 48, Position.Y
                // becomes 591.
                Position.Y = Program.CurrentLevel.LevelBlocks[Convert.ToInt32(LastCollissionBlock.X), Convert.ToInt32(LastCollissionBlock.Y)].ObjectRectangle.Y - Height - 1;

                // If the snapped box still overlaps any block, the enemy is lifted one whole tile
                // at a time until it is clear.
                while (Program.CurrentLevel.CheckEnemyRectangleCollission(FullRectangle))
                {
                    Position.Y -= Program.TILE_HEIGHT;
                }
            }

            // Check jumps
            if (CurrentStatus == Status.Active && jumpingEnemy && onGround && idleTime <= 0)
            {
                // Jumps only when active, grounded and done waiting. The launch speed is made
                // negative because screen Y grows downward.
                soundBank.PlayCue("FlameJump");
                Speed.Y = -1 * jumpSpeed;
                // Applies the first step of the jump within this frame. The ceiling test just
                // below then sees the enemy already rising.
                Position.Y = Position.Y + (Speed.Y * Program.ElapsedTime);
            }

            // Check Ceiling collissions
            if (Speed.Y < 0)
            {
                // A 4 px strip directly above the sprite. CheckCeilingCollission reads its
                // position to choose which grid cells to search.
                aboveEnemyRectangle = new Rectangle(Convert.ToInt32(FullRectangle.X), Convert.ToInt32(Position.Y - 4), FullRectangle.Width, 4);

                bool ceilingCollissionFound = CheckCeilingCollission();
                if (ceilingCollissionFound)
                {
                    Speed.Y = 0;
                    // Stops the rise and places the enemy 4 px below the bottom of the ceiling
                    // block. Gravity takes over on the next frame.
                    Position.Y = Program.CurrentLevel.LevelBlocks[Convert.ToInt32(LastCollissionBlock.X), Convert.ToInt32(LastCollissionBlock.Y)].ObjectRectangle.Y + Program.TILE_HEIGHT + 4;
                }
            }

            // Check falling speed
            if (Speed.Y > maxYSpeed)
            {
                // Caps any downward speed at 1200 px/s, whatever produced it.
                Speed.Y = maxYSpeed;
            }

            // Check out of bounds
            if (Speed.Y > 0 && Position.Y > Program.CurrentLevel.MinYPosition)
            {
                // MinYPosition acts as the bottom limit here, since larger Y is lower on screen.
                // Falling past it kills the enemy with no reward and no item drop.
                Killed(soundBank, false);
            }
        }

        private void UpdateXPosition(SoundBank soundBank)
        {
            if (jumpingEnemy)
            {
                // Jumping enemies stand still during the wait after landing. Speed.X stays at zero
                // afterwards, since only Reset restores it from initialSpeed.
                if (onGround && idleTime > 0)
                {
                    Speed.X = 0;
                }
            }        

            // Check x movement, always assume that either direction is moving.
            Position.X = Position.X + (Speed.X * Direction.X * Program.ElapsedTime);

            // Check level boundaries
            if (Position.X < Program.CurrentLevel.MinXPosition)
            {
                // Hitting either side limit of the level clamps the position and reverses the
                // walking direction.
                Position.X = Program.CurrentLevel.MinXPosition;
                Direction.X = Direction.X * -1;
            }
            if (Position.X > Program.CurrentLevel.MaxXPosition)
            {
                Position.X = Program.CurrentLevel.MaxXPosition;
                Direction.X = Direction.X * -1;
            }

            // Check moveBlock collissions
            if (Program.CurrentLevel.CheckEnemyRectangleCollission(FullRectangle))
            {
                // The block position is read from the level's own LastCollissionBlock, which is a
                // different record from this character's field. The CheckEnemyRectangleCollission
                // call has to come right before the read.
                collissionFound = true;

                if (Direction.X > 0)
                {
                    // Moving right, the enemy is placed 4 px to the left of the block and turned
                    // around. Moving left, it is placed 4 px past the block's right edge. A
                    // Direction.X of 0 leaves it in place.
                    Position.X = Program.CurrentLevel.LevelBlocks[(int)Program.CurrentLevel.LastCollissionBlock.X, (int)Program.CurrentLevel.LastCollissionBlock.Y].Position.X - Width - 4;
                    Direction.X = Direction.X * -1;
                }
                else
                    if (Direction.X < 0)
                    {
                        Position.X = Program.CurrentLevel.LevelBlocks[(int)Program.CurrentLevel.LastCollissionBlock.X, (int)Program.CurrentLevel.LastCollissionBlock.Y].Position.X + Program.TILE_WIDTH + 4;
                        Direction.X = Direction.X * -1;
                    }
            }


        }

        /// <summary>
        /// Vertical movement for flyers. It uses Speed.Y times Direction.Y, with the same
        /// bounce-on-contact rule as the horizontal step.
        /// </summary>
        private void UpdateYPositionFlying(SoundBank soundBank)
        {
            // Bugs always fly toward the player's height.
            if (CurrentCharacterType == CharacterType.Bug)
            {
                // Bugs re-aim every frame. Below the player they head down, and level with or
                // above it they head up, so they hover around the player's Y.
                if (Program.CurrentPlayer.Position.Y > Position.Y)
                {
                    Direction.Y = 1;
                }
                else
                {
                    Direction.Y = -1;
                }
            }

            // Flyers with Direction.Y of 0 (both bat types) never move vertically.
            if (Direction.Y != 0)
            {
                Position.Y = Position.Y + (Speed.Y * Direction.Y * Program.ElapsedTime);
                
                // Check level boundaries
                if (Position.Y > Program.CurrentLevel.MinYPosition)
                {
                    // Here MinYPosition is the lowest point (largest Y) and MaxYPosition the
                    // highest. Crossing either one clamps the flyer to it and reverses its
                    // vertical direction.
                    Position.Y = Program.CurrentLevel.MinYPosition;
                    Direction.Y = Direction.Y * -1;
                }
                if (Position.Y < Program.CurrentLevel.MaxYPosition)
                {
                    Position.Y = Program.CurrentLevel.MaxYPosition;
                    Direction.Y = Direction.Y * -1;
                }

                // Check moveBlock collissions
                if (Program.CurrentLevel.CheckEnemyRectangleCollission(FullRectangle))
                {
                    collissionFound = true;

                    if (Direction.Y > 0)
                    {
                        // The vertical block bounce uses a 1 px gap, against 4 px for the
                        // horizontal bounce. It reads the level's LastCollissionBlock, just as
                        // UpdateXPosition does.
                        Position.Y = Program.CurrentLevel.LevelBlocks[(int)Program.CurrentLevel.LastCollissionBlock.X, (int)Program.CurrentLevel.LastCollissionBlock.Y].Position.Y - Height - 1;
                        Direction.Y = Direction.Y * -1;
                    }
                    else
                        if (Direction.Y < 0)
                        {
                            Position.Y = Program.CurrentLevel.LevelBlocks[(int)Program.CurrentLevel.LastCollissionBlock.X, (int)Program.CurrentLevel.LastCollissionBlock.Y].Position.Y + Program.TILE_HEIGHT + 1;
                            Direction.Y = Direction.Y * -1;
                        }
                } 
            }
        }


        /// <summary>
        /// Scans a small window of the level grid around UnderPlayerRectangle and reports whether
        /// any non-null block touches it.
        /// </summary>
        public bool CheckGroundCollission()
        {
            // Check moveBlock collissions
            bool foundGroundCollission = false;

            // Get range to check.
            int minIndexX = (int)(UnderPlayerRectangle.X / Program.TILE_WIDTH) - 2;
            // For a strip at X = 330 that is 48 px wide, with 32 px tiles, the columns run from 10
            // - 2 = 8 up to 8 + 1 + 4 = 13 (exclusive). The 1 px strip height adds no rows, so
            // four rows are searched.
            int maxIndexX = minIndexX + (int)(UnderPlayerRectangle.Width / Program.TILE_WIDTH) + 4;
            int minIndexY = (int)(UnderPlayerRectangle.Y / Program.TILE_HEIGHT) - 2;
            int maxIndexY = minIndexY + (int)(UnderPlayerRectangle.Height / Program.TILE_HEIGHT) + 4;

            // Keeps the window inside the grid at the level's top-left edge.
            if (minIndexX < 0)
            {
                minIndexX = 0;
            }

            if (minIndexY < 0)
            {
                minIndexY = 0;
            }

            // The upper bounds are clamped to the camera's maximum block rather than to the grid
            // size. Blocks at or past the camera's last visible column or row are never tested.
            if (maxIndexX > Program.CurrentCamera.MaxXBlock)
            {
                maxIndexX = Program.CurrentCamera.MaxXBlock;
            }

            if (maxIndexY > Program.CurrentCamera.MaxYBlock)
            {
                maxIndexY = Program.CurrentCamera.MaxYBlock;
            }

            // Columns are the outer loop and rows the inner one. When several blocks touch,
            // LastCollissionBlock ends up as the hit with the highest column, then the highest
            // row.
            for (int i = minIndexX; i < maxIndexX; i++)
            {
                for (int j = minIndexY; j < maxIndexY; j++)
                {
                    if (Program.CurrentLevel.LevelBlocks[i, j] != null && UnderPlayerRectangle.Intersects(Program.CurrentLevel.LevelBlocks[i, j].ObjectRectangle))
                    {
                        LastCollissionBlock = new Vector2(i, j);
                        foundGroundCollission = true;
                    }
                }
            }

            return foundGroundCollission;
        }

        /// <summary>
        /// Same window search as the ground check, aimed at the strip above the enemy. The caller
        /// must set aboveEnemyRectangle first.
        /// </summary>
        public bool CheckCeilingCollission()
        {
            // Check moveBlock collissions
            bool foundCeilingCollission = false;

            // Get range to check.
            int minIndexX = (int)(aboveEnemyRectangle.X / Program.TILE_WIDTH) - 2;
            int maxIndexX = minIndexX + (int)(aboveEnemyRectangle.Width / Program.TILE_WIDTH) + 4;
            int minIndexY = (int)(aboveEnemyRectangle.Y / Program.TILE_HEIGHT) - 2;
            int maxIndexY = minIndexY + (int)(aboveEnemyRectangle.Height / Program.TILE_HEIGHT) + 4;

            if (minIndexX < 0)
            {
                minIndexX = 0;
            }

            if (minIndexY < 0)
            {
                minIndexY = 0;
            }

            if (maxIndexX > Program.CurrentCamera.MaxXBlock)
            {
                maxIndexX = Program.CurrentCamera.MaxXBlock;
            }

            if (maxIndexY > Program.CurrentCamera.MaxYBlock)
            {
                maxIndexY = Program.CurrentCamera.MaxYBlock;
            }

            // After the window is chosen, the test strip is rebuilt 3 px tall from
            // CollissionRectangle. Fire enemies therefore test only their trimmed width, and the
            // field keeps this strip after the method returns.
            aboveEnemyRectangle = new Rectangle(Convert.ToInt32(CollissionRectangle.X), Convert.ToInt32(Position.Y - 3), CollissionRectangle.Width, 3);

            for (int i = minIndexX; i < maxIndexX; i++)
            {
                for (int j = minIndexY; j < maxIndexY; j++)
                {
                    if (Program.CurrentLevel.LevelBlocks[i, j] != null && aboveEnemyRectangle.Intersects(Program.CurrentLevel.LevelBlocks[i, j].ObjectRectangle))
                    {
                        LastCollissionBlock = new Vector2(i, j);
                        foundCeilingCollission = true;
                    }
                }
            }

            return foundCeilingCollission;
        }

        /// <summary>
        /// Runs each in-range frame, before movement. It drives the hit timer, the trail snapshots
        /// and the frame counters used by Draw.
        /// </summary>
        public void UpdateAnimation(GameTime gameTime)
        {
            if (HitTimer > 0)
            {
                // This is the only place in the class that decrements HitTimer, which ends the
                // freeze and the red tint.
                HitTimer -= Program.ElapsedTime;
            }

            // Previous position timer
            if (previousPositionTimer > 0)
            {
                previousPositionTimer -= Program.ElapsedTime;
            }
            else
            {
                // Snapshots are shifted oldest first. Doing it the other way round would copy the
                // same position into all three slots.
                previousPositionTimer = PREVIOUS_POSITION_TIME;
                PreviousPosition3 = PreviousPosition2;
                PreviousPosition2 = PreviousPosition1;
                PreviousPosition1 = Position;
            }


            if (FlyingEnemy)
            {

                if (currentFlyingFrameTime > 0)
                {
                    currentFlyingFrameTime = currentFlyingFrameTime - Program.ElapsedTime;
                }
                else
                {
                    // The flying frame length resets to a fixed 0.1 s, whatever value the
                    // constructor set.
                    currentFlyingFrameTime = 0.1f;

                    currentFlyingFrame = currentFlyingFrame + 1;

                    // The frame count comes from the left-facing list, so the right-facing list
                    // needs at least as many frames.
                    if (currentFlyingFrame > flyingLeftTextures.Count - 1)
                    {
                        currentFlyingFrame = 0;
                    }
                }
            }
            else
            {
                if (currentWalkingTime > 0)
                {
                    currentWalkingTime = currentWalkingTime - Program.ElapsedTime;
                }
                else
                {
                    // For FireEnemyA, 0.15 s per frame over 3 frames gives a loop of about 0.45 s.
                    // Each frame actually lasts one extra tick, because the switch happens on the
                    // tick after the timer reaches zero.
                    currentWalkingTime = currentWalkingFrameTime;

                    currentWalkingFrame = currentWalkingFrame + 1;

                    if (currentWalkingFrame > walkingLeftTextures.Count - 1)
                    {
                        currentWalkingFrame = 0;
                    }
                }

                // Dieing animation timer
                if (CurrentMovementType == MovementType.Dieing && currentDieingFrame < 5)
                {
                    // Advances the Dieing frame once the timer drops below zero and stops at frame
                    // 5. This runs only for non-flyers whose movement type is Dieing.
                    if (dieingFrameTimer < 0)
                    {
                        dieingFrameTimer = DIEING_FRAME_TIME;
                        currentDieingFrame++;
                    }
                    else
                    {
                        dieingFrameTimer -= Program.ElapsedTime;
                    }
                }
            }
        }

        /// <summary>
        /// Restores the spawn position, direction, speed and Active status, and clears the jump
        /// wait. HitTimer, Health, onGround and the trail snapshots keep their current values.
        /// </summary>
        public void Reset()
        {
            Position = InitialPosition;
            Direction = InitialDirection;
            CurrentStatus = Status.Active;
            Speed = initialSpeed;
            idleTime = 0;
            crushPlayer = false;
            bossToPlatformTimer = BOSS_TO_PLATFORM_TIME;
        }

        /// <summary>
        /// Always marks the enemy Dead. Particles, the pixel reward, the sound and the item roll
        /// happen only when the player made the kill.
        /// </summary>
        public void Killed(SoundBank soundBank, bool killedByPlayer)
        {
            CurrentStatus = Status.Dead;
            if (killedByPlayer)
            {
                // Divide by 2 to center in enemy
                Vector2 centreVector = new Vector2(Position.X + Width / 2, Position.Y + Height / 2);

                Program.CurrentParticleManager.StartParticles(centreVector, 30, currentParticleType);
                Program.Pixels += pixels;
                soundBank.PlayCue("EnemyKilled");

                // Set item
                int randomNum = Program.RandomNumber.Next(1, 30);

                Item newItem = null;
                // Next(1, 30) returns 1 to 29. Values 1 to 7 drop an item, about a 24% chance, and
                // 8 to 29 drop nothing. Cases 2 and 6 both give a blue gem, so blue comes up twice
                // as often as any other single item.
                switch (randomNum)
                {
                    case 1:
                        {
                            newItem = new Item(ItemTypeEnum.Gem_Green);
                            break;
                        }
                    case 2:
                        {
                            newItem = new Item(ItemTypeEnum.Gem_Blue);
                            break;
                        }

                    case 3:
                        {
                            newItem = new Item(ItemTypeEnum.Gem_Red);
                            break;
                        }
                    case 4:
                        {
                            newItem = new Item(ItemTypeEnum.Gem_Purple);
                            break;
                        }
                    case 5:
                        {
                            newItem = new Item(ItemTypeEnum.Gem_Yellow);
                            break;
                        }
                    case 6:
                        {
                            newItem = new Item(ItemTypeEnum.Gem_Blue);
                            break;
                        }
                    case 7:
                        {
                            newItem = new Item(ItemTypeEnum.HeartSmall);
                            break;
                        }
                }
                if (newItem != null)
                {
                    // Centres the item on the enemy's centre and flags it as spawned before
                    // handing it to the level.
                    newItem.Position = new Vector2(centreVector.X - newItem.Width / 2, centreVector.Y - newItem.Height / 2);
                    newItem.SpawnedItem = true;
                    Program.CurrentLevel.AddItem(newItem);
                }
            } 
            
        }

        /// <summary>
        /// Plays the hit cue and starts the freeze. Health is not changed here.
        /// </summary>
        public void Hit(SoundBank soundBank)
        {
            soundBank.PlayCue("EnemyHit");
            HitTimer = HIT_TIME;
        }

        /// <summary>
        /// Draws only when the sprite box overlaps the range from the last Update. Active enemies
        /// get their trail and then the sprite for their movement type, and dead enemies can show a
        /// fading death sprite.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // This local hides the drawColor field, so the per-type colour set in the constructor
            // does not affect what is drawn here.
            Color drawColor;

            if (inPlayerRangeRectangle.Intersects(FullRectangle))
            {
                if (CurrentStatus == Status.Active)
                {
                    // The trail is drawn before the main sprite so it sits underneath. It appears
                    // only while the enemy is rising or falling, since a Speed.Y of 0 draws no
                    // ghosts.
                    if (hasTrail)
                    {
                        if (Direction.X > 0)
                        {
                            if (Speed.Y > 0)
                            {
                                // The oldest and faintest copy is drawn first, so the newer copies
                                // blend over it.
                                spriteBatch.Draw(fallRightTextures[0], new Rectangle(Convert.ToInt32(PreviousPosition3.X), Convert.ToInt32(PreviousPosition3.Y), Width, Height), previousDrawColor3);
                                spriteBatch.Draw(fallRightTextures[0], new Rectangle(Convert.ToInt32(PreviousPosition2.X), Convert.ToInt32(PreviousPosition2.Y), Width, Height), previousDrawColor2);
                                spriteBatch.Draw(fallRightTextures[0], new Rectangle(Convert.ToInt32(PreviousPosition1.X), Convert.ToInt32(PreviousPosition1.Y), Width, Height), previousDrawColor1);
                            }
                            else
                            {
                                if (Speed.Y < 0)
                                {
                                    spriteBatch.Draw(jumpingRightTextures[0], new Rectangle(Convert.ToInt32(PreviousPosition3.X), Convert.ToInt32(PreviousPosition3.Y), Width, Height), previousDrawColor3);
                                    spriteBatch.Draw(jumpingRightTextures[0], new Rectangle(Convert.ToInt32(PreviousPosition2.X), Convert.ToInt32(PreviousPosition2.Y), Width, Height), previousDrawColor2);
                                    spriteBatch.Draw(jumpingRightTextures[0], new Rectangle(Convert.ToInt32(PreviousPosition1.X), Convert.ToInt32(PreviousPosition1.Y), Width, Height), previousDrawColor1);
                                }
                            }
                        }
                        else
                        {
                            if (Speed.Y > 0)
                            {
                                spriteBatch.Draw(fallLeftTextures[0], new Rectangle(Convert.ToInt32(PreviousPosition3.X), Convert.ToInt32(PreviousPosition3.Y), Width, Height), previousDrawColor3);
                                spriteBatch.Draw(fallLeftTextures[0], new Rectangle(Convert.ToInt32(PreviousPosition2.X), Convert.ToInt32(PreviousPosition2.Y), Width, Height), previousDrawColor2);
                                spriteBatch.Draw(fallLeftTextures[0], new Rectangle(Convert.ToInt32(PreviousPosition1.X), Convert.ToInt32(PreviousPosition1.Y), Width, Height), previousDrawColor1);
                            }
                            else
                            {
                                if (Speed.Y < 0)
                                {
                                    spriteBatch.Draw(jumpingLeftTextures[0], new Rectangle(Convert.ToInt32(PreviousPosition3.X), Convert.ToInt32(PreviousPosition3.Y), Width, Height), previousDrawColor3);
                                    spriteBatch.Draw(jumpingLeftTextures[0], new Rectangle(Convert.ToInt32(PreviousPosition2.X), Convert.ToInt32(PreviousPosition2.Y), Width, Height), previousDrawColor2);
                                    spriteBatch.Draw(jumpingLeftTextures[0], new Rectangle(Convert.ToInt32(PreviousPosition1.X), Convert.ToInt32(PreviousPosition1.Y), Width, Height), previousDrawColor1);
                                }
                            }
                        }
                    }

                    // Check if hit
                    if (HitTimer > 0)
                    {
                        // While HitTimer runs, the sprite is tinted red, which matches the window
                        // when Update skips movement.
                        drawColor = Color.Red;
                    }
                    else
                    {
                        drawColor = Color.White;
                    }

                    switch (CurrentMovementType)
                    {

                        // Standing draws nothing.
                        case MovementType.Standing:
                            {
                                break;
                            }
                        // Fire enemies stay in Walking while airborne, so their main sprite keeps
                        // cycling the idle frames. The jump and fall frames appear only in the
                        // trail.
                        case MovementType.Walking:
                        case MovementType.WaitingForPlayer:
                        case MovementType.DanceOnPlatform:
                            {
                                if (Direction.X > 0)
                                {
                                    spriteBatch.Draw(walkingRightTextures[currentWalkingFrame], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), drawColor);
                                }
                                else
                                {
                                    spriteBatch.Draw(walkingLeftTextures[currentWalkingFrame], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), drawColor);
                                }
                                break;
                            }
                        // Waiting always faces left, whatever Direction holds.
                        case MovementType.Waiting:
                            {
                                spriteBatch.Draw(walkingLeftTextures[currentWalkingFrame], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), drawColor);
                                break;
                            }
                        // Uses the frame index advanced in UpdateAnimation, which stops at 5.
                        case MovementType.Dieing:
                            {
                                spriteBatch.Draw(dieingTextures[currentDieingFrame], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), drawColor);
                                break;
                            }
                        // Crushing shows the first left-facing fall frame in either direction.
                        case MovementType.Crushing:
                            {
                                spriteBatch.Draw(fallLeftTextures[0], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), drawColor);
                                break;
                            }
                        case MovementType.Jumping:
                        case MovementType.JumpToPlatform:
                            {
                                // Falling (positive Speed.Y) uses the fall frame. Rising, or a
                                // Speed.Y of exactly 0, uses the jump frame.
                                if (Speed.Y > 0)
                                {
                                    if (Direction.X > 0)
                                    {
                                        spriteBatch.Draw(fallRightTextures[0], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), drawColor);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(fallLeftTextures[0], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), drawColor);
                                    }

                                }
                                else
                                {
                                    if (Direction.X > 0)
                                    {
                                        spriteBatch.Draw(jumpingRightTextures[0], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), drawColor);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(jumpingLeftTextures[0], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), drawColor);
                                    }
                                }

                                break;
                            }
                        // Flyers pick their facing from Direction.X and use the frame counter from
                        // UpdateAnimation.
                        case MovementType.Flying:
                            {
                                if (Direction.X > 0)
                                {
                                    spriteBatch.Draw(flyingRightTextures[currentFlyingFrame], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), drawColor);
                                }
                                else
                                {
                                    spriteBatch.Draw(flyingLeftTextures[currentFlyingFrame], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), drawColor);
                                }
                                break;
                            }

                    }
                }
                else
                {
                    // A dead enemy's death sprite is drawn only while deathTimer is positive, with
                    // its opacity scaled by deathTimer.
                    if (deathTimer > 0 && CurrentStatus == Status.Dead)
                    {
                        if (Direction.X > 0)
                        {
                            spriteBatch.Draw(deathRightTextures[0], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), new Color(1f, 1f, 1f) * deathTimer);
                        }
                        else
                        {
                            spriteBatch.Draw(deathLeftTextures[0], new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height), new Color(1f, 1f, 1f) * deathTimer);
                        }
                    }
                }
            }
        }
    }
}
