/*
 * Builds colored SVG dental-chart images for a patient from recorded diagnoses and procedures.
 * CreateImage picks which quadrants to draw in one of two ways. It either takes the first digit of
 * each record's button id and fills in the rest of that 1–4 or 5–8 set, or it uses the currently
 * selected quadrant tab. For each quadrant it loads a species- and dentition-specific SVG template
 * from the user's base path, lets fillToothColor edit the XmlDocument for the matching records in
 * a fixed order, and hands the document to LoadDentalChart. When the view's dentition combo is
 * Permanent, it changes BtnId on the records passed in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.Views.Partial.Chart;
using EVVETIA.Win.ViewModels.Base;


namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// Reads selection state from the bound _AddDentalChart view, so the casts throw if View is
        /// any other type. pAutosave is only passed on in the TabIndex-14 path; the other path
        /// always passes false.
        /// </summary>
        public void CreateImage(List<DiagnosisProcedure> diagProc, Guid PatientID, int dentitionId, int SpeciesID,
            List<DiagnosisProcedureColorDetail> lstDiagColors, List<DiagnosisProcedureColorDetail> lstProcedureColors,
            bool pAutosave = false)
        {
            var currentView = (_AddDentalChart)View;
            // When the save button's TabIndex is 14, every affected quadrant is redrawn from
            // diagProc; otherwise only the quadrant of the selected tab is redrawn.
            if (currentView.btnSave.TabIndex == 14)
            {
                var appPath = currentUser.BasePath;
                var quadrantToModified = new List<int>();

                // For Permanent dentition, ids under 500 are shifted by 400, e.g. "108" becomes
                // "508", so three-digit ids move into quadrants 5–8. Ids already at 500 or more
                // are left alone, so running the shift again does not move them twice.
                if (Convert.ToInt32(currentView.rcbDentitionType.SelectedValue) == Convert.ToInt32(EVVETIA.Objects.Constants.DentitionType.Permanent))
                {
                    diagProc.ForEach(x =>
                    {
                        x.BtnId = (Convert.ToInt32(x.BtnId) < 500) ? (Convert.ToInt32(x.BtnId) + 400).ToString() : x.BtnId;
                    });
                }

                foreach (DiagnosisProcedure item in diagProc)
                {
                    // The first character of BtnId is read as the quadrant number; Substring
                    // throws on an empty id and Convert.ToInt32 throws on a non-digit.
                    quadrantToModified.Add(Convert.ToInt32(item.BtnId.Substring(0, 1)));
                }

                // Distinct is deferred, so q.Count() below counts the list as it is at that
                // moment, before any quadrants are added.
                var q = quadrantToModified.Distinct();
                // With no records, quadrants 1–4 are all drawn with no coloring.
                if (quadrantToModified.Count == 0)
                {
                    for (int i = 1; i <= 4; i++)
                    {
                        quadrantToModified.Add(i);
                    }
                }
                else
                {
                    int FromQuadrant;
                    FromQuadrant = quadrantToModified.FirstOrDefault();
                    // The first record's quadrant decides which set is completed. Records in {6}
                    // yield 6, then 5, 7 and 8 are added; records in {2,3} yield 1 and 4 added.
                    // When four distinct quadrants are already present, nothing is added,
                    // whichever sets they come from.
                    if (FromQuadrant != 0 && q.Count() != 4)
                    {
                        if (FromQuadrant <= 4)
                        {
                            for (int i = 1; i <= 4; i++)
                            {
                                // FirstOrDefault returns 0 when i is absent, which works as a test
                                // because i is never 0.
                                if (quadrantToModified.FirstOrDefault(x => x == i) == 0)
                                {
                                    quadrantToModified.Add(i);
                                }
                            }
                        }
                        else
                        {
                            for (int i = 5; i <= 8; i++)
                            {
                                if (quadrantToModified.FirstOrDefault(x => x == i) == 0)
                                {
                                    quadrantToModified.Add(i);
                                }
                            }
                        }
                    }
                }

                // Re-evaluated so the loop sees the added quadrants, in the order each first
                // appears in the list.
                q = quadrantToModified.Distinct();
                if (q != null && q.Count() > 0)
                {
                    string ChartDefaultImagePath = @"System\Image\DentalChart\";

                    string SvgFileName = "";
                    string SpeciesSign = "";
                    string Dentition = "";

                    // The dentition letter comes from the dentitionId argument, while the BtnId
                    // shift and dentitionId1 below read the view's combo box instead.
                    if (dentitionId == (int)EVVETIA.Objects.Constants.DentitionType.Deciduous) //Pedo
                    {
                        Dentition = "P";
                    }
                    else
                    {
                        Dentition = "D";
                    }

                    // Species 1 gives "C"; every other id gives "F".
                    if (SpeciesID == 1) //Canine
                    {
                        SpeciesSign = "C";
                    }
                    else
                    {
                        SpeciesSign = "F";
                    }

                    foreach (var quadrant in q)
                    {
                        ///below switch statement invokes a particular svg file based on species selected ie.Cat or Dog and Dentition - Deciduous or Pedo
                        switch (quadrant)
                        {
                            case 1://maxillary Right
                            case 5:
                                SvgFileName = SpeciesSign + Dentition + "MaxR.svg";
                                break;
                            case 4: //mandibular Right
                            case 8:
                                SvgFileName = SpeciesSign + Dentition + "ManR.svg";
                                break;
                            case 2: //maxillary Left
                            case 6:
                                SvgFileName = SpeciesSign + Dentition + "MaxL.svg";
                                break;
                            case 3: //mandibular Left
                            case 7:
                                SvgFileName = SpeciesSign + Dentition + "ManL.svg";
                                break;
                        }

                        // Example: SpeciesID 1, a Deciduous dentitionId and quadrant 2 give
                        // CPMaxL.svg under appPath\System\Image\DentalChart. A quadrant outside
                        // 1–8 matches no case and keeps the previous file name, or the empty one
                        // on the first pass.
                        var fullPath = Path.Combine(appPath, ChartDefaultImagePath, SvgFileName);

                        // A fresh document is loaded for each quadrant, so coloring applied for
                        // one quadrant does not appear in another's document.
                        XmlDocument doc = new XmlDocument();

                        // Ignoring DTDs lets a template that has a DOCTYPE load, where the default
                        // Prohibit setting would make the reader throw.
                        var settings = new XmlReaderSettings
                        {
                            DtdProcessing = DtdProcessing.Ignore
                        };

                        // File.OpenRead throws if the template file does not exist, which ends the
                        // whole call.
                        using (var stream = File.OpenRead(fullPath))
                        {
                            doc.Load(XmlReader.Create(stream, settings));
                        }

                        // Runs again for every quadrant; ids already shifted to 500 or more are
                        // unaffected.
                        if (Convert.ToInt32(currentView.rcbDentitionType.SelectedValue) == Convert.ToInt32(EVVETIA.Objects.Constants.DentitionType.Permanent))
                        {
                            diagProc.ForEach(x =>
                            {
                                x.BtnId = (Convert.ToInt32(x.BtnId) < 500) ? (Convert.ToInt32(x.BtnId) + 400).ToString() : x.BtnId;
                            });
                        }

                        // Records belong to this quadrant when the first character of BtnId equals
                        // the quadrant digit.
                        List<DiagnosisProcedure> listOfData = diagProc.Where(p => (p.BtnId.Substring(0, 1) == quadrant.ToString())).
                            ToList().OrderBy(x=> x.DiagProcModifiedDate).ToList();
                        int dentitionId1 = Convert.ToInt32(((_AddDentalChart)View).rcbDentitionType.SelectedValue);

                        // pToothName is reset before each quadrant, and each quadrant gets a new
                        // lstcoloredTeeth that fillToothColor receives by ref.
                        pToothName = string.Empty;
                        List<ToothColor> lstcoloredTeeth = new List<ToothColor>();

                        // The second OrderBy is a stable sort on Type, so records are grouped by
                        // Type and sorted by BtnId as a string within each group. Records with
                        // equal Type and BtnId keep their modified-date order, e.g. two "512"
                        // entries run oldest first.
                        foreach (var result in listOfData.OrderBy(p => p.BtnId).OrderBy(p => p.Type))
                        {
                            // Diagnosis records take their colors from lstDiagColors; any other
                            // Type uses lstProcedureColors.
                            if (result.Type == "Diagnosis")
                            {
                                fillToothColor(lstDiagColors, result.DiagProcId, result.BtnId, doc, dentitionId1,ref lstcoloredTeeth);
                            }
                            else
                            {
                                fillToothColor(lstProcedureColors, result.DiagProcId, result.BtnId, doc, dentitionId1, ref lstcoloredTeeth);
                            }
                        }
                        // LoadDentalChart receives the colored document together with its quadrant
                        // number.
                        LoadDentalChart(dentitionId, SpeciesID, doc, quadrant, pAutosave);
                    }
                }
            }
            else
            {
                // Only one quadrant is drawn in this path, chosen from the selected tab.
                var appPath = currentUser.BasePath;
                var quadrantToModified = new List<int>();
                string SvgFileName = "";
                string SpeciesSign = "";
                string Dentition = "";
                string TemporaryChartImagePath = @"System\Image\DentalChart\";

                if (dentitionId == (int)EVVETIA.Objects.Constants.DentitionType.Deciduous) //Pedo
                {
                    Dentition = "P";
                }
                else
                {
                    Dentition = "D";
                }

                // Tab names map to quadrants 1–4 for Deciduous dentition and 5–8 otherwise, e.g.
                // "ManL" gives 3 or 7. A name that matches none leaves the list empty, so nothing
                // is drawn.
                var quadrantTabName = GetRadTabName(((_AddDentalChart)View).radTabControl.SelectedIndex);

                if (quadrantTabName == "MaxR")
                {
                    if (Dentition == "P")
                    {
                        quadrantToModified.Add(Convert.ToInt32(1));
                    }
                    else
                    {
                        quadrantToModified.Add(Convert.ToInt32(5));
                    }
                }
                else if (quadrantTabName == "ManR")
                {
                    if (Dentition == "P")
                    {
                        quadrantToModified.Add(Convert.ToInt32(4));
                    }
                    else
                    {
                        quadrantToModified.Add(Convert.ToInt32(8));
                    }
                }
                else if (quadrantTabName == "MaxL")
                {
                    if (Dentition == "P")
                    {
                        quadrantToModified.Add(Convert.ToInt32(2));
                    }
                    else
                    {
                        quadrantToModified.Add(Convert.ToInt32(6));
                    }
                }
                else if (quadrantTabName == "ManL")
                {
                    if (Dentition == "P")
                    {
                        quadrantToModified.Add(Convert.ToInt32(3));
                    }
                    else
                    {
                        quadrantToModified.Add(Convert.ToInt32(7));
                    }
                }
                var q = quadrantToModified.Distinct();

                // At most one quadrant is in q here, so the loop runs once or not at all.
                if (q != null && q.Count() > 0)
                {
                    if (SpeciesID == 1) //Canine
                    {
                        SpeciesSign = "C";
                    }
                    else
                    {
                        SpeciesSign = "F";
                    }

                    foreach (var quadrant in q)
                    {
                        switch (quadrant)
                        {
                            case 1://maxillary Right
                            case 5:
                                SvgFileName = SpeciesSign + Dentition + "MaxR.svg";
                                break;
                            case 4: //mandibular Right
                            case 8:
                                SvgFileName = SpeciesSign + Dentition + "ManR.svg";
                                break;
                            case 2: //maxillary Left
                            case 6:
                                SvgFileName = SpeciesSign + Dentition + "MaxL.svg";
                                break;
                            case 3: //mandibular Left
                            case 7:
                                SvgFileName = SpeciesSign + Dentition + "ManL.svg";
                                break;
                        }

                        // Template choice and loading follow the same rules as the full redraw
                        // path.
                        var fullPath = Path.Combine(appPath, TemporaryChartImagePath, SvgFileName);

                        XmlDocument doc = new XmlDocument();

                        var settings = new XmlReaderSettings
                        {
                            DtdProcessing = DtdProcessing.Ignore
                        };

                        using (var stream = File.OpenRead(fullPath))
                        {
                            doc.Load(XmlReader.Create(stream, settings));
                        }

                        // This path has not shifted BtnId before, so the Permanent shift first
                        // happens here, before filtering.
                        if (Convert.ToInt32(((_AddDentalChart)View).rcbDentitionType.SelectedValue) == Convert.ToInt32(EVVETIA.Objects.Constants.DentitionType.Permanent))
                        {
                            diagProc.ForEach(x =>
                            {
                                x.BtnId = (Convert.ToInt32(x.BtnId) < 500) ? (Convert.ToInt32(x.BtnId) + 400).ToString() : x.BtnId;
                            });
                        }

                        List<DiagnosisProcedure> listOfData = diagProc.Where(p => (p.BtnId.Substring(0, 1) == quadrant.ToString())).
                            ToList().
                            OrderBy(x => x.DiagProcModifiedDate).ToList();
                        int dentitionId1 = Convert.ToInt32(((_AddDentalChart)View).rcbDentitionType.SelectedValue);
                        pToothName = string.Empty;
                        List<ToothColor> lstcoloredTeeth = new List<ToothColor>();

                        // Same ordering as the full redraw path: Type, then BtnId, then modified
                        // date.
                        foreach (var result in listOfData.OrderBy(p => p.BtnId).OrderBy(p => p.Type))
                        {
                            if (result.Type == "Diagnosis")
                            {
                                fillToothColor(lstDiagColors, result.DiagProcId, result.BtnId, doc, dentitionId1, ref lstcoloredTeeth);
                            }
                            else
                            {
                                fillToothColor(lstProcedureColors, result.DiagProcId, result.BtnId, doc, dentitionId1, ref lstcoloredTeeth);
                            }
                        }
                        // Autosave is always off when only the selected tab is redrawn.
                        LoadDentalChart(dentitionId, SpeciesID, doc, quadrant, false);
                    }
                }
            }
        }
    }
}
