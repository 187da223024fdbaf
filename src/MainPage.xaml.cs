/*
 * Serves as the app's main menu page, with one Clicked handler per button. Each handler first
 * passes Utils.UserCode and a button-specific code string to User.CheckSecurity. If the check
 * fails, it shows an error alert and stops; otherwise it pushes the matching page onto the
 * navigation stack. The food button also asks for a meal type before navigating.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
            // Images are loaded by embedded-resource manifest name, so renaming or moving an image
            // file breaks these strings silently.
            IMGBack.Source = ImageSource.FromResource("talviLor.Images.MIVAROMain.jpg");
            BTBeneficiarySalary.ImageSource = ImageSource.FromResource("talviLor.Images.BeneficiarySalary.png"); 
        }

        async void BTSalaryCard_Clicked(object sender, EventArgs e)
        {
            // The same code string feeds both the check and the alert text, so the two must be
            // kept in step when a code changes.
            if (!User.CheckSecurity(Utils.UserCode, "8600000005000"))
            { Utils.ShowAlert(this, "خطا", Utils.GenerateSecurityString("8600000005000")); return; }
            await Navigation.PushAsync(new SalaryCardList());
        }

        async void BTDashboard_Clicked(object sender, EventArgs e)
        {
            if (!User.CheckSecurity(Utils.UserCode, "8600000001000"))
            { Utils.ShowAlert(this, "خطا", Utils.GenerateSecurityString("8600000001000")); return; }
            await Navigation.PushAsync(new MainDashboard());
        }

        async void BTFood_Clicked(object sender, EventArgs e)
        {
            if (!User.CheckSecurity(Utils.UserCode, "8600000006000"))
            { Utils.ShowAlert(this, "خطا", Utils.GenerateSecurityString("8600000006000")); return; }
            // The call returns the tapped button's text, so the comparisons below must match these
            // captions exactly; cancelling or dismissing yields text matching none of them.
            var action = await DisplayActionSheet("نوع وعده", "لغو", null, "صبحانه", "ناهار", "شام");
            // The value -1 marks "no meal chosen"; for example, tapping "ناهار" sets mealType to
            // 2.
            int mealType = -1;
            if (action == "صبحانه") { mealType = 1; }
            if (action == "ناهار") { mealType = 2; }
            if (action == "شام") { mealType = 3; }
            // Navigation happens only for breakfast, lunch or dinner, so cancelling leaves the
            // user on this page.
            if (mealType != -1) { await Navigation.PushAsync(new FoodPart(mealType)); }
        }

        async void BTBeneficiarySalary_Clicked(object sender, EventArgs e)
        {
            if (!User.CheckSecurity(Utils.UserCode, "8600000003000"))
            { Utils.ShowAlert(this, "خطا", Utils.GenerateSecurityString("8600000003000")); return; }
            await Navigation.PushAsync(new BeneficiarySalaryParameter());
        }

        async void BTAutomation_Clicked(object sender, EventArgs e)
        {
            if (!User.CheckSecurity(Utils.UserCode, "8600000004000"))
            { Utils.ShowAlert(this, "خطا", Utils.GenerateSecurityString("8600000004000")); return; }
        }

        async void BTInventoryQuantity_Clicked(object sender, EventArgs e)
        {
            if (!User.CheckSecurity(Utils.UserCode, "8600000007000"))
            { Utils.ShowAlert(this, "خطا", Utils.GenerateSecurityString("8600000007000")); return; }
            await Navigation.PushAsync(new DataComputationList());
        }

        async void BTEHR_Clicked(object sender, EventArgs e)
        {
            if (!User.CheckSecurity(Utils.UserCode, "8600000002000"))
            { Utils.ShowAlert(this, "خطا", Utils.GenerateSecurityString("8600000002000")); return; }
            await Navigation.PushAsync(new BeneficiaryBedriddenCurrent());
        }
    }
}
