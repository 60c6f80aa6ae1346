/*
 * Loads the shared textures once, at construction, into a dictionary keyed by id, so other code
 * such as Item looks a texture up by number rather than by asset name. The ids are set by hand, so
 * a new asset needs a free id, and Dictionary.Add throws if an id is used twice. Looking up an id
 * that was never added throws KeyNotFoundException.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace SyviVan
{
    /// <summary>
    /// Shared textures looked up by a numeric id. Particles use 5, 6, 10, 11, 12, 73 to 79 and 93
    /// to 96, block widgets use 97 to 105 and items use 106 to 115.
    /// </summary>
    public class TextureManager
    {
        public Dictionary<int, Texture2D> Textures;

        public TextureManager(ContentManager content)
        {
            // Every Load goes through the content manager passed in, so this must be built once
            // content can be loaded, and construction fails at the first asset that cannot be
            // loaded.
            Textures = new Dictionary<int, Texture2D>();

            // Particles
            Textures.Add(5, content.Load<Texture2D>("Particles\\Blue"));
            // Ids within a group need not be consecutive: the particles jump from 6 to 10, from 12
            // to 73 and from 79 to 93.
            Textures.Add(6, content.Load<Texture2D>("Particles\\Green"));
            Textures.Add(10, content.Load<Texture2D>("Particles\\Purple"));
            Textures.Add(11, content.Load<Texture2D>("Particles\\Grass"));
            Textures.Add(12, content.Load<Texture2D>("Particles\\Dirt"));
            Textures.Add(73, content.Load<Texture2D>("Particles\\Black"));
            Textures.Add(74, content.Load<Texture2D>("Particles\\White"));
            Textures.Add(75, content.Load<Texture2D>("Particles\\Gray"));
            Textures.Add(76, content.Load<Texture2D>("Particles\\Gold"));
            Textures.Add(77, content.Load<Texture2D>("Particles\\Wood"));
            Textures.Add(78, content.Load<Texture2D>("Particles\\Yellow"));
            Textures.Add(79, content.Load<Texture2D>("Particles\\Red"));
            Textures.Add(93, content.Load<Texture2D>("Particles\\Orange"));
            Textures.Add(94, content.Load<Texture2D>("Particles\\EnemyOrange"));
            Textures.Add(95, content.Load<Texture2D>("Particles\\EnemyGreen"));
            Textures.Add(96, content.Load<Texture2D>("Particles\\EnemyBigBlue"));

            // Widgets drawn on top of sand (97, 98) and grass (99 to 105) blocks
            Textures.Add(97, content.Load<Texture2D>("Widgets\\SandWidget01"));
            Textures.Add(98, content.Load<Texture2D>("Widgets\\SandWidget02"));
            Textures.Add(99, content.Load<Texture2D>("Widgets\\GrassWidget01"));
            Textures.Add(100, content.Load<Texture2D>("Widgets\\GrassWidget02"));
            Textures.Add(101, content.Load<Texture2D>("Widgets\\GrassWidget03"));
            Textures.Add(102, content.Load<Texture2D>("Widgets\\GrassWidget04"));
            Textures.Add(103, content.Load<Texture2D>("Widgets\\GrassWidget05"));
            Textures.Add(104, content.Load<Texture2D>("Widgets\\GrassWidget06"));
            Textures.Add(105, content.Load<Texture2D>("Widgets\\GrassWidget07"));

            // Items
            Textures.Add(106, content.Load<Texture2D>("Items\\Gem_Blue"));
            // Item's constructor hard-codes these same ids and takes Width and Height from the
            // texture to size its collision rectangle, so a changed id or image here must be
            // matched there.
            Textures.Add(107, content.Load<Texture2D>("Items\\Gem_Green"));
            Textures.Add(108, content.Load<Texture2D>("Items\\Gem_Red"));
            Textures.Add(109, content.Load<Texture2D>("Items\\Key"));
            Textures.Add(110, content.Load<Texture2D>("Items\\LavaDown"));
            Textures.Add(111, content.Load<Texture2D>("Items\\Gem_Purple"));
            Textures.Add(112, content.Load<Texture2D>("Items\\Gem_Yellow"));
            Textures.Add(113, content.Load<Texture2D>("Items\\FunSloth"));
            Textures.Add(114, content.Load<Texture2D>("Items\\HeartSmall"));
            Textures.Add(115, content.Load<Texture2D>("Items\\Gem_Big"));
        }
    }
}
