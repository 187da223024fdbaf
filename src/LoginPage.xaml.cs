/*
 * Sets up the login page: it fills in the web service base URLs and the version label, and
 * prefills the credentials and customer button for the default customer when one is stored. The
 * customer button opens a modal LoginCustomers picker, and OnAppearing copies its saved choice
 * back into the fields when the modal closes. Login needs a chosen customer, takes that customer's
 * web service address from Utils.DTCustomer, validates the user and then shows the main page
 * modally.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Stays null until the customer button is first pressed, and is read in OnAppearing after
        /// the picker closes.
        /// </summary>
        LoginCustomers SelectCustomer;
        public bool ISPDDConnected()
        {
            // Any exception from the fetch, with a 3000 timeout, gives false; the response itself
            // is discarded.
            bool Result = true;
            try
            {
                Utils.JsonGetUrl("http://192.168.200.22/MIVAROWebApi/api/mivaro/CurrentDate", 3000);
            }
            catch (Exception)
            {
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// -1 means no customer is chosen, and Handle_Clicked refuses to log in while it holds -1.
        /// </summary>
        int SelectedCustomerID = -1;
        string SelectedCustomerName = "";
        public LoginPage()
        {
            InitializeComponent();

            Utils.MIVAROUrl = "http://www.clinic-portal.example/MIVAROWebAPI/";
            Utils.DefaultMIVAROUrl= "http://www.clinic-portal.example/MIVAROWebAPI/";
            Utils.Version = Xamarin.Essentials.VersionTracking.CurrentVersion;
            LBVersion.Text = "نسخه : " + Utils.Version; 
            TBUserName.Text = Utils.DefaultUserName( Utils.DefaultCustomerID());
            TBPassword.Text = Utils.DefaultPassword(Utils.DefaultCustomerID());
            if(Utils.DefaultCustomerID()!=-1)
            {
                BTSelectCustomer.Text = Utils.DefaultCustomerName();
                SelectedCustomerID = Utils.DefaultCustomerID();
                SelectedCustomerName = Utils.DefaultCustomerName();
            }

        }

        private async void BTSelectCustomer_Clicked(object sender, EventArgs e)
        {
            SelectCustomer = new LoginCustomers();
            await Navigation.PushModalAsync(SelectCustomer);
        }

        private void Handle_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from ValidateUser, such as a failed lookup or validation, become an
                // alert, and the main page is not shown.
                if(SelectedCustomerID==-1)
                { Utils.ShowAlert(this, "خطا", "مرکزی را انتخاب نکرده اید"); }
                else
                    ValidateUser();
            }
            catch(Exception ex)
            {
                Utils.ShowAlert(this, "خطا", ex.Message); 
            }

        }

        private void ValidateUser()
        {
            if(Utils.DTCustomer==null)
            {
                // Loads the customer table lazily, on the first login only.
                Utils.GetCustomerWebServiceAddress();
            }
            // For ID 5 the filter is "ID='5'"; [0] throws if no row matches, and Handle_Clicked
            // reports this.
            Utils.MIVAROUrl = Utils.DTCustomer.Select("ID='" + SelectedCustomerID.ToString() + "'")[0]["WebserviceAddress"].ToString();
            User.Validate(SelectedCustomerID, SelectedCustomerName, TBUserName.Text, TBPassword.Text)  ;
            ShowMainPage();
        }

        private async void ShowMainPage()
        {

            // Because this method is async void, a failure here is not caught by Handle_Clicked.
            await Navigation.PushModalAsync(new NavigationPage(new MainPage()));
        }

        protected override void OnAppearing()
        {
            // OnAppearing also runs on first display, so these checks skip the update when no
            // picker was opened, nothing was saved, or the picker returned -1.
            if ((SelectCustomer != null)&&(SelectCustomer.ISSave())&& (SelectCustomer.CustomerID()!=-1))
            {
                TBUserName.Text = Utils.DefaultUserName(SelectCustomer.CustomerID());
                TBPassword.Text = Utils.DefaultPassword(SelectCustomer.CustomerID());
                SelectedCustomerID = SelectCustomer.CustomerID();
                SelectedCustomerName = SelectCustomer.CustomerName();
                BTSelectCustomer.Text = SelectedCustomerName;
            }
        }


    }
}
