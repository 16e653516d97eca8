/*
 * Holds one dental chart: header data about practice, patient, vet and client, plus one
 * DentalChartDetail row per charted tooth in DentalChartDetails. The ToothDetails property turns
 * those rows into a grid and back. Reading it builds a fresh DentalChartToothDetails whose
 * per-surface PAL/PPD rows and per-category other rows carry one ToothNNN property per tooth,
 * filled by reflection from built property names. Writing it rebuilds the tooth rows from such a
 * grid and keeps only teeth that carry data. ToothMaster lists the tooth numbers both directions
 * use, so the ToothNNN property names and that list must match.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace BusinessObjects.Model.Chart
{
    public class DentalChart : BaseClass
    {
        public DentalChart()
        {
        }

        public System.Guid ID { get; set; }

        public System.Guid PracticeID { get; set; }

        public System.Guid PatientID { get; set; }
        public string PatientCode { get; set; }

        public System.Guid VetID { get; set; }

        public System.Guid ReferringVet { get; set; }

        public int DentitionID { get; set; }

        public int? CrownHeight { get; set; }

        public string WorstPDScore { get; set; }

        public bool IsRADtaken { get; set; }

        public bool IsCrownHeightRow { get; set; }
        public string CrownHeightText { get; set; }

        public bool IsWorstPDScoreRow { get; set; }
        public string WorstPDScoreText { get; set; }

        public bool IsRADtakenRow { get; set; }

        public string CheakBoxImagePath { get; set; }

        public System.DateTime Date { get; set; }

        public int PlaqueIndexID { get; set; }

        public int CalculusIndexID { get; set; }

        public int PlaqueIndexID2 { get; set; }

        public int CalculusIndexID2 { get; set; }

        public string Occlusion { get; set; }

        public System.Guid NoteID { get; set; }

        public bool IsActive { get; set; }

        public bool IsDeleted { get; set; }

        public System.Guid CreatedBy { get; set; }

        public System.DateTime CreatedDate { get; set; }

        public System.Guid ModifiedBy { get; set; }

        public System.DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Used to identify if the user has chosen the PI or CI code for the first PI and CI.
        /// </summary>
        public bool IsPICode { get; set; }

        public string LogoPath { get; set; }
        public string ChartImagePath { get; set; }
        public string DentitionName { get; set; }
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
        public string ClientName { get; set; }
        public string ClientSurName { get; set; }
        public string VetName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string StateCode { get; set; }

        public string Country { get; set; }

        public string CountryCode { get; set; }

        public string Zip { get; set; }
        public string PrimaryPhone { get; set; }
        public string AlternatePhone { get; set; }
        public string Email { get; set; }
        public string Diagnosis { get; set; }
        public string Procedure { get; set; }

        /// <summary>
        /// Reads through to NotesDetail and yields an empty string, never null, while no notes
        /// object is attached; there is no setter, so notes are changed on NotesDetail itself.
        /// </summary>
        public string Note
        {
            get
            {
                if (NotesDetail != null)
                {
                    return NotesDetail.Notes;
                }
                return string.Empty;
            }
        }
        public NotesModel NotesDetail { get; set; }

        /// <summary>
        /// May be null. The ToothDetails setter replaces this list, reusing existing row objects
        /// for teeth already present so their IDs and other fields survive.
        /// </summary>
        public List<BusinessObjects.Model.Chart.DentalChartDetail> DentalChartDetails { get; set; }

        /// <summary>
        /// Summary :   List of Tooth numbers that are mapped between the chart details and the tooth details.
        /// </summary>
        public List<int> ToothMaster = new List<int> { 101, 102, 103, 104, 105, 106, 107, 108, 109, 110,
                                                   201, 202, 203, 204, 205, 206, 207, 208, 209, 210,
                                                   301, 302, 303, 304, 305, 306, 307, 308, 309, 310, 311,
                                                   401, 402, 403, 404, 405, 406, 407, 408, 409, 410, 411};

        /// <summary>
        /// Not stored: each read builds a new grid object from DentalChartDetails, so edits to the
        /// returned object change nothing here until it is assigned back through the setter.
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
        /// Does nothing when the grid has no PAL/PPD rows (null or empty), leaving
        /// DentalChartDetails as it was even if OtherDetails holds values. Otherwise the result
        /// holds only rows whose IsValid is true, in ToothMaster order.
        /// </summary>
        private void SetToothDetails(DentalChartToothDetails value)
        {
            if (value.PALPPDDetails != null && value.PALPPDDetails.Count > 0)
            {
                // Starts from exactly one row per ToothMaster number (42 of them), so every tooth
                // named in the grid has a target row for the reflective writes.
                List<DentalChartDetail> lst = RegenerateChartDetailList();

                MapDetailsFromToothDetail(value, ref lst);

                // Cleared only after RegenerateChartDetailList has read the old rows; the rebuilt
                // list still references the reused row objects, so clearing the old list loses
                // none of their data. Other code holding the old list sees it emptied.
                if (this.DentalChartDetails != null)
                {
                    this.DentalChartDetails.Clear();
                }

                // Teeth whose row ends up with no PAL/PPD text, no positive index ID and no
                // diagnosis or procedure entries are dropped here, so an all-blank grid yields an
                // empty list.
                this.DentalChartDetails = lst.Where(a => a.IsValid).Select(a => a).ToList();
            }
        }

        /// <summary>
        /// Copies grid cells into the per-tooth rows by name. The tooth number is read from
        /// characters 5–7 of each grid property name, and the target property on DentalChartDetail
        /// is the row's FieldType name plus a suffix. For example, a Buccal row's Tooth204PPD value
        /// goes to BuccalPPD of the tooth 204 row. Each tooth number read must be in lst and each
        /// built name must exist on DentalChartDetail, as the lookups are used without checks.
        /// </summary>
        private void MapDetailsFromToothDetail(DentalChartToothDetails value, ref List<DentalChartDetail> lst)
        {
            foreach (var p in value.PALPPDDetails)
            {
                // Enum name of the surface, such as Mesial or Palatal, which becomes the prefix of
                // the DentalChartDetail property name.
                var pType = p.FieldType.ToString();

                foreach (var propInfo in p.GetType().GetProperties())
                {
                    // Only properties whose names contain Tooth are cell values; the row's
                    // descriptive fields are passed over.
                    if (propInfo != null && propInfo.Name.Contains("Tooth"))
                    {
                        int toothNo = 0;
                        string propName = string.Empty;

                        // For Tooth101PAL, Substring(5, 3) gives 101. A name too short or without
                        // digits there throws, and that property is skipped.
                        try
                        {
                            toothNo = Convert.ToInt32(propInfo.Name.Substring(5, 3));
                        }
                        catch (System.Exception)
                        {
                            continue;
                        }

                        // A Tooth property that is neither a PAL nor a PPD column is ignored.
                        if (propInfo.Name.Contains("PAL"))
                        {
                            propName = pType + "PAL";
                        }
                        else if (propInfo.Name.Contains("PPD"))
                        {
                            propName = pType + "PPD";
                        }
                        else
                        {
                            continue;
                        }
                        // Picks the row built for that tooth; SetValue then assigns the cell value
                        // as is, so the grid property type has to fit the detail property.
                        DentalChartDetail chrdtl = lst.FirstOrDefault(d => d.Tooth == toothNo);
                        object value1 = propInfo.GetValue(p);
                        chrdtl.GetType().GetProperty(propName).SetValue(chrdtl, value1, null);
                    }
                }
            }
            // Same scheme for the other categories, but only ID values and the diagnosis/procedure
            // lists are copied back. The Code and Name columns are not, so rows keep whatever
            // codes and names they already had.
            foreach (var o in value.OtherDetails)
            {
                var pType = o.FieldType.ToString();
                foreach (var propInfo in o.GetType().GetProperties())
                {
                    if (propInfo != null && propInfo.Name.Contains("Tooth"))
                    {
                        int toothNo = 0;
                        string propName = string.Empty;
                        try
                        {
                            toothNo = Convert.ToInt32(propInfo.Name.Substring(5, 3));
                        }
                        catch
                        {
                            continue;
                        }
                        // ToothNNNValueID maps to the category's ID property, e.g. Mobility to
                        // MobilityID, for every category except attachment loss, diagnosis and
                        // procedure. Value2ID names do not contain ValueID, so they fall through
                        // to the next test.
                        if (propInfo.Name.Contains("ValueID")
                            && pType != OtherDetailType.AttachmentLoss.ToString()
                            && o.FieldType != OtherDetailType.Diagnosis
                            && o.FieldType != OtherDetailType.Procedure)
                        {
                            propName = pType + "ID";
                        }
                        else if (propInfo.Name.Contains("Value2ID") && pType == OtherDetailType.Gingivalbleedingindex.ToString()
                            && o.FieldType != OtherDetailType.Diagnosis
                            && o.FieldType != OtherDetailType.Procedure)
                        {
                            propName = pType + "2ID";
                        }
                        else if (propInfo.Name.Contains("Value") && propInfo.Name == propInfo.Name.Substring(0,13) && pType == OtherDetailType.AttachmentLoss.ToString()
                            && o.FieldType != OtherDetailType.Diagnosis
                            && o.FieldType != OtherDetailType.Procedure)
                        {
                            propName = pType + "ID";
                        }
                        else if (propInfo.Name.Contains("Value2") && propInfo.Name == propInfo.Name.Substring(0,14) && pType == OtherDetailType.AttachmentLoss.ToString()
                            && o.FieldType != OtherDetailType.Diagnosis
                            && o.FieldType != OtherDetailType.Procedure)
                        {
                            propName = pType + "2ID";
                        }
                        else if (propInfo.Name.Contains("DiagProcDetails")
                            && (o.FieldType == OtherDetailType.Diagnosis || o.FieldType == OtherDetailType.Procedure))
                        {
                            propName = pType + "Details";
                        }
                        else
                        {
                            continue;
                        }
                        DentalChartDetail chrdtl = lst.FirstOrDefault(d => d.Tooth == toothNo);
                        object value1 = propInfo.GetValue(o);
                        chrdtl.GetType().GetProperty(propName).SetValue(chrdtl, value1, null);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the grid from the tooth rows. For each detail row whose tooth is in ToothMaster,
        /// it writes that row's values into the ToothNNN properties of the matching grid rows. With
        /// DentalChartDetails null or empty, the new grid is returned unfilled. Rows for teeth
        /// outside ToothMaster are skipped, since the grid has no properties for them.
        /// </summary>
        private DentalChartToothDetails GetToothDetails()
        {
            DentalChartToothDetails val = new DentalChartToothDetails();
            if (DentalChartDetails != null)
            {
                if (DentalChartDetails.Count > 0)
                {
                    // Expects the newly created grid to already hold a row of each PALPPDType and
                    // OtherDetailType looked up here, because the writes below use these results
                    // without null checks.
                    var palAndPpdMesial = val.PALPPDDetails.FirstOrDefault(d => d.FieldType == PALPPDType.Mesial);
                    var palAndPpdBuccal = val.PALPPDDetails.FirstOrDefault(d => d.FieldType == PALPPDType.Buccal);
                    var palAndPpdDistal = val.PALPPDDetails.FirstOrDefault(d => d.FieldType == PALPPDType.Distal);
                    var palAndPpdPalatal = val.PALPPDDetails.FirstOrDefault(d => d.FieldType == PALPPDType.Palatal);
                    var furcation = val.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.FurcationExposure);
                    var mobility = val.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.Mobility);
                    var GingivitisIndex = val.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.GingivitisIndex);
                    var PeriodontalDisease = val.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.PeriodontalDisease);
                    var Gingivalbleedingindex = val.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.Gingivalbleedingindex);
                    var Diagnosis = val.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.Diagnosis);
                    var Procedure = val.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.Procedure);
                    var AttachmentLoss = val.OtherDetails.FirstOrDefault(d => d.FieldType == OtherDetailType.AttachmentLoss);
                    // Property name patterns in which {0} is the tooth number, so tooth 305 gives
                    // Tooth305PAL, Tooth305ValueID and so on.
                    string fmtPAL = "Tooth{0}PAL";
                    string fmtPPD = "Tooth{0}PPD";
                    string fmtValueID = "Tooth{0}ValueID";
                    string fmtValueCode = "Tooth{0}ValueCode";
                    string fmtValueName = "Tooth{0}ValueName";
                    string fmtValueDiagProcDetails = "Tooth{0}DiagProcDetails";
                    string fmtValue2ID = "Tooth{0}Value2ID";
                    string fmtValue2Code = "Tooth{0}Value2Code";
                    string fmtValue2Name = "Tooth{0}Value2Name";
                    string fmtValue2 = "Tooth{0}Value2";
                    string fmtValue = "Tooth{0}Value";

                    foreach (var obj in this.DentalChartDetails)
                    {
                        if (this.ToothMaster.Exists(i => i == obj.Tooth))
                        {
                            string prpPAL = string.Format(fmtPAL, obj.Tooth.ToString());
                            string prpPPD = string.Format(fmtPPD, obj.Tooth.ToString());
                            string prpValueID = string.Format(fmtValueID, obj.Tooth.ToString());
                            string prpValueCode = string.Format(fmtValueCode, obj.Tooth.ToString());
                            string prpValueName = string.Format(fmtValueName, obj.Tooth.ToString());
                            string prpValue2ID = string.Format(fmtValue2ID, obj.Tooth.ToString());
                            string prpValue2Code = string.Format(fmtValue2Code, obj.Tooth.ToString());
                            string prpValue2Name = string.Format(fmtValue2Name, obj.Tooth.ToString());
                            string prpValueDiagProcDetails = string.Format(fmtValueDiagProcDetails, obj.Tooth.ToString());
                            string prpValue = string.Format(fmtValue, obj.Tooth.ToString());
                            string prpValue2 = string.Format(fmtValue2, obj.Tooth.ToString());
                            // Each surface row receives this tooth's PAL and PPD for that surface;
                            // e.g. MesialPAL of tooth 305 goes to Tooth305PAL on the Mesial row.
                            palAndPpdMesial.GetType().GetProperty(prpPAL).SetValue(palAndPpdMesial, obj.MesialPAL, null);
                            palAndPpdMesial.GetType().GetProperty(prpPPD).SetValue(palAndPpdMesial, obj.MesialPPD, null);

                            palAndPpdBuccal.GetType().GetProperty(prpPAL).SetValue(palAndPpdBuccal, obj.BuccalPAL, null);
                            palAndPpdBuccal.GetType().GetProperty(prpPPD).SetValue(palAndPpdBuccal, obj.BuccalPPD, null);

                            palAndPpdDistal.GetType().GetProperty(prpPAL).SetValue(palAndPpdDistal, obj.DistalPAL, null);
                            palAndPpdDistal.GetType().GetProperty(prpPPD).SetValue(palAndPpdDistal, obj.DistalPPD, null);

                            palAndPpdPalatal.GetType().GetProperty(prpPAL).SetValue(palAndPpdPalatal, obj.PalatalPAL, null);
                            palAndPpdPalatal.GetType().GetProperty(prpPPD).SetValue(palAndPpdPalatal, obj.PalatalPPD, null);


                            // The four single-index categories each receive ID, code and name in
                            // the ToothNNNValueID, ValueCode and ValueName columns.
                            furcation.GetType().GetProperty(prpValueID).SetValue(furcation, obj.FurcationExposureID, null);
                            furcation.GetType().GetProperty(prpValueCode).SetValue(furcation, obj.FurcationExposureCode, null);
                            furcation.GetType().GetProperty(prpValueName).SetValue(furcation, obj.FurcationExposureName, null);

                            mobility.GetType().GetProperty(prpValueID).SetValue(mobility, obj.MobilityID, null);
                            mobility.GetType().GetProperty(prpValueCode).SetValue(mobility, obj.MobilityCode, null);
                            mobility.GetType().GetProperty(prpValueName).SetValue(mobility, obj.MobilityName, null);

                            GingivitisIndex.GetType().GetProperty(prpValueID).SetValue(GingivitisIndex, obj.GingivitisIndexID, null);
                            GingivitisIndex.GetType().GetProperty(prpValueCode).SetValue(GingivitisIndex, obj.GingivitisIndexCode, null);
                            GingivitisIndex.GetType().GetProperty(prpValueName).SetValue(GingivitisIndex, obj.GingivitisIndexName, null);

                            PeriodontalDisease.GetType().GetProperty(prpValueID).SetValue(PeriodontalDisease, obj.PeriodontalDiseaseID, null);
                            PeriodontalDisease.GetType().GetProperty(prpValueCode).SetValue(PeriodontalDisease, obj.PeriodontalDiseaseCode, null);
                            PeriodontalDisease.GetType().GetProperty(prpValueName).SetValue(PeriodontalDisease, obj.PeriodontalDiseaseName, null);

                            // Gingival bleeding also carries a second index in the Value2 columns.
                            Gingivalbleedingindex.GetType().GetProperty(prpValueID).SetValue(Gingivalbleedingindex, obj.GingivalbleedingindexID, null);
                            Gingivalbleedingindex.GetType().GetProperty(prpValueCode).SetValue(Gingivalbleedingindex, obj.GingivalbleedingindexCode, null);
                            Gingivalbleedingindex.GetType().GetProperty(prpValueName).SetValue(Gingivalbleedingindex, obj.GingivalbleedingindexName, null);
                            Gingivalbleedingindex.GetType().GetProperty(prpValue2ID).SetValue(Gingivalbleedingindex, obj.Gingivalbleedingindex2ID, null);
                            Gingivalbleedingindex.GetType().GetProperty(prpValue2Code).SetValue(Gingivalbleedingindex, obj.Gingivalbleedingindex2Code, null);
                            Gingivalbleedingindex.GetType().GetProperty(prpValue2Name).SetValue(Gingivalbleedingindex, obj.Gingivalbleedingindex2Name, null);
                            // Attachment loss writes its IDs to ToothNNNValue and ToothNNNValue2
                            // rather than ValueID, matching how MapDetailsFromToothDetail reads
                            // them back.
                            AttachmentLoss.GetType().GetProperty(prpValue).SetValue(AttachmentLoss, obj.AttachmentLossID, null);
                            AttachmentLoss.GetType().GetProperty(prpValueCode).SetValue(AttachmentLoss, obj.AttachmentLossCode, null);
                            AttachmentLoss.GetType().GetProperty(prpValueName).SetValue(AttachmentLoss, obj.AttachmentLossName, null);
                            AttachmentLoss.GetType().GetProperty(prpValue2).SetValue(AttachmentLoss, obj.AttachmentLoss2ID, null);
                            AttachmentLoss.GetType().GetProperty(prpValue2Code).SetValue(AttachmentLoss, obj.AttachmentLoss2Code, null);
                            AttachmentLoss.GetType().GetProperty(prpValue2Name).SetValue(AttachmentLoss, obj.AttachmentLoss2Name, null);
                            // Lists are written only when non-empty, so for a tooth with no
                            // diagnoses or procedures the grid cell keeps its initial value.
                            if (obj.DiagnosisDetails != null && obj.DiagnosisDetails.Count > 0)
                            {
                                Diagnosis.GetType().GetProperty(prpValueDiagProcDetails).SetValue(Diagnosis, obj.DiagnosisDetails, null);
                            }
                            if (obj.ProcedureDetails != null && obj.ProcedureDetails.Count > 0)
                            {
                                Procedure.GetType().GetProperty(prpValueDiagProcDetails).SetValue(Procedure, obj.ProcedureDetails, null);
                            }
                        }
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Returns 42 rows in ToothMaster order. An existing row is reused (the first with that
        /// tooth number if several share it), and each missing tooth gets a new empty row tied to
        /// this chart's ID. Rows in DentalChartDetails for teeth outside ToothMaster are not
        /// carried over.
        /// </summary>
        private List<DentalChartDetail> RegenerateChartDetailList()
        {
            List<DentalChartDetail> lst = new List<DentalChartDetail>();

            foreach (var i in ToothMaster)
            {
                if (DentalChartDetails == null || !DentalChartDetails.Exists(a => a.Tooth == i))
                {
                    DentalChartDetail newDtl = new DentalChartDetail();
                    newDtl.DentalChartID = this.ID;
                    newDtl.Tooth = i;
                    lst.Add(newDtl);
                }
                else
                {
                    lst.Add(DentalChartDetails.FirstOrDefault(a => a.Tooth == i));
                }
            }

            return lst;
        }
    }
}
