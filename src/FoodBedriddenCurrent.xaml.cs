using System;
using System.Collections.Generic;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoodBedriddenCurrent : ContentPage
    {
        int foodtype = -1;
        /// <summary>
        /// Lists the ward's current patients for one meal type; a patient that the server accepts
        /// for that meal opens the order page.
        /// </summary>
        public FoodBedriddenCurrent(string PartCode, int FoodType)
        {
            InitializeComponent();
            IMGBack.Source = ImageSource.FromResource("talviLor.Images.MIVAROReport.png");
            foodtype = FoodType;
            try
            {
                lstView.ItemsSource = BedriddenList(Data.BedriddenCurrent(PartCode, FoodType.ToString()));
                lstView.ItemSelected += (object sender, SelectedItemChangedEventArgs e) =>
                {
                    // Cleared after each tap, so the same patient can be tapped again.
                    if (e.SelectedItem == null) { return; }
                    ShowMenu(((VMBedriddenCurrent)e.SelectedItem).ReferralCode);
                    lstView.SelectedItem = null;
                };
            }
            catch (Exception err)
            {
                Utils.ShowAlert(this, "خطا", err.Message);
            }
        }

        /// <summary>
        /// The rows of a current patients table as list items; BeneficiaryBedriddenCurrent lists
        /// them the same way.
        /// </summary>
        public static List<VMBedriddenCurrent> BedriddenList(DataTable dt)
        {
            List<VMBedriddenCurrent> items = new List<VMBedriddenCurrent>();
            foreach (DataRow row in dt.Rows)
            {
                VMBedriddenCurrent item = new VMBedriddenCurrent();
                item.ReferralCode = row["ReferralCode"].ToString();
                item.FirstName = row["FirstName"].ToString();
                item.LastName = row["LastName"].ToString();
                item.BedName = row["BedName"].ToString();
                item.PatientDescription = row["PatientDescription"].ToString();
                item.BeneficiaryName = row["BeneficiaryName"].ToString();
                items.Add(item);
            }
            return items;
        }

        async void ShowMenu(string ReferralCode)
        {
            // A returned row is the server's refusal, with its reason in the first cell.
            DataTable dt = Data.FoodValidate(foodtype.ToString(), ReferralCode);
            if (dt.Rows.Count != 0)
            {
                Utils.ShowAlert(this, "خطا", dt.Rows[0][0].ToString());
                return;
            }
            await Navigation.PushAsync(new FoodGetMenu(foodtype, ReferralCode));
        }
    }
}
