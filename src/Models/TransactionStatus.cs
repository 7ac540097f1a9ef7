/*
 * Enum of transaction outcomes; Processing is zero, so an unset value reads Processing.
 */
namespace ToolManagement.Models
{
    public enum TransactionStatus
    {
        Processing,
        Completed,
        CompletedWithErrors
    }
}
