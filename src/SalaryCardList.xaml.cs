using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SalaryCardList : ContentPage
    {
        public SalaryCardList()
        {
            // Must run first: IMGBack and lstView are only assigned by InitializeComponent, so
            // touching them earlier throws.
            InitializeComponent();
            Utils.LogData(1, "SalaryCard", Utils.UserName, "", Utils.CustomerName);
            IMGBack.Source = ImageSource.FromResource("talviLor.Images.MIVAROReport.png");
            ObservableCollection<SalaryCardDates> observableCollection = new ObservableCollection<SalaryCardDates>();
            foreach (System.Data.DataRow row in SalaryCard.ListCalculatedDate().Rows)
            {
                observableCollection.Add(new SalaryCardDates()
                {
                    CalculatedDate = row["CalculatedDate"].ToString()
                });

            }

            // The list is filled completely before binding.
            lstView.ItemsSource = observableCollection;

        }

        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The selection is cleared after each tap, so the same month opens again; the cleared
            // (null) SelectedItem opens nothing.
            if (e.SelectedItem == null) { return; }
            try
            {
                // Any bad address makes Uri throw and ends in the alert below.
                Device.OpenUri(new Uri(SalaryCard.SalaryCardAddress((e.SelectedItem as SalaryCardDates).CalculatedDate)));
            }
            catch (Exception ex)
            {
                Utils.ShowAlert(this, "error", ex.Message);
            }
            lstView.SelectedItem = null;
        }


    }
}
