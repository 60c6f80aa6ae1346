/*
 * Names drawing layers; Normal is explicitly 0, so it is the default.
 */
#region Using Statements
#endregion
namespace SyviVan
{
    public enum LayerType
    {
        Normal = 0,
        ParallaxMedium,
        ParallaxFar
    } ;
}
