/*
 * Loads inventory rows from Data.DataComputationListfull into VMInventory items, shows them in
 * lstView, and opens a DataComputationSave page for whichever inventory is tapped. Any exception
 * while loading or wiring the list is shown as an alert, so the page still opens, with an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataComputationList : ContentPage
    {
        public DataComputationList()
        {
            InitializeComponent();
            IMGBack.Source = ImageSource.FromResource("talviLor.Images.MIVAROReport.png");
            try
            {
                List<VMInventory> VMInventoryComputationData = new List<VMInventory>();
                // Each row must have InventoryID, InventoryName and Year columns; a DBNull value
                // becomes an empty string through ToString.
                DataTable ListDataComputation = Data.DataComputationListfull();
                foreach (DataRow row in ListDataComputation.Rows)
                {
                    VMInventory VMInventoryComputation = new VMInventory();
                    VMInventoryComputation.InventoryID = row["InventoryID"].ToString();
                    VMInventoryComputation.InventoryName = row["InventoryName"].ToString();
                    VMInventoryComputation.Year = row["Year"].ToString();
                    VMInventoryComputationData.Add(VMInventoryComputation);
                }
                lstView.ItemsSource = VMInventoryComputationData;
                lstView.ItemSelected += (sender, e) =>
                {
                    // Cleared after each tap, so the same inventory can be tapped again.
                    var listitem = e.SelectedItem as VMInventory;
                    // Clearing SelectedItem below raises ItemSelected again with a null item, and
                    // this return stops that second event from opening another report.
                    if (listitem == null) { return; }
                    ShowReport(listitem.InventoryID, listitem.InventoryName, listitem.Year);
                    lstView.SelectedItem = null;
                };

            }
            catch (Exception ex)
            {
                Utils.ShowAlert(this, "خطا", ex.Message);
            }
        }
        /// <summary>
        /// This runs from a tap, after the constructor has returned, so navigation errors are not
        /// caught by the constructor's try block.
        /// </summary>
        private async void ShowReport(string InventoryID,string InventoryName, string Year)
        {
            await Navigation.PushAsync(new DataComputationSave(InventoryID, InventoryName, Year));
        }
    }
}
