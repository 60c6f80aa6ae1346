/*
 * Two statuses, Active as 1 and Dead as 2; the default zero is neither.
 */
#region Using Statements
#endregion
namespace SyviVan
{
    public enum Status
    {
        Active = 1,
        Dead
    } ;
}
