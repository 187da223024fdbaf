/*
 * Lets the user build a list of food items from a DataTable whose rows have FoodCode and FoodName
 * columns: the left list shows every row or only the rows matching the search text, and the right
 * list holds the picks. The constructor copies the caller's earlier picks. The add and delete
 * buttons edit that copy. The save button sets the flag that ISSave returns and pops the modal
 * page, after which the caller reads GetFoodItemsSelected. In one-item mode, adding stops once a
 * single pick exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoodGetMenuAddToList : ContentPage
    {
        /// <summary>
        /// Built once from the table; searching swaps the list view to FoodItemsCurrent but never
        /// changes this list.
        /// </summary>
        List<VMFood> FoodItemsAll;
        List<VMFood> FoodItemsCurrent;
        List<VMFood> FoodItemsSelected;
        DataTable DTFoodAll;
        /// <summary>
        /// Stays false if the page is closed any way other than the save button, so the caller can
        /// tell whether to keep the picks.
        /// </summary>
        bool _ISSave = false;
        bool ISOneItemOnly = false;

        string ReferralCode;
        public List<VMFood> GetFoodItemsSelected()
        {
            if (FoodItemsSelected == null)
            {
                FoodItemsSelected = new List<VMFood>();
            }
            return FoodItemsSelected;
        }
        public bool ISSave()
        {
            return _ISSave;
        }

        /// <summary>
        /// The rows must have FoodCode and FoodName columns, and _FoodItemsSelected must not be
        /// null, because the List copy constructor throws on null.
        /// </summary>
        public FoodGetMenuAddToList(string _ReferralCode, DataTable _DTFood, string FoodIDStrings,bool _ISOneItemOnly, List<VMFood> _FoodItemsSelected)
        {
            InitializeComponent();
            DTFoodAll = _DTFood;
            FoodItemsAll = new List<VMFood>();
            ISOneItemOnly = _ISOneItemOnly;
            foreach (DataRow DR in DTFoodAll.Rows)
            {
                VMFood food = new VMFood();
                food.FoodCode = DR["FoodCode"].ToString();
                food.FoodName = DR["FoodName"].ToString();
                food.ISChecked = false;
                FoodItemsAll.Add(food);

            }

            lstViewAll.ItemsSource = FoodItemsAll;

            ReferralCode = _ReferralCode;
            LBPatientInfo.Text = ReferralCode;
            // A copy of the caller's list is kept, so adding and deleting reach the caller only
            // through GetFoodItemsSelected after "ثبت".
            FoodItemsSelected = new List<VMFood>(_FoodItemsSelected);
            lstViewSelected.ItemsSource = FoodItemsSelected;
        }



        async void BTSaveClick(System.Object sender, System.EventArgs e)
        {
            // Set before the pop so the flag is already true when the caller resumes after the
            // modal closes.
            _ISSave = true;
            await Navigation.PopModalAsync();
        }
        
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // New VMFood objects are made on every keystroke, so list entries can't be matched by
            // reference, only by FoodCode.
            FoodItemsCurrent = new List<VMFood>();

            foreach (DataRow DR in DTFoodAll.Rows)
            {
                // This is a plain substring test. Empty search text matches every row, and the
                // match is case- and culture-sensitive.
                if (DR["FoodName"].ToString().LastIndexOf(TBSearch.Text) != -1)
                {
                    VMFood food = new VMFood();
                    food.FoodCode = DR["FoodCode"].ToString();
                    food.FoodName = DR["FoodName"].ToString();
                    food.ISChecked = false;
                    FoodItemsCurrent.Add(food);
                }

            }

            lstViewAll.ItemsSource = FoodItemsCurrent;
        }

        void BTAddToList_Clicked(System.Object sender, System.EventArgs e)
        {
            VMFood picked = (VMFood)lstViewAll.SelectedItem;
            if (picked == null)
            {
                return;
            }
            // A pick whose FoodCode is already in the list is refused with an alert, so each code
            // appears at most once.
            foreach (VMFood food in FoodItemsSelected)
            {
                if (food.FoodCode == picked.FoodCode)
                {
                    Utils.ShowAlert(this, "انتخاب غذا", "خطا");
                    return;
                }
            }
            // The list does not notify the view of changes, so the source is cleared here and set
            // again below to make the view redraw.
            lstViewSelected.ItemsSource = null;

            if(ISOneItemOnly == true)
            {
                if(FoodItemsSelected.Count == 1)
                {
                    Utils.ShowAlert(this,"خطا","فقط قادر به انتخاب يك آيتم مي باشيد");
                    // The source was cleared above, so it is restored before returning or the
                    // selected list would show empty.
                    lstViewSelected.ItemsSource = FoodItemsSelected;
                    return;
                }
            }

            if (lstViewAll.ItemsSource != null)
            {
                if (lstViewAll.SelectedItem != null)
                {
                    VMFood food = (VMFood)lstViewAll.SelectedItem;

                    FoodItemsSelected.Add(food);

                }
            }
            lstViewSelected.ItemsSource = FoodItemsSelected;

        }

        void BTDeleteFromList_Clicked(System.Object sender, System.EventArgs e)
        {
            if (FoodItemsSelected == null)
            {
                FoodItemsSelected = new List<VMFood>();
            }
            if (lstViewSelected.SelectedItem != null)
            {
                VMFood picked = (VMFood)lstViewSelected.SelectedItem;
                foreach (VMFood food in FoodItemsSelected)
                {
                    if (food.FoodCode == picked.FoodCode)
                    {
                        // Only the first item with a matching FoodCode is removed. The break is
                        // needed, since continuing to enumerate a list after Remove throws.
                        FoodItemsSelected.Remove(food);
                        break;
                    }
                }
                lstViewSelected.ItemsSource = null;

                lstViewSelected.ItemsSource = FoodItemsSelected;


            }
        }
    }
}
