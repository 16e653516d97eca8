using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Proxies.Patient;
using EVVETIA.Win.ViewModels.Patient;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;

namespace EVVETIA.Win.Views.Partial.Patient
{
    /// <summary>
    /// The patient list's medical record search: its panel (SearchGrid), the diagnosis and
    /// procedure pick list (popup) and the search itself (ListPatientsViewModel.SearchMedicalRecords).
    /// </summary>
    public partial class _ListPatient
    {
        /// <summary>
        /// Shows the search panel in place of the tiles, or the tiles again.
        /// </summary>
        private void btnMedicalRecordSearch_Click(object sender, RoutedEventArgs e)
        {
            bool show = SearchGrid.Visibility != Visibility.Visible;
            SearchGrid.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            wpTileScroll.Visibility = SearchGrid.Visibility;
            wpTile.Visibility = show ? Visibility.Collapsed : Visibility.Visible;
        }

        private void btnDiagnosis_Click(object sender, RoutedEventArgs e)
        {
            OpenPickList(DiagnosisProcedureType.Diagnosis, lblDiagnosisValue);
        }

        private void btnProcedure_Click(object sender, RoutedEventArgs e)
        {
            OpenPickList(DiagnosisProcedureType.Procedure, lblProcedureValue);
        }

        /// <summary>
        /// The pick list: the practice's diagnoses or procedures of the record type chosen; Save
        /// writes the chosen ones into the value label (Tag: their ids).
        /// </summary>
        private void OpenPickList(DiagnosisProcedureType type, Telerik.Windows.Controls.Label target)
        {
            int chartType = RecordType();
            lblbtnname1.Content = type.ToString();
            rgvDiagnosis.ItemsSource = (currentUser.DiagnosisProcedure ?? new List<DiagnosisProcedureModel>())
                .Where(d => d.Type == type && (chartType == 0 || d.ChartTypeID == chartType)).OrderBy(d => d.Abbreviation).ToList();
            popup.Tag = target;
            popup.IsOpen = true;
        }

        private void btnpopupSave_Click(object sender, RoutedEventArgs e)
        {
            var chosen = rgvDiagnosis.SelectedItems.OfType<DiagnosisProcedureModel>().ToList();
            var target = (Telerik.Windows.Controls.Label)popup.Tag;
            target.Content = string.Join(", ", chosen.Select(d => d.Abbreviation));
            target.Tag = string.Join(",", chosen.Select(d => d.ID));
            popup.IsOpen = false;
        }

        private void btnpopupCancel_Click(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = false;
        }

        private int RecordType()
        {
            return chkDentalChart.IsChecked == true ? (int)ChartType.DentalChart : chkBoneandSoftTissueChart.IsChecked == true ? (int)ChartType.BoneSoftTissueChart : 0;
        }

        /// <summary>
        /// Search: the panel's choices as the service's search criteria; the marked species and
        /// sexes, none marked (or All) meaning any.
        /// </summary>
        private void SearchButton1_Click(object sender, RoutedEventArgs e)
        {
            var search = new MedicalRecordSearchProxy
            {
                searchText = SearchAutoCompleteBox.Text.Trim(),
                RecordType = RecordType(),
                DigTypes = lblDiagnosisValue.Tag as string,
                ProcTypes = lblProcedureValue.Tag as string,
                SpeciesTypeIDs = btnCanine.IsDefault == btnFeline.IsDefault ? 0 : (int)(btnCanine.IsDefault ? SpeciesType.Canine : SpeciesType.Feline),
                Sex = string.Join(",", new[] { btnMale, btnMaleNeutered, btnFemale, btnFemaleSpayed }.Where(b => b.IsDefault).Select(b => b.Content)),
                Breed = txtBreed.Text.Trim(),
                DOBStart = txtStartDate.SelectedDate,
                DOBEnd = txtEndDate.SelectedDate
            };
            (DataContext as ListPatientsViewModel).SearchMedicalRecords(search);
        }

        /// <summary>
        /// Clear: every choice of the panel back to none.
        /// </summary>
        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            chkDentalChart.IsChecked = chkBoneandSoftTissueChart.IsChecked = false;
            foreach (var button in new[] { btnCanine, btnFeline, btnAll, btnMale, btnMaleNeutered, btnFemale, btnFemaleSpayed, btnAllSex })
            {
                button.IsDefault = false;
            }
            foreach (var label in new[] { lblDiagnosisValue, lblProcedureValue })
            {
                label.Content = null;
                label.Tag = null;
            }
            txtBreed.Text = string.Empty;
            txtStartDate.SelectedDate = txtEndDate.SelectedDate = null;
        }
    }
}
