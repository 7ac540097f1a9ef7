/*
 * Filled from the LastUpdatedTimestamp call. Each of seven entity kinds has a date and a time
 * value, held as 64-bit integers as deserialized with no conversion.
 */
using System;
namespace ToolManagement.Models
{
	public class ModelDataSummary
	{
		public Int64 ToolLastDate { get; set; }
		public Int64 ToolLastTime { get; set; }

		public Int64 CompanyLastDate { get; set; }
		public Int64 CompanyLastTime { get; set; }

		public Int64 ContractorLastDate { get; set; }
		public Int64 ContractorLastTime { get; set; }

		public Int64 JobLastDate { get; set; }
		public Int64 JobLastTime { get; set; }

		public Int64 AssociateLastDate { get; set; }
		public Int64 AssociateLastTime { get; set; }

		public Int64 CategoryLastDate { get; set; }
		public Int64 CategoryLastTime { get; set; }

		public Int64 UserLastDate { get; set; }
		public Int64 UserLastTime { get; set; }
	}
}
