/*
 * A page for recording three counts (first, second and final) for items of one inventory and year.
 * A search fills the list, and picking a row sets CurrentSelected, which both the select and save
 * buttons need. Selecting loads the stored counts as entry hints. Saving parses the entries,
 * writes them through Data.DataComputationSave and reloads the hints so they show what was just
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataComputationSave : ContentPage
    {
        /// <summary>
        /// InventoryID and Year are fixed at construction and passed to every Data call, so each
        /// search, lookup and save is limited to that inventory and year.
        /// </summary>
        private string InventoryID;
        private string InventoryName;
        private string Year;
        /// <summary>
        /// Stays null until a search has run and a list row is picked; the select and save handlers
        /// both check for this.
        /// </summary>
        private VMDrugDefinition CurrentSelected;
        public DataComputationSave(string _InventoryID, string _InventoryName, string _Year)
        {
            InitializeComponent();
            this.InventoryID = _InventoryID;
            this.InventoryName = _InventoryName;
            this.Year = _Year;
            LBYear.Text = _InventoryName + " " + Year;

        }

        private void BTSelect_Clicked(object sender, EventArgs e)
        {
            // With no row picked the click does nothing and shows no alert.
            if (CurrentSelected != null)
            {
                ShowPlaceHolder();
            }
        }

        private void ShowPlaceHolder()
        {
            // Only the first returned row is read. Clearing the entries first keeps the
            // placeholders visible, since a placeholder shows only while its entry is empty.
            DataTable dt = Data.MIVAROMobileDataComputationByDrugDefinitionID(this.InventoryID, this.Year, this.CurrentSelected.DrugDefinitionID);
            // The entries are cleared; with no earlier row the hints go back to the page's own captions.
            TBFirstComputationQuantity.Text = "";
            TBSecondComputationQuantity.Text = "";
            TBFinalComputationQuantity.Text = "";
            if (dt.Rows.Count > 0)
            {
                // Stored values become hint text, not entered text, so they are never sent back
                // unless the user retypes them.
                TBFirstComputationQuantity.Placeholder = "مقدار قبلي : " + dt.Rows[0]["FirstComputationQuantity"].ToString();
                TBSecondComputationQuantity.Placeholder = "مقدار قبلي : " + dt.Rows[0]["SecondComputationQuantity"].ToString();
                TBFinalComputationQuantity.Placeholder = "مقدار قبلي : " + dt.Rows[0]["FinalComputationQuantity"].ToString();
            }
            else
            {
                TBFirstComputationQuantity.Placeholder = "شمارش اول";
                TBSecondComputationQuantity.Placeholder = "شمارش دوم";
                TBFinalComputationQuantity.Placeholder = "شمارش نهايي";
            }



        }
        /// <summary>
        /// روال ثبت اطلاعات
        /// </summary>
        private void BTSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                double _FirstComputationQuantity = 0;
                double _SecondComputationQuantity = 0;
                double _FinalComputationQuantity = 0;
                if (CurrentSelected != null)
                {
                    // An empty or never-typed entry saves as 0 rather than keeping the earlier count. Text that
                    // is not a number makes double.Parse throw, and nothing is saved.
                    if (!string.IsNullOrEmpty(TBFirstComputationQuantity.Text))
                    {
                        _FirstComputationQuantity = double.Parse(TBFirstComputationQuantity.Text);
                    }
                    if (!string.IsNullOrEmpty(TBSecondComputationQuantity.Text))
                    {
                        _SecondComputationQuantity = double.Parse(TBSecondComputationQuantity.Text);
                    }
                    if (!string.IsNullOrEmpty(TBFinalComputationQuantity.Text))
                    {
                        _FinalComputationQuantity = double.Parse(TBFinalComputationQuantity.Text);
                    }
                    // The save runs before ShowPlaceHolder, so the reload reads back the counts
                    // just written.
                    Data.DataComputationSave(this.InventoryID, this.Year, CurrentSelected.DrugDefinitionID, _FirstComputationQuantity,
                        _SecondComputationQuantity, _FinalComputationQuantity);

                    ShowPlaceHolder();
                    Utils.ShowAlert(this, "ثبت", "عمليات ثبت با موفقيت انجام شد");

                }
                else
                {
                    // Raised inside the try so it reaches the same alert as parse and save
                    // failures.
                    throw new Exception("كالايي جهت ثبت انتخاب نكرده ايد");
                }
            }
            catch (Exception ex)
            {
                Utils.ShowAlert(this, "خطا", ex.Message);
            }
        }

        /// <summary>
        /// روال ست کردن اطلاعات موجودی لیست
        /// </summary>
        private void BTSearch_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The search text is passed as typed, including null or empty.
                DataTable dt = Data.DataComputationSearch(this.InventoryID, this.Year, TBSearch.Text);
                List<VMDrugDefinition> items = new List<VMDrugDefinition>();
                foreach (DataRow row in dt.Rows)
                {
                    VMDrugDefinition _drugDefinition = new VMDrugDefinition();
                    _drugDefinition.DrugDefinitionID = row["DrugDefinitionId"].ToString();
                    _drugDefinition.DrugEnglishName = row["DrugEnglishName"].ToString();
                    // Removing ".00" turns "12.00" into "12" before parsing, while "3.50" contains
                    // no ".00" and is parsed unchanged.
                    _drugDefinition.FirstComputationQuantity = double.Parse(row["FirstComputationQuantity"].ToString().Replace(".00", ""));
                    _drugDefinition.SecondComputationQuantity = double.Parse(row["SecondComputationQuantity"].ToString().Replace(".00", ""));
                    _drugDefinition.FinalComputationQuantity = double.Parse(row["FinalComputationQuantity"].ToString().Replace(".00", ""));
                    items.Add(_drugDefinition);

                }
                // Each search replaces the earlier results. If any row fails to parse, the catch
                // runs before this line and the list keeps its old items.
                lstViewAll.ItemsSource = items;
                lstViewAll.ItemSelected += (sender1, e1) =>
                {
                    // SelectedItem can be null when the selection is cleared, which sets
                    // CurrentSelected back to null.
                    CurrentSelected = (VMDrugDefinition)e1.SelectedItem;
                };
            }
            catch (Exception ex)
            {
                Utils.ShowAlert(this, "خطا", ex.Message);
            }

        }
    }
}
