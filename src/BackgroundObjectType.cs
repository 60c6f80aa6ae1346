/*
 * Lists the background object kinds, forty-two in all, from Grass01 through Sun. Values are
 * implicit and start at zero.
 */
#region Using Statements
#endregion
namespace SyviVan
{
    public enum BackgroundObjectType
    {
        Grass01,
        Dirt01,
        Stone01,
        Sand01,
        Snow01,
        Gold01,
        Wood01,
        BrickRed,
        BrickGray,
        BounceBlock01,
        BounceBlock02,
        Skull,
        HS_Black,
        HS_Blue,
        HS_Eye,
        HS_Face,
        HS_Green,
        HS_Orange,
        HS_Purple,
        HS_Red,
        HS_Skull,
        HS_White,
        HS_Yellow,
        VC_BrokenPlatform,
        VC_BW_Rock,
        VC_FaceBlock,
        VC_LockBlock,
        VC_Red_Rock,
        VC_Rock,
        VC_RockParallax,
        NT_Black,
        NT_Blue,
        NT_Bronze,
        NT_Green,
        NT_Orange,
        NT_Pink,
        NT_Purple,
        NT_Red,
        NT_White,
        /// <summary>
        /// Values depend on position, so adding a member above this point shifts the number of
        /// every member after it.
        /// </summary>
        Cloud1,
        Cloud2,
        /// <summary>
        /// The trailing comma after Sun is allowed by C# and adds no member.
        /// </summary>
        Sun,
    } ;
}
