using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.ViewModels.Base;
using System.Collections.Generic;
using System.Dynamic;

namespace EVVETIA.Win.ViewModels.Patient
{
    /// <summary>
    /// View model of the abbreviations screen (_Abbreviation): the diagnoses and procedures of
    /// the chart type chosen, for its two grids. The screen fills its popups itself.
    /// </summary>
    public class AbbreviationViewModes : GenericFormViewModel
    {
        private List<DiagnosisProcedureModel> _diagnoses = new List<DiagnosisProcedureModel>();
        private List<DiagnosisProcedureModel> _procedures = new List<DiagnosisProcedureModel>();

        public AbbreviationViewModes(DiagnosisProcedureModel model)
        {
            Model = model;
        }

        /// <summary>
        /// The diagnosis or procedure being added or edited (an empty one to start with).
        /// </summary>
        public DiagnosisProcedureModel Model { get; private set; }

        /// <summary>
        /// The practice's diagnoses of the chart type (rgvDiagnosis).
        /// </summary>
        public List<DiagnosisProcedureModel> Diagnoses
        {
            get { return _diagnoses; }
            private set
            {
                _diagnoses = value ?? new List<DiagnosisProcedureModel>();
                OnPropertyChanged("Diagnoses");
            }
        }

        /// <summary>
        /// The practice's procedures of the chart type (rgvProcedure).
        /// </summary>
        public List<DiagnosisProcedureModel> Procedures
        {
            get { return _procedures; }
            private set
            {
                _procedures = value ?? new List<DiagnosisProcedureModel>();
                OnPropertyChanged("Procedures");
            }
        }

        /// <summary>
        /// Lists the diagnoses and procedures of the chart type.
        /// </summary>
        public void Load(ChartType chartType)
        {
            Diagnoses = Search(chartType, DiagnosisProcedureType.Diagnosis);
            Procedures = Search(chartType, DiagnosisProcedureType.Procedure);
        }

        private static List<DiagnosisProcedureModel> Search(ChartType chartType, DiagnosisProcedureType type)
        {
            dynamic entity = new ExpandoObject();
            entity.chartTypeId = (int)chartType;
            entity.diagnosisProcedureType = (int)type;
            entity.categoryIds = "0";
            entity.searchText = string.Empty;
            return APIHelper<List<DiagnosisProcedureModel>>.GetJsonAsync(ServiceRouteData.App.Common.DiagnosisProcedure.SEARCH_DIAGNOSIS_PROCEDURE_BYCHARTTYPE, SourceIdenfifier.App, entity);
        }
    }
}
