/*
 * Runs the diagnosis/procedure popup of the dental chart view model. ShowData reads a clicked
 * RadButton's name to work out a quadrant, a popup title and which of four button rows stays
 * visible, then opens the popup. CategoryShowData turns the category checkboxes into a
 * comma-separated ID string, with "ALL" never ticked alongside other categories, and reloads
 * abbreviations by it. DiagProcCheckChange gives checked grid rows increasing timestamps, and
 * CreateDiagnosisProList creates entries for one tooth or for every default tooth button, closes
 * the popup and marks the active quadrant tab as edited. ShowData, CategoryShowData and
 * CreateDiagnosisProList return early, doing nothing, when no internet connection is available.
 */
using EVVETIA.Objects;
using EVVETIA.Objects.Models.Chart;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Win.BusinessLogic;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views;
using EVVETIA.Win.Views.Partial.Chart;
using BusinessObjects;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using Telerik.Windows.Controls.GridView;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
        /// <summary>
        /// The sender must be a CheckBox, or the cast below throws. Ticking "ALL" unticks every
        /// other category, and ticking any other category unticks "ALL" while leaving the rest as
        /// they were. For example, with categories 5 and 7 ticked, CategoryIDs becomes "5,7".
        /// </summary>
        private void CategoryShowData(object searchText)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            // CategoryIDs is cleared here because the loop below appends to it.
            TotalCount = "";
            CategoryIDs = string.Empty;
            if (((System.Windows.Controls.CheckBox)searchText).Content.Equals("ALL"))
            {

                // The Select sets IsSelected on each item in place, and ToList forces it to run
                // before the list is reassigned.
                this.DiagnosisCategorylist = this.DiagnosisCategorylist.Select(c => { c.IsSelected = c.CategoryName.Equals("ALL"); return c; }).ToList();
            }
            else
            {
                this.DiagnosisCategorylist = this.DiagnosisCategorylist.Select(c => { c.IsSelected = !(c.CategoryName.Equals("ALL")) && c.IsSelected; return c; }).ToList();
            }
            // Raised so the bound checkboxes show the selection after "ALL" has been made
            // exclusive.
            OnPropertyChanged("DiagnosisCategorylist");
            if (DiagnosisCategorylist.Count != 0)
            {
                for (int i = 0; i < DiagnosisCategorylist.Count; i++)
                {
                    if (DiagnosisCategorylist[i].IsSelected)
                    {
                        // Each selected ID is followed by a comma, giving e.g. "5,7,".
                        CategoryIDs = CategoryIDs + DiagnosisCategorylist[i].CategoryID.ToString() + ",";
                    }
                }
                if (CategoryIDs != "")
                {
                    // Strips the trailing comma: "5,7," becomes "5,7".
                    CategoryIDs = CategoryIDs.Substring(0, CategoryIDs.Length - 1);
                }
                else
                {
                    // No category is ticked, for example after the last one was unticked, so the
                    // string falls back to "0" and "ALL" is ticked again.
                    CategoryIDs = "0";
                    this.DiagnosisCategorylist = this.DiagnosisCategorylist.Select(c => { c.IsSelected = c.CategoryName.Equals("ALL"); return c; }).ToList();
                }
            }
            else
            {
                // An empty category list also yields "0".
                CategoryIDs = "0";
            }

            UpdateAbbreviationByChartTypeIDandCategory(CategoryIDs);
        }
        /// <summary>
        /// Button names carry their meaning: characters 3 to 5 are a tooth or quadrant code and
        /// everything from index 6 on is the list type. For "btn101Diagnosis", the code is "101",
        /// pListType is "Diagnosis" and the quadrant is Left Maxilla. A name shorter than 6
        /// characters makes Substring throw.
        /// </summary>
        private void ShowData(object searchText)
        {
            IGenericView pViewCurrent = View;

            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            _AddDentalChart pView = (_AddDentalChart)View;
            string listTypeCategory = string.Empty;

            pListType = string.Empty;
            pButtionname = string.Empty;
            // A sender that is not a RadButton only clears pListType and pButtionname; no popup
            // opens.
            if (searchText is RadButton)
            {
                RadButton btnname = (RadButton)searchText;
                pButtionname = btnname.Name;
                pDiagnosisToothname = btnname.Name.ToString();
                pListType = btnname.Name.Substring(6);
                // Only the first character of the code picks the quadrant: 1 or L is Left Maxilla,
                // 2 or R is Right Maxilla, 4 or X is Left Mandible, 3 or Y is Right Mandible. Any
                // other character leaves listTypeCategory empty, and the final else branch below
                // then handles it.
                if (btnname.Name.Substring(3, 3).StartsWith("1"))
                    listTypeCategory = "Left Maxilla";
                else if (btnname.Name.Substring(3, 3).StartsWith("L"))
                    listTypeCategory = "Left Maxilla";
                else if (btnname.Name.Substring(3, 3).StartsWith("2"))
                    listTypeCategory = "Right Maxilla";
                else if (btnname.Name.Substring(3, 3).StartsWith("R"))
                    listTypeCategory = "Right Maxilla";
                else if (btnname.Name.Substring(3, 3).StartsWith("4"))
                    listTypeCategory = "Left Mandible";
                else if (btnname.Name.Substring(3, 3).StartsWith("X"))
                    listTypeCategory = "Left Mandible";
                else if (btnname.Name.Substring(3, 3).StartsWith("3"))
                    listTypeCategory = "Right Mandible";
                else if (btnname.Name.Substring(3, 3).StartsWith("Y"))
                    listTypeCategory = "Right Mandible";


                // Both species branches build the title the same way, so the species does not
                // change the result. The txtSpecies Content must not be null here.
                if (pView.txtSpecies.Content.ToString() == "Feline")
                {
                    if (pView.rcbDentitionType.Text != "Permanent")
                    {
                        // For non-permanent dentition the first digit is remapped 1→5, 2→6, 3→7,
                        // 4→8 and the other two characters are kept. So "101" becomes "501" and
                        // the title is "Diagnosis  501". Letter codes such as "Lem" pass through
                        // unchanged.
                        string pSru = (btnname.Name.Substring(4, 2));
                        string pNomenclatureCatsStd = btnname.Name.Substring(3, 3);
                        string pSthru = pNomenclatureCatsStd.Substring(0, 1).Replace('1', '5').Replace('2', '6').Replace('3', '7').Replace('4', '8');
                        string pNomenclatureCats = pSthru + pSru;
                        pTitle = pListType + "  " + pNomenclatureCats;
                    }
                    else
                    { pTitle = pListType + "  " + btnname.Name.Substring(3, 3); }
                }
                else
                {
                    if (pView.rcbDentitionType.Text != "Permanent")
                    {
                        string pSru = btnname.Name.Substring(4, 2);
                        string pNomenclatureCatsStd = btnname.Name.Substring(3, 3);
                        string pSthru = pNomenclatureCatsStd.Substring(0, 1).Replace('1', '5').Replace('2', '6').Replace('3', '7').Replace('4', '8');
                        string pNomenclatureCats = pSthru + pSru;
                        pTitle = pListType + "  " + pNomenclatureCats;
                    }
                    else
                    {
                        pTitle = pListType + "  " + btnname.Name.Substring(3, 3);
                    }
                }

                // A quadrant-wide button, such as btnLemDiagnosis or btnLemProcedure, uses the
                // bare list type as its title and expands only its own row (btnrow0 to btnrow3) to
                // star height. A single tooth collapses all four rows.
                if (listTypeCategory == "Left Maxilla")
                {
                    if (pButtionname == "btnLemDiagnosis" || pButtionname == "btnLemProcedure")
                    {
                        pTitle = pListType;
                        ((_AddDentalChart)pViewCurrent).btnrow0.Height = new System.Windows.GridLength(1, GridUnitType.Star);
                        ((_AddDentalChart)pViewCurrent).btnrow1.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow2.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow3.Height = new System.Windows.GridLength(0);
                    }
                    else
                    {
                        ((_AddDentalChart)pViewCurrent).btnrow0.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow1.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow2.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow3.Height = new System.Windows.GridLength(0);
                    }
                }
                else if (listTypeCategory == "Right Maxilla")
                {
                    if (pButtionname == "btnRemDiagnosis" || pButtionname == "btnRemProcedure")
                    {
                        pTitle = pListType;
                        ((_AddDentalChart)pViewCurrent).btnrow0.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow1.Height = new System.Windows.GridLength(1, GridUnitType.Star);
                        ((_AddDentalChart)pViewCurrent).btnrow2.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow3.Height = new System.Windows.GridLength(0);
                    }
                    else
                    {
                        ((_AddDentalChart)pViewCurrent).btnrow0.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow1.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow2.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow3.Height = new System.Windows.GridLength(0);
                    }
                }
                else if (listTypeCategory == "Left Mandible")
                {
                    if (pButtionname == "btnXmaDiagnosis" || pButtionname == "btnXmaProcedure")
                    {
                        pTitle = pListType;
                        ((_AddDentalChart)pViewCurrent).btnrow0.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow1.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow2.Height = new System.Windows.GridLength(1, GridUnitType.Star);
                        ((_AddDentalChart)pViewCurrent).btnrow3.Height = new System.Windows.GridLength(0);
                    }
                    else
                    {
                        ((_AddDentalChart)pViewCurrent).btnrow0.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow1.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow2.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow3.Height = new System.Windows.GridLength(0);
                    }
                }
                else
                {
                    // This branch covers Right Mandible and also names whose quadrant character
                    // matched nothing.
                    if (pButtionname == "btnYmaDiagnosis" || pButtionname == "btnYmaProcedure")
                    {
                        pTitle = pListType;
                        ((_AddDentalChart)pViewCurrent).btnrow0.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow1.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow2.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow3.Height = new System.Windows.GridLength(1, GridUnitType.Star);
                    }
                    else
                    {
                        ((_AddDentalChart)pViewCurrent).btnrow0.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow1.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow2.Height = new System.Windows.GridLength(0);
                        ((_AddDentalChart)pViewCurrent).btnrow3.Height = new System.Windows.GridLength(0);
                    }
                }

                // OpenPopup copies pTitle into the popup label, so the title has to be final
                // before this call.
                OpenPopup();
                UpdateAbbreviationByChartTypeID();
            }
        }
        /// <summary>
        /// Opening the popup disables both this view and the main window, so the popup is the only
        /// place the user can act until they are enabled again. CategoryIDs is reset to null on
        /// each opening.
        /// </summary>
        private void OpenPopup()
        {
            CategoryIDs = null;
            ((_AddDentalChart)View).popup.IsOpen = true;
            ((_AddDentalChart)View).IsEnabled = false;
            // The main window must be of type Main; otherwise win is null and the next line
            // throws.
            var win = System.Windows.Application.Current.MainWindow as Main;
            win.IsEnabled = false;
            win.ResizeMode = ResizeMode.CanResize;
            ((_AddDentalChart)View).lblbtnname.Content = pTitle;
        }

        private void DiagProcCheckChange(object sender)
        {
            // The sender is expected to be a boxed Guid holding the row ID; anything else makes
            // the cast throw.
            Guid id = (Guid) sender;
            // Searches only the grid rows that are DiagnosisProcedureModel items. The match is by
            // ID, so the sort order does not change which row is found.
            var item = ((_AddDentalChart)View).rgvDiagnosis.Items.OfType<DiagnosisProcedureModel>().OrderByDescending(x => x.ModifiedDate).ToList().FirstOrDefault(x => x.ID == id);
            if (item != null)
            {
                if (item.IsChecked)
                {
                    // The first check seeds DiagProcDate with the current UTC time, and every
                    // check then adds 60 seconds, so checked rows get strictly increasing
                    // ModifiedDate values. For example, a seed of 10:00:00 gives 10:01:00 for the
                    // first check and 10:02:00 for the second. Unchecking a row leaves its date as
                    // it is.
                    DiagProcDate = DiagProcDate == null ? DateTime.UtcNow : DiagProcDate;
                    DiagProcDate = DiagProcDate?.AddSeconds(60);
                    // A "TBT" row is stamped 120 minutes past the counter. Checked at 10:01, it
                    // gets 12:01, which sorts after any row checked in the next 119 checks.
                    if (item.Abbreviation == "TBT")
                    {
                        item.ModifiedDate = DiagProcDate.Value.AddMinutes(120);
                    }
                    else
                    {
                        item.ModifiedDate = DiagProcDate.Value;
                    }
                }
            }
        }

        private void CreateDiagnosisProList()
        {
            _AddDentalChart pView = (_AddDentalChart)View;
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            TotalCount = "";

            // Makes the popup's save button the default button.
            pView.btnpopupsave.IsDefault = true;
            string str = ((_AddDentalChart)View).lblRadPathButton.Content.ToString();
            int i;
            // A numeric label means a single tooth, e.g. "204" leads to CreateDiagProc("204").
            // Otherwise an entry is made for every RadPathButton in the chart panel that is marked
            // IsDefault and whose name does not start with "btn", using its Content as the tooth.
            if (!int.TryParse(str, out i))
            {
                foreach (var item in ((_AddDentalChart)View).pnlDentalChart.ChildrenOfType<RadPathButton>().Where((RadPathButton c) => (c.IsDefault) && !(c.Name.StartsWith("btn"))).Select(rpb => rpb.Content))
                {
                    CreateDiagProc(item.ToString());
                }
            }
            else
            {
                CreateDiagProc(str);
            }

            // The popup is closed and IsToothsave is set only after every entry has been created.
            Closepopup();
            IsToothsave = true;

            string radtabName = GetRadTabName(pView.radTabControl.SelectedIndex);
            // For the selected quadrant tab, this sets its edit flag, switches its paint text to
            // "DisplayColoredImage", and changes the first-paint marker to "ColoredImageFirst"
            // only when it is empty or "EditImageFirst". Any other marker value is kept, and an
            // unrecognised tab name changes nothing.
            if (radtabName == "MaxR")
            {
                IsMaxR_Edit = true;
                pView.txtMaxRPaint.Text = "DisplayColoredImage";
                if (string.IsNullOrEmpty(pView.txtMaxRPaintFirst.Text) || pView.txtMaxRPaintFirst.Text == "EditImageFirst")
                {
                    pView.txtMaxRPaintFirst.Text = "ColoredImageFirst";
                }
            }
            else if (radtabName == "MaxL")
            {
                IsMaxL_Edit = true;
                pView.txtMaxLPaint.Text = "DisplayColoredImage";
                if (string.IsNullOrEmpty(pView.txtMaxLPaintFirst.Text) || pView.txtMaxLPaintFirst.Text == "EditImageFirst")
                {
                    pView.txtMaxLPaintFirst.Text = "ColoredImageFirst";
                }
            }
            else if (radtabName == "ManR")
            {
                IsManR_Edit = true;
                pView.txtManRPaint.Text = "DisplayColoredImage";
                if (string.IsNullOrEmpty(pView.txtManRPaintFirst.Text) || pView.txtManRPaintFirst.Text == "EditImageFirst")
                {
                    pView.txtManRPaintFirst.Text = "ColoredImageFirst";
                }
            }
            else if (radtabName == "ManL")
            {
                IsManL_Edit = true;
                pView.txtManLPaint.Text = "DisplayColoredImage";
                if (string.IsNullOrEmpty(pView.txtManLPaintFirst.Text) || pView.txtManLPaintFirst.Text == "EditImageFirst")
                {
                    pView.txtManLPaintFirst.Text = "ColoredImageFirst";
                }
            }
        }
    }
}
