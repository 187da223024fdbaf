using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BeneficiaryBedriddenCurrent : ContentPage
    {
        /// <summary>
        /// The logged-in doctor's in-patients; one opens that patient's lab results.
        /// </summary>
        public BeneficiaryBedriddenCurrent()
        {
            InitializeComponent();
            IMGBack.Source = ImageSource.FromResource("talviLor.Images.MIVAROReport.png");
            LBCaption.Text = Utils.UserCompleteName;
            lstView.ItemsSource = FoodBedriddenCurrent.BedriddenList(Data.BeneficiaryBedriddenCurrent(Utils.UserBeneficiaryCode));
            lstView.ItemSelected += (sender, e) =>
            {
                // Cleared after each tap, so the same patient can be tapped again.
                if (e.SelectedItem == null) { return; }
                ShowLab(((VMBedriddenCurrent)e.SelectedItem).ReferralCode);
                lstView.SelectedItem = null;
            };
        }

        async void ShowLab(string ReferralCode)
        {
            await Navigation.PushAsync(new PatientEHRLab(ReferralCode));
        }
    }
}
