/*
 * Names the item kinds, numbered from 1 with Gem_Blue, so zero matches no item.
 */
#region Using Statements
#endregion
namespace SyviVan
{
   public enum ItemTypeEnum
   {
       Gem_Blue = 1,
       Gem_Green,
       Gem_Red,
       Key,
       LavaDown,
       Gem_Purple,
       Gem_Yellow,
       FunSloth,
       HeartSmall,
       Gem_Big,
   } ;
}
