using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using System.Collections.Generic;
using System.Dynamic;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the patient's body weight records screen (_BodyWeight): the body weights as
    /// tiles, newest first, with search, refresh, lock and the form that adds or opens one; the
    /// screen handles the date picker.
    /// </summary>
    public class BodyWeightViewModel : MedicalRecordTilesViewModel<BodyWeightModel>
    {
        public BodyWeightViewModel()
        {
        }

        public BodyWeightViewModel(IGenericView view) : base(view, ServiceRouteData.App.Patient.LOCK_BODYWEIGHT, "Body Weight")
        {
            Tiles = GetTiles(string.Empty);
        }

        protected override GenericFormViewModel NewForm()
        {
            return new AddBodyWeightViewModel(null);
        }

        protected override List<BodyWeightModel> GetTiles(string searchText)
        {
            bool search = !string.IsNullOrWhiteSpace(searchText);
            dynamic parameters = new ExpandoObject();
            parameters.searchText = search ? searchText.Trim() : string.Empty;
            List<BodyWeightModel> weights = APIHelper<List<BodyWeightModel>>.GetJsonAsync(
                search ? ServiceRouteData.App.Patient.SEARCH_BODYWEIGHT : ServiceRouteData.App.Patient.GET_ALL_BODYWEIGHT, SourceIdenfifier.App, parameters)
                ?? new List<BodyWeightModel>();
            SetCountLine(weights.Count);
            return weights;
        }
    }
}
