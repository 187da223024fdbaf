using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoodPart : ContentPage
    {
        /// <summary>
        /// Holds the food type passed to the constructor; it filters the ward list and is forwarded
        /// to the report page, so it must be set before either of those uses.
        /// </summary>
        int foodtype = -1;
        public FoodPart (int Foodtype)
        {
            InitializeComponent ();
            IMGBack.Source = ImageSource.FromResource("talviLor.Images.MIVAROReport.png", typeof(FoodPart).GetTypeInfo().Assembly);
            foodtype = Foodtype;
            try
            {
                List<VMPart> vMParts = new List<VMPart>();
                // Each returned row must have PartCode and PartName columns; their values are
                // turned into strings for the list items.
                foreach (DataRow row in Data.ListfullPart(foodtype.ToString()).Rows)
                {
                    VMPart part = new VMPart();
                    part.PartCode = row["PartCode"].ToString();
                    part.PartName = row["PartName"].ToString();
                    vMParts.Add(part);
                }
                lstView.ItemsSource = vMParts;
                lstView.ItemSelected += (object sender, SelectedItemChangedEventArgs e) =>
                {
                    // The selection is cleared after each tap, so the same ward opens again; the
                    // cleared (null) SelectedItem opens nothing.
                    VMPart part = (VMPart)e.SelectedItem;
                    if (part == null) { return; }
                    // ShowReport is async void and is not awaited, so the selection below is
                    // cleared while the push may still be running.
                    ShowReport(part.PartCode);
                    lstView.SelectedItem = null;
                };
            }
            catch (Exception err)
            {
                // If loading fails, the list gets no items and no selection handler is attached;
                // only the alert is shown.
                Utils.ShowAlert(this, "خطا", err.Message);
            }
        }

        async void ShowReport(string PartCode)
        {
            // Opens the report for the chosen ward code and the same food type on top of this
            // page.
            await Navigation.PushAsync(new FoodBedriddenCurrent(PartCode, foodtype));

        }
    }
}
