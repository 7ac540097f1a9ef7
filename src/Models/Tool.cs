/*
 * A tool row as stored in the local table and exchanged with the server; ToolTransaction derives
 * from it, so every field here also travels in a transaction. Status and OutOfServiceReason hold
 * enum names as text and are read through ToolExtensions.
 */
namespace ToolManagement.Models
{
    /// <summary>
    /// Dates are the ERP's CYYDDD numbers (0 means none) and amounts are held in hundredths.
    /// </summary>
    public class Tool : BaseDatabaseModel
    {
        public string ToolId { get; set; }
        /// <summary>
        /// Write it through SetStatus and read it through GetStatus; unparseable text reads as
        /// Unknown.
        /// </summary>
        public string Status { get; set; }
        public string Description { get; set; }
        public string Serial { get; set; }
        public long Value { get; set; }
        public string Location { get; set; }
        public long CategoryId { get; set; }
        public long CompanyInternalId { get; set; }
        public string Company { get; set; }
        public long? JobInternalId { get; set; }
        public string JobId { get; set; }
        public string JobName { get; set; }
        public long ProjectManagerId { get; set; }
        public string ProjectManager { get; set; }
        public string GenContractor { get; set; }
        public long ContInternalId { get; set; }
        public long RentKicker { get; set; }
        public long RentMaxPerc { get; set; }
        public long RentPercent { get; set; }
        public bool RentFlag { get; set; }
        public bool RentOverride { get; set; }
        public long RentDaily { get; set; }
        public long RentWeekly { get; set; }
        public long RentMonthly { get; set; }
        public long RentFlatFee { get; set; }
        public bool RentMaxMet { get; set; }
        public long AssociateId { get; set; }
        public string AssociateName { get; set; }
        /// <summary>
        /// Check-in clears OutTo along with AssociateId and AssociateName.
        /// </summary>
        public string OutTo { get; set; }
        /// <summary>
        /// PrintedDateOut turns this into a DateTime, null when 0.
        /// </summary>
        public long DateOut { get; set; }
        /// <summary>
        /// Check-in sets this from the date picked on the page.
        /// </summary>
        public long DateIn { get; set; }
        public long DueDate { get; set; }
        public long MaintInterval { get; set; }
        public long MaintDue { get; set; }
        public long CalibInterval { get; set; }
        public long CalibDue { get; set; }
        public long OshaExp { get; set; }
        public long DateServiceBegan { get; set; }
        public long DateServiceEnd { get; set; }
        /// <summary>
        /// Parsed by GetOutOfServiceReason; blank or unknown text reads as None.
        /// </summary>
        public string OutOfServiceReason { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Check-in stores the signed-in user's name here.
        /// </summary>
        public string User { get; set; }
        /// <summary>
        /// Check-in sets this to today's CYYDDD number.
        /// </summary>
        public long DateUpdated { get; set; }
    }
}
