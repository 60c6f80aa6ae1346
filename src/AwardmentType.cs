/*
 * Enumerates the fifteen awardment kinds. No member has an explicit value, so they number from
 * zero in declaration order.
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
    public enum AwardmentType
    {
        /// <summary>
        /// YouCompleteMe is 0, so it is also the value of an unset AwardmentType field.
        /// </summary>
        YouCompleteMe,
        CollectAllGems,
        GluttonForPunishment,
        LevelWithoutDeath,
        OuchThatsPointy,
        MightyQuick,
        CompleteExpert,
        TenSpot,
        CloseCall,
        FunSloth,
        BatOutofHell,
        BurningForYou,
        IntoTheDarkness,
        KeepTrying,
        FindAFasterWay
    } ;
}
