/*
 * Holds one shared, pre-built PropertyChangedEventArgs per property name, so code raising
 * INotifyPropertyChanged.PropertyChanged can pass a cached object instead of allocating new args
 * on every change. The 95 static readonly fields are all created together when the class is first
 * touched, and are never replaced after that. Because PropertyName is get-only, one instance can
 * be handed to any number of raises and listeners. The class is internal and sits in the global
 * namespace, so any code in this assembly reaches it by its simple name without a using directive.
 */
using System.ComponentModel;

[System.Runtime.InteropServices.StructLayout (System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal static class PropertyChangedEventArgsConstants
{
	/// <summary>
	/// Each field's name matches the string it wraps, character for character. A listener compares
	/// e.PropertyName to the property it watches, so the string, not the field name, decides which
	/// binding refreshes. New entries should follow the same pattern and keep the case-insensitive
	/// alphabetical order used throughout the list.
	/// </summary>
	internal static readonly PropertyChangedEventArgs AreButtonsEnabled = new PropertyChangedEventArgs ("AreButtonsEnabled");
	internal static readonly PropertyChangedEventArgs AreRatesEnabled = new PropertyChangedEventArgs ("AreRatesEnabled");
	internal static readonly PropertyChangedEventArgs AssociateId = new PropertyChangedEventArgs ("AssociateId");
	internal static readonly PropertyChangedEventArgs AssociateName = new PropertyChangedEventArgs ("AssociateName");
	internal static readonly PropertyChangedEventArgs AssociateSelectedCommand = new PropertyChangedEventArgs ("AssociateSelectedCommand");
	internal static readonly PropertyChangedEventArgs CalibDue = new PropertyChangedEventArgs ("CalibDue");
	internal static readonly PropertyChangedEventArgs CalibInterval = new PropertyChangedEventArgs ("CalibInterval");
	internal static readonly PropertyChangedEventArgs CanScanTool = new PropertyChangedEventArgs ("CanScanTool");
	internal static readonly PropertyChangedEventArgs CanSynchronize = new PropertyChangedEventArgs ("CanSynchronize");
	internal static readonly PropertyChangedEventArgs CategoryId = new PropertyChangedEventArgs ("CategoryId");
	internal static readonly PropertyChangedEventArgs CategoryPath = new PropertyChangedEventArgs ("CategoryPath");
	/// <summary>
	/// ChargeRent and ChargeRental are separate names; raising one does nothing for a listener
	/// watching the other, so pass the one that matches the property actually changed.
	/// </summary>
	internal static readonly PropertyChangedEventArgs ChargeRent = new PropertyChangedEventArgs ("ChargeRent");
	internal static readonly PropertyChangedEventArgs ChargeRental = new PropertyChangedEventArgs ("ChargeRental");
	internal static readonly PropertyChangedEventArgs CheckCommand = new PropertyChangedEventArgs ("CheckCommand");
	internal static readonly PropertyChangedEventArgs CheckedOutToolListCommand = new PropertyChangedEventArgs ("CheckedOutToolListCommand");
	internal static readonly PropertyChangedEventArgs CheckedOutToolsButtonColor = new PropertyChangedEventArgs ("CheckedOutToolsButtonColor");
	internal static readonly PropertyChangedEventArgs CheckedOutToolsButtonText = new PropertyChangedEventArgs ("CheckedOutToolsButtonText");
	internal static readonly PropertyChangedEventArgs CheckInCommand = new PropertyChangedEventArgs ("CheckInCommand");
	internal static readonly PropertyChangedEventArgs CompanyId = new PropertyChangedEventArgs ("CompanyId");
	internal static readonly PropertyChangedEventArgs CompanyName = new PropertyChangedEventArgs ("CompanyName");
	internal static readonly PropertyChangedEventArgs DailyRate = new PropertyChangedEventArgs ("DailyRate");
	/// <summary>
	/// Date, DateIn and DateOut are distinct strings. Standard binding matches the whole name, not
	/// a prefix, so a listener on "Date" is not told when DateIn or DateOut changes.
	/// </summary>
	internal static readonly PropertyChangedEventArgs Date = new PropertyChangedEventArgs ("Date");
	internal static readonly PropertyChangedEventArgs DateIn = new PropertyChangedEventArgs ("DateIn");
	internal static readonly PropertyChangedEventArgs DateOut = new PropertyChangedEventArgs ("DateOut");
	internal static readonly PropertyChangedEventArgs DeleteCommand = new PropertyChangedEventArgs ("DeleteCommand");
	internal static readonly PropertyChangedEventArgs Description = new PropertyChangedEventArgs ("Description");
	internal static readonly PropertyChangedEventArgs EditCommand = new PropertyChangedEventArgs ("EditCommand");
	/// <summary>
	/// Filter and SearchFilter are separate entries; a listener on one is never notified by raising
	/// the other.
	/// </summary>
	internal static readonly PropertyChangedEventArgs Filter = new PropertyChangedEventArgs ("Filter");
	internal static readonly PropertyChangedEventArgs FlatFee = new PropertyChangedEventArgs ("FlatFee");
	internal static readonly PropertyChangedEventArgs GeneralContractor = new PropertyChangedEventArgs ("GeneralContractor");
	internal static readonly PropertyChangedEventArgs HasTransactions = new PropertyChangedEventArgs ("HasTransactions");
	internal static readonly PropertyChangedEventArgs IsAddToolVisible = new PropertyChangedEventArgs ("IsAddToolVisible");
	internal static readonly PropertyChangedEventArgs IsChargeRentalEnabled = new PropertyChangedEventArgs ("IsChargeRentalEnabled");
	/// <summary>
	/// IsCheckInButtonEnabled and CheckInCommand are separate strings, so refreshing one binding
	/// and refreshing the other are two distinct raises.
	/// </summary>
	internal static readonly PropertyChangedEventArgs IsCheckInButtonEnabled = new PropertyChangedEventArgs ("IsCheckInButtonEnabled");
	internal static readonly PropertyChangedEventArgs IsCheckOutButtonEnabled = new PropertyChangedEventArgs ("IsCheckOutButtonEnabled");
	internal static readonly PropertyChangedEventArgs IsEditable = new PropertyChangedEventArgs ("IsEditable");
	internal static readonly PropertyChangedEventArgs IsEditMode = new PropertyChangedEventArgs ("IsEditMode");
	internal static readonly PropertyChangedEventArgs IsFlatFeeEnabled = new PropertyChangedEventArgs ("IsFlatFeeEnabled");
	internal static readonly PropertyChangedEventArgs IsListVisible = new PropertyChangedEventArgs ("IsListVisible");
	internal static readonly PropertyChangedEventArgs IsLoginEnabled = new PropertyChangedEventArgs ("IsLoginEnabled");
	internal static readonly PropertyChangedEventArgs IsNew = new PropertyChangedEventArgs ("IsNew");
	internal static readonly PropertyChangedEventArgs IsNoInternetWarningVisible = new PropertyChangedEventArgs ("IsNoInternetWarningVisible");
	internal static readonly PropertyChangedEventArgs IsOverrideRatesEnabled = new PropertyChangedEventArgs ("IsOverrideRatesEnabled");
	internal static readonly PropertyChangedEventArgs IsReviewTransactionsEnabled = new PropertyChangedEventArgs ("IsReviewTransactionsEnabled");
	internal static readonly PropertyChangedEventArgs IsSaveEnabled = new PropertyChangedEventArgs ("IsSaveEnabled");
	internal static readonly PropertyChangedEventArgs IsScanToolEnabled = new PropertyChangedEventArgs ("IsScanToolEnabled");
	internal static readonly PropertyChangedEventArgs IsSynchronizeEnabled = new PropertyChangedEventArgs ("IsSynchronizeEnabled");
	/// <summary>
	/// Items and ItemTapped share a stem but are compared as whole strings, so raising Items does
	/// not notify a listener on ItemTapped.
	/// </summary>
	internal static readonly PropertyChangedEventArgs Items = new PropertyChangedEventArgs ("Items");
	internal static readonly PropertyChangedEventArgs ItemTapped = new PropertyChangedEventArgs ("ItemTapped");
	internal static readonly PropertyChangedEventArgs JobInternalId = new PropertyChangedEventArgs ("JobInternalId");
	internal static readonly PropertyChangedEventArgs JobName = new PropertyChangedEventArgs ("JobName");
	internal static readonly PropertyChangedEventArgs JobNumber = new PropertyChangedEventArgs ("JobNumber");
	internal static readonly PropertyChangedEventArgs JobSelectedCommand = new PropertyChangedEventArgs ("JobSelectedCommand");
	internal static readonly PropertyChangedEventArgs List = new PropertyChangedEventArgs ("List");
	internal static readonly PropertyChangedEventArgs LoginCommand = new PropertyChangedEventArgs ("LoginCommand");
	internal static readonly PropertyChangedEventArgs MaintDue = new PropertyChangedEventArgs ("MaintDue");
	internal static readonly PropertyChangedEventArgs MaintenanceToolListCommand = new PropertyChangedEventArgs ("MaintenanceToolListCommand");
	internal static readonly PropertyChangedEventArgs MaintenanceToolsButtonColor = new PropertyChangedEventArgs ("MaintenanceToolsButtonColor");
	internal static readonly PropertyChangedEventArgs MaintenanceToolsButtonText = new PropertyChangedEventArgs ("MaintenanceToolsButtonText");
	/// <summary>
	/// MaintDue and MaintInterval are not linked here. If one value is derived from the other, both
	/// names have to be raised for both bindings to refresh.
	/// </summary>
	internal static readonly PropertyChangedEventArgs MaintInterval = new PropertyChangedEventArgs ("MaintInterval");
	internal static readonly PropertyChangedEventArgs MaxRent = new PropertyChangedEventArgs ("MaxRent");
	internal static readonly PropertyChangedEventArgs ModifiedBy = new PropertyChangedEventArgs ("ModifiedBy");
	internal static readonly PropertyChangedEventArgs ModifiedOn = new PropertyChangedEventArgs ("ModifiedOn");
	internal static readonly PropertyChangedEventArgs MonthlyRate = new PropertyChangedEventArgs ("MonthlyRate");
	internal static readonly PropertyChangedEventArgs Notes = new PropertyChangedEventArgs ("Notes");
	/// <summary>
	/// OosReasons and OosReasonSelectedIndex are independent notifications. When a list and its
	/// selected index change together, each name must be raised on its own.
	/// </summary>
	internal static readonly PropertyChangedEventArgs OosReasons = new PropertyChangedEventArgs ("OosReasons");
	internal static readonly PropertyChangedEventArgs OosReasonSelectedIndex = new PropertyChangedEventArgs ("OosReasonSelectedIndex");
	internal static readonly PropertyChangedEventArgs OshaExpiration = new PropertyChangedEventArgs ("OshaExpiration");
	internal static readonly PropertyChangedEventArgs OutOfServiceCommand = new PropertyChangedEventArgs ("OutOfServiceCommand");
	internal static readonly PropertyChangedEventArgs OutOfServiceToolsButtonColor = new PropertyChangedEventArgs ("OutOfServiceToolsButtonColor");
	internal static readonly PropertyChangedEventArgs OutOfServiceToolsButtonText = new PropertyChangedEventArgs ("OutOfServiceToolsButtonText");
	internal static readonly PropertyChangedEventArgs OutTo = new PropertyChangedEventArgs ("OutTo");
	internal static readonly PropertyChangedEventArgs OverrideRates = new PropertyChangedEventArgs ("OverrideRates");
	/// <summary>
	/// Taking Password as an example: a setter passing this instance gives every handler
	/// e.PropertyName == "Password", with no new allocation on each set.
	/// </summary>
	internal static readonly PropertyChangedEventArgs Password = new PropertyChangedEventArgs ("Password");
	internal static readonly PropertyChangedEventArgs PrintedDate = new PropertyChangedEventArgs ("PrintedDate");
	internal static readonly PropertyChangedEventArgs ProjectManager = new PropertyChangedEventArgs ("ProjectManager");
	internal static readonly PropertyChangedEventArgs RentalKicker = new PropertyChangedEventArgs ("RentalKicker");
	internal static readonly PropertyChangedEventArgs RentMaxMet = new PropertyChangedEventArgs ("RentMaxMet");
	internal static readonly PropertyChangedEventArgs SearchFilter = new PropertyChangedEventArgs ("SearchFilter");
	internal static readonly PropertyChangedEventArgs SelectCategoryCommand = new PropertyChangedEventArgs ("SelectCategoryCommand");
	internal static readonly PropertyChangedEventArgs SelectCompanyCommand = new PropertyChangedEventArgs ("SelectCompanyCommand");
	internal static readonly PropertyChangedEventArgs SerialNumber = new PropertyChangedEventArgs ("SerialNumber");
	internal static readonly PropertyChangedEventArgs ServiceBegan = new PropertyChangedEventArgs ("ServiceBegan");
	internal static readonly PropertyChangedEventArgs ServiceEnded = new PropertyChangedEventArgs ("ServiceEnded");
	internal static readonly PropertyChangedEventArgs Status = new PropertyChangedEventArgs ("Status");
	internal static readonly PropertyChangedEventArgs TaskCompletion = new PropertyChangedEventArgs ("TaskCompletion");
	internal static readonly PropertyChangedEventArgs Title = new PropertyChangedEventArgs ("Title");
	internal static readonly PropertyChangedEventArgs ToolId = new PropertyChangedEventArgs ("ToolId");
	/// <summary>
	/// ToolStatus, ToolStatuses and ToolStatusSelectedIndex are three separate names. Replacing the
	/// list does not by itself notify the index or the value name.
	/// </summary>
	internal static readonly PropertyChangedEventArgs ToolStatus = new PropertyChangedEventArgs ("ToolStatus");
	internal static readonly PropertyChangedEventArgs ToolStatuses = new PropertyChangedEventArgs ("ToolStatuses");
	internal static readonly PropertyChangedEventArgs ToolStatusSelectedIndex = new PropertyChangedEventArgs ("ToolStatusSelectedIndex");
	internal static readonly PropertyChangedEventArgs Username = new PropertyChangedEventArgs ("Username");
	/// <summary>
	/// Generic names such as Value and Version can be shared by any class that has a property of
	/// that name. The args carry only the string, and the event's sender argument tells listeners
	/// which object changed.
	/// </summary>
	internal static readonly PropertyChangedEventArgs Value = new PropertyChangedEventArgs ("Value");
	internal static readonly PropertyChangedEventArgs Version = new PropertyChangedEventArgs ("Version");
	/// <summary>
	/// Like DailyRate and MonthlyRate, WeeklyRate has its own name, so changing one rate raises
	/// only that name unless the caller also raises the others.
	/// </summary>
	internal static readonly PropertyChangedEventArgs WeeklyRate = new PropertyChangedEventArgs ("WeeklyRate");
}
