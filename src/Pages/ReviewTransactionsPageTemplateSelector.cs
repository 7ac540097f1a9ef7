/*
 * Picks the row template for each ToolListItem from its Type: checked-out items get
 * CheckedOutToolCell, checked-in items get CheckedInToolCell.
 */
using System;
using Xamarin.Forms;
using ToolManagement.Pages;

namespace ToolManagement.Pages
{
    public class ReviewTransactionsPageTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CheckedInToolCell { get; set; }
        public DataTemplate CheckedOutToolCell { get; set; }


        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items are expected to be ToolListItem; any other object makes vm null here.
            ToolListItem vm = item as ToolListItem;
            switch (vm.Type)
            {
                case ToolListItemType.CheckedOut:
                    {
                        return CheckedOutToolCell;
                    }
                case ToolListItemType.CheckedIn:
                    {
                        return CheckedInToolCell;
                    }
            }
            // Reached by any Type value other than CheckedOut or CheckedIn.
            throw new ArgumentOutOfRangeException(nameof(item));
        }



    }

}
