/*
 * Two-member enum whose default is CheckedOut (value zero); the trailing comma is legal C#.
 */
namespace ToolManagement.Pages
{
    public enum ToolListItemType
    {
        CheckedOut,
        CheckedIn,
    }
}
