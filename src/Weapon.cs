/*
 * Three weapons, Pick, Hammer and Fish, valued 1 to 3; the trailing comma after Fish adds no
 * member.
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
    public enum Weapon
    {
        Pick = 1,
        Hammer,
        Fish,
    }
}
