/*
 * Names the enemy character kinds, numbered from 1, so zero matches no member.
 */
#region Using Statements
#endregion
namespace SyviVan
{
    public enum CharacterType
    {
        FireEnemyA = 1,
        FireEnemyB,
        FireBat,
        BlackFireBat,
        GiantSlug,
        Bug,
        GiantGhost,
        Slug,
        Ghost
    } ;
}
