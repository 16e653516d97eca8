using System;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the screen that adds or edits a body weight record, as the medical history
    /// opens it: the patient (chosen by client), the date and the weight. A new record is sent with
    /// SAVE_BODY_WEIGHT, an edited one with UPDATE_BODY_WEIGHT.
    /// </summary>
    public class AddBodyWeightViewModel : NoteFormViewModel
    {
        public AddBodyWeightViewModel(IGenericView view) : base(view, NoteType.BodyWeight)
        {
        }

        public decimal Weight { get; set; }

        protected override string ScreenName => "_BodyWeight";

        protected override object ListScreen()
        {
            return new Views.Partial.Patient._BodyWeight();
        }

        /// <summary>
        /// Loads the body weight record with this ID, and its patient's client.
        /// </summary>
        public override void Load(Guid id)
        {
            BodyWeightModel record = MedicalHistoryViewModel.GetBodyWeightById(id);
            if (record == null)
            {
                return;
            }
            ID = record.ID;
            PatientModel patient = CommonResource.GetPatientById(record.PatientID);
            ClientID = patient != null ? patient.ClientID : Guid.Empty;
            PatientID = record.PatientID;
            Date = record.Date;
            Weight = record.Weight;
        }

        public override ResponseProxy Save()
        {
            var record = new BodyWeightModel { ID = ID, PatientID = PatientID, Date = Date, Weight = Weight };
            string[] route = ID == Guid.Empty ? ServiceRouteData.App.Patient.SAVE_BODY_WEIGHT : ServiceRouteData.App.Patient.UPDATE_BODY_WEIGHT;
            return Saved(APIHelper<ResponseProxy>.PostJsonAsync(route, record, SourceIdenfifier.APP));
        }
    }
}
