/*
 * Holds one tile world of 512 by 128 cells, each 64 pixels, together with its items, characters,
 * lava, flag and parallax layers, and runs its day and night cycle. A level is built either by
 * MakeRandom, which carves terrain, gems and enemies into LevelBlocks, or by Load, which parses
 * LoadLevelString in the section layout that CreateSaveString writes. Update and UpdateAnimations
 * advance timers and animations. The collision checks test rectangles against blocks in a range of
 * cells, and the Draw methods render blocks, lava and the mini-map. Many methods read or write
 * Program.CurrentLevel, Program.CurrentPlayer and Program.CurrentCamera, so these must be set
 * before the methods run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using System.Linq;
using System.Text;
using System.IO;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SyviVan
{
    /// <summary>
    /// The Level Class holds levels data and methods associated to it.
    /// This class loads and saves levels, draws levels. Anything related to levels are handled in this class.
    /// </summary>
    public class Level
    {      
        #region Fields
        /// <summary>
        /// currentBackgroundFrameTimer counts down from timePerBackgroundFrame in UpdateBackground.
        /// When it drops below zero, currentBackgroundFrame advances and wraps past the last entry
        /// of BackgroundTextures.
        /// </summary>
        private float timePerBackgroundFrame;
        private float currentBackgroundFrameTimer;
        private int currentBackgroundFrame;
        /// <summary>
        /// Seconds written into LevelEndTimer by the constructor and by Load.
        /// </summary>
        private const float LEVEL_END_TIME = 5f;
        private string currentLevelName;
        /// <summary>
        /// Frame times in seconds. FLAG_ANIMATION_TIME seeds flagAnimationTimer, and
        /// LAVA_ANIMATION_TIME is roughly how long each of the eight lava frames stays up.
        /// </summary>
        private const float FLAG_ANIMATION_TIME = 0.1f;
        private const float LAVA_ANIMATION_TIME = 0.1f;
        /// <summary>
        /// World coordinates are divided by this to get mini-map pixels. With the 32768 by 8192
        /// pixel world set up in the constructor, the map comes to 1092 by 273 pixels after integer
        /// division.
        /// </summary>
        private const int MINI_MAP_SCALE_DIVIDER = 30;
        private const int LAVA_PARTICLE_SPREAD = 1600;
        #endregion

        #region Public Fields
        public List<Texture2D> BackgroundTextures;
        public BackgroundObjects CurrentBackgroundObjects;
        public BackgroundObjects ParallaxMediumLayer;
        public BackgroundObjects ParallaxFarLayer;
        public BackgroundObjects CurrentBackgroundCollissionObjects;
        public CollissionAreas CurrentCollissionAreas;
        /// <summary>
        /// The grid is indexed [column, row], and a block at [X, Y] sits at pixel (X * TILE_SIZE, Y
        /// * TILE_SIZE). Null cells are empty space, and every loop over the grid skips them.
        /// ClearLevelBlocks replaces the whole array instead of emptying it.
        /// </summary>
        public BackgroundObject[,] LevelBlocks = new BackgroundObject[HORIZONTAL_TILES, VERTICAL_TILES];
        public Characters CurrentCharacters;
        public Items CurrentItems;
        public bool IsDebug;
        /// <summary>
        /// The vertical pair is inverted: MinYPosition is the bottom edge (the largest Y) and
        /// MaxYPosition is the top. The lava band, the mini-map size and the spawn clamping all
        /// rely on this.
        /// </summary>
        public int MinXPosition;
        public int MaxXPosition;
        public int MinYPosition;
        public int MaxYPosition;
        private const int TILE_SIZE = 64;
        private const int HORIZONTAL_TILES = 512;
        private const int VERTICAL_TILES = 128;
        /// <summary>
        /// The day lasts DAY_TIME seconds and the night NIGHT_TIME seconds. Update counts
        /// LevelTimer down and switches between the two.
        /// </summary>
        public const float DAY_TIME = 300f;
        private const float NIGHT_TIME = 75f;
        /// <summary>
        /// Load recounts this as the number of loaded items whose IsGem is set.
        /// </summary>
        public int TotalGems;
        public float BestTime;
        public Vector2 MiniMapPosition;
        public string BackgroundTextureName;
        public Vector2 PlayerStartPosition;
        public Vector2 FlagPosition;
        /// <summary>
        /// Lava height in pixels, measured up from MinYPosition. UpdateAnimations turns it into
        /// LavaRectangle.
        /// </summary>
        public float LavaHeight;
        public float InitialLavaHeight;
        public float LavaSpeed;
        public float SuperLavaSpeed;
        /// <summary>
        /// Seconds left in the current day or night phase.
        /// </summary>
        public float LevelTimer;
        public float LevelEndTimer;
        /// <summary>
        /// Hit area for the flag: 48 pixels are trimmed from each side of the static flag texture,
        /// and the full height is kept. For a flag at (1000, 500) with a 160-pixel-wide texture,
        /// this gives X 1048 and width 64. It is rebuilt on each read and needs flagStatic, which
        /// the constructor loads.
        /// </summary>
        public Rectangle FlagRectangle { get { return new Rectangle(Convert.ToInt32(FlagPosition.X + 48f), Convert.ToInt32(FlagPosition.Y), flagStatic.Width - 96, flagStatic.Height); } }
        /// <summary>
        /// UpdateAnimations rebuilds this from LavaHeight. Until then it has zero size.
        /// </summary>
        public Rectangle LavaRectangle;
        private Rectangle lavaTopRectangle;
        public Texture2D LevelTexture;
        public int LevelNumber;
        private const int MAX_ENEMIES = 100;
        /// <summary>
        /// Grid index of the block most recently reported by a collision check. The constructor's
        /// (-1, -1) means no block has been reported yet.
        /// </summary>
        public Vector2 LastCollissionBlock;
        public bool Day;
        /// <summary>
        /// Number of NightString characters revealed so far. Update raises it by one every
        /// NIGHT_STRING_TIME seconds while the night text runs, and NightStringOff being set means
        /// the text is not running.
        /// </summary>
        public int NightStringCount;
        public string NightString;
        private const float NIGHT_STRING_TIME = 0.1f;
        public bool NightStringOff;
        public string FileName;
        /// <summary>
        /// Level text that Load parses, in the layout that CreateSaveString produces.
        /// </summary>
        public string LoadLevelString;
        #endregion

        #region Private Fields
        /// <summary>
        /// Half-strength black. Multiplying an XNA Color scales every channel, alpha included, so
        /// the mini-map backdrop is translucent.
        /// </summary>
        private Color mapColor = new Color(0f, 0f, 0f) * 0.5f;
        private Color playerColor = Color.Green;
        private Color mapLavaColor = Color.Orange;
        private Color flagColor = Color.Red;
        private Color gemColor = Color.LightBlue;

        /// <summary>
        /// The eight lava frames, cycled by UpdateAnimations through lavaTextureFrame.
        /// </summary>
        private List<Texture2D> lava;
        private Texture2D flagStatic;
        private Texture2D orange;
        private Texture2D white;
        /// <summary>
        /// The six blowing-flag frames. DrawDisplayOnly picks one with flagAnimationFrame.
        /// </summary>
        private List<Texture2D> flagTextures;

        private Color lavaColor;
        private float flagAnimationTimer;
        private int flagAnimationFrame;
        private int lavaTextureFrame;
        private float lavaAnimationTimer;
        /// <summary>
        /// Only Load sets these sizes, so before the first Load they are 0 and DrawMiniMap draws a
        /// zero-size backdrop.
        /// </summary>
        private int miniMapWidth;
        private int miniMapHeight;
        /// <summary>
        /// Raises the mini-map backdrop by the part of the world above Y = 0. It stays 0 while
        /// MaxYPosition is not negative.
        /// </summary>
        private float miniMapYDrawOffset;
        private float nightStringTimer;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Level"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        public Level(ContentManager content)
        {
            timePerBackgroundFrame = 0.5f;
            currentBackgroundFrame = 0;
            BackgroundTextures = new List<Texture2D>();

            CurrentBackgroundObjects = new BackgroundObjects(LayerType.Normal);
            CurrentBackgroundCollissionObjects = new BackgroundObjects(LayerType.Normal);
            ParallaxMediumLayer = new BackgroundObjects(LayerType.ParallaxMedium);
            ParallaxFarLayer = new BackgroundObjects(LayerType.ParallaxFar);
            CurrentCollissionAreas = new CollissionAreas();

            CurrentCharacters = new Characters();

            IsDebug = false;
            // These four bounds are overwritten once the textures have loaded, with values taken
            // from the grid size.
            MinXPosition = 0;
            MaxXPosition = 5024;
            MinYPosition = 5024;
            MaxYPosition = 0;

            PlayerStartPosition = Vector2.Zero;
            FlagPosition = Vector2.Zero;
            LevelTimer = DAY_TIME;
            TotalGems = 0;
            BestTime = 0f;
            LevelNumber = 0;
            SuperLavaSpeed = 0f;
            MiniMapPosition = Vector2.Zero;
            BackgroundTextureName = "Sky";
            Day = true;
            FileName = "Untitled";
            LoadLevelString = string.Empty;

            // Plain textures drawn with a tint: white backs every mini-map rectangle, and orange
            // draws the lava's top edge.
            orange = content.Load<Texture2D>(@"Debug\Orange");
            white = content.Load<Texture2D>(@"Debug\White");
            lava = new List<Texture2D>();
            // The frames are added in file order, which is the order UpdateAnimations steps
            // through.
            Texture2D lava1 = content.Load<Texture2D>(@"Misc\Lava0000");
            Texture2D lava2 = content.Load<Texture2D>(@"Misc\Lava0001");
            Texture2D lava3 = content.Load<Texture2D>(@"Misc\Lava0002");
            Texture2D lava4 = content.Load<Texture2D>(@"Misc\Lava0003");
            Texture2D lava5 = content.Load<Texture2D>(@"Misc\Lava0004");
            Texture2D lava6 = content.Load<Texture2D>(@"Misc\Lava0005");
            Texture2D lava7 = content.Load<Texture2D>(@"Misc\Lava0006");
            Texture2D lava8 = content.Load<Texture2D>(@"Misc\Lava0007");
            lava.Add(lava1);
            lava.Add(lava2);
            lava.Add(lava3);
            lava.Add(lava4);
            lava.Add(lava5);
            lava.Add(lava6);
            lava.Add(lava7);
            lava.Add(lava8);

            lavaAnimationTimer = LAVA_ANIMATION_TIME;
            lavaTextureFrame = 0;

            flagStatic = content.Load<Texture2D>(@"Misc\Flag00");
            flagAnimationFrame = 0;
            flagAnimationTimer = FLAG_ANIMATION_TIME;
            flagTextures = new List<Texture2D>();
            Texture2D flag1 = content.Load<Texture2D>(@"Misc\FlagBlow00");
            Texture2D flag2 = content.Load<Texture2D>(@"Misc\FlagBlow01");
            Texture2D flag3 = content.Load<Texture2D>(@"Misc\FlagBlow02");
            Texture2D flag4 = content.Load<Texture2D>(@"Misc\FlagBlow03");
            Texture2D flag5 = content.Load<Texture2D>(@"Misc\FlagBlow04");
            Texture2D flag6 = content.Load<Texture2D>(@"Misc\FlagBlow05");
            flagTextures.Add(flag1);
            flagTextures.Add(flag2);
            flagTextures.Add(flag3);
            flagTextures.Add(flag4);
            flagTextures.Add(flag5);
            flagTextures.Add(flag6);
            // White scaled by 0.75 scales all four channels, giving a partly see-through tint for
            // the lava and its edge.
            lavaColor = new Color(1f, 1f, 1f) * 0.75f;
            // LavaHeight has not been assigned yet, so this stores its default of 0.
            InitialLavaHeight = LavaHeight;
            LavaSpeed = 1f;
            LevelEndTimer = LEVEL_END_TIME;
            CurrentItems = new Items(content);

            // Index 0 must be the day sky and index 1 the night sky, because DrawBackground picks
            // the texture by position alone.
            Texture2D sky = content.Load<Texture2D>(@"Backgrounds\sky");
            BackgroundTextureName = "sky";
            BackgroundTextures.Add(sky);

            Texture2D darkSky = content.Load<Texture2D>(@"Backgrounds\DarkSky");
            BackgroundTextures.Add(darkSky);

            LastCollissionBlock = new Vector2(-1, -1);
            // Environment.NewLine makes the break one or two characters depending on the platform.
            // Those characters count toward NightString.Length, which is the limit for
            // NightStringCount.
            NightString = "Its a terrible" + System.Environment.NewLine + "night for a curse";
            NightStringOff = true;

            // The bounds follow the grid: 64 * 512 = 32768 pixels across and 64 * 128 = 8192
            // pixels down. They must not exceed the grid, because CheckAllRectangleCollission and
            // MakeRandom turn them into array indexes.
            MinXPosition = 0;
            MaxXPosition = TILE_SIZE * HORIZONTAL_TILES;
            MaxYPosition = 0;
            MinYPosition = TILE_SIZE * VERTICAL_TILES;

            //Defining Parallax
            BackgroundObject newCloud = new BackgroundObject(content, BackgroundObjectType.Cloud1);
            // Each cloud keeps its starting point in InitialPosition. Vector2 is a struct, so this
            // copies the value, and later moves of Position leave it unchanged.
            newCloud.Position = new Vector2(400 * 0.75f, 1200);
            newCloud.InitialPosition = newCloud.Position;
            ParallaxMediumLayer.Add(newCloud);
            BackgroundObject newCloud2 = new BackgroundObject(content, BackgroundObjectType.Cloud2);
            newCloud2.Position = new Vector2(800 * 0.75f, 1400);
            newCloud2.InitialPosition = newCloud2.Position;
            ParallaxMediumLayer.Add(newCloud2);
            BackgroundObject newCloud3 = new BackgroundObject(content, BackgroundObjectType.Cloud1);
            // MaxXPosition has just been set to 32768, so the fractions spread the clouds over the
            // world. For example, 32768 * 0.2 * 0.75 = 4915.2, which Convert.ToInt32 rounds to
            // 4915. Moving these lines above the bound assignment would base them on the earlier
            // 5024.
            newCloud3.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.2 * 0.75), 1750);
            newCloud3.InitialPosition = newCloud3.Position;
            ParallaxMediumLayer.Add(newCloud3);
            BackgroundObject newCloud4 = new BackgroundObject(content, BackgroundObjectType.Cloud2);
            newCloud4.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.24 * 0.75), 1520);
            newCloud4.InitialPosition = newCloud4.Position;
            ParallaxMediumLayer.Add(newCloud4);
            BackgroundObject newCloud5 = new BackgroundObject(content, BackgroundObjectType.Cloud1);
            newCloud5.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.3 * 0.75), 1830);
            newCloud5.InitialPosition = newCloud5.Position;
            ParallaxMediumLayer.Add(newCloud5);
            BackgroundObject newCloud6 = new BackgroundObject(content, BackgroundObjectType.Cloud2);
            newCloud6.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.36 * 0.75), 1600);
            newCloud6.InitialPosition = newCloud6.Position;
            ParallaxMediumLayer.Add(newCloud6);
            BackgroundObject newCloud7 = new BackgroundObject(content, BackgroundObjectType.Cloud1);
            newCloud7.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.41 * 0.75), 1900);
            newCloud7.InitialPosition = newCloud7.Position;
            ParallaxMediumLayer.Add(newCloud7);
            BackgroundObject newCloud8 = new BackgroundObject(content, BackgroundObjectType.Cloud2);
            newCloud8.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.48 * 0.75), 1650);
            newCloud8.InitialPosition = newCloud8.Position;
            ParallaxMediumLayer.Add(newCloud8);
            BackgroundObject newCloud9 = new BackgroundObject(content, BackgroundObjectType.Cloud1);
            newCloud9.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.55 * 0.75), 1770);
            newCloud9.InitialPosition = newCloud9.Position;
            ParallaxMediumLayer.Add(newCloud9);
            BackgroundObject newCloud10 = new BackgroundObject(content, BackgroundObjectType.Cloud2);
            newCloud10.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.58 * 0.75), 940);
            newCloud10.InitialPosition = newCloud10.Position;
            ParallaxMediumLayer.Add(newCloud10);
            BackgroundObject newCloud11 = new BackgroundObject(content, BackgroundObjectType.Cloud1);
            newCloud11.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.6 * 0.75), 1550);
            newCloud11.InitialPosition = newCloud11.Position;
            ParallaxMediumLayer.Add(newCloud11);
            BackgroundObject newCloud12 = new BackgroundObject(content, BackgroundObjectType.Cloud2);
            newCloud12.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.67 * 0.75), 1400);
            newCloud12.InitialPosition = newCloud12.Position;
            ParallaxMediumLayer.Add(newCloud12);
            BackgroundObject newCloud13 = new BackgroundObject(content, BackgroundObjectType.Cloud1);
            newCloud13.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.72 * 0.75), 2100);
            newCloud13.InitialPosition = newCloud13.Position;
            ParallaxMediumLayer.Add(newCloud13);
            BackgroundObject newCloud14 = new BackgroundObject(content, BackgroundObjectType.Cloud2);
            newCloud14.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.76 * 0.75), 2650);
            newCloud14.InitialPosition = newCloud14.Position;
            ParallaxMediumLayer.Add(newCloud14);
            BackgroundObject newCloud15 = new BackgroundObject(content, BackgroundObjectType.Cloud1);
            newCloud15.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.81 * 0.75), 2770);
            newCloud15.InitialPosition = newCloud15.Position;
            ParallaxMediumLayer.Add(newCloud15);
            BackgroundObject newCloud16 = new BackgroundObject(content, BackgroundObjectType.Cloud2);
            newCloud16.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.84 * 0.75), 2940);
            newCloud16.InitialPosition = newCloud16.Position;
            ParallaxMediumLayer.Add(newCloud16);
            BackgroundObject newCloud17 = new BackgroundObject(content, BackgroundObjectType.Cloud1);
            newCloud17.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.9 * 0.75), 2550);
            newCloud17.InitialPosition = newCloud17.Position;
            ParallaxMediumLayer.Add(newCloud17);
            BackgroundObject newCloud18 = new BackgroundObject(content, BackgroundObjectType.Cloud2);
            newCloud18.Position = new Vector2(Convert.ToInt32(MaxXPosition * 0.96 * 0.75), 2700);
            newCloud18.InitialPosition = newCloud18.Position;
            ParallaxMediumLayer.Add(newCloud18);

            // The sun is the only object on the far parallax layer and sits at a fixed spot.
            BackgroundObject newSun = new BackgroundObject(content, BackgroundObjectType.Sun);
            newSun.Position = new Vector2(500, 1000);
            newSun.InitialPosition = newSun.Position;
            ParallaxFarLayer.Add(newSun);
        }
        #endregion

        #region Private Methods

        #region Level Generation
        /// <summary>
        /// Makes a new empty level
        /// </summary>
        public void MakeNew()
        {
            // These three assignments go through Program.CurrentLevel rather than this instance,
            // so they reset this level only when it is the current one. LevelTimer is set again on
            // this instance at the end.
            Program.CurrentLevel.Day = true;
            Program.CurrentLevel.LevelTimer = DAY_TIME;
            Program.CurrentLevel.NightStringOff = true;
            // ClearLevelBlocks swaps in a new array, so any code still holding the old LevelBlocks
            // reference keeps the old blocks.
            ClearLevelBlocks();
            CurrentBackgroundCollissionObjects.Clear();
            CurrentBackgroundObjects.Clear();
            CurrentCharacters.Clear();
            CurrentCollissionAreas.Clear();
            // Items are cleared in place here; Load then replaces CurrentItems with a new
            // collection.
            CurrentItems.ListOfItems.Clear();
            LevelTimer = DAY_TIME;
        }

        /// <summary>
        /// Makes a random level
        /// </summary>
        /// <param name="content">The content.</param>
        public void MakeRandom(ContentManager content)
        {
            // These generator values are declared outside the strip loop, so the plateau height,
            // the re-roll counters and the increase flag carry over from one strip into the next.
            // Once increase turns false during the first strip, it stays false for the later ones.
            int maxPlateauHeight = 3;
            int sameCount = 0;
            bool increase = true;
            int currentPlateauHeight = 0;
            int columnsUntilNewHeight = 0;
            int iterations = 0;
            while (iterations < 3) 
            {
                // Three strips are laid, with surface rows 64, 74 and 84. A later strip overwrites
                // any cell an earlier strip filled.
                int currentHeight = 64 + iterations * 10;
                // The strip is 384 to 496 columns wide and starts at column 15 to 101.
                int stripWidth = Program.RandomNumber.Next(384, 497);
                int currentWidthStart = Program.RandomNumber.Next(15, 102);
                
                for (int i = currentWidthStart; i < currentWidthStart + stripWidth; i++)
                {
                    // The strip stops five columns short of the right edge, so the last column
                    // filled is 506. With start 101 and width 496 the strip would reach column
                    // 596, so it is cut off there.
                    if (i >= LevelBlocks.GetLength(0) - 5)
                        break;

                    // The surface row itself is always dirt. The plateau cells above it and the
                    // rock wall below it are added next.
                    BackgroundObject newBackgroundObject = new BackgroundObject(content, BackgroundObjectType.Dirt01);
                    newBackgroundObject.Position = new Vector2(i * TILE_SIZE, currentHeight * TILE_SIZE);
                    LevelBlocks[i, currentHeight] = newBackgroundObject;

                    // This fills a raised column of currentPlateauHeight cells above the surface
                    // row. Its top cell gets the surface type and the cells below it get dirt. A
                    // width of 0 adds nothing.
                    for (int j = currentHeight - currentPlateauHeight; j < currentHeight; j++)
                    {
                        BackgroundObject newPlatform = null;
                        if (j == (currentHeight - currentPlateauHeight))
                        {
                            // The biome is chosen from i against stripWidth, not against the
                            // strip start. Sand covers the first 20 percent of that range and snow
                            // lies beyond 80 percent.
                            if (i < (stripWidth * 0.2f))
                            {
                                // For example, with stripWidth 400, columns below 80 get sand and
                                // columns above 320 get snow. Because the strip starts at column
                                // 15 or later, less than a fifth of the strip ends up as sand.
                                newPlatform = new BackgroundObject(content, BackgroundObjectType.Sand01);
                                // Next(1, 10) returns 1 to 9, so a sand top gets one of two
                                // decorations with a chance of 2 in 9.
                                switch (Program.RandomNumber.Next(1, 10))
                                {
                                    case 1: 
                                        newPlatform.DrawWidget = true;
                                        newPlatform.WidgetTexture = 97;
                                        break;
                                    case 2: 
                                        newPlatform.DrawWidget = true;
                                        newPlatform.WidgetTexture = 98;
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else if (i > (stripWidth * 0.8f))
                            {
                                newPlatform = new BackgroundObject(content, BackgroundObjectType.Snow01);
                            }
                            else
                            {
                                newPlatform = new BackgroundObject(content, BackgroundObjectType.Grass01);
                                // Next(1, 20) returns 1 to 19, so seven cases give a grass top a
                                // decoration with a chance of 7 in 19.
                                switch (Program.RandomNumber.Next(1, 20))
                                {
                                    case 1: 
                                        newPlatform.DrawWidget = true;
                                        newPlatform.WidgetTexture = 99;
                                        break;
                                    case 2: 
                                        newPlatform.DrawWidget = true;
                                        newPlatform.WidgetTexture = 100;
                                        break;
                                    case 3: 
                                        newPlatform.DrawWidget = true;
                                        newPlatform.WidgetTexture = 101;
                                        break;
                                    case 4: 
                                        newPlatform.DrawWidget = true;
                                        newPlatform.WidgetTexture = 102;
                                        break;
                                    case 5: 
                                        newPlatform.DrawWidget = true;
                                        newPlatform.WidgetTexture = 103;
                                        break;
                                    case 6: 
                                        newPlatform.DrawWidget = true;
                                        newPlatform.WidgetTexture = 104;
                                        break;
                                    case 7: 
                                        newPlatform.DrawWidget = true;
                                        newPlatform.WidgetTexture = 105;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        else
                        {
                            newPlatform = new BackgroundObject(content, BackgroundObjectType.Dirt01);
                        }
                        
                        newPlatform.Position = new Vector2(i * TILE_SIZE, j * TILE_SIZE);
                        LevelBlocks[i, j] = newPlatform;
                    }

                    // columnsUntilNewHeight counts the columns left before the plateau height is
                    // rolled again, 3 to 9 columns each time. After more than five re-rolls,
                    // maxPlateauHeight grows while increase is set and shrinks otherwise.
                    if (columnsUntilNewHeight <= 0)
                    {
                        // The upper bound is exclusive, so heights range from 0 to
                        // maxPlateauHeight - 1. When maxPlateauHeight is 0 the result is always 0.
                        currentPlateauHeight = Program.RandomNumber.Next(0, maxPlateauHeight);
                        columnsUntilNewHeight = Program.RandomNumber.Next(3, 10);
                        sameCount++;
                        if (increase)
                        {
                            if (sameCount > 5)
                            {
                                sameCount = 0;
                                // Starting from 3, an increase of 7 makes the next rolls pick
                                // heights from 0 to 9.
                                maxPlateauHeight += Program.RandomNumber.Next(1, 12);
                            }
                        }
                        else
                        {
                            if (sameCount > 5)
                            {
                                sameCount = 0;
                                maxPlateauHeight -= Program.RandomNumber.Next(1, 12);
                                // This keeps maxPlateauHeight from going negative, since it is used
                                // as the exclusive upper bound for the next height roll.
                                if (maxPlateauHeight < 0)
                                    maxPlateauHeight = 0;
                            }
                        }
                    }
                    else
                    {
                        columnsUntilNewHeight--;
                    }

                    // The wall below the surface spans rockWallHeight - 1 rows, which is 19 to 38.
                    // Rows deeper than rockHeight, which lies 10 to 29 rows under the surface,
                    // become stone or gold, and the rows in between stay dirt. On the third strip
                    // the deepest cell is row 84 + 38 = 122, inside the 128 rows.
                    int rockWallHeight = Program.RandomNumber.Next(20, 40);
                    int rockHeight = Program.RandomNumber.Next(10, 30) + currentHeight;
                    for(int j = currentHeight + 1; j < currentHeight + rockWallHeight; j++)
                    {
                        BackgroundObject newPlatform;
                        if (j > rockHeight)
                        {
                            // Next(0, 25) gives 0 to 24. Values 21 to 24 make gold, a chance of 4
                            // in 25, and the rest make stone.
                            int rockOrGold = Program.RandomNumber.Next(0, 25);
                            if (rockOrGold > 20)
                            {
                                newPlatform = new BackgroundObject(content, BackgroundObjectType.Gold01);
                            }
                            else
                            {
                                newPlatform = new BackgroundObject(content, BackgroundObjectType.Stone01);
                            }
                        }
                        else
                        {
                            newPlatform = new BackgroundObject(content, BackgroundObjectType.Dirt01);
                        }

                        newPlatform.Position = new Vector2(i * TILE_SIZE, j * TILE_SIZE);
                        LevelBlocks[i, j] = newPlatform;
                    }

                    // Past the strip's midpoint, later re-rolls shrink the plateau maximum instead
                    // of growing it.
                    if (i > stripWidth / 2 + currentWidthStart)
                    {
                        increase = false;
                    }
                }
                iterations++;
            }
  
            //Generate Items
            int iterationsItems = 0;
            // Twenty gems are placed by rejection. Each attempt picks a pixel point at least 400
            // pixels inside the world and counts only if the 5 by 5 block area around it held
            // terrain. The loop ends only after 20 successes, so terrain must already exist.
            while (iterationsItems < 20)
            {
                int currentPositionX = Program.RandomNumber.Next(400, MaxXPosition - 400);
                int currentPositionY = Program.RandomNumber.Next(400, MinYPosition - 400);

                Item newItem = new Item(ItemTypeEnum.Gem_Big);
                newItem.Position = new Vector2(currentPositionX, currentPositionY);
                newItem.SpawnedItem = false;
                bool isInLevel = false;

                // The pocket runs from one tile before the gem's tile to three tiles after it, on
                // both axes. With the constructor bounds, the largest X tile is 32367 / 64 = 505
                // and the largest Y tile is 7791 / 64 = 121, so the pocket's last indexes, 508 and
                // 124, stay inside the grid. Every block in the pocket is removed to make room for
                // the gem.
                int arrayX = currentPositionX / TILE_SIZE;
                int arrayY = currentPositionY / TILE_SIZE;
                for (int i = arrayX - 1; i < arrayX + 4; i++)
                {
                    for (int j = arrayY - 1; j < arrayY + 4; j++)
                    {
                        if (LevelBlocks[i, j] != null)
                        {
                            LevelBlocks[i, j] = null;
                            isInLevel = true;
                        }
                    }
                }

                if (isInLevel)
                {
                    // Gems go into Program.CurrentLevel's item list rather than this instance's.
                    // SpawnedItem is false, so CreateSaveString writes them out.
                    Program.CurrentLevel.CurrentItems.ListOfItems.Add(newItem);
                    iterationsItems++;
                }
            }

            //Spawn Enemies

            SpawnEnemies(content, true);


            // Places the player at column 256, the horizontal middle of the 512 columns, 600
            // pixels down.
            Program.CurrentPlayer.Position = new Vector2(256 * TILE_SIZE, 600);
        }

        /// <summary>
        /// Spawns the enemies.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="isNewLevel">if set to <c>true</c> [is new level].</param>
        private void SpawnEnemies(ContentManager content, bool isNewLevel)
        {
            //Spawn Enemies
            Vector2 level_min = Vector2.Zero;
            Vector2 level_max = Vector2.Zero;
            // Finds the bounding box of all block top-left corners. A component still at 0 counts
            // as unset, so the first non-null block fills it. The maximums are corners too, so
            // they fall one tile short of the terrain's far edge.
            for (int i = 0; i < LevelBlocks.GetLength(0); i++)
            {
                for (int j = 0; j < LevelBlocks.GetLength(1); j++)
                {
                    if (LevelBlocks[i, j] != null)
                    {
                        if (level_min.X == 0 || LevelBlocks[i, j].Position.X < level_min.X)
                            level_min.X = LevelBlocks[i, j].Position.X;

                        if (LevelBlocks[i, j].Position.X > level_max.X)
                            level_max.X = LevelBlocks[i, j].Position.X;

                        if (level_min.Y == 0 || LevelBlocks[i, j].Position.Y < level_min.Y)
                            level_min.Y = LevelBlocks[i, j].Position.Y;

                        if (LevelBlocks[i, j].Position.Y > level_max.Y)
                            level_max.Y = LevelBlocks[i, j].Position.Y;
                    }
                }
            }

            // A new level gets MAX_ENEMIES (100) spawn attempts spread across the terrain box. A
            // nightfall call from Update gets 5 attempts near the player.
            int spawnCount = 0;

            if (isNewLevel)
            {
                spawnCount = MAX_ENEMIES;
            }
            else
            {
                spawnCount = 5;
            }

            for (int i = 0; i < spawnCount; i++)
            {
                if (!isNewLevel)
                {
                    // Before each nightfall spawn, the active characters are counted. Once more
                    // than 100 are active, the method returns and skips the rest of the five.
                    int activeCount = 0;
                    foreach (Character chara in CurrentCharacters)
                    {
                        if (chara.CurrentStatus == Status.Active)
                        {
                            activeCount++;
                        }
                        if (activeCount > MAX_ENEMIES)
                        {
                            break;
                        }
                    }
                    if (activeCount > MAX_ENEMIES)
                    {
                        return;
                    }
                }
                

                int spawnX = 0;
                int spawnY = 0;
                if (isNewLevel)
                {
                    // Random.Next with equal bounds returns that bound, so an empty grid yields
                    // the spawn point (0, 0) rather than an exception.
                    spawnX = Program.RandomNumber.Next((int)level_min.X, (int)level_max.X);
                    spawnY = Program.RandomNumber.Next((int)level_min.Y, (int)level_max.Y);
                }
                else
                {
                    // Night spawns pick a point within 2000 pixels across and 1500 pixels up or
                    // down of the player. For example, a player at X 32000 can draw 33500, which
                    // the clamp below turns into 32768 - 100 = 32668.
                    spawnX = Program.RandomNumber.Next((int)Program.CurrentPlayer.Position.X - 2000, (int)Program.CurrentPlayer.Position.X + 2000);
                    spawnY = Program.RandomNumber.Next((int)Program.CurrentPlayer.Position.Y - 1500, (int)Program.CurrentPlayer.Position.Y + 1500);

                    // Out-of-range spawns are pulled back inside the world with a 100 pixel
                    // margin. MinYPosition is the bottom edge and MaxYPosition is the top.
                    if (spawnX > MaxXPosition)
                        spawnX = MaxXPosition - 100;
                    else if (spawnX < MinXPosition)
                        spawnX = MinXPosition + 100;
                    if (spawnY > MinYPosition)
                        spawnY = MinYPosition - 100;
                    else if (spawnY < MaxYPosition)
                        spawnY = MaxYPosition + 100;
                }
                
                // Next(1, 100) returns 1 to 99. Of those 99 values, the branches give type 8 for
                // 19 values, types 1 and 2 for 15 each, types 3, 4, 6 and 9 for 10 each, and types
                // 5 and 7 for 5 each.
                int randomEnemy = Program.RandomNumber.Next(1, 100); 
                int characterType = 0;

                if(randomEnemy < 20)
                {
                    characterType = 8;
                }
                else if(randomEnemy >= 20 && randomEnemy < 35)
                {
                    characterType = 1;
                }
                else if(randomEnemy >= 35 && randomEnemy < 50)
                {
                    characterType = 2;
                }
                else if(randomEnemy >= 50 && randomEnemy < 60)
                {
                    characterType = 3;
                }
                else if(randomEnemy >= 60 && randomEnemy < 70)
                {
                    characterType = 4;
                }
                else if(randomEnemy >= 70 && randomEnemy < 80)
                {
                    characterType = 6;
                }
                else if(randomEnemy >= 80 && randomEnemy < 85)
                {
                    characterType = 5;
                }
                else if (randomEnemy >= 85 && randomEnemy < 95)
                {
                    characterType = 9;
                }
                else
                {
                    characterType = 7;
                }

                Character newCharacter = new Character((CharacterType)characterType, content);
                newCharacter.CurrentStatus = Status.Active;
                newCharacter.Position = new Vector2(spawnX, spawnY);
                // A character that overlaps the player is raised 400 pixels at a time until it no
                // longer overlaps.
                while (Program.CurrentPlayer.CollissionRectangle.Intersects(newCharacter.CollissionRectangle))
                {
                    newCharacter.Position.Y -= 400;
                }

                // Spawned records where the character came from. CreateSaveString keeps only
                // characters with Spawned false, so generated enemies are saved with the level and
                // nightfall enemies are not.
                if (isNewLevel)
                {
                    newCharacter.Spawned = false;
                }
                else
                {
                    newCharacter.Spawned = true;
                }

                // This is the character's centre tile. For a new level, every type except
                // GiantGhost clears the block area from one tile before it to three tiles after,
                // so it starts in open space. Only the upper grid bounds are checked here.
                int arrayX = (int)((newCharacter.Position.X + newCharacter.Width / 2) / TILE_SIZE);
                int arrayY = (int)((newCharacter.Position.Y + newCharacter.Height / 2) / TILE_SIZE);

                bool aboveLevel = false;
                if (isNewLevel && newCharacter.CurrentCharacterType != CharacterType.GiantGhost)
                {
                    for (int X = arrayX - 1; X < arrayX + 4; X++)
                    {
                        for (int Y = arrayY - 1; Y < arrayY + 4; Y++)
                        {
                            if (X < LevelBlocks.GetLength(0) && Y < LevelBlocks.GetLength(1))
                            {
                                if (LevelBlocks[X, Y] != null)
                                {
                                    LevelBlocks[X, Y] = null;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // In the other cases, the character rises three tiles (192 pixels) at a time
                    // until it touches no block anywhere in the world. If it passes above Y = 0,
                    // it is not added.
                    while (CheckAllRectangleCollission(newCharacter.FullRectangle))
                    {
                        newCharacter.Position.Y -= TILE_SIZE * 3; //Spawn each time higher
                        if (newCharacter.Position.Y < 0)
                        {
                            aboveLevel = true;
                            break;
                        }
                    }
                }
                if (!aboveLevel)
                {
                    // AddEnemy reuses the first null or dead slot before appending.
                    Program.CurrentLevel.AddEnemy(newCharacter);
                }

                // A 2000 by 1400 box whose top-left corner is 1000 pixels left of and 700 pixels
                // above the player's position. Spawns that touch it get 60 red particles at their
                // centre.
                Rectangle rect = new Rectangle((int)Program.CurrentPlayer.Position.X - 1000, (int)Program.CurrentPlayer.Position.Y - 700, 2000, 1400);

                if (rect.Intersects(newCharacter.CollissionRectangle))
                {
                    Vector2 characterMiddle = new Vector2(newCharacter.Position.X + newCharacter.Width / 2, newCharacter.Position.Y + newCharacter.Height / 2);
                    Program.CurrentParticleManager.StartParticles(characterMiddle, 60, Particle.ParticleType.Red);
                }
            }
        }

        /// <summary>
        /// Clears the level blocks.
        /// </summary>
        private void ClearLevelBlocks()
        {
            // Allocating a new array empties every cell at once. The dimensions stay
            // HORIZONTAL_TILES by VERTICAL_TILES.
            LevelBlocks = new BackgroundObject[HORIZONTAL_TILES, VERTICAL_TILES];
        }
        #endregion

        #region Level Updating  

        /// <summary>
        /// Animates LevelBlocks -> LevelBlock with Texture Array will get an animation
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        /// <param name="currentPlayer">The current player.</param>
        /// <param name="soundBank">The sound bank.</param>
        /// <param name="currentCamera">The current camera.</param>
        public void Update(GameTime gameTime, Player currentPlayer, SoundBank soundBank, Camera currentCamera, ContentManager content)
        {
            UpdateBackground();

            // The night text runs only at night and only until NightStringOff is set. One
            // character is revealed every NIGHT_STRING_TIME, with a sound each time, and the text
            // switches off once LevelTimer falls below 75 - 8 = 67, which is 8 seconds into the
            // night.
            if (!Day && !NightStringOff)
            {
                if (NightStringCount < NightString.Length)
                {
                    nightStringTimer -= Program.ElapsedTime;
                    if (nightStringTimer < 0f)
                    {
                        soundBank.PlayCue("ChangeBlock");
                        nightStringTimer = NIGHT_STRING_TIME;
                        NightStringCount++;
                    }
                }
                if (LevelTimer < NIGHT_TIME - 8f)
                {
                    NightStringOff = true;
                }
            }
            // Only blocks inside the camera's block range are updated. That range indexes
            // LevelBlocks directly, so it must lie within the grid.
            for (int X = Program.CurrentCamera.MinXBlock; X < Program.CurrentCamera.MaxXBlock; X++)
            {
                for (int Y = Program.CurrentCamera.MinYBlock; Y < Program.CurrentCamera.MaxYBlock; Y++)
                {
                    if (LevelBlocks[X, Y] != null)
                        LevelBlocks[X, Y].Update();
                }
            }

            CurrentItems.Update();

            // The clock runs only while the player has health, so the phase freezes once health
            // reaches 0.
            if (currentPlayer.Health > 0)
            {
                LevelTimer -= Program.ElapsedTime;
                // When a day runs out, a 75-second night starts, the night text restarts at one
                // character, and SpawnEnemies adds up to five enemies near the player. When a
                // night runs out, a new 300-second day starts. The timer is reset to the full
                // value, so any overshoot below zero is dropped.
                if (LevelTimer < 0)
                {
                    if (Day)
                    {
                        soundBank.PlayCue("DayNightSwitch");
                        Day = false;
                        LevelTimer = NIGHT_TIME;
                        NightStringCount = 1;
                        nightStringTimer = NIGHT_STRING_TIME;
                        NightStringOff = false;
                        SpawnEnemies(content, false);
                    }
                    else
                    {
                        soundBank.PlayCue("NightDaySwitch");
                        Day = true;
                        LevelTimer = DAY_TIME;
                    }
                }
            }
        }

        /// <summary>
        /// Advanced update for special gamestates
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="currentPlayer"></param>
        /// <param name="soundBank"></param>
        /// <param name="currentCamera"></param>
        public void UpdateAnimations(GameTime gameTime, Player currentPlayer, SoundBank soundBank, Camera currentCamera)
        {
            // Unlike Update, this leaves the clock and the blocks alone and advances only the
            // background, the items and the lava.
            UpdateBackground();

            CurrentItems.Update();

            //Animate Lava
            if (lavaAnimationTimer > 0)
            {
                lavaAnimationTimer -= Program.ElapsedTime;
            }
            else
            {
                lavaAnimationTimer = LAVA_ANIMATION_TIME;
                lavaTextureFrame++;
                if (lavaTextureFrame > lava.Count - 1)
                    lavaTextureFrame = 0;
            }
            // The lava is a band LavaHeight pixels tall, rising from the bottom edge MinYPosition
            // and spanning the whole width. With MinYPosition 8192 and LavaHeight 200 it covers Y
            // 7992 to 8192, and lavaTopRectangle is the 4-pixel strip just above it, starting at
            // 7988.
            LavaRectangle = new Rectangle(MinXPosition, Convert.ToInt32(MinYPosition - LavaHeight), MaxXPosition - MinXPosition, Convert.ToInt32(LavaHeight));
            lavaTopRectangle = new Rectangle(MinXPosition, Convert.ToInt32(MinYPosition - LavaHeight) - 4, MaxXPosition - MinXPosition, 4);
        }

        /// <summary>
        /// Standard update
        /// </summary>
        private void UpdateBackground()
        {
            //Animate Background Texture
            if (BackgroundTextures.Count > 1)
            {
                currentBackgroundFrameTimer -= Program.ElapsedTime;
                if (currentBackgroundFrameTimer < 0)
                {
                    currentBackgroundFrame++;
                    currentBackgroundFrameTimer = timePerBackgroundFrame;
                    if (currentBackgroundFrame > BackgroundTextures.Count - 1)
                        currentBackgroundFrame = 0;
                }
            }
        }
        #endregion

        #region Level Collission   
        /// <summary>
        /// Check if player is standing on the ground
        /// </summary>
        /// <returns>Returns wether or not the player is colliding with the ground</returns>
        public bool CheckGroundCollission()
        {
            // Unlike the other checks, this does not stop at the first hit. Every visible block
            // under the player is examined, and LastCollissionBlock ends on the last match in
            // column-then-row order. Each bounce block touched sets the player's bounce and
            // restarts that block's SpringTimer.
            bool isCollission = false;
            for (int X = Program.CurrentCamera.MinXBlock; X < Program.CurrentCamera.MaxXBlock; X++)
            {
                for (int Y = Program.CurrentCamera.MinYBlock; Y < Program.CurrentCamera.MaxYBlock; Y++)
                {
                    if (LevelBlocks[X, Y] != null)
                    {
                        if (Program.CurrentPlayer.UnderPlayerRectangle.Intersects(LevelBlocks[X, Y].ObjectRectangle))
                        {
                            LastCollissionBlock = new Vector2(X, Y);
                            if (LevelBlocks[X, Y].BounceBlock)
                            {
                                Program.CurrentPlayer.IsBounced = true;
                                Program.CurrentPlayer.BounceSpeed = LevelBlocks[X, Y].BounceSpeed;
                                LevelBlocks[X, Y].SpringTimer = BackgroundObject.SPRING_TIME;
                            }
                            isCollission = true;
                        }
                    }
                }
            }
            return isCollission;
        }

        /// <summary>
        /// Check if player is under collidable area
        /// </summary>
        /// <returns>Returns wether or not the player is colliding with the ceiling</returns>
        public bool CheckCeilingCollission()
        {
            // Scans the camera's visible blocks column by column and stops at the first block that
            // overlaps the player's CollissionRectangle, recording it in LastCollissionBlock. The
            // test is the same as in the parameterless CheckRectangleCollission.
            for (int X = Program.CurrentCamera.MinXBlock; X < Program.CurrentCamera.MaxXBlock; X++)
            {
                for (int Y = Program.CurrentCamera.MinYBlock; Y < Program.CurrentCamera.MaxYBlock; Y++)
                {
                    if (LevelBlocks[X, Y] != null)
                    {
                        if (Program.CurrentPlayer.CollissionRectangle.Intersects(LevelBlocks[X, Y].ObjectRectangle))
                        {
                            LastCollissionBlock = new Vector2(X, Y);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks collission with the player's rectangle
        /// </summary>
        /// <returns>Returns wether or not the player is colliding with collidable area</returns>
        public bool CheckRectangleCollission()
        {
            // Returns on the first overlap, so when several blocks overlap, LastCollissionBlock
            // holds the one with the lowest column, then the lowest row.
            for (int X = Program.CurrentCamera.MinXBlock; X < Program.CurrentCamera.MaxXBlock; X++)
            {
                for (int Y = Program.CurrentCamera.MinYBlock; Y < Program.CurrentCamera.MaxYBlock; Y++)
                {
                    if (LevelBlocks[X, Y] != null)
                    {
                        if (Program.CurrentPlayer.CollissionRectangle.Intersects(LevelBlocks[X, Y].ObjectRectangle))
                        {
                            LastCollissionBlock = new Vector2(X, Y);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks collission with given rectangle
        /// </summary>
        /// <param name="collissionRectangle">The collission rectangle.</param>
        /// <returns>Returns wether or not the collissionRectangle is colliding with collidable area</returns>
        public bool CheckRectangleCollission(Rectangle collissionRectangle)
        {
            // Blocks outside the camera's range are never tested, so a rectangle off screen
            // reports no collision.
            for (int X = Program.CurrentCamera.MinXBlock; X < Program.CurrentCamera.MaxXBlock; X++)
            {
                for (int Y = Program.CurrentCamera.MinYBlock; Y < Program.CurrentCamera.MaxYBlock; Y++)
                {
                    if (LevelBlocks[X, Y] != null)
                    {
                        if (collissionRectangle.Intersects(LevelBlocks[X, Y].ObjectRectangle))
                        {
                            LastCollissionBlock = new Vector2(X, Y);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks collission with given rectangle using Enemy Collission System
        /// </summary>
        /// <param name="collissionRectangle">The collission rectangle.</param>
        /// <returns>Returns wether or not the collissionRectangle is colliding with collidable area</returns>
        public bool CheckEnemyRectangleCollission(Rectangle collissionRectangle)
        {
            // The window reaches 20 tiles beyond the rectangle on each side. For example, X = 1280
            // gives tile 20, then min 0 and max 0 + width / TILE_SIZE + 40. Both ends are then clamped to
            // the grid start and the camera's upper block.
            int minX = collissionRectangle.X / TILE_SIZE - 20;
            int maxX = minX + collissionRectangle.Width / TILE_SIZE + 40;
            int minY = collissionRectangle.Y / TILE_SIZE - 20;
            int maxY = minY + collissionRectangle.Height / TILE_SIZE + 40;
            // The lower ends are clamped to 0 and the upper ends to the camera's maximum blocks.
            // If the rectangle lies beyond the camera, minX can reach or pass maxX; the loops then
            // do not run, and the result is false.
            if (minX < 0)
                minX = 0;
            if (minY < 0)
                minY = 0;
            if (maxX > Program.CurrentCamera.MaxXBlock)
            {
                maxX = Program.CurrentCamera.MaxXBlock;
            }
            if (maxY > Program.CurrentCamera.MaxYBlock)
            {
                maxY = Program.CurrentCamera.MaxYBlock;
            }
            for (int X = minX; X < maxX; X++)
            {
                for (int Y = minY; Y < maxY; Y++)
                {
                    if (LevelBlocks[X, Y] != null)
                    {
                        if (collissionRectangle.Intersects(LevelBlocks[X, Y].ObjectRectangle))
                        {
                            LastCollissionBlock = new Vector2(X, Y);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks collission with all (Used for Movement)
        /// </summary>
        /// <param name="collissionRectangle">The collission rectangle.</param>
        /// <returns>Returns wether or not the collissionRectangle is colliding with collidable area</returns>
        public bool CheckAllRectangleCollission(Rectangle collissionRectangle)
        {
            // Scans the whole world, 512 * 128 = 65536 cells per call with the constructor bounds,
            // whatever the camera shows. SpawnEnemies calls it repeatedly while placing
            // characters. The limits come from MaxXPosition and MinYPosition, which match the grid
            // size.
            for (int X = 0; X < MaxXPosition / TILE_SIZE; X++)
            {
                for (int Y = 0; Y < MinYPosition / TILE_SIZE; Y++)
                {
                    if (LevelBlocks[X, Y] != null)
                    {
                        if (collissionRectangle.Intersects(LevelBlocks[X, Y].ObjectRectangle))
                        {
                            LastCollissionBlock = new Vector2(X, Y);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        #region Level Drawing
        /// <summary>
        /// Draws the background depending on day or night
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        public void DrawBackground(SpriteBatch spriteBatch)
        {
            // The sky fills a fixed 1280 by 720 area, using index 0 by day and index 1 by night.
            if (Day)
            {
                spriteBatch.Draw(BackgroundTextures[0], new Rectangle(0, 0, 1280, 720), Color.White);
            }
            else
            {
                spriteBatch.Draw(BackgroundTextures[1], new Rectangle(0, 0, 1280, 720), Color.White);
            }
        }

        public void Draw(SpriteBatch spriteBatch, Camera currentCamera, Player currentPlayer)
        {
            // Visible blocks are drawn first, then characters, then items, so items appear on top.
            for (int X = Program.CurrentCamera.MinXBlock; X < Program.CurrentCamera.MaxXBlock; X++)
            {
                for (int Y = Program.CurrentCamera.MinYBlock; Y < Program.CurrentCamera.MaxYBlock; Y++)
                {
                    if (LevelBlocks[X, Y] != null)
                        LevelBlocks[X, Y].Draw(spriteBatch);
                }
            }
            CurrentCharacters.Draw(spriteBatch);
            CurrentItems.Draw(spriteBatch, false, currentCamera);
            
        }

        public void DrawDisplayOnly(SpriteBatch spriteBatch, Camera currentCamera, Player currentPlayer)
        {
            // Draws the object lists rather than LevelBlocks, then the current blowing-flag frame
            // sized to the static flag texture.
            CurrentBackgroundObjects.Draw(spriteBatch);
            CurrentBackgroundCollissionObjects.Draw(spriteBatch);
            CurrentItems.Draw(spriteBatch, false, currentCamera);
            spriteBatch.Draw(flagTextures[flagAnimationFrame], new Rectangle(Convert.ToInt32(FlagPosition.X), Convert.ToInt32(FlagPosition.Y), flagStatic.Width, flagStatic.Height), Color.White);
        }

        public void DrawLevelSelect(SpriteBatch spriteBatch, Camera currentCamera, GraphicsDevice graphicsDevice)
        {
            // Ends the caller's batch, which must already have begun, and restarts it with the
            // camera's transform at zoom 0.1 and position (5000, 1000). The camera keeps these
            // settings afterwards. The method finishes with a plain Begin, so the caller's batch
            // settings are not restored.
            spriteBatch.End();
            currentCamera.Zoom = 0.1f;
            currentCamera.Position = new Vector2(5000, 1000);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, currentCamera.GetTransformation(graphicsDevice));

            CurrentBackgroundObjects.Draw(spriteBatch);
            CurrentBackgroundCollissionObjects.Draw(spriteBatch);
            spriteBatch.Draw(flagStatic, new Rectangle(Convert.ToInt32(FlagPosition.X), Convert.ToInt32(FlagPosition.Y), flagStatic.Width, flagStatic.Height), Color.White);
            CurrentItems.Draw(spriteBatch, false, currentCamera);
            spriteBatch.End();
            spriteBatch.Begin();
        }

        public void DrawMiniMap(SpriteBatch spriteBatch, Player currentPlayer, Level currentLevel)
        {
            // Each world point maps to MiniMapPosition plus the position divided by 30, and each
            // marker is 8 by 8 and shifted 4 pixels left. With the default map placed at (108,
            // 367), a player at (16384, 600) lands at about 546 + 108 - 4 = 650 across and 20 +
            // 367 = 387 down.
            spriteBatch.Draw(white, new Rectangle(Convert.ToInt32(MiniMapPosition.X), Convert.ToInt32(MiniMapPosition.Y - miniMapYDrawOffset), miniMapWidth, miniMapHeight), mapColor);
            // The lava band uses integer division: a LavaRectangle at Y 7992 with height 200 gives
            // Y 266 plus MiniMapPosition.Y and a height of 6 + 2 = 8.
            spriteBatch.Draw(white, new Rectangle(Convert.ToInt32(MiniMapPosition.X), Convert.ToInt32(LavaRectangle.Y / MINI_MAP_SCALE_DIVIDER + MiniMapPosition.Y), miniMapWidth, (LavaRectangle.Height / MINI_MAP_SCALE_DIVIDER) + 2), mapLavaColor);
            foreach (Item item in currentLevel.CurrentItems.ListOfItems)
            {
                // Only active gems get a marker; other items are not shown.
                if (item.IsGem && item.Active)
                {
                    //Gem
                    spriteBatch.Draw(white, new Rectangle(Convert.ToInt32((item.Position.X / MINI_MAP_SCALE_DIVIDER) + MiniMapPosition.X - 4), Convert.ToInt32(item.Position.Y / MINI_MAP_SCALE_DIVIDER + MiniMapPosition.Y), 8, 8), gemColor);
                }
            }
            foreach (Character chara in currentLevel.CurrentCharacters)
            {
                // Only characters whose status is Active are marked.
                if (chara.CurrentStatus == Status.Active)
                {
                    spriteBatch.Draw(white, new Rectangle(Convert.ToInt32((chara.Position.X / MINI_MAP_SCALE_DIVIDER) + MiniMapPosition.X - 4), Convert.ToInt32(chara.Position.Y / MINI_MAP_SCALE_DIVIDER + MiniMapPosition.Y), 8, 8), Color.Orange);
                }
            }
            foreach (BackgroundObject obj in currentLevel.CurrentBackgroundCollissionObjects)
            {
                // Background collision objects that kill the player and move get the same orange
                // marker as active characters.
                if (obj.KillPlayer && obj.Speed != Vector2.Zero)
                {
                    //Enemy
                    spriteBatch.Draw(white, new Rectangle(Convert.ToInt32((obj.Position.X / MINI_MAP_SCALE_DIVIDER) + MiniMapPosition.X - 4), Convert.ToInt32(obj.Position.Y / MINI_MAP_SCALE_DIVIDER + MiniMapPosition.Y), 8, 8), Color.Orange);
                }
            }
            //Flag and Player
            spriteBatch.Draw(white, new Rectangle(Convert.ToInt32((FlagPosition.X / MINI_MAP_SCALE_DIVIDER) + MiniMapPosition.X - 4), Convert.ToInt32(FlagPosition.Y / MINI_MAP_SCALE_DIVIDER + MiniMapPosition.Y), 8, 8), flagColor);
            // Drawn last, so the player marker sits above every other mark.
            spriteBatch.Draw(white, new Rectangle(Convert.ToInt32((currentPlayer.Position.X / MINI_MAP_SCALE_DIVIDER) + MiniMapPosition.X - 4), Convert.ToInt32(currentPlayer.Position.Y / MINI_MAP_SCALE_DIVIDER + MiniMapPosition.Y), 8, 8), playerColor);
        }
        
        public void DrawLava(SpriteBatch spriteBatch)
        {
            // The 4-pixel orange edge is drawn first, then the current lava frame. LavaRectangle
            // supplies both the position and the source region, so at scale 1 the drawn area
            // matches its size.
            spriteBatch.Draw(orange, lavaTopRectangle, lavaColor);
            spriteBatch.Draw(lava[lavaTextureFrame], new Vector2(LavaRectangle.X, LavaRectangle.Y), LavaRectangle, lavaColor, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0f);
        }
        #endregion

        #region Level Serializing
        /// <summary>
        /// Loads levels through LevelList with given Content
        /// </summary>
        /// <param name="content">The content.</param>
        public void Load(ContentManager content)
        {            
            // Sections are read in order, starting from Background, and each *END* line moves
            // loadType to the next LoadType. The text must therefore list its sections in that
            // enum's order, as CreateSaveString writes them.
            LoadType loadType = LoadType.Background;

            string line = string.Empty;
            LevelTimer = DAY_TIME;
            LevelEndTimer = LEVEL_END_TIME;
            TotalGems = 0;

            // MakeNew clears blocks, characters and items before anything is read, so a load
            // replaces the level rather than adding to it.
            MakeNew();

            CurrentItems = new Items(content); //don't know why this is necessary but otherwise, loading multiple levels will not work once you are done with one!

            using (StringReader streamReader = new StringReader(LoadLevelString))
            {
                while ((line = streamReader.ReadLine()) != null)
                {
                    // Blank lines and lines starting with "- " are headings or spacing and are
                    // skipped.
                    if (line.Length > 0 && line.Substring(0, 2) != "- ")
                    {
                        if (line == "*END*")
                        {
                            loadType++;
                            continue;
                        }
                        char[] splitComma = { ',' };
                        // Fields are split on commas only. Convert.ToInt32 and Convert.ToDecimal
                        // accept surrounding white space, so the leading spaces left by
                        // CreateSaveString's ", " separator parse correctly.
                        string[] splitLine = line.Split(splitComma);
                        switch (loadType)
                        {
                            case LoadType.Background:
                                {
                                    // Each tile line holds a type number and grid indexes, and the
                                    // pixel position is recomputed from the indexes.
                                    BackgroundObject backgroundObject = new BackgroundObject(content, (BackgroundObjectType)Convert.ToInt32(splitLine[0]));
                                    int arrayX = Convert.ToInt32(splitLine[1]);
                                    int arrayY = Convert.ToInt32(splitLine[2]);
                                    backgroundObject.Position = new Vector2(arrayX * TILE_SIZE, arrayY * TILE_SIZE);
                                    backgroundObject.Active = true;
                                    if (backgroundObject.CurrentBackgroundObjectType == BackgroundObjectType.Grass01 || backgroundObject.CurrentBackgroundObjectType == BackgroundObjectType.Sand01)
                                    {
                                        // Grass and sand get a random decoration only if the cell
                                        // above is still empty when the line is read.
                                        // CreateSaveString writes each column from top to bottom,
                                        // so in its files the cell above has already been loaded
                                        // when this check runs.
                                        if (arrayY > 0)
                                        {
                                            if (LevelBlocks[arrayX, arrayY - 1] == null)
                                            {
                                                if (backgroundObject.CurrentBackgroundObjectType == BackgroundObjectType.Sand01)
                                                {
                                                    switch (Program.RandomNumber.Next(1, 10))
                                                    {
                                                        case 1: 
                                                            backgroundObject.DrawWidget = true;
                                                            backgroundObject.WidgetTexture = 97;
                                                            break;
                                                        case 2: 
                                                            backgroundObject.DrawWidget = true;
                                                            backgroundObject.WidgetTexture = 98;
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                }
                                                else if (backgroundObject.CurrentBackgroundObjectType == BackgroundObjectType.Grass01)
                                                {
                                                    switch (Program.RandomNumber.Next(1, 20))
                                                    {
                                                        case 1: 
                                                            backgroundObject.DrawWidget = true;
                                                            backgroundObject.WidgetTexture = 99;
                                                            break;
                                                        case 2: 
                                                            backgroundObject.DrawWidget = true;
                                                            backgroundObject.WidgetTexture = 100;
                                                            break;
                                                        case 3: 
                                                            backgroundObject.DrawWidget = true;
                                                            backgroundObject.WidgetTexture = 101;
                                                            break;
                                                        case 4: 
                                                            backgroundObject.DrawWidget = true;
                                                            backgroundObject.WidgetTexture = 102;
                                                            break;
                                                        case 5: 
                                                            backgroundObject.DrawWidget = true;
                                                            backgroundObject.WidgetTexture = 103;
                                                            break;
                                                        case 6: 
                                                            backgroundObject.DrawWidget = true;
                                                            backgroundObject.WidgetTexture = 104;
                                                            break;
                                                        case 7:
                                                            backgroundObject.DrawWidget = true;
                                                            backgroundObject.WidgetTexture = 105;
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // A repeated index overwrites the earlier block in that cell.
                                    LevelBlocks[arrayX, arrayY] = backgroundObject;
                                    break;
                                }
                            case LoadType.Items:
                                {
                                    Item newItem = new Item((ItemTypeEnum)Convert.ToInt32(splitLine[0]));
                                    // Item positions are in pixels, not grid indexes, and also
                                    // become the item's InitialPosition.
                                    newItem.Position = new Vector2(Convert.ToInt32(splitLine[1]), Convert.ToInt32(splitLine[2]));
                                    newItem.InitialPosition = newItem.Position;
                                    CurrentItems.ListOfItems.Add(newItem);
                                    break;
                                }
                            case LoadType.Enemies:
                                {
                                    Character newEnemy = new Character((CharacterType)Convert.ToInt32(splitLine[0]), content);
                                    newEnemy.CurrentStatus = Status.Active;
                                    // Enemy positions and directions are floats in the file, so
                                    // they are parsed as decimals. Items and tiles are parsed as
                                    // integers. The file always uses a decimal point, whatever the culture.
                                    newEnemy.Position = new Vector2((float)Convert.ToDecimal(splitLine[1], CultureInfo.InvariantCulture), (float)Convert.ToDecimal(splitLine[2], CultureInfo.InvariantCulture));
                                    newEnemy.Direction = new Vector2((float)Convert.ToDecimal(splitLine[3], CultureInfo.InvariantCulture), (float)Convert.ToDecimal(splitLine[4], CultureInfo.InvariantCulture));
                                    // Loaded enemies count as part of the level, so a later
                                    // CreateSaveString writes them out again.
                                    newEnemy.Spawned = false;
                                    CurrentCharacters.Add(newEnemy);
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                }
            }
            TotalGems = 0;
            foreach (Item item in CurrentItems.ListOfItems)
            {
                if (item.IsGem)
                {
                    TotalGems++;
                }
            }
            // With the constructor bounds, the map is 32768 / 30 = 1092 by 8192 / 30 = 273 pixels.
            // It sits 80 pixels in from the right and bottom of a 1280 by 720 screen, at (108,
            // 367).
            miniMapWidth = (MaxXPosition - MinXPosition) / MINI_MAP_SCALE_DIVIDER;
            miniMapHeight = (MinYPosition - MaxYPosition) / MINI_MAP_SCALE_DIVIDER;
            MiniMapPosition = new Vector2(1280 - miniMapWidth - 80, 720 - miniMapHeight - 80);
            miniMapYDrawOffset = 0;
            if (MaxYPosition < 0)
            {
                // For a negative MaxYPosition the backdrop is raised by the part of the world
                // above Y = 0. For example, MaxYPosition -300 moves it up 10 pixels.
                miniMapYDrawOffset = (-1 * (MaxYPosition / MINI_MAP_SCALE_DIVIDER));
            }
        }

        public void AddItem(Item item)
        {
            // Reuses the first null or inactive slot in Program.CurrentLevel's list, so the list
            // stops growing. The item is appended only when no slot is free.
            for (int i = 0; i < Program.CurrentLevel.CurrentItems.ListOfItems.Count(); i++)
            {
                if (Program.CurrentLevel.CurrentItems.ListOfItems[i] == null || Program.CurrentLevel.CurrentItems.ListOfItems[i].Active == false)
                {
                    Program.CurrentLevel.CurrentItems.ListOfItems[i] = item;
                    return;
                }
            }
            Program.CurrentLevel.CurrentItems.ListOfItems.Add(item);
        }

        public void AddEnemy(Character enemy)
        {
            // Uses the same slot reuse as AddItem, with dead characters marking the free slots in
            // Program.CurrentLevel's list.
            for (int i = 0; i < Program.CurrentLevel.CurrentCharacters.Count(); i++)
            {
                if (Program.CurrentLevel.CurrentCharacters[i] == null || Program.CurrentLevel.CurrentCharacters[i].CurrentStatus == Status.Dead)
                {
                    Program.CurrentLevel.CurrentCharacters[i] = enemy;
                    return;
                }
            }
            Program.CurrentLevel.CurrentCharacters.Add(enemy);
        }

        public void SetAlternatingBlocks()
        {
            // Gives dirt blocks a checkerboard of 2 by 2 tiles. alternate flips every second cell
            // down a column, and the 128 rows make an even number of flips, so each column ends
            // with the value it began with; alternateCounterY then flips it again every second
            // column. Cell (0, 0) gets false, (0, 2) and (2, 0) get true, and (2, 2) gets false.
            // Empty and non-dirt cells still advance the counters.
            bool alternate = false;
            int alternateCounterX = 0;
            int alternateCounterY = 0;
            for (int X = 0; X < LevelBlocks.GetLength(0); X++)
            {
                for (int Y = 0; Y < LevelBlocks.GetLength(1); Y++)
                {
                    if (LevelBlocks[X, Y] != null)
                    {
                        if (LevelBlocks[X, Y].CurrentBackgroundObjectType == BackgroundObjectType.Dirt01)
                        {
                            LevelBlocks[X, Y].AlternatingColor = alternate;
                        }
                    }
                    alternateCounterX++;
                    if (alternateCounterX > 1)
                    {
                        alternate = !alternate;
                        alternateCounterX = 0;
                    }
                }
                alternateCounterY++;
                if (alternateCounterY > 1)
                {
                    alternate = !alternate;
                    alternateCounterY = 0;
                }
            }
        }

        /// <summary>
        /// Creates the save string -> Encoding LevelBlock[][] to a save string
        /// </summary>
        /// <returns>Returns the create save as a string</returns>
        public string CreateSaveString()
        {
            // Writes three sections, each made of a heading line starting with "- ", the entries,
            // and a closing *END* followed by a blank line. This is the layout Load reads back.
            StringBuilder result = new StringBuilder();
            result.Append("- Background Objects (Type, ArrayX, ArrayY)" + Environment.NewLine);
            for (int X = 0; X < LevelBlocks.GetLength(0); X++)
            {
                for (int Y = 0; Y < LevelBlocks.GetLength(1); Y++)
                {
                    if (LevelBlocks[X, Y] != null && LevelBlocks[X, Y].Active)
                    {
                        // Only active blocks are written, as type, column and row in grid indexes.
                        result.Append(string.Format("{0}, {1}, {2}", Convert.ToInt32(LevelBlocks[X, Y].CurrentBackgroundObjectType), X, Y) + Environment.NewLine);
                    }
                }
            }
            result.Append("*END*" + Environment.NewLine);
            result.Append(Environment.NewLine);

            result.Append("- Items (Type, X, Y)" + Environment.NewLine);
            foreach (Item item in CurrentItems.ListOfItems)
            {
                // Inactive items and items with SpawnedItem set are left out. Positions are pixel
                // values formatted with the current culture.
                if (item.Active && !item.SpawnedItem)
                {
                    result.Append(string.Format("{0}, {1}, {2}", Convert.ToInt32(item.CurrentItemType), item.Position.X, item.Position.Y) + Environment.NewLine);
                }
            }
            result.Append("*END*" + Environment.NewLine);
            result.Append(Environment.NewLine);

            result.Append("- Enemy (Type, X, Y, DirectionX, DirectionY)" + Environment.NewLine);
            // Enemies come from Program.CurrentLevel rather than this instance. Active characters
            // with Spawned false are written with the invariant culture, so Load's invariant
            // parsing reads the same decimal point.
            foreach (Character obj in Program.CurrentLevel.CurrentCharacters)
            {
                if (obj.CurrentStatus == Status.Active && !obj.Spawned)
                {
                    result.Append(string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}, {4}", Convert.ToInt32(obj.CurrentCharacterType), obj.Position.X, obj.Position.Y, obj.Direction.X, obj.Direction.Y) + Environment.NewLine);
                }
            }
            result.Append("*END*" + Environment.NewLine);
            result.Append(Environment.NewLine);

            return result.ToString();
        }
        #endregion
        #endregion
    }
}
