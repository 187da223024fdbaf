/*
 * Shows a modal list of customers built from a data table and closes it once one is tapped. The
 * chosen customer's numeric ID and name are stored, and ISSave is set to true. After the page is
 * popped, callers read ISSave, CustomerID and CustomerName; if nothing was picked, these keep
 * false, -1 and "".
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginCustomers : ContentPage
    {
        bool _ISSave = false;

        public bool ISSave()
        {
            return _ISSave;
        }

        int _CustomerID = -1;

        public int CustomerID()
        {
            return _CustomerID;
        }

        string _CustomerName = "";
        public string CustomerName()
        {
            return _CustomerName;
        }

        public LoginCustomers()
        {
            InitializeComponent();

            _ISSave = false;
            _CustomerID = -1;

            IMGBack.Source = ImageSource.FromResource("talviLor.Images.MIVAROReport.png");
            List<VMCustomer> lstCustomer = new List<VMCustomer>();
            // Each row needs ID and CustomerName columns; ID stays text until selection.
            DataTable dt = Utils.GetCustomerWebServiceAddress();
            foreach (DataRow dr in dt.Rows)
            {
                VMCustomer obj = new VMCustomer();
                obj.ID = dr["ID"].ToString();
                obj.CustomerName = dr["CustomerName"].ToString();
                lstCustomer.Add(obj);
            }

            lstView.ItemsSource = lstCustomer;
        }

        private async void lstView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            VMCustomer obj = (VMCustomer)e.SelectedItem;
            // int.Parse throws if the ID text is not an integer.
            _CustomerID = int.Parse(obj.ID);
            _CustomerName = obj.CustomerName;
            // All three values are set before PopModalAsync, so callers resuming after the pop see
            // the selection.
            _ISSave = true;

            await Navigation.PopModalAsync();
        }
    }
}
