/*
 * A dropdown view that lists ItemDataSource entries and, on each tap, marks only the entries
 * matching the tapped one as selected, then raises ListItemClicked. Whenever the binding context
 * changes, the list is loaded from the ItemDataSource property. Tap handling updates IsSelected in
 * both the displayed list and ItemDataSource, matching entries by Value.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CallaLio.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DropDownMenu : ContentView
    {
        public List<ItemDataSource> ItemDataSource
        {
            get; set;
        }
        private PropertyInfo[] ItemList;
        public int SelectedIndex = -1;
        public event EventHandler ListItemClicked;
        public DropDownMenu()
        {
            try
            {
                InitializeComponent();
                // ItemDataSource has not been set yet at this point, so the binding context starts
                // as null; OnBindingContextChenge fills the list later.
                this.BindingContext = ItemDataSource;
                BindingContextChanged += OnBindingContextChenge;
            }
            catch (Exception Ex)
            {
                    
            }
        }
        object TapData;
        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                // The cast assumes that every tapped row is an ItemDataSource.
                var item = (ItemDataSource)e.Item;
                // Each loop clears every flag and sets it again only where Value equals the tapped
                // Value. For example, tapping "2" in a list of "1" and "2" leaves only the second
                // entry selected.
                foreach (var lItem in (List<ItemDataSource>)ListItems.ItemsSource)
                {
                    lItem.IsSelected = false;
                    if (lItem.Value == item.Value)
                    {
                        item.IsSelected = true;
                        lItem.IsSelected = true;
                    }
                }
                foreach (var lItem in this.ItemDataSource)
                {
                    lItem.IsSelected = false;
                    if (lItem.Value == item.Value)
                    {
                        item.IsSelected = true;
                        lItem.IsSelected = true;
                    }
                }
                // Clearing the source and assigning it again makes the list rebuild its rows,
                // because ItemDataSource raises no change notifications.
                ListItems.ItemsSource = null;
                ListItems.ItemsSource = this.ItemDataSource;
                this.ListItemClicked(sender, e);
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error DropDownMenu-Handle_ItemTapped "+Ex.Message);
            }
        }
        void OnBindingContextChenge(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The list reads from the ItemDataSource property, not from the new BindingContext
                // value.
                ListItems.ItemsSource = this.ItemDataSource;
            }
            catch (Exception Ex)
            {

            }
            System.Console.WriteLine("BindingContext changed");
        }
    }

    /// <summary>
    /// One dropdown entry: Value identifies the entry during selection matching, and IsSelected
    /// records the tap state.
    /// </summary>
    public class ItemDataSource
    {
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public String AccountNumber { get; set; }
        public String BankID { get; set; }
        public String BankName { get; set; }
        public String IFSCCode { get; set; }
        public String DocumentID { get; set; }
        public String DisplayString { get; set; }
        public String Value { get; set; }
        public bool IsSelected { get; set; }
    }
}
