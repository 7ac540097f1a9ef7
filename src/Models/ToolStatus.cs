/*
 * Enum of tool states; Unknown, at value zero, is what an unset field holds.
 */
namespace ToolManagement.Models
{
    public enum ToolStatus
    {
        Unknown,
        CheckedIn,
        CheckedOutToAssociate,
        CheckedOutForMaintenance,
        CheckOutForCalibration
    }
}
