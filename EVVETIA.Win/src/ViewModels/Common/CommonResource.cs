/*
 * Supplies the item lists behind the app's dropdowns and autocompletes, plus two lookups that
 * fetch patients and note template titles. Most Bind methods build fixed lists in memory. Each one
 * replaces the caller's list through its ref parameter with a fresh ListCommonIdModel, fills it
 * with CommonIdModel entries whose ID is a MasterItemType member cast to int, and returns that
 * same instance, so the caller's variable and the return value point to one object. BindDropdown
 * and the two Get methods instead pack their arguments into an ExpandoObject and ask the API
 * service through APIHelper. The Get methods also sort the answer before returning it. These
 * methods keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EVVETIA.Objects;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.ViewModels.Patient;
using System.Dynamic;
using EVVETIA.Objects.Models.Admin;

namespace EVVETIA.Win.ViewModels.Common
{
    #region Global resources used in App

    //use this for all dropdowns,autocompletes
    public static partial class CommonResource
    {
        #region Master data

        //procedure category.hardcoded values
        public static ListCommonIdModel BindProcedureCategory(ref ListCommonIdModel list)
        {
            // Whatever list the caller passed in is never read and is simply replaced. Entries
            // come back in the order they are added here. Only Name and ID are set for categories,
            // so Text stays at its default.
            list = new ListCommonIdModel();
            list.Add(new CommonIdModel() { Name = "Diagnostics", ID = (int)MasterItemType.ProcedureCategories_Diagonistics });
            list.Add(new CommonIdModel() { Name = "Endodontics", ID = (int)MasterItemType.ProcedureCategories_Endodontics });
            list.Add(new CommonIdModel() { Name = "Oral Medicine", ID = (int)MasterItemType.ProcedureCategories_OralMedicine });
            list.Add(new CommonIdModel() { Name = "Oral Surgery", ID = (int)MasterItemType.ProcedureCategories_OralSurgery });
            list.Add(new CommonIdModel() { Name = "Orthodontics", ID = (int)MasterItemType.ProcedureCategories_Orthodontics });
            list.Add(new CommonIdModel() { Name = "Periodontics", ID = (int)MasterItemType.ProcedureCategories_Periodontics });
            list.Add(new CommonIdModel() { Name = "Restoration/Prosthodontics", ID = (int)MasterItemType.ProcedureCategories_RestorationProsthodontics });
            return list;

        }

        #region Periodontal

        /// <summary>
        /// Holds five entries: codes 1 to 4 with their full descriptions in Text, plus a blank
        /// choice. Name carries the short code, and Text carries the long explanation of that code.
        /// </summary>
        public static ListCommonIdModel BindDropdownWithCodePDD(ref ListCommonIdModel list)
        {
            list = new ListCommonIdModel();

            list.Add(new CommonIdModel() { Name = "1", ID = (int)MasterItemType.Periodontal_PDD1, Text = "Gingivitis only without attachment loss. The height and architecture of the alveolar margin are normal." });
            list.Add(new CommonIdModel() { Name = "2", ID = (int)MasterItemType.Periodontal_PDD2, Text = "Early periodontitis - less than 25% of attachment loss. There are early radiologic signs of periodontitis. The loss of periodontal attachment is less than 25% as measured either by probing of the clinical attachment level, or radiographic determination of the distance of the alveolar margin from the cemento-enamel junction relative to the length of the root." });
            list.Add(new CommonIdModel() { Name = "3", ID = (int)MasterItemType.Periodontal_PDD3, Text = "Moderate periodontitis - 25-50% of attachment loss as measured either by probing of the clinical attachment level, radiographic determination of the distance of the alveolar margin from the cemento-enamel junction relative to the length of the root." });
            list.Add(new CommonIdModel() { Name = "4", ID = (int)MasterItemType.Periodontal_PDD4, Text ="Advanced periodontitis - more than 50% of attachment loss as measured  either by probing of the clinical attachment level, or radiographic determination of the distance of the alveolar margin from the cemento-enamel junction relative to the length of the root." });
            // The blank choice shows an empty code with the word Blank as its description. It is a
            // selectable no-value option backed by its own MasterItemType member, so choosing it
            // still yields a real ID.
            list.Add(new CommonIdModel() { Name = "", ID = (int)MasterItemType.Periodontal_PDD5, Text = "Blank" });
            return list;
        }

        /// <summary>
        /// Holds only two entries. Name holds the unit symbol and Text holds the unit's full name.
        /// There is no blank choice in this list.
        /// </summary>
        public static ListCommonIdModel BindDropdownWithCodeTempUnit(ref ListCommonIdModel list)
        {
            list = new ListCommonIdModel();

            list.Add(new CommonIdModel() { Name = "°C", ID = (int)MasterItemType.Periodontal_TempUnitCelcius, Text = "Celcius" });
            list.Add(new CommonIdModel() { Name = "°F", ID = (int)MasterItemType.Periodontal_TempUnitFarenheit, Text = "Farenheit" });
            return list;
        }

        /// <summary>
        /// Holds five entries: grades 0 to 3 plus a blank choice. Grade 0, meaning no furcation
        /// exposure, is a recorded value with its own ID and is distinct from the blank entry.
        /// </summary>
        public static ListCommonIdModel BindDropdownWithCodeFE(ref ListCommonIdModel list)
        {
            list = new ListCommonIdModel();
            list.Add(new CommonIdModel() { Name = "0", ID = (int)MasterItemType.Periodontal_FE0, Text = "No furcation exposure" });
            list.Add(new CommonIdModel() { Name = "1", ID = (int)MasterItemType.Periodontal_FE1, Text = "Soft tissue lesion extending to the furcation level with minimal osseous destruction" });
            list.Add(new CommonIdModel() { Name = "2", ID=(int)MasterItemType.Periodontal_FE2, Text = "Osseous destruction at a furcation that permits to probe to enter the furcation but not pass completely through" });
            list.Add(new CommonIdModel() { Name = "3", ID = (int)MasterItemType.Periodontal_FE3, Text = "Osseous destruction at a furcation that permits the probe to pass completely through" });
            list.Add(new CommonIdModel() { Name = "", ID = (int)MasterItemType.Periodontal_FE4, Text = "Blank" });
            return list;
        }

        /// <summary>
        /// Holds five entries: grades 0 to 3 plus a blank choice. The descriptions split movement
        /// into contiguous bands: up to 0.2 mm, then up to 0.5 mm, then up to 1.0 mm, then beyond.
        /// For example, a 0.3 mm movement fits the text of grade 1.
        /// </summary>
        public static ListCommonIdModel BindDropdownWithCodeMobility(ref ListCommonIdModel list)
        {
            list = new ListCommonIdModel();
            list.Add(new CommonIdModel() { Name = "0", ID = (int)MasterItemType.Periodontal_Mobility0, Text = "Physiologic mobility up to 0.2 mm" });
            list.Add(new CommonIdModel() { Name = "1", ID = (int)MasterItemType.Periodontal_Mobility1, Text = "Mobility is increased in any direction other than axial over a distance of more than 0.2 mm and up to 0.5 mm" });
            list.Add(new CommonIdModel() { Name = "2", ID = (int)MasterItemType.Periodontal_Mobility2, Text = "Mobility is increased in any direction other than axial over a distance of more than 0.5 mm and up to 1.0 mm" });
            list.Add(new CommonIdModel() { Name = "3", ID = (int)MasterItemType.Periodontal_Mobility3, Text = "Mobility is increased in any direction than axial over a distance exceeding 1.0 mm or any axial movement" });
            list.Add(new CommonIdModel() { Name = "", ID = (int)MasterItemType.Periodontal_Mobility4, Text = "Blank" });
            return list;
        }

        /// <summary>
        /// Holds six entries: grades 0 to 4 plus a blank choice. This makes it the longest of the
        /// periodontal scales here.
        /// </summary>
        public static ListCommonIdModel BindDropdownWithCodeGBI(ref ListCommonIdModel list)
        {
            list = new ListCommonIdModel();
            list.Add(new CommonIdModel() { Name = "0", ID = (int)MasterItemType.Periodontal_GBI0, Text = "Healthy, no inflammation visible and no bleeding on probing" });
            list.Add(new CommonIdModel() { Name = "1", ID = (int)MasterItemType.Periodontal_GBI1, Text = "Mild gingivitis, inflammation (redness, swelling) visible but no bleeding on probing" });
            list.Add(new CommonIdModel() { Name = "2", ID = (int)MasterItemType.Periodontal_GBI2, Text = "Moderate gingivitis – inflamed, delayed bleeding on probing" });
            list.Add(new CommonIdModel() { Name = "3", ID = (int)MasterItemType.Periodontal_GBI3, Text = "Severe gingivitis – severe inflammation, prompt profuse bleeding on probing, may be ulceration" });
            list.Add(new CommonIdModel() { Name = "4", ID = (int)MasterItemType.Periodontal_GBI4, Text = "Very severe inflammation. Blood present prior to probing, severe inflammation and may be ulceration present" });
            list.Add(new CommonIdModel() { Name = "", ID = (int)MasterItemType.Periodontal_GBI5, Text = "Blank" });
            return list;
        }

        /// <summary>
        /// Holds five entries, grades 0 to 4, and unlike the neighbouring scales it has no blank
        /// choice. A caller using this list cannot pick an empty value from it.
        /// </summary>
        public static ListCommonIdModel BindDropdownWithCodePDScore(ref ListCommonIdModel list)
        {
            list = new ListCommonIdModel();
            list.Add(new CommonIdModel() { Name = "0", ID = (int)MasterItemType.Periodontal_PDScore0, Text = "Clinically normal" });
            list.Add(new CommonIdModel() { Name = "1", ID = (int)MasterItemType.Periodontal_PDScore1, Text = "Gingivitis only without attachment loss" });
            list.Add(new CommonIdModel() { Name = "2", ID = (int)MasterItemType.Periodontal_PDScore2, Text = "Less than 25% attachment loss" });
            list.Add(new CommonIdModel() { Name = "3", ID = (int)MasterItemType.Periodontal_PDScore3, Text = "25 to 50% attachment loss" });
            list.Add(new CommonIdModel() { Name = "4", ID = (int)MasterItemType.Periodontal_PDScore4, Text = "More than 50% attachment loss" });
            return list;
        }

        /// <summary>
        /// Holds five entries: grades 0 to 3 plus a blank choice. Grade 0 stands for normal gingiva
        /// and is separate from the blank entry.
        /// </summary>
        public static ListCommonIdModel BindDropdownWithCodeGI(ref ListCommonIdModel list)
        {
            list = new ListCommonIdModel();
            list.Add(new CommonIdModel() { Name = "0", ID = (int)MasterItemType.Periodontal_GI0, Text = "Normal gingiva" });
            list.Add(new CommonIdModel() { Name = "1", ID = (int)MasterItemType.Periodontal_GI1, Text = "Mild inflammation, slight change in colour, slight edema, no bleeding on probing" });
            list.Add(new CommonIdModel() { Name = "2", ID = (int)MasterItemType.Periodontal_GI2, Text = "Moderate inflammation, redness, edema, bleeding on probing" });
            list.Add(new CommonIdModel() { Name = "3", ID = (int)MasterItemType.Periodontal_GI3, Text = "Severe inflammation, marked redness, edema, ulceration, tendency to spontaneous bleeding" });
            list.Add(new CommonIdModel() { Name = "", ID = (int)MasterItemType.Periodontal_GI4, Text = "Blank"  });
            return list;
        }

        #endregion

        /// <summary>
        /// This is the only Bind method that goes to the service rather than building its list in
        /// memory. The service is asked for the items of the given master type.
        /// </summary>
        public static ListCommonIdModel BindDropdown(MasterType _mastertype, ref ListCommonIdModel list)
        {
            // The service reads the payload by member name, so the member must stay named type. It
            // carries the enum's integer value, not its name.
            dynamic ExpdObj = new ExpandoObject();
            ExpdObj.type = (int)_mastertype;
            // GetJsonAsync waits for the service's answer and returns it; on the WPF UI thread this
            // stalls the window until the service answers.
            list = APIHelper<ListCommonIdModel>.GetJsonAsync(ServiceRouteData.App.Common.Master.GET_MASTERITMS_DDL, SourceIdenfifier.APIServices, ExpdObj);
           
            // The ref parameter and the return value hold the same result, so callers may use
            // either one.
            return list;
        }
        

        #region Patient Chart

        /// <summary>
        /// Holds two fixed entries with no blank choice. As in the other fixed lists, the list
        /// passed in is replaced rather than added to.
        /// </summary>
        public static ListCommonIdModel BindDropdownDentition(ref ListCommonIdModel list)
        {
            //Permanent Deciduous 
            list = new ListCommonIdModel();
            list.Add(new CommonIdModel() { Name = "Permanent", ID = (int)MasterItemType.PatientChart_Dentition_Permanent });
            list.Add(new CommonIdModel() { Name = "Deciduous", ID = (int)MasterItemType.PatientChart_Dentition_Deciduous });
            return list;
        }

        #endregion



        #endregion

        #region Img management calls

        /// <summary>
        /// Asks the service for the patients of one client and returns them ordered by name. The
        /// list is built anew on each call, with no caching.
        /// </summary>
        public static List<PatientModel> GetPatientListByClientId(Guid clientId)
        {
            ListCommonModel list = new ListCommonModel();
            dynamic patientExpdObj = new ExpandoObject();
            patientExpdObj.clientId = clientId;
            // The caller waits on the service call; the member name "clientId" must match the
            // service parameter exactly.
            List<PatientModel> _patientList = APIHelper<List<PatientModel>>.GetJsonAsync(ServiceRouteData.App.Patient.GET_PATIENT_BY_CLIENTID, SourceIdenfifier.APIServices, patientExpdObj);
            // A null answer is passed straight back to the caller, so callers must handle null.
            // Only a non-null list is sorted.
            if (_patientList != null)
            {
                // OrderBy sorts ascending by PatientName and keeps patients with equal names in
                // the order the service sent them. ToList then builds a new list. For example,
                // Moore, Adams, Moore comes back as Adams, Moore, Moore.
                _patientList = _patientList.OrderBy(p => p.PatientName).ToList();
            }
            return _patientList;
        }

        /// <summary>
        /// Asks the service for the note templates of one template type and returns them ordered by
        /// title. It follows the same pattern as the patient lookup above.
        /// </summary>
        public static List<NoteTemplatesModel> GetNoteTemplateTitle_TemplateTyoeID(int templateTypeID)
        {
            ListCommonModel list = new ListCommonModel();
            dynamic patientExpdObj = new ExpandoObject();
            patientExpdObj.templateTypeID = templateTypeID;
            // The caller waits on the service call; the member name "templateTypeID" must match
            // the service parameter exactly.
            List<NoteTemplatesModel> _templateTitleList = APIHelper<List<NoteTemplatesModel>>.GetJsonAsync(ServiceRouteData.App.Common.Settings.GET_NOTETEMPLATESTITLE_BY_NOTETEMPLATESTYPEID, SourceIdenfifier.APIServices, patientExpdObj);
            // As with patients, a null answer is returned unchanged, and callers must check for
            // it.
            if (_templateTitleList != null)
            {
                // The sort is ascending by TemplateTitle and stable, so templates that share a
                // title keep their service order.
                _templateTitleList = _templateTitleList.OrderBy(p => p.TemplateTitle).ToList();
            }
            return _templateTitleList;
        }

        #endregion
    }
    #endregion
}
