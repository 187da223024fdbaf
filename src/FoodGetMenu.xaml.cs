/*
 * A Xamarin.Forms page that builds one meal's menu for a referral code. Each of five category
 * buttons loads a food table through Data.FoodList, opens a FoodGetMenuAddToList picker modally
 * and records its category in AddListType. When the page shows again, OnAppearing copies the
 * picker's items into that category's list and relabels the button. Saving joins the selections
 * into codes for Data.FoodSave and closes the page unless the call returns a message row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace talviLor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FoodGetMenu : ContentPage
	{
		/// <summary>
		/// Meal type passed to Data.FoodList and, as a string, to Data.FoodSave.
		/// </summary>
		int FoodType;
		string ReferralCode;

		DataTable DTPatient;
		DataTable DTPatientSpecial;
		DataTable DTComrade;
		DataTable DTComradeSpecial;
		DataTable DTStarter;

		/// <summary>
		/// Current selections per category; the save handler reads them and the picker gets them
		/// back as its starting selection.
		/// </summary>
		List<VMFood> SelectedPatient = new List<VMFood>();
		List<VMFood> SelectedPatientSpecial = new List<VMFood>();
		List<VMFood> SelectedComrade = new List<VMFood>();
		List<VMFood> SelectedComradeSpecial = new List<VMFood>();
		List<VMFood> SelectedStarter = new List<VMFood>();

		/// <summary>
		/// The picker opened last, paired with AddListType (1 to 5) so OnAppearing knows which list
		/// and button to update.
		/// </summary>
		FoodGetMenuAddToList AddToList;
		int AddListType;

		public FoodGetMenu(int foodtype, string referralCode)
		{
			InitializeComponent();

			// Only types 1 to 4 set a caption; any other value keeps the XAML caption.
			switch (foodtype)
            {
				case 1:
					LBCaption.Text = "وعده صبحانه";
					break;
				case 2:
					LBCaption.Text = "وعده ناهار";
					break;
				case 3:
					LBCaption.Text = "وعده شام";
					break;
				case 4:
					LBCaption.Text = "وعده نیم چاشت";
					break;
			}
			FoodType = foodtype;
			ReferralCode = referralCode;
			LBPatientInfo.Text = this.ReferralCode;

			IMGBack.Source = ImageSource.FromResource("talviLor.Images.MIVAROReport.png");
		}

		async void BTSaveClick(object sender, EventArgs e)
        {
			string patientFoodCode = "-1";
			string patientSpecialFoodCode = "-1";
			string companionFoodCode = "";
			string companionSpecialFoodCode = "";
			string starterFoodCode = "";

			// The patient codes accept exactly one item: with zero or several selected, "-1" is
			// sent.
			if (SelectedPatient.Count == 1)
            {
				patientFoodCode = SelectedPatient[0].FoodCode;
			}

			if (SelectedPatientSpecial.Count == 1)
			{
				patientSpecialFoodCode = SelectedPatientSpecial[0].FoodCode;
			}

			// Companion and starter lists join every code with commas, e.g. codes 12 and 7 give
			// "12,7".
			foreach (VMFood item in SelectedComrade)
			{
				if (companionFoodCode != "")
				{
					companionFoodCode += ",";
				}
				companionFoodCode += item.FoodCode;
			}

			foreach (VMFood item in SelectedComradeSpecial)
			{
				if (companionSpecialFoodCode != "")
				{
					companionSpecialFoodCode += ",";
				}
				companionSpecialFoodCode += item.FoodCode;
			}

			foreach (VMFood item in SelectedStarter)
			{
				if (starterFoodCode != "")
				{
					starterFoodCode += ",";
				}
				starterFoodCode += item.FoodCode;
			}

            // An empty join becomes "-1", the same marker the patient codes start with.
            if (companionFoodCode == "")
            {
				companionFoodCode = "-1";
            }
			if (companionSpecialFoodCode == "")
			{
				companionSpecialFoodCode = "-1";
			}
			if (starterFoodCode == "")
			{
				starterFoodCode = "-1";
			}

			DataTable dt = Data.FoodSave(ReferralCode, patientFoodCode, patientSpecialFoodCode, companionFoodCode, companionSpecialFoodCode, starterFoodCode, FoodType.ToString());
			// A null or empty result counts as success; any row is read as an error, with its
			// first cell shown as the message.
			if ((dt != null) && (dt.Rows.Count != 0))
			{
				Utils.ShowAlert(this, "خطا", dt.Rows[0][0].ToString());
				return;
			}
			else
			{
				Utils.ShowAlert(this, "منو", "ثبت منو با موفقیت انجام شد");
				await Navigation.PopAsync();
			}
		}

        protected override void OnAppearing()
        {
			
			// AddToList is null on the first appearance, before any picker has opened, and an
			// unsaved picker leaves the selections as they were.
			if (AddToList!=null && AddToList.ISSave())
			{
				switch (AddListType)
				{
					case 1:
						SelectedPatient = AddToList.GetFoodItemsSelected();
						ChangeButtonCaption(BTPatientFoodCode, SelectedPatient);
						break;
					case 2:
						SelectedPatientSpecial = AddToList.GetFoodItemsSelected();
						ChangeButtonCaption(BTPatientSpecialCode, SelectedPatientSpecial);
						break;
					case 3:
						SelectedComrade = AddToList.GetFoodItemsSelected();
						ChangeButtonCaption(BTCompanionCode, SelectedComrade);
						break;
					case 4:
						SelectedComradeSpecial = AddToList.GetFoodItemsSelected();
						ChangeButtonCaption(BTCompanionSpecialCode, SelectedComradeSpecial);
						break;
					case 5:
						SelectedStarter = AddToList.GetFoodItemsSelected();
						ChangeButtonCaption(BTStarter, SelectedStarter);
						break;
				}
			}
		}

        /// <summary>
        /// Joins the food names with a trailing space, e.g. "Rice" and "Soup" give "Rice Soup ";
        /// with no items the default prompt is shown.
        /// </summary>
        private void ChangeButtonCaption(Button BT, List<VMFood> items)
        {
			BT.Text = "";
			foreach (VMFood item in items)
			{
				BT.Text += item.FoodName + " "; 
			}
			if (BT.Text=="")
			{
				BT.Text = "انتخاب غذا";
			}
				
		}

		async void BTPatientFoodCode_Click(object sender, EventArgs e)
		{
			AddListType = 1;
			// The five handlers differ only in the flag arguments: the second is 1 for the special
			// lists, the third for starters and the fourth for companion lists.
			DTPatient = Data.FoodList(FoodType, 0, 0, 0, ReferralCode);
			// Patient pickers pass true as the fourth argument and the other pickers pass false.
			AddToList = new FoodGetMenuAddToList(ReferralCode, DTPatient,"", true, SelectedPatient);
			await Navigation.PushModalAsync(AddToList);
		}

		async void BTPatientSpecialCode_Clicked(object sender, EventArgs e)
		{
			AddListType = 2;
			DTPatientSpecial = Data.FoodList(FoodType, 1, 0, 0, ReferralCode);
			AddToList = new FoodGetMenuAddToList(ReferralCode, DTPatientSpecial, "", true, SelectedPatientSpecial);
			await Navigation.PushModalAsync(AddToList);
		}

		async void BTCompanionCode_Clicked(object sender, EventArgs e)
		{
			AddListType = 3;
			DTComrade = Data.FoodList(FoodType, 0, 0, 1, ReferralCode);
			AddToList = new FoodGetMenuAddToList(ReferralCode, DTComrade, "", false, SelectedComrade);
			await Navigation.PushModalAsync(AddToList);
			// This check runs once the modal push task completes, and OnAppearing also copies the
			// selection for category 3.
			if (AddToList.ISSave())
			{
				SelectedComrade = AddToList.GetFoodItemsSelected();
			}
		}

		async void BTCompanionSpecialCode_Clicked(object sender, EventArgs e)
		{
			AddListType = 4;
			DTComradeSpecial = Data.FoodList(FoodType, 1, 0, 1, ReferralCode);
			AddToList = new FoodGetMenuAddToList(ReferralCode, DTComradeSpecial, "", false, SelectedComradeSpecial);
			await Navigation.PushModalAsync(AddToList);
		}
		async void BTStarter_Clicked(object sender, EventArgs e)
		{
			AddListType = 5;
			// Starters are the only list loaded with the third flag set.
			DTStarter = Data.FoodList(FoodType, 0, 1, 0, ReferralCode);
			AddToList = new FoodGetMenuAddToList(ReferralCode, DTStarter, "", false, SelectedStarter);
			await Navigation.PushModalAsync(AddToList);
		}
	}

}
