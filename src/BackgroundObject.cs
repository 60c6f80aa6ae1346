/*
 * Represents one level block or scenery piece whose type, chosen once at construction, loads its
 * textures and sets its health, particle color, gem odds and display name. Update advances a
 * looping frame animation and fades the red hit flash that Hit starts, while Draw shows the
 * current frame, an optional widget above it and that flash. Killed bursts particles at the block
 * centre and may drop a gem or small heart into Program.CurrentLevel, rolling on the shared
 * Program.RandomNumber. Reset copies the Initial fields and InitialHealth back so a level can be
 * replayed.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SyviVan
{
    /// <summary>
    /// Callers set the public fields directly. Reset copies InitialPosition, InitialDirection and
    /// InitialSpeed over the live values, so a block placed only through Position jumps to
    /// InitialPosition (zero by default) on its first Reset.
    /// </summary>
    public class BackgroundObject
    {
        // Constants
        private const float CRUMBLE_TIME = 0.5f;
        /// <summary>
        /// Default health set before the type switch. Cloud1, Cloud2 and Sun keep it because their
        /// cases never assign Health, and the bounce, Hyper and Nasty cases assign it explicitly.
        /// </summary>
        private const int INITIAL_HEALTH = 20;
        /// <summary>
        /// Scales elapsed time when fading HitTimer. A flash set to 1 by Hit clears once the summed
        /// ElapsedTime passes 1/8; with steps of 1/60 that is eight updates, since 1 - 8 × 8/60 is
        /// below zero.
        /// </summary>
        private const float DAMAGE_COOLDOWN_SPEED = 8.0f;
        private const float SPRING_SPEED = 500.0f;
        /// <summary>
        /// Static and writable, so a change here applies to every block at once.
        /// </summary>
        public static float SPRING_TIME = 0.05f;

        // Animation
        private float timePerFrame;
        /// <summary>
        /// Counts down by Program.ElapsedTime; the frame only advances on the first Update that
        /// finds it below zero.
        /// </summary>
        private float currentFrameTimer;
        /// <summary>
        /// Index into Textures, and into TexturesLight when AlternatingColor is set. Update keeps
        /// it between 0 and Textures.Count - 1.
        /// </summary>
        private int currentFrame;
        /// <summary>
        /// Taken from the first texture after the type switch. Both stay 0 when the type loaded no
        /// texture.
        /// </summary>
        public int Width;
        public int Height;
        public List<Texture2D> Textures;
        /// <summary>
        /// Drawn instead of Textures when AlternatingColor is set, indexed by the same
        /// currentFrame, so it needs at least as many entries as Textures. The constructor fills it
        /// only for Dirt01.
        /// </summary>
        public List<Texture2D> TexturesLight;
        public bool AlternatingColor;
        private List<Texture2D> inactiveTextures;
        // Tint color
        private Color currentColor;
        // Crumble Block
        private float crumbleTimer;
        /// <summary>
        /// Latch that lets StartCrumble play its cue once. Reset clears it again.
        /// </summary>
        private bool activeCrumble;
        private Vector2 oldPosition;
        private Rectangle oldPositionRectangle;
        private float distanceTraveled;
        // Gems
        private Texture2D red;
        /// <summary>
        /// Exclusive upper bound for the gem roll in Killed. Next(1, n) returns 1 to n - 1 and a
        /// drop needs 1, so Stone's 5 gives a 1 in 4 chance and Grass's 10 gives 1 in 9.
        /// </summary>
        private int createGemMaxRandom;


        /// <summary>
        /// BackgroundObject RECT
        /// </summary>
        public Rectangle ObjectRectangle
        {
            // Built fresh on every read. Convert.ToInt32 rounds a float position to the nearest
            // integer with ties to even, so X = 10.5 gives 10 and X = 11.5 gives 12.
            get { return new Rectangle(Convert.ToInt32(Position.X), Convert.ToInt32(Position.Y), Width, Height); }
        }

        // Position
        public Vector2 Position;
        public Vector2 Speed;
        public Vector2 InitialSpeed;
        public bool Active;
        public bool CrumbleBlock;

        /// <summary>
        /// Only read by the constructor's switch, so assigning a new type later changes neither the
        /// textures nor the stats.
        /// </summary>
        public BackgroundObjectType CurrentBackgroundObjectType;

        // Movement
        public float Distance;
        public Vector2 Direction;
        public Vector2 InitialDirection;

        // Bounce Block
        public bool BounceBlock;
        public float BounceBlockDistance;
        public float BlockSpeed;
        public Vector2 InitialPosition;
        public bool KillPlayer;
        public float BounceSpeed;

        // Fire Block
        public bool FireBlock;

        // Lock Block
        public bool LockBlock;

        // Life
        public int Health;
        /// <summary>
        /// Captured once after the type switch; Reset copies it back into Health.
        /// </summary>
        public int InitialHealth;
        /// <summary>
        /// Set to 1 by Hit, lowered each Update, and used as the opacity of the red overlay in Draw
        /// while above zero.
        /// </summary>
        public float HitTimer;

        // Cost
        public int Cost;

        // Particles
        public int Pixels;

        // Part
        public Particle.ParticleType CurrentParticleType;

        // Has gem
        public bool HasGem;

        // Spring
        public float SpringTimer;

        // Name
        public string BlockName;

        // Having widget
        public bool DrawWidget;
        /// <summary>
        /// Index into Program.CurrentTextureManager.Textures, drawn only while DrawWidget is set.
        /// </summary>
        public int WidgetTexture;

        /// <summary>
        /// Every field first gets a default, then the switch overrides only what that type needs,
        /// so a case that omits a stat keeps the default. Width, Height and InitialHealth are read
        /// only after the switch has run.
        /// </summary>
        public BackgroundObject(ContentManager content, BackgroundObjectType initialType)
        {
            // Set the Block Name
            BlockName = String.Empty;
            // Spring
            SpringTimer = 0.0f;

            // Stay 0 unless the switch loads at least one texture.
            Width = 0;
            Height = 0;

            currentFrame = 0;
            timePerFrame = 0.5f;
            // The timer starts full, so the first frame is shown for a whole period before the
            // first change.
            currentFrameTimer = timePerFrame;

            // White leaves texture colors unchanged when passed as the tint.
            currentColor = Color.White;

            Textures = new List<Texture2D>();
            TexturesLight = new List<Texture2D>();
            inactiveTextures = new List<Texture2D>();
            CurrentBackgroundObjectType = initialType;
            Active = true;

            // Bounce Block
            BounceBlock = false;
            BounceBlockDistance = 0.0f;
            InitialPosition = Vector2.Zero;
            BlockSpeed = 0.0f;
            Distance = 0.0f;
            Direction = Vector2.Zero;
            KillPlayer = false;
            BounceSpeed = 0.0f;

            // Fire Block
            FireBlock = true;

            // Lock Block
            LockBlock = false;

            // Crumble Block
            crumbleTimer = CRUMBLE_TIME;
            CrumbleBlock = false;
            activeCrumble = false;
            InitialDirection = Vector2.Zero;

            HitTimer = 0.0f;

            Pixels = 0;
            Cost = 0;

            // Every type starts eligible for a gem drop; Killed still needs the random roll to hit
            // 1.
            HasGem = true;

            DrawWidget = false;

            // Load Red Texture
            red = content.Load<Texture2D>("Debug\\Red");

            AlternatingColor = false;

            Health = INITIAL_HEALTH;
            // A type with no case here loads no texture and keeps all defaults, including Width
            // and Height of 0.
            switch (CurrentBackgroundObjectType)
            {
                // Grass has the lowest health of any type, 3.
                case BackgroundObjectType.Grass01:
                    Texture2D bo_Grass = content.Load<Texture2D>("BackgroundObjects\\Grass01");
                    Textures.Add(bo_Grass);
                    Health = 3;
                    Pixels = 5;
                    Cost = 5;
                    CurrentParticleType = Particle.ParticleType.Grass;
                    createGemMaxRandom = 10;
                    BlockName = "Grass";
                    break;

                case BackgroundObjectType.Dirt01:
                    Texture2D bo_Dirt = content.Load<Texture2D>("BackgroundObjects\\Dirt01");
                    Textures.Add(bo_Dirt);
                    // Dirt01 is the only type that fills TexturesLight, so only it can be drawn
                    // with AlternatingColor.
                    Texture2D bo_Dirt_Light = content.Load<Texture2D>("BackgroundObjects\\Dirt01Light");
                    TexturesLight.Add(bo_Dirt_Light);
                    Health = 15;
                    Pixels = 5;
                    Cost = 5;
                    CurrentParticleType = Particle.ParticleType.Dirt;
                    createGemMaxRandom = 10;
                    BlockName = "Dirt";
                    break;

                case BackgroundObjectType.Stone01:
                    Texture2D bo_Stone = content.Load<Texture2D>("BackgroundObjects\\Stone01");
                    Textures.Add(bo_Stone);
                    Health = 100;
                    Pixels = 20;
                    Cost = 40;
                    CurrentParticleType = Particle.ParticleType.Gray;
                    // Stone's gem bound of 5 gives a 1 in 4 drop chance on Killed.
                    createGemMaxRandom = 5;
                    BlockName = "Stone";
                    break;


                case BackgroundObjectType.Gold01:
                    Texture2D bo_Gold = content.Load<Texture2D>("BackgroundObjects\\Gold01");
                    Textures.Add(bo_Gold);
                    Health = 150;
                    Pixels = 300;
                    Cost = 200;
                    CurrentParticleType = Particle.ParticleType.Gold;
                    // A bound of 3 gives Gold a 1 in 2 gem chance, the best odds together with
                    // Skull. Its 150 health is the highest, shared with VC_LockBlock.
                    createGemMaxRandom = 3;
                    BlockName = "Gold";
                    break;

                case BackgroundObjectType.Wood01:
                    Texture2D bo_Wood = content.Load<Texture2D>("BackgroundObjects\\Wood01");
                    Textures.Add(bo_Wood);
                    Health = 15;
                    Pixels = 30;
                    Cost = 50;
                    CurrentParticleType = Particle.ParticleType.Wood;
                    createGemMaxRandom = 15;
                    BlockName = "Wood";
                    break;

                case BackgroundObjectType.Sand01:
                    Texture2D bo_Sand = content.Load<Texture2D>("BackgroundObjects\\Sand01");
                    Textures.Add(bo_Sand);
                    Health = 5;
                    Pixels = 10;
                    Cost = 5;
                    CurrentParticleType = Particle.ParticleType.Yellow;
                    createGemMaxRandom = 10;
                    BlockName = "Sand";
                    break;

                case BackgroundObjectType.Snow01:
                    Texture2D bo_Snow = content.Load<Texture2D>("BackgroundObjects\\Snow01");
                    Textures.Add(bo_Snow);
                    Health = 5;
                    Pixels = 5;
                    Cost = 5;
                    CurrentParticleType = Particle.ParticleType.White;
                    createGemMaxRandom = 10;
                    BlockName = "Snow";
                    break;

                case BackgroundObjectType.BrickRed:
                    Texture2D bo_BrickRed = content.Load<Texture2D>("BackgroundObjects\\BrickRed");
                    Textures.Add(bo_BrickRed);
                    Health = 100;
                    Pixels = 60;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Red;
                    createGemMaxRandom = 10;
                    BlockName = "Red Brick";
                    break;

                case BackgroundObjectType.BrickGray:
                    Texture2D bo_BrickGray = content.Load<Texture2D>("BackgroundObjects\\BrickGray");
                    Textures.Add(bo_BrickGray);
                    Health = 100;
                    Pixels = 60;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Gray;
                    createGemMaxRandom = 10;
                    BlockName = "Gray Brick";
                    break;

                case BackgroundObjectType.BounceBlock01:
                    Texture2D bo_BounceBlock01 = content.Load<Texture2D>("BackgroundObjects\\BounceBlock01");
                    Textures.Add(bo_BounceBlock01);
                    Health = INITIAL_HEALTH;
                    Pixels = 50;
                    Cost = 50;
                    CurrentParticleType = Particle.ParticleType.Wood;
                    createGemMaxRandom = 5;
                    // Only the two bounce types set a nonzero BounceSpeed; Bounce High's 2800 is
                    // about 1.87 times Bounce Low's 1500.
                    BounceBlock = true;
                    BounceSpeed = 1500.0f;
                    BlockName = "Bounce Low";
                    break;

                case BackgroundObjectType.BounceBlock02:
                    Texture2D bo_BounceBlock02 = content.Load<Texture2D>("BackgroundObjects\\BounceBlock02");
                    Textures.Add(bo_BounceBlock02);
                    Health = INITIAL_HEALTH;
                    Pixels = 100;
                    Cost = 100;
                    CurrentParticleType = Particle.ParticleType.Wood;
                    createGemMaxRandom = 5;
                    BounceBlock = true;
                    BounceSpeed = 2800.0f;
                    BlockName = "Bounce High";
                    break;

                case BackgroundObjectType.Skull:
                    // Nine copies of the plain skull followed by one blink frame make a 10-frame
                    // loop, so the blink shows for one frame in ten.
                    Texture2D bo_Skull1 = content.Load<Texture2D>("UI\\Skull");
                    Texture2D bo_Skull2 = content.Load<Texture2D>("UI\\SkullBlink");
                    Textures.Add(bo_Skull1);
                    Textures.Add(bo_Skull1);
                    Textures.Add(bo_Skull1);
                    Textures.Add(bo_Skull1);
                    Textures.Add(bo_Skull1);
                    Textures.Add(bo_Skull1);
                    Textures.Add(bo_Skull1);
                    Textures.Add(bo_Skull1);
                    Textures.Add(bo_Skull1);
                    Textures.Add(bo_Skull2);
                    // At 0.1 per frame the 10-frame skull loop takes a little over one second,
                    // because each frame also lasts the tick on which its timer goes negative.
                    timePerFrame = 0.1f;
                    Health = 30;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Black;
                    createGemMaxRandom = 3;
                    BlockName = "Skull";
                    break;
                // Every Hyper case here and every Nasty case below uses INITIAL_HEALTH, 20 Pixels
                // and a gem bound of 8 (1 in 7), differing only in texture, particle color and
                // name.
                case BackgroundObjectType.HS_Black:
                    Texture2D bo_HS_Black = content.Load<Texture2D>("BackgroundObjects\\HS_Black");
                    Textures.Add(bo_HS_Black);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Black;
                    createGemMaxRandom = 8;
                    BlockName = "Hyper Black";
                    break;
                case BackgroundObjectType.HS_Blue:
                    Texture2D bo_HS_Blue = content.Load<Texture2D>("BackgroundObjects\\HS_Blue");
                    Textures.Add(bo_HS_Blue);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Blue;
                    createGemMaxRandom = 8;
                    BlockName = "Hyper Blue";
                    break;
                case BackgroundObjectType.HS_Eye:
                    Texture2D bo_HS_Eye = content.Load<Texture2D>("BackgroundObjects\\HS_Eye");
                    Textures.Add(bo_HS_Eye);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Blue;
                    createGemMaxRandom = 8;
                    BlockName = "Hyper Eye";
                    break;
                case BackgroundObjectType.HS_Face:
                    Texture2D bo_HS_Face = content.Load<Texture2D>("BackgroundObjects\\HS_Face");
                    Textures.Add(bo_HS_Face);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Yellow;
                    createGemMaxRandom = 8;
                    BlockName = "Hyper Face";
                    break;
                case BackgroundObjectType.HS_Green:
                    Texture2D bo_HS_Green = content.Load<Texture2D>("BackgroundObjects\\HS_Green");
                    Textures.Add(bo_HS_Green);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Green;
                    createGemMaxRandom = 8;
                    BlockName = "Hyper Green";
                    break;
                case BackgroundObjectType.HS_Orange:
                    Texture2D bo_HS_Orange = content.Load<Texture2D>("BackgroundObjects\\HS_Orange");
                    Textures.Add(bo_HS_Orange);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Yellow;
                    createGemMaxRandom = 8;
                    BlockName = "Hyper Orange";
                    break;
                case BackgroundObjectType.HS_Purple:
                    Texture2D bo_HS_Purple = content.Load<Texture2D>("BackgroundObjects\\HS_Purple");
                    Textures.Add(bo_HS_Purple);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Purple;
                    createGemMaxRandom = 8;
                    BlockName = "Hyper Purple";
                    break;
                case BackgroundObjectType.HS_Red:
                    Texture2D bo_HS_Red = content.Load<Texture2D>("BackgroundObjects\\HS_Red");
                    Textures.Add(bo_HS_Red);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Red;
                    createGemMaxRandom = 8;
                    BlockName = "Hyper Red";
                    break;
                case BackgroundObjectType.HS_Skull:
                    Texture2D bo_HS_Skull = content.Load<Texture2D>("BackgroundObjects\\HS_Skull");
                    Textures.Add(bo_HS_Skull);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Purple;
                    createGemMaxRandom = 8;
                    BlockName = "Hyper Skull";
                    break;
                case BackgroundObjectType.HS_White:
                    Texture2D bo_HS_White = content.Load<Texture2D>("BackgroundObjects\\HS_White");
                    Textures.Add(bo_HS_White);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.White;
                    createGemMaxRandom = 8;
                    BlockName = "Hyper White";
                    break;
                case BackgroundObjectType.HS_Yellow:
                    Texture2D bo_HS_Yellow = content.Load<Texture2D>("BackgroundObjects\\HS_Yellow");
                    Textures.Add(bo_HS_Yellow);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Black;
                    createGemMaxRandom = 8;
                    BlockName = "Hyper Yellow";
                    break;

                // The Volchaos cases all use 20 Pixels and a gem bound of 8. Health is 30 for each
                // except this platform at 5 and the lock block at 150.
                case BackgroundObjectType.VC_BrokenPlatform:
                    Texture2D bo_VC_BrokenPlatform = content.Load<Texture2D>("BackgroundObjects\\VC_BrokenPlatform");
                    Textures.Add(bo_VC_BrokenPlatform);
                    Health = 5;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Wood;
                    createGemMaxRandom = 8;
                    BlockName = "Volchaos Brocken Platform";
                    break;
                case BackgroundObjectType.VC_BW_Rock:
                    Texture2D bo_VC_BW_Rock = content.Load<Texture2D>("BackgroundObjects\\VC_BW_Rock");
                    Textures.Add(bo_VC_BW_Rock);
                    Health = 30;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Black;
                    createGemMaxRandom = 8;
                    BlockName = "Volchaos BW Rock";
                    break;
                case BackgroundObjectType.VC_FaceBlock:
                    Texture2D bo_VC_FaceBlock = content.Load<Texture2D>("BackgroundObjects\\VC_FaceBlock");
                    Textures.Add(bo_VC_FaceBlock);
                    Health = 30;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Wood;
                    createGemMaxRandom = 8;
                    BlockName = "Volchaos FaceBlock";
                    break;                
                case BackgroundObjectType.VC_LockBlock:
                    Texture2D bo_VC_LockBlock = content.Load<Texture2D>("BackgroundObjects\\VC_LockBlock");
                    Textures.Add(bo_VC_LockBlock);
                    Health = 150;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Gray;
                    createGemMaxRandom = 8;
                    BlockName = "Volchaos Lock Block";
                    break;
                case BackgroundObjectType.VC_Red_Rock:
                    Texture2D bo_VC_Red_Rock = content.Load<Texture2D>("BackgroundObjects\\VC_Red_Rock");
                    Textures.Add(bo_VC_Red_Rock);
                    Health = 30;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Red;
                    createGemMaxRandom = 8;
                    BlockName = "Volchaos Red Rock";
                    break;
                case BackgroundObjectType.VC_Rock:
                    Texture2D bo_VC_Rock = content.Load<Texture2D>("BackgroundObjects\\VC_Rock");
                    Textures.Add(bo_VC_Rock);
                    Health = 30;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Wood;
                    createGemMaxRandom = 8;
                    BlockName = "Volchaos Rock";
                    break;
                case BackgroundObjectType.VC_RockParallax:
                    Texture2D bo_VC_RockParallax = content.Load<Texture2D>("BackgroundObjects\\VC_RockParallax");
                    Textures.Add(bo_VC_RockParallax);
                    Health = 30;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Black;
                    createGemMaxRandom = 8;
                    BlockName = "Volchaos Rock Parallax";
                    break;
                case BackgroundObjectType.NT_Black:
                    Texture2D bo_NT_Black = content.Load<Texture2D>("BackgroundObjects\\NT_Black");
                    Textures.Add(bo_NT_Black);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Black;
                    createGemMaxRandom = 8;
                    BlockName = "Nasty Black";
                    break;
                case BackgroundObjectType.NT_Blue:
                    Texture2D bo_NT_Blue = content.Load<Texture2D>("BackgroundObjects\\NT_Blue");
                    Textures.Add(bo_NT_Blue);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Blue;
                    createGemMaxRandom = 8;
                    BlockName = "Nasty Blue";
                    break;
                case BackgroundObjectType.NT_Bronze:
                    Texture2D bo_NT_Bronze = content.Load<Texture2D>("BackgroundObjects\\NT_Bronze");
                    Textures.Add(bo_NT_Bronze);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Yellow;
                    createGemMaxRandom = 8;
                    BlockName = "Nasty Bronze";
                    break;
                case BackgroundObjectType.NT_Green:
                    Texture2D bo_NT_Green = content.Load<Texture2D>("BackgroundObjects\\NT_Green");
                    Textures.Add(bo_NT_Green);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Green;
                    createGemMaxRandom = 8;
                    BlockName = "Nasty Green";
                    break;
                case BackgroundObjectType.NT_Orange:
                    Texture2D bo_NT_Orange = content.Load<Texture2D>("BackgroundObjects\\NT_Orange");
                    Textures.Add(bo_NT_Orange);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Yellow;
                    createGemMaxRandom = 8;
                    BlockName = "Nasty Orange";
                    break;
                case BackgroundObjectType.NT_Pink:
                    Texture2D bo_NT_Pink = content.Load<Texture2D>("BackgroundObjects\\NT_Pink");
                    Textures.Add(bo_NT_Pink);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Red;
                    createGemMaxRandom = 8;
                    BlockName = "Nasty Pink";
                    break;
                case BackgroundObjectType.NT_Purple:
                    Texture2D bo_NT_Purple = content.Load<Texture2D>("BackgroundObjects\\NT_Purple");
                    Textures.Add(bo_NT_Purple);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Purple;
                    createGemMaxRandom = 8;
                    BlockName = "Nasty Purple";
                    break;
                case BackgroundObjectType.NT_Red:
                    Texture2D bo_NT_Red = content.Load<Texture2D>("BackgroundObjects\\NT_Red");
                    Textures.Add(bo_NT_Red);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.Red;
                    createGemMaxRandom = 8;
                    BlockName = "Nasty Red";
                    break;
                case BackgroundObjectType.NT_White:
                    Texture2D bo_NT_White = content.Load<Texture2D>("BackgroundObjects\\NT_White");
                    Textures.Add(bo_NT_White);
                    Health = INITIAL_HEALTH;
                    Pixels = 20;
                    Cost = 20;
                    CurrentParticleType = Particle.ParticleType.White;
                    createGemMaxRandom = 8;
                    BlockName = "Nasty White";
                    break;

                // Scenery cases only load textures, so health stays at INITIAL_HEALTH, Pixels at 0
                // and BlockName empty.
                case BackgroundObjectType.Cloud1:
                    Texture2D bo_Cloud1 = content.Load<Texture2D>("BackgroundObjects\\Cloud1");
                    Textures.Add(bo_Cloud1);
                    break;

                case BackgroundObjectType.Cloud2:
                    Texture2D bo_Cloud2 = content.Load<Texture2D>("BackgroundObjects\\Cloud2");
                    Textures.Add(bo_Cloud2);
                    break;

                // The four sun images become four animation frames.
                case BackgroundObjectType.Sun:
                    Texture2D bo_Sun1 = content.Load<Texture2D>("BackgroundObjects\\Sun1");
                    Textures.Add(bo_Sun1);
                    Texture2D bo_Sun2 = content.Load<Texture2D>("BackgroundObjects\\Sun2");
                    Textures.Add(bo_Sun2);
                    Texture2D bo_Sun3 = content.Load<Texture2D>("BackgroundObjects\\Sun3");
                    Textures.Add(bo_Sun3);
                    Texture2D bo_Sun4 = content.Load<Texture2D>("BackgroundObjects\\Sun4");
                    Textures.Add(bo_Sun4);
                    // At 0.1 per frame the four sun frames loop in roughly 0.4 of ElapsedTime.
                    timePerFrame = 0.1f;
                    break;
            }

            // All frames are drawn at their own size, but the block's rectangle uses only the
            // first frame's size.
            if (Textures.Count > 0)
            {
                Width = Textures[0].Width;
                Height = Textures[0].Height;
            }

            // Recorded after the switch so Reset restores the per-type value rather than
            // INITIAL_HEALTH.
            InitialHealth = Health;

            Cost = Pixels;
        }

        /// <summary>
        /// Draws nothing when inactive. The widget is drawn first, then the block frame, then the
        /// flash on top.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (Active)
            {
                if (DrawWidget)
                {
                    // The widget sits 32 pixels above the block's top-left corner at full color.
                    spriteBatch.Draw(Program.CurrentTextureManager.Textures[WidgetTexture], new Vector2(Position.X, Position.Y - 32), Color.White);
                }

                // Both lists are indexed by the same currentFrame that Update wraps against
                // Textures.Count.
                if (!AlternatingColor)
                {
                    spriteBatch.Draw(Textures[currentFrame], Position, currentColor);
                }
                else
                {
                    spriteBatch.Draw(TexturesLight[currentFrame], Position, currentColor);
                }

                if (HitTimer > 0.0f)
                {
                    // The red texture is stretched to a BACKGROUND_BLOCK_WIDTH square whatever
                    // this block's Width and Height. Multiplying White by HitTimer scales every
                    // channel, so the overlay fades out as the timer drops from 1.
                    spriteBatch.Draw(red,
                                     new Rectangle(Convert.ToInt32(Position.X),
                                                   Convert.ToInt32(Position.Y),
                                                   GameObject.BACKGROUND_BLOCK_WIDTH,
                                                   GameObject.BACKGROUND_BLOCK_WIDTH),
                                     Color.White * HitTimer);
                }
            }
        }

        /// <summary>
        /// Expected once per game tick; both the animation and the flash fade depend on it.
        /// </summary>
        public void Update()
        {
            // Worked case: with one texture and timePerFrame 0.5, once the timer goes negative
            // currentFrame becomes 1, exceeds Count - 1 = 0, and wraps back to 0, so single-image
            // blocks stay on frame 0.
            if (currentFrameTimer < 0.0f)
            {
                currentFrame++;
                currentFrameTimer = timePerFrame;
                if (currentFrame > Textures.Count - 1)
                {
                    currentFrame = 0;
                }
            }
            else
            {
                // The timer only decreases on ticks that do not advance the frame.
                currentFrameTimer -= Program.ElapsedTime;
            }
            
            if (HitTimer > 0.0f)
            {
                // HitTimer can end slightly below zero; the check in Draw treats that the same as
                // zero.
                HitTimer -= Program.ElapsedTime * DAMAGE_COOLDOWN_SPEED;
            }
        }

        /// <summary>
        /// Returns the block to its placed state. HitTimer and the animation frame are left as they
        /// are.
        /// </summary>
        public void Reset()
        {
            Position = InitialPosition;
            Direction = InitialDirection;
            Speed = InitialSpeed;
            Active = true;
            activeCrumble = false;
            crumbleTimer = CRUMBLE_TIME;
            // Reset restores the per-type health set in the constructor, 100 for a Stone block.
            Health = InitialHealth;
            SpringTimer = 0.0f;
        }

        /// <summary>
        /// Repeated hits restart the flash at full strength rather than adding to it.
        /// </summary>
        public void Hit()
        {
            HitTimer = 1.0f;
        }

        public void Killed()
        {
            // Create particle
            Vector2 ParticlePosition = new Vector2(Position.X + (Width / 2), Position.Y + (Height / 2));
            // The burst is centred with integer halving, so a 32 × 32 block at (64, 96) emits at
            // (80, 112).
            Program.CurrentParticleManager.StartParticles(ParticlePosition, 10, CurrentParticleType);

            // The roll is drawn before HasGem is checked, so Program.RandomNumber advances even
            // when the block carries no gem.
            int gemRoll = Program.RandomNumber.Next(1, createGemMaxRandom);
            if (HasGem && gemRoll == 1)
            {
                Item currentItem;
                // Next(1, 7) returns 1 to 6, and each of those values maps to a gem case below.
                switch (Program.RandomNumber.Next(1, 7))
                {
                    case 1:
                        currentItem = new Item(ItemTypeEnum.Gem_Green);
                        break;
                    case 2:
                        currentItem = new Item(ItemTypeEnum.Gem_Blue);
                        break;
                    case 3:
                        currentItem = new Item(ItemTypeEnum.Gem_Red);
                        break;
                    case 4:
                        currentItem = new Item(ItemTypeEnum.Gem_Purple);
                        break;
                    case 5:
                        currentItem = new Item(ItemTypeEnum.Gem_Yellow);
                        break;
                    case 6:
                        currentItem = new Item(ItemTypeEnum.Gem_Blue);
                        break;
                    default:
                        currentItem = new Item(ItemTypeEnum.HeartSmall);
                        break;
                }
                // Subtracting half the item's size puts the item's centre on the block's centre.
                currentItem.Position = new Vector2(ParticlePosition.X - currentItem.Width / 2, ParticlePosition.Y - currentItem.Height / 2);
                currentItem.SpawnedItem = true;
                Program.CurrentLevel.AddItem(currentItem);
            }
            else
            {
                // Health
                int heartRoll = Program.RandomNumber.Next(1, 50);
                // Reached when the block has no gem or the gem roll missed. Next(1, 50) returns 1
                // to 49, giving a 1 in 49 heart chance.
                if (heartRoll == 1)
                {
                    Item currentItem;
                    // Heart
                    currentItem = new Item(ItemTypeEnum.HeartSmall);
                    currentItem.Position = new Vector2(ParticlePosition.X - currentItem.Width / 2, ParticlePosition.Y - currentItem.Height / 2);
                    currentItem.SpawnedItem = true;
                    Program.CurrentLevel.AddItem(currentItem);
                }
            }            
        }

        /// <summary>
        /// Plays the "Crumble" cue from the given sound bank only on the first call after
        /// construction or Reset.
        /// </summary>
        public void StartCrumble(SoundBank soundBank)
        {
            if (!activeCrumble)
            {
                activeCrumble = true;
                soundBank.PlayCue("Crumble");
            }
        }
    }
}
