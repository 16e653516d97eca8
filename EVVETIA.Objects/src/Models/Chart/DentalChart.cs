/*
 * Holds one dental chart and its per-tooth rows, and converts those rows to and from a layout
 * grouped by field type, using reflection. DentalChartDetails stores one row per tooth. Reading
 * ToothDetails builds a fresh DentalChartToothDetails whose entries hold one property per tooth,
 * named like Tooth101PAL. Assigning ToothDetails writes those values back into the rows. Both
 * directions walk ToothMaster, so a tooth missing from that list is neither read nor written.
 * Setting rebuilds a full row list, reusing existing rows, then keeps only the rows whose IsValid
 * is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Patient;

namespace EVVETIA.Objects.Models.Chart
{
    public class DentalChart:BaseClass
    {
        public Guid ID { get; set; }
        public Guid PracticeID { get; set; }
        public Guid PatientID { get; set; }
        public string PatientCode { get; set; }
        public string CastorID { get; set; }
        public Guid VetID { get; set; }
        public Guid ReferringVet { get; set; }
        public int DentitionID { get; set; }
        public int? CrownHeight { get; set; }
        public string WorstPDScore { get; set; }
        public Boolean IsRADtaken { get; set; }
        public DateTime Date { get; set; } //Date of  Creation
        public int PlaqueIndexID { get; set; }
        public int CalculusIndexID { get; set; }
        public int PlaqueIndexID2 { get; set; }
        public int CalculusIndexID2 { get; set; }
        public string Occlusion { get; set; }
        public string PdfSignatureBy { get; set; }
        public Guid NoteID { get; set; }
        public Boolean IsActive { get; set; }
        public Boolean IsDeleted { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
        public Boolean IsSaveType { get; set; }
        public int ToothNumber { get; set; }
        public Boolean IsPICode { get; set; }
        public string LogoPath { get; set; }
        public string ChartImagePath { get; set; }
        public String DentitionName { get; set; }
        public string FullUserName { get; set; }
        public string PIName { get; set; }
        public string PICode { get; set; }
        public string CIName { get; set; }
        public string CICode { get; set; }
        public string PIName2 { get; set; }
        public string PICode2 { get; set; }
        public string CIName2 { get; set; }
        public string CICode2 { get; set; }
        public string PracticeName { get; set; }
        public string PatientName { get; set; }
        public int SpeciesID { get; set; }
        public Boolean IsAutoSave { get; set; }
        public Boolean IsDuplicate { get; set; }
        public Boolean IsDTCbyR { get; set; }
        public Guid ChieldChartIDDTcbyR { get; set; }
        public Guid ReferenceChartID { get; set; }
        public String Workstation { get; set; }
        public Boolean IsModifiedDateNotUpdated { get; set; }
        public String ClientName { get; set; }
        public String ClientID { get; set; }
        public String ClientLastName { get; set; }
        public String ClientSurName { get; set; }
        public String VetName { get; set; }
        public String Diagnosis { get; set; }
        public String Procedure { get; set; }
        /// <summary>
        /// Reads the text from NotesDetail and yields an empty string, never null, when no
        /// NotesDetail is attached; with no setter, notes change only through NotesDetail.
        /// </summary>
        public String Note {
            get
            {
                if(NotesDetail!=null)
                return NotesDetail.Notes;
                return string.Empty;
                
            }
       }
        public NotesModel NotesDetail { get; set; }
        /// <summary>
        /// Holds one row per tooth, matched on Tooth. Assigning ToothDetails replaces this list,
        /// and it clears the old list object first, so any other holder of that old reference sees
        /// it empty.
        /// </summary>
        public List<DentalChartDetail> DentalChartDetails { get; set; }

        /// <summary>
        /// Computed on each access: the getter returns a new object built from DentalChartDetails,
        /// so editing the returned object changes nothing here until it is assigned back through
        /// the setter.
        /// </summary>
        public DentalChartToothDetails ToothDetails
        {
            get
            {
                return GetToothDetails();
            }
            set
            {
                SetToothDetails(value);
            }

           
        }

        /// <summary>
        /// Does nothing when the incoming PALPPDDetails is null or empty, even if OtherDetails
        /// carries values, so the PAL/PPD entries must be sent for anything to be stored. value
        /// itself is dereferenced at once and must not be null.
        /// </summary>
        private void SetToothDetails(DentalChartToothDetails value)
        {

            if (value.PALPPDDetails != null && value.PALPPDDetails.Count > 0 )
            {

                // Starts from one row per ToothMaster tooth, so every tooth named in value has a
                // row to receive its values; teeth without a current row get a blank one.
                var list = RegenerateChartDetailList();

                MapDetailsFromToothDetail(value, ref list);
                if (DentalChartDetails != null)
                {

                    // Only the old list object is emptied; the rows reused in list are the same
                    // objects and stay in the new list.
                    DentalChartDetails.Clear();
                }
                // Drops rows that hold no measurement, ID or diagnosis/procedure entry. For
                // example, a tooth whose only value is a Name or Code string fails IsValid and is
                // removed.
                DentalChartDetails = list.Where(a => a.IsValid).Select(a => a).ToList();
              

            }
        }

        /// <summary>
        /// Copies values into the matching row by name: the entry's FieldType name plus a suffix
        /// names the DentalChartDetail property. Enum member names must therefore equal those
        /// prefixes, or GetProperty returns null and the SetValue call throws. Only IDs, PAL/PPD
        /// values and diagnosis/procedure lists are copied; Code and Name properties match no
        /// branch and are skipped. lst is filled in place and the ref is never reassigned.
        /// </summary>
        private void MapDetailsFromToothDetail(DentalChartToothDetails value, ref List<DentalChartDetail> lst)
        {
            foreach (DentalChartPALPPDDetail p in value.PALPPDDetails)
            {
                

                // For a Mesial entry fieldName is "Mesial", which leads to MesialPAL and MesialPPD
                // on the row.
                var fieldName = p.FieldType.ToString();


                foreach (var item in p.GetType().GetProperties())
                {
                    if (item != null && item.Name.Contains("Tooth"))
                    {
                        int tooth = 0;
                        string propName = string.Empty;
                        try
                        {
                            // Reads the three characters after the five-letter prefix, so
                            // "Tooth101PAL" gives 101. A name that is too short or not numeric
                            // there throws inside the try, and that property is skipped.
                            tooth = Convert.ToInt32(item.Name.Substring(5,3));
                        }
                        catch (Exception)
                        {
                            
                            continue;
                        }
                        
                        if (item.Name.Contains("PAL"))
                            propName = fieldName + "PAL";
                        else if (item.Name.Contains("PPD"))
                            propName = fieldName + "PPD";
                        else
                            continue;


                        // The row is used without a null check, so every tooth number parsed from
                        // a property name must be in ToothMaster, which built lst.
                        var chartDetail =
                            lst.FirstOrDefault(d => d.Tooth == tooth);

                        // The value is passed as object and must be assignable to the row
                        // property's type, or SetValue throws.
                        var propVal = item.GetValue(p);

                        chartDetail.GetType().GetProperty(propName).SetValue(chartDetail,propVal,null);
                    }
                }
            }


            // OtherDetails is iterated without a null check, so the caller must supply a list even
            // when it is empty.
            foreach (DentalChartOtherDetail p in value.OtherDetails)
            {


                var fieldName = p.FieldType.ToString();


                foreach (var item in p.GetType().GetProperties())
                {
                    if (item != null && item.Name.Contains("Tooth"))
                    {
                        int tooth = 0;
                        string propName = string.Empty;
                        try
                        {
                            tooth = Convert.ToInt32(item.Name.Substring(5, 3));
                        }
                        catch (Exception)
                        {

                            continue;
                        }

                        // Picks the row property from the suffix and the field. For Mobility,
                        // "Tooth101ValueID" maps to MobilityID; for Gingivalbleedingindex,
                        // "Tooth101Value2ID" maps to Gingivalbleedingindex2ID. AttachmentLoss uses
                        // bare names and an exact-length test instead: "Tooth101Value" (13
                        // characters) gives AttachmentLossID, "Tooth101Value2" (14) gives
                        // AttachmentLoss2ID, and "Tooth101ValueID" fails both tests and is
                        // skipped. The Substring calls sit outside the try, so a matching name
                        // shorter than 13 characters would throw. Diagnosis and Procedure take
                        // only DiagProcDetails, giving DiagnosisDetails or ProcedureDetails.
                        if (item.Name.Contains("ValueID") && fieldName!="AttachmentLoss" && p.FieldType!=OtherDetailType.Diagnosis && p.FieldType!=OtherDetailType.Procedure)
                            propName = fieldName + "ID";
                       else if (item.Name.Contains("Value2ID") && fieldName == "Gingivalbleedingindex" && p.FieldType != OtherDetailType.Diagnosis && p.FieldType != OtherDetailType.Procedure)
                            propName = fieldName + "2ID";
                        else if (item.Name.Contains("Value") && item.Name == item.Name.Substring(0,13) && fieldName == "AttachmentLoss" &&  p.FieldType!=OtherDetailType.Diagnosis && p.FieldType!=OtherDetailType.Procedure)
                            propName = fieldName + "ID";
                        else if (item.Name.Contains("Value2") && item.Name == item.Name.Substring(0, 14) && fieldName == "AttachmentLoss" && p.FieldType != OtherDetailType.Diagnosis && p.FieldType != OtherDetailType.Procedure)
                            propName = fieldName + "2ID";
                        else if(item.Name.Contains("DiagProcDetails") && (p.FieldType==OtherDetailType.Diagnosis || p.FieldType==OtherDetailType.Procedure))
                            propName = fieldName +  "Details";
                        else
                            continue;


                        var chartDetail =
                            lst.FirstOrDefault(d => d.Tooth == tooth);

                        var propVal = item.GetValue(p);
                        // For diagnosis and procedure this assigns the list reference itself, so
                        // the row and the incoming entry share one list.
                        chartDetail.GetType().GetProperty(propName).SetValue(chartDetail, propVal, null);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the grouped view. For each row whose tooth is in ToothMaster, it writes the row's
        /// values into the property named for that tooth on each typed entry. With no rows, it
        /// returns the new object as constructed, and rows for teeth outside ToothMaster are
        /// ignored.
        /// </summary>
        private DentalChartToothDetails GetToothDetails()
        {
            DentalChartToothDetails details = new DentalChartToothDetails();
            if (DentalChartDetails != null && DentalChartDetails.Count > 0)
            {
                // Each FieldType is looked up once in the fresh object and then used without a
                // null check. The constructed lists must therefore already contain an entry for
                // every PALPPDType and OtherDetailType used below.
                DentalChartPALPPDDetail details_mesial = 
                    details.PALPPDDetails.FirstOrDefault(d => d.FieldType == PALPPDType.Mesial);
                DentalChartPALPPDDetail details_buccal =
                    details.PALPPDDetails.FirstOrDefault(d => d.FieldType == PALPPDType.Buccal);
                DentalChartPALPPDDetail details_distal =
                    details.PALPPDDetails.FirstOrDefault(d => d.FieldType == PALPPDType.Distal);
                DentalChartPALPPDDetail details_palatal =
                    details.PALPPDDetails.FirstOrDefault(d => d.FieldType == PALPPDType.Palatal);

                DentalChartOtherDetail details_furcationexposure =
                    details.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.FurcationExposure);
                DentalChartOtherDetail details_mobility =
                    details.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.Mobility);
                DentalChartOtherDetail details_gingivitisindex =
                    details.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.GingivitisIndex);
                DentalChartOtherDetail details_periodontaldisease =
                    details.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.PeriodontalDisease);
                DentalChartOtherDetail details_gingivalbleedingindex =
                    details.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.Gingivalbleedingindex);

                DentalChartOtherDetail details_diagnosis =
                    details.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.Diagnosis);

                DentalChartOtherDetail details_procedure =
                    details.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.Procedure);

                DentalChartOtherDetail details_attachmentloss = 
                    details.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.AttachmentLoss);
               
                // Format patterns filled with the tooth number: tooth 101 gives Tooth101PAL,
                // Tooth101ValueID, Tooth101Value2Code and so on. They must match the property
                // names on the entry types, which MapDetailsFromToothDetail parses back.
                string paltoothValuePropName = "Tooth{0}PAL";
                string ppdtoothValuePropName = "Tooth{0}PPD";

                string toothValuePropName = "Tooth{0}ValueID";
                string otherfieldvalueCode = "Tooth{0}ValueCode";
                string otherfieldvalueName = "Tooth{0}ValueName";

                string otherfielddiagprocPropName = "Tooth{0}DiagProcDetails";
                

                string toothValuePropName2 = "Tooth{0}Value2ID";
                string otherfieldvalueCode2 = "Tooth{0}Value2Code";
                string otherfieldvalueName2 = "Tooth{0}Value2Name";

                // AttachmentLoss keeps its IDs under the bare Tooth{n}Value and Tooth{n}Value2
                // names, which match the exact-length checks in MapDetailsFromToothDetail.
                string toothValuePropName_NoId = "Tooth{0}Value2";
                string toothValuePropName_NoId_1 = "Tooth{0}Value";

                foreach (DentalChartDetail d in DentalChartDetails)
                {
                    // Limits output to the teeth the setter rebuilds, so both directions cover the
                    // same set of teeth.
                    if (ToothMaster.Exists(i => i == d.Tooth))
                    {
                        string mestal = string.Format(paltoothValuePropName, d.Tooth.ToString());
                        string mestalppd = string.Format(ppdtoothValuePropName, d.Tooth.ToString());

                        string idPropName = string.Format(toothValuePropName, d.Tooth.ToString());
                        string codePropName = string.Format(otherfieldvalueCode, d.Tooth.ToString());
                        string namePropName = string.Format(otherfieldvalueName, d.Tooth.ToString());

                        string diagprocPropName = string.Format(otherfielddiagprocPropName, d.Tooth.ToString());

                        string Id2PropName = string.Format(toothValuePropName2, d.Tooth.ToString());
                        string Code2PropName = string.Format(otherfieldvalueCode2, d.Tooth.ToString());
                        string Name2PropName = string.Format(otherfieldvalueName2, d.Tooth.ToString());

                        string attachmentlossPropName = string.Format(toothValuePropName_NoId_1, d.Tooth.ToString());
                        string attachmentlossPropName2 = string.Format(toothValuePropName_NoId, d.Tooth.ToString());

                        // The same Tooth{n}PAL and Tooth{n}PPD names are used on all four PAL/PPD
                        // entries; only the row property they are read from differs.
                        details_mesial.GetType().GetProperty(mestal).SetValue(details_mesial, d.MesialPAL, null);
                        details_mesial.GetType().GetProperty(mestalppd).SetValue(details_mesial, d.MesialPPD, null);

                        details_buccal.GetType().GetProperty(mestal).SetValue(details_buccal, d.BuccalPAL, null);
                        details_buccal.GetType().GetProperty(mestalppd).SetValue(details_buccal, d.BuccalPPD, null);

                        details_distal.GetType().GetProperty(mestal).SetValue(details_distal, d.DistalPAL, null);
                        details_distal.GetType().GetProperty(mestalppd).SetValue(details_distal, d.DistalPPD, null);

                        details_palatal.GetType().GetProperty(mestal).SetValue(details_palatal, d.PalatalPAL, null);
                        details_palatal.GetType().GetProperty(mestalppd).SetValue(details_palatal, d.PalatalPPD, null);


                        // Each other-detail entry receives an ID, Code and Name, but only the ID
                        // comes back through the setter.
                        details_furcationexposure.GetType().GetProperty(idPropName).SetValue(details_furcationexposure, d.FurcationExposureID, null);
                        details_furcationexposure.GetType().GetProperty(codePropName).SetValue(details_furcationexposure, d.FurcationExposureCode, null);
                        details_furcationexposure.GetType().GetProperty(namePropName).SetValue(details_furcationexposure, d.FurcationExposureName, null);

                        details_mobility.GetType().GetProperty(idPropName).SetValue(details_mobility, d.MobilityID, null);
                        details_mobility.GetType().GetProperty(codePropName).SetValue(details_mobility, d.MobilityCode, null);
                        details_mobility.GetType().GetProperty(namePropName).SetValue(details_mobility, d.MobilityName, null);

                        details_gingivitisindex.GetType().GetProperty(idPropName).SetValue(details_gingivitisindex, d.GingivitisIndexID, null);
                        details_gingivitisindex.GetType().GetProperty(codePropName).SetValue(details_gingivitisindex, d.GingivitisIndexCode, null);
                        details_gingivitisindex.GetType().GetProperty(namePropName).SetValue(details_gingivitisindex, d.GingivitisIndexName, null);

                        details_periodontaldisease.GetType().GetProperty(idPropName).SetValue(details_periodontaldisease, d.PeriodontalDiseaseID, null);
                        details_periodontaldisease.GetType().GetProperty(codePropName).SetValue(details_periodontaldisease, d.PeriodontalDiseaseCode, null);
                        details_periodontaldisease.GetType().GetProperty(namePropName).SetValue(details_periodontaldisease, d.PeriodontalDiseaseName, null);

                        details_gingivalbleedingindex.GetType().GetProperty(idPropName).SetValue(details_gingivalbleedingindex, d.GingivalbleedingindexID, null);
                        details_gingivalbleedingindex.GetType().GetProperty(codePropName).SetValue(details_gingivalbleedingindex, d.GingivalbleedingindexCode, null);
                        details_gingivalbleedingindex.GetType().GetProperty(namePropName).SetValue(details_gingivalbleedingindex, d.GingivalbleedingindexName, null);

                        // Gingivalbleedingindex is the only field, besides AttachmentLoss, that
                        // carries a second value set.
                        details_gingivalbleedingindex.GetType().GetProperty(Id2PropName).SetValue(details_gingivalbleedingindex, d.Gingivalbleedingindex2ID, null);
                        details_gingivalbleedingindex.GetType().GetProperty(Code2PropName).SetValue(details_gingivalbleedingindex, d.Gingivalbleedingindex2Code, null);
                        details_gingivalbleedingindex.GetType().GetProperty(Name2PropName).SetValue(details_gingivalbleedingindex, d.Gingivalbleedingindex2Name, null);


                        // AttachmentLoss writes its ID to Tooth{n}Value but its code and name to
                        // the shared Tooth{n}ValueCode and Tooth{n}ValueName names.
                        details_attachmentloss.GetType().GetProperty(attachmentlossPropName).SetValue(details_attachmentloss, d.AttachmentLossID, null);
                        details_attachmentloss.GetType().GetProperty(codePropName).SetValue(details_attachmentloss, d.AttachmentLossCode, null);
                        details_attachmentloss.GetType().GetProperty(namePropName).SetValue(details_attachmentloss, d.AttachmentLossName, null);

                        details_attachmentloss.GetType().GetProperty(attachmentlossPropName2).SetValue(details_attachmentloss, d.AttachmentLoss2ID, null);
                        details_attachmentloss.GetType().GetProperty(Code2PropName).SetValue(details_attachmentloss, d.AttachmentLoss2Code, null);
                        details_attachmentloss.GetType().GetProperty(Name2PropName).SetValue(details_attachmentloss, d.AttachmentLoss2Name, null);

                        // Diagnosis and procedure lists are assigned only when non-empty;
                        // otherwise the entry's property is left as constructed. The list
                        // reference is shared, not copied.
                        if(d.DiagnosisDetails!=null && d.DiagnosisDetails.Count > 0)
                            details_diagnosis.GetType().GetProperty(diagprocPropName).SetValue(details_diagnosis, d.DiagnosisDetails, null);

                        if (d.ProcedureDetails != null && d.ProcedureDetails.Count > 0)
                            details_procedure.GetType().GetProperty(diagprocPropName).SetValue(details_procedure, d.ProcedureDetails, null);
                    }

                }
            }


            return details;
        }

        /// <summary>
        /// Returns exactly one row per ToothMaster tooth, in ToothMaster order, which gives 42 rows
        /// for the list as declared. An existing row for that tooth is reused as the same object
        /// (the first one if duplicates exist); otherwise a new row is created and tied to this
        /// chart's ID. Rows for teeth outside ToothMaster are not carried over, so the setter drops
        /// them.
        /// </summary>
        private List<DentalChartDetail> RegenerateChartDetailList()
        {
            List<DentalChartDetail> result = new List<DentalChartDetail>();
            foreach (var i in ToothMaster)
            {

                if ((DentalChartDetails == null) || !DentalChartDetails.Exists(a => a.Tooth == i))
                {
                    DentalChartDetail d = new DentalChartDetail();
                    d.DentalChartID = ID;
                    d.Tooth = i;
                    result.Add(d);
                }
                else
                    result.Add(DentalChartDetails.FirstOrDefault(a => a.Tooth == i));
            }
            return result;
        }

        /// <summary>
        /// When the chart locks (UTC); null while no lock is set.
        /// </summary>
        public DateTime? LockDate { get; set; }

        /// <summary>
        /// True when no lock is set, when it equals DateTime.MinValue, or when the lock is now or
        /// later; false once it is earlier than DateTime.UtcNow. For example, a LockDate one hour
        /// before now gives false. The comparison ignores DateTime.Kind, so a local time stored
        /// here shifts the result by the UTC offset.
        /// </summary>
        public Boolean LockDateVisible
        {
            get
            {
                //CURRENT CHART LOCK DATE NOT EXIST OR MINDATE
                if (!LockDate.HasValue || LockDate == DateTime.MinValue)
                    return true;

                //CURRENT CHART LOCK DATE EXISTS
                if (LockDate.HasValue)
                {

                    //LOCK DATE HAS EXPIRED
                    if (LockDate.HasValue && LockDate < DateTime.UtcNow)
                        return false;
                    else
                        return true;
                }
                return true;

            }
        }

        // To save the tooth values based on this tooth array
        public List<int> ToothMaster = new List<int> {
                101,102,103,104,105,106,107,108,109,110,
                201,202,203,204,205,206,207,208,209,210,
                301,302,303,304,305,306,307,308,309,310,311,
                401,402,403,404,405,406,407,408,409,410,411
			};

        public int PracticeNoOfRecords { get; set; }
    }

    /// <summary>
    /// One tooth's values within a chart, keyed by Tooth and linked to the chart by DentalChartID.
    /// Integer IDs use 0 for unset, and the string AttachmentLoss IDs use null or empty for unset;
    /// IsValid reads them that way.
    /// </summary>
    public class DentalChartDetail
    {
        public Guid ID { get; set; }
        public Guid DentalChartID { get; set; }
        public int Tooth { get; set; }
        public string MesialPAL { get; set; }
        public string MesialPPD { get; set; }
        public string BuccalPAL { get; set; }
        public string BuccalPPD { get; set; }
        public string DistalPAL { get; set; }
        public string DistalPPD { get; set; }
        public string PalatalPAL { get; set; }
        public string PalatalPPD { get; set; }
        /// <summary>
        /// GetToothDetails does not copy the Broots values, yet they still count toward IsValid.
        /// </summary>
        public string BrootsPAL { get; set; }
        public string BrootsPPD { get; set; }
        public int FurcationExposureID { get; set; }
        public int MobilityID { get; set; }
        public int GingivitisIndexID { get; set; }
        public int PeriodontalDiseaseID { get; set; }
        public Boolean IsActive { get; set; }
        public Boolean IsDeleted { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }

        public string FurcationExposureName { get; set; }
        public string FurcationExposureCode { get; set; }
        public string MobilityName { get; set; }
        public string MobilityCode { get; set; }
        public string GingivitisIndexName { get; set; }
        public string GingivitisIndexCode { get; set; }
        public string PeriodontalDiseaseName { get; set; }
        public string PeriodontalDiseaseCode { get; set; } 
        public string GingivalbleedingindexName { get; set; }
        public string GingivalbleedingindexCode { get; set; }
        public int GingivalbleedingindexID { get; set; }
        public string Gingivalbleedingindex2Name { get; set; }
        public string Gingivalbleedingindex2Code { get; set; }
        public int Gingivalbleedingindex2ID { get; set; }
        public List<DentalChartDiagProcDetail> DiagnosisDetails { get; set; }
        public List<DentalChartDiagProcDetail> ProcedureDetails { get; set; }
        public string AttachmentLossName { get; set; }
        public string AttachmentLossCode { get; set; }
        public string AttachmentLossID { get; set; }
        public string AttachmentLoss2Name { get; set; }
        public string AttachmentLoss2Code { get; set; }
        public string AttachmentLoss2ID { get; set; }

        /// <summary>
        /// True when at least one value is present: any PAL/PPD string non-empty, any integer ID
        /// above zero, either AttachmentLoss ID non-empty, or a non-empty diagnosis or procedure
        /// list. Name and Code strings do not count, so a row carrying only them is dropped by
        /// SetToothDetails.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (!string.IsNullOrEmpty(MesialPAL) || !string.IsNullOrEmpty(MesialPPD) || !string.IsNullOrEmpty(BuccalPAL) || 
                    !string.IsNullOrEmpty(BuccalPPD) || !string.IsNullOrEmpty(DistalPAL) || !string.IsNullOrEmpty(DistalPPD) || 
                    !string.IsNullOrEmpty(PalatalPAL) || !string.IsNullOrEmpty(PalatalPPD) || !string.IsNullOrEmpty(BrootsPAL) || 
                    !string.IsNullOrEmpty(BrootsPPD) || FurcationExposureID>0 || MobilityID>0 || GingivitisIndexID>0 || PeriodontalDiseaseID>0 || 
                    GingivalbleedingindexID>0 || Gingivalbleedingindex2ID>0 || !string.IsNullOrEmpty(AttachmentLossID) || 
                    !string.IsNullOrEmpty(AttachmentLoss2ID) || (DiagnosisDetails != null && DiagnosisDetails.Count>0) || (ProcedureDetails!=null && ProcedureDetails.Count>0))
                    return true;
                else
                    return false;
            }
        }

    }

    /// <summary>
    /// Pairs a record ID with a tooth number; the parameterless constructor does no setup.
    /// </summary>
    public class SaveDetail
    {
        public Guid ID { get; set; }
        public int Tooth { get; set; }
        public SaveDetail()
        {
        }
    }

    /// <summary>
    /// A flat layout with one string per listed tooth and suffix letter: 8 teeth each in the 100s
    /// and 200s and 7 each in the 300s and 400s, repeated with a GBI infix. Chart header fields
    /// follow. Its names do not follow the Tooth{n}PAL pattern, so the reflection mapping in
    /// DentalChart does not apply to it.
    /// </summary>
    public class ResearchDentalChartDetail
    {
        public string Tooth103B { get; set; }
        public string Tooth104B { get; set; }
        public string Tooth107M { get; set; }
        public string Tooth107D { get; set; }
        public string Tooth108M { get; set; }
        public string Tooth108D { get; set; }
        public string Tooth109M { get; set; }
        public string Tooth109D { get; set; }


        public string Tooth203B { get; set; }
        public string Tooth204B { get; set; }
        public string Tooth207M { get; set; }
        public string Tooth207D { get; set; }
        public string Tooth208M { get; set; }
        public string Tooth208D { get; set; }
        public string Tooth209M { get; set; }
        public string Tooth209D { get; set; }


        public string Tooth304B { get; set; }
        public string Tooth307M { get; set; }
        public string Tooth307D { get; set; }
        public string Tooth308M { get; set; }
        public string Tooth308D { get; set; }
        public string Tooth309M { get; set; }
        public string Tooth309D { get; set; }


        public string Tooth404B { get; set; }
        public string Tooth407M { get; set; }
        public string Tooth407D { get; set; }
        public string Tooth408M { get; set; }
        public string Tooth408D { get; set; }
        public string Tooth409M { get; set; }
        public string Tooth409D { get; set; }

        public string Tooth103GBIB { get; set; }
        public string Tooth104GBIB { get; set; }
        public string Tooth107GBIM { get; set; }
        public string Tooth107GBID { get; set; }
        public string Tooth108GBIM { get; set; }
        public string Tooth108GBID { get; set; }
        public string Tooth109GBIM { get; set; }
        public string Tooth109GBID { get; set; }


        public string Tooth203GBIB { get; set; }
        public string Tooth204GBIB { get; set; }
        public string Tooth207GBIM { get; set; }
        public string Tooth207GBID { get; set; }
        public string Tooth208GBIM { get; set; }
        public string Tooth208GBID { get; set; }
        public string Tooth209GBIM { get; set; }
        public string Tooth209GBID { get; set; }


        public string Tooth304GBIB { get; set; }
        public string Tooth307GBIM { get; set; }
        public string Tooth307GBID { get; set; }
        public string Tooth308GBIM { get; set; }
        public string Tooth308GBID { get; set; }
        public string Tooth309GBIM { get; set; }
        public string Tooth309GBID { get; set; }


        public string Tooth404GBIB { get; set; }
        public string Tooth407GBIM { get; set; }
        public string Tooth407GBID { get; set; }
        public string Tooth408GBIM { get; set; }
        public string Tooth408GBID { get; set; }
        public string Tooth409GBIM { get; set; }
        public string Tooth409GBID { get; set; }
        public DateTime Date { get; set; }
        public string PatientName { get; set; }
        public string ClientLastName { get; set; }
        public string Scorer { get; set; }
        /// <summary>
        /// CrownHeight, WorstPDScore and IsRADtaken repeat the DentalChart fields of the same
        /// names, with CrownHeight likewise nullable.
        /// </summary>
        public int? CrownHeight { get; set; }
        public string WorstPDScore { get; set; }
        public bool IsRADtaken { get; set; }

    }

    /// <summary>
    /// One diagnosis or procedure attached to a tooth row through ChartDetailID. Lists of these
    /// pass as whole references between DentalChartDetail and the tooth-details entries, so a
    /// change made through either side is seen by both.
    /// </summary>
    public class DentalChartDiagProcDetail:EVVETIA.Objects.Models.Master.DiagnosisProcedureModel
    {
        public Guid ID { get; set; }
        public Guid ChartDetailID { get; set; }
        public Guid DiagProcID { get; set; }        
        public DateTime ModifiedDate { get; set; }
        public Guid CreatedBy { get; set; }
        public int ToothNumber { get; set; }
        public string DiagProcAbbreviation { get; set; }

        public int DiagProcType { get; set; }
    }
}
