/*
 * Enum of out-of-service reasons; None is zero, so it is the default value.
 */
namespace ToolManagement.Models
{
    public enum OutOfServiceStatus
    {
        None,
        Damaged,
        OutOfService,
        Stolen,
        Lost
    }
}
