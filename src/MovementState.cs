/*
 * Eight movement states, numbered 1 to 8, from Standing through Celebrating.
 */
#region Using Statements
#endregion
namespace SyviVan
{
    public enum MovementState
    {
        Standing = 1,
        Walking,
        Jumping,
        Dieing,
        Dead,
        GameOver,
        Ducking,
        Celebrating,
    }
}
