/*
 * A job row in the local table, replaced whole on each Init; the job filter matches JobId, JobName
 * and ProjectManager.
 */
namespace ToolManagement.Models
{
    public class Job : BaseDatabaseModel
    {
        public long InternalId { get; set; }
        public string JobId { get; set; }
        public string JobName { get; set; }
        public long ProjectManagerId { get; set; }
        public string ProjectManager { get; set; }
        public string GenCont { get; set; }
        public long GenContIntId { get; set; }
        public long RentalKicker { get; set; }
        public long MaxRental { get; set; }
        public long RentalPercent { get; set; }
        public string User { get; set; }
    }
}
