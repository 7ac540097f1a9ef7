/*
 * Extension helpers used across the app: converting CYYDDD dates both ways, formatting values for
 * display, reading a tool's text status fields as enums, matching list filters, walking the
 * category tree, trimming the navigation stack and restarting a timer. Status and out-of-service
 * reason are stored as enum names in strings, so reading them falls back to Unknown or None when
 * the text does not parse. A date from 1900 on survives a round trip through ToJulian and
 * ToJulianDate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ToolManagement.Models;
using Xamarin.Forms;

namespace ToolManagement
{
    /// <summary>
    /// Dates as the ERP keeps them: CYYDDD, that is (year - 1900) x 1000 + day of year, with 0
    /// meaning no date.
    /// </summary>
    public static class JulianDateExtensions
    {
        /// <summary>
        /// The 1000L makes the product a long. Example: 5 Feb 2024 is day 36 of year 124, giving
        /// 124036.
        /// </summary>
        public static long ToJulian(this DateTime date) => (date.Year - 1900) * 1000L + date.DayOfYear;

        /// <summary>
        /// A null date becomes 0.
        /// </summary>
        public static long ToJulian(this DateTime? date) => date?.ToJulian() ?? 0;

        public static DateTime? ToJulianDate(this long julian)
        {
            // Zero and negative numbers give null.
            if (julian <= 0)
                return null;
            // Tracing 124036: the year is 1900 + 124 = 2024, and 1 January plus 36 - 1 = 35 days
            // is 5 February.
            return new DateTime(1900 + (int)(julian / 1000), 1, 1).AddDays(julian % 1000 - 1);
        }
    }

    public static class FormatExtensions
    {
        /// <summary>
        /// Invariant culture keeps the digits and slashes fixed whatever the phone's locale.
        /// </summary>
        public static string ToMellavioString(this DateTime? date) => date?.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) ?? "";

        /// <summary>
        /// In service is stored as a blank reason.
        /// </summary>
        public static string ToMellavioString(this OutOfServiceStatus status) => status == OutOfServiceStatus.None ? "" : status.ToString();

        /// <summary>
        /// Amounts are held in hundredths: 12345 reads $123.45.
        /// </summary>
        public static string ToMellavioCurrency(this long hundredths) => string.Format(CultureInfo.InvariantCulture, "${0:N2}", hundredths / 100m);

        public static string ToFriendlyString(this bool value) => value ? "Yes" : "No";

        /// <summary>
        /// The server sends 0 for no value.
        /// </summary>
        public static long? NullableValue(this long value) => value == 0 ? (long?)null : value;
    }

    public static class ToolExtensions
    {
        /// <summary>
        /// Any text that does not parse, null included, reads as Unknown; the match is
        /// case-sensitive.
        /// </summary>
        public static ToolStatus GetStatus(this Tool tool) => Enum.TryParse(tool.Status, out ToolStatus status) ? status : ToolStatus.Unknown;

        /// <summary>
        /// Writes the enum name, the form GetStatus reads back.
        /// </summary>
        public static void SetStatus(this Tool tool, ToolStatus status) => tool.Status = status.ToString();

        public static string PrintedStatus(this Tool tool) => tool.GetStatus().PrintedStatus();

        /// <summary>
        /// Any status without its own case, Unknown among them, prints as "Unknown".
        /// </summary>
        public static string PrintedStatus(this ToolStatus status)
        {
            switch (status)
            {
                case ToolStatus.CheckedIn:
                    return "Checked In";
                case ToolStatus.CheckedOutToAssociate:
                    return "Checked Out";
                case ToolStatus.CheckedOutForMaintenance:
                    return "Out for Maintenance";
                case ToolStatus.CheckOutForCalibration:
                    return "Out for Calibration";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// A DateOut of 0 gives null.
        /// </summary>
        public static DateTime? PrintedDateOut(this Tool tool) => tool.DateOut.ToJulianDate();

        /// <summary>
        /// Null or unparseable text reads as None, which ToMellavioString turns back into a blank.
        /// </summary>
        public static OutOfServiceStatus GetOutOfServiceReason(this Tool tool) => Enum.TryParse(tool.OutOfServiceReason, out OutOfServiceStatus reason) ? reason : OutOfServiceStatus.None;

        /// <summary>
        /// Only OutOfService gets spaced wording; every other reason prints its enum name.
        /// </summary>
        public static string Printed(this OutOfServiceStatus status) => status == OutOfServiceStatus.OutOfService ? "Out of Service" : status.ToString();
    }

    /// <summary>
    /// List filters: a blank filter matches everything, otherwise any shown field that holds it,
    /// ignoring case.
    /// </summary>
    public static class FilterExtensions
    {
        public static bool Contains(this Tool tool, string filter) => Matches(filter, tool.ToolId, tool.Description, tool.Serial, tool.JobName, tool.OutTo);

        public static bool Contains(this Job job, string filter) => Matches(filter, job.JobId, job.JobName, job.ProjectManager);

        public static bool Contains(this Associate associate, string filter) => Matches(filter, associate.Name);

        public static bool Contains(this Company company, string filter) => Matches(filter, company.Name, company.City);

        /// <summary>
        /// The filter is trimmed before matching, so " drill " finds "Cordless Drill"; null fields
        /// never match.
        /// </summary>
        static bool Matches(string filter, params string[] fields) =>
            string.IsNullOrWhiteSpace(filter) || fields.Any(f => f != null && f.IndexOf(filter.Trim(), StringComparison.OrdinalIgnoreCase) >= 0);
    }

    public static class CategoryExtensions
    {
        /// <summary>
        /// Searches the given categories and their Children at any depth.
        /// </summary>
        public static Category FindByCategoryID(this List<Category> categories, long categoryId)
        {
            foreach (var category in categories)
            {
                // Depth first: a category is checked before its children, and the first match in
                // list order wins.
                var found = category.CategoryID == categoryId ? category : category.Children?.FindByCategoryID(categoryId);
                if (found != null)
                    return found;
            }
            // Null when no category at any depth has the id.
            return null;
        }

        /// <summary>
        /// The names from the top category down, e.g. "Power Tools / Drills".
        /// </summary>
        public static string GetPath(this Category category) => category.Parent == null ? category.Name : category.Parent.GetPath() + " / " + category.Name;
    }

    public static class NavigationExtensions
    {
        public static void RemoveFirstInstanceOfPage<T>(this NavigationPage navigationPage) where T : Page
        {
            // Only the page of type T nearest the root is removed; nothing happens when the stack
            // holds none.
            var page = navigationPage.Navigation.NavigationStack.OfType<T>().FirstOrDefault();
            if (page != null)
                navigationPage.Navigation.RemovePage(page);
        }
    }

    public static class TimerExtensions
    {
        /// <summary>
        /// Restarts the countdown, so Elapsed comes once, a full interval from now.
        /// </summary>
        public static void Reset(this System.Timers.Timer timer)
        {
            // AutoReset false makes Elapsed fire once; Stop before Start throws away the time
            // already counted.
            timer.AutoReset = false;
            timer.Stop();
            timer.Start();
        }
    }
}
