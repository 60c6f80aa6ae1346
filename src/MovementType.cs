/*
 * Ten movement types, numbered 1 to 10. Some names match MovementState, but this is a separate
 * type.
 */
#region Using Statements
#endregion
namespace SyviVan
{
    public enum MovementType
    {
        Standing = 1,
        Walking,
        Jumping,
        Flying,
        Waiting,
        Crushing,
        Dieing,
        JumpToPlatform,
        WaitingForPlayer,
        DanceOnPlatform,
    } ;
}
