/*
 * Collects a date range and two picker choices for the beneficiary salary report, then opens the
 * report list page with them. The constructor sets defaults: the first of the current month
 * through today, and both pickers at index 2.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace talviLor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BeneficiarySalaryParameter : ContentPage
	{
		public BeneficiarySalaryParameter()
		{
			InitializeComponent();
			IMGBack.Source = ImageSource.FromResource("talviLor.Images.MIVAROReport.png");
			LBCaption.Text = Utils.UserCompleteName;
			PCPatientType.SelectedIndex = 2;
			PCInsuranceType.SelectedIndex = 2;
			// Keeps the first seven characters of the current date and appends "/01", which gives
			// day one of the month when the date begins with year and month.
			TBFromDate.Text = Utils.CurrentDate().Substring(0, 7) + "/01";
			TBToDate.Text = Utils.CurrentDate();
		}
		private async void BTShowReport_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Only the length is checked, so any 10-character text passes; the thrown message
				// is caught below and shown as an alert.
				if (TBFromDate.Text.Length != 10 || TBToDate.Text.Length != 10)
				{
					throw new Exception("تاريخ را به فرمت ##/##/#### وارد نمائيد");
				}
				// The picker selections are passed as index strings such as "2", not as the
				// displayed item text.
				await Navigation.PushAsync(new BeneficiarySalaryList(TBFromDate.Text, TBToDate.Text, Utils.UserBeneficiaryCode, PCPatientType.SelectedIndex.ToString(), PCInsuranceType.SelectedIndex.ToString()));
			}
			catch (Exception ex)
			{
				Utils.ShowAlert(this, "خطا", ex.Message);
			}
		}
	}
}
