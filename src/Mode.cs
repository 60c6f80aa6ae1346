/*
 * Two modes, Attack and AddBlocks, numbered 1 and 2; a zero-valued Mode, the default for an unset
 * field, matches neither.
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
    public enum Mode
    {
        Attack = 1,
        AddBlocks,
    } ;
}
