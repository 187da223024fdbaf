/*
 * Fetches one referral's lab results as a table and turns each row into a list item with its date,
 * service, answer and normal range. The patient description from the first row goes above the
 * list.
 */
using System.Collections.Generic;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace talviLor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientEHRLab : ContentPage
    {
        /// <summary>
        /// One patient's lab results, with the patient's description above the list.
        /// </summary>
        public PatientEHRLab(string ReferralCode)
        {
            InitializeComponent();
            IMGBack.Source = ImageSource.FromResource("talviLor.Images.MIVAROReport.png");
            List<VMPatientEHRLab> lstList = new List<VMPatientEHRLab>();
            // Each column name below must be in the returned table, since a DataRow indexer throws
            // on a name it lacks.
            foreach (DataRow _row in Data.PatientEHRLab(ReferralCode).Rows)
            {
                VMPatientEHRLab _item = new VMPatientEHRLab();
                _item.ReceptionDate = _row["ReceptionDate"].ToString();
                _item.ServiceName = _row["ServiceName"].ToString();
                _item.Answer = _row["Answer"].ToString();
                _item.NormalRange = _row["NormalRange"].ToString();
                _item.PatientDescription = _row["PatientDescription"].ToString();
                lstList.Add(_item);
            }
            // With no results the description label keeps whatever the XAML gives it.
            if (lstList.Count > 0)
            {
                LBPatientDescription.Text = lstList[0].PatientDescription;
            }
            lstView.ItemsSource = lstList;
        }
    }
}
