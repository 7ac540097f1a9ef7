/*
 * Enum of tool actions; Unknown is zero, so an unset value reads Unknown.
 */
namespace ToolManagement.Models
{
    public enum ToolAction
    {
        Unknown,
        Add,
        Update,
        CheckOut,
        CheckIn,
        Delete
    }
}
