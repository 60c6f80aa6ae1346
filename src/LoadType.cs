/*
 * An internal enum naming three load categories, Background, Items and Enemies, valued 0 to 2 in
 * that order.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace SyviVan
{
    internal enum LoadType
    {
        Background = 0,
        Items,
        Enemies
    } ;
}
