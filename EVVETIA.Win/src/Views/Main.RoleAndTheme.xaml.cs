/*
 * Decides which navigation buttons and menu items the signed-in user can use, colors those
 * buttons, and switches the Telerik application theme by name. RoleSetting reads the current
 * user's permission list and enables each button when an entry with the matching ScreenName exists
 * and IsShow accepts it. It then shows or collapses menu items by permission and by RoleBitValue,
 * and finally recolors the buttons. The order of these steps matters because each coloring pass
 * overwrites the one before it, so the grey for disabled buttons always wins. ApplyTheme maps a
 * display name to a StyleManager theme, and the IGenericView members here have empty bodies.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EVVETIA.Objects;
using EVVETIA.Objects.Models;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace EVVETIA.Win.Views
{
    public partial class Main : BaseWindow, IGenericView
    {
        /// <summary>
        /// Builds the whole enabled, visible and colored state of the main window's navigation from
        /// currentUser alone, so it can be run again after the user or permissions change to
        /// refresh every control it touches.
        /// </summary>
        void RoleSetting(int roleId)
        {
            // The same converter is reused later for the grey and white brushes that mark disabled
            // buttons.
            var bc = new System.Windows.Media.BrushConverter();
            var _focusback = ((System.Windows.Media.Brush)bc.ConvertFrom("#149f5f"));
            _focusback.Freeze();

            // List<T>.Find returns null when no entry has the given ScreenName, and the matching
            // is exact and case-sensitive, so a key spelled differently from the stored one leaves
            // its button disabled.
            var permissionList = currentUser.CurrentUser.Permissions;

            // Each button follows one pattern: the first Find guards against a missing entry, and
            // && short-circuits, so IsShow is only called with a non-null entry; a missing entry
            // gives false.
            this.btnClient.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListOwners") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListOwners")));
            this.btnPatient.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListPatient") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListPatient")));
            this.btnReff.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListReferrringVet") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListReferrringVet")));
            this.btnCalendar.IsEnabled = (permissionList.Find(x => x.ScreenName == "_Calendar") != null && IsShow(permissionList.Find(x => x.ScreenName == "_Calendar")));
            this.btnMedicalHistory.IsEnabled = (permissionList.Find(x => x.ScreenName == "_MedicalHistory") != null && IsShow(permissionList.Find(x => x.ScreenName == "_MedicalHistory")));

            this.btnAbbreviation.IsEnabled = (permissionList.Find(x => x.ScreenName == "_Abbreviation") != null && IsShow(permissionList.Find(x => x.ScreenName == "_Abbreviation")));
            // The discharge summary button and the client education button both test
            // "_ClientEducation", so they are always enabled or disabled together.
            this.btnDischargeSummary.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ClientEducation") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ClientEducation")));
            this.btnClientEducation.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ClientEducation") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ClientEducation")));
            this.btnAnnotatedClientEducation.IsEnabled = (permissionList.Find(x => x.ScreenName == "_AnotedClientEducation") != null && IsShow(permissionList.Find(x => x.ScreenName == "_AnotedClientEducation")));

            // The medical record button is enabled if any one of twelve screens passes; each later
            // test runs only while it is still false. For example, a user who holds only
            // "_Recheck" fails the first two checks, passes the third, and the remaining nine
            // lookups are skipped. "_AnestheticMonitoringChart" is not in this chain, so that
            // permission alone leaves the button disabled.
            this.btnMedicalRecord.IsEnabled = (permissionList.Find(x => x.ScreenName == "_BodyWeight") != null && IsShow(permissionList.Find(x => x.ScreenName == "_BodyWeight")));
            if (btnMedicalRecord.IsEnabled==false)
                btnMedicalRecord.IsEnabled = (permissionList.Find(x => x.ScreenName == "_Consultation") != null && IsShow(permissionList.Find(x => x.ScreenName == "_Consultation")));
            if (btnMedicalRecord.IsEnabled == false)
                btnMedicalRecord.IsEnabled = (permissionList.Find(x => x.ScreenName == "_Recheck") != null && IsShow(permissionList.Find(x => x.ScreenName == "_Recheck")));
            if (btnMedicalRecord.IsEnabled == false)
                btnMedicalRecord.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListDentalChart") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListDentalChart")));
            if (btnMedicalRecord.IsEnabled == false)
                btnMedicalRecord.IsEnabled = (permissionList.Find(x => x.ScreenName == "_Abbreviation") != null && IsShow(permissionList.Find(x => x.ScreenName == "_Abbreviation")));
            if (btnMedicalRecord.IsEnabled == false)
                btnMedicalRecord.IsEnabled = (permissionList.Find(x => x.ScreenName == "_MasterProblemList") != null && IsShow(permissionList.Find(x => x.ScreenName == "_MasterProblemList")));
            if (btnMedicalRecord.IsEnabled == false)
                btnMedicalRecord.IsEnabled = (permissionList.Find(x => x.ScreenName == "_CaseSummary") != null && IsShow(permissionList.Find(x => x.ScreenName == "_CaseSummary")));
            if (btnMedicalRecord.IsEnabled == false)
                btnMedicalRecord.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ProgressNotes") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ProgressNotes")));
            if (btnMedicalRecord.IsEnabled == false)
                btnMedicalRecord.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListBoneAndSoftTissueChart") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListBoneAndSoftTissueChart")));
            if (btnMedicalRecord.IsEnabled == false)
                btnMedicalRecord.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListBoneandSoftTissueSummaryChart") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListBoneandSoftTissueSummaryChart")));
            if (btnMedicalRecord.IsEnabled == false)
                btnMedicalRecord.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListOcclusalDentalChart") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListOcclusalDentalChart")));
            if (btnMedicalRecord.IsEnabled == false)
                btnMedicalRecord.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListDentalSummaryChart") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListDentalSummaryChart")));

            // These buttons use the same screen keys as the chain above, one key per button, so
            // their enabled state matches what made the medical record button pass.
            this.btnWeight.IsEnabled = (permissionList.Find(x => x.ScreenName == "_BodyWeight") != null && IsShow(permissionList.Find(x => x.ScreenName == "_BodyWeight")));
            this.btnConsultation.IsEnabled = (permissionList.Find(x => x.ScreenName == "_Consultation") != null && IsShow(permissionList.Find(x => x.ScreenName == "_Consultation")));
            this.btnRecheck.IsEnabled = (permissionList.Find(x => x.ScreenName == "_Recheck") != null && IsShow(permissionList.Find(x => x.ScreenName == "_Recheck")));
            this.btnAnesthetic.IsEnabled = (permissionList.Find(x => x.ScreenName == "_AnestheticMonitoringChart") != null && IsShow(permissionList.Find(x => x.ScreenName == "_AnestheticMonitoringChart")));
            this.btnDentalChart.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListDentalChart") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListDentalChart")));
            this.btnOcclusalChart.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListOcclusalDentalChart") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListOcclusalDentalChart")));
            this.btnDentalSummary.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListDentalSummaryChart") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListDentalSummaryChart")));
            this.btnBoneSoftTissueChart.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListBoneAndSoftTissueChart") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListBoneAndSoftTissueChart")));
            this.btnBoneSoftTissueSummary.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListBoneandSoftTissueSummaryChart") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListBoneandSoftTissueSummaryChart")));
            this.btnMasterProblemList.IsEnabled = (permissionList.Find(x => x.ScreenName == "_MasterProblemList") != null && IsShow(permissionList.Find(x => x.ScreenName == "_MasterProblemList")));
            this.btnProgressNotes.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ProgressNotes") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ProgressNotes")));
            this.btnCaseSummary.IsEnabled = (permissionList.Find(x => x.ScreenName == "_CaseSummary") != null && IsShow(permissionList.Find(x => x.ScreenName == "_CaseSummary")));

            // The names must match x:Name values that FindName can reach from MainPanel. A name it
            // cannot find yields null, and setting Background on it then throws.
            List<string> btn = new List<string>();

            btn.Add("btnClient");
            btn.Add("btnPatient");
            btn.Add("btnReff");
            btn.Add("btnMedicalHistory");
            btn.Add("btnMedicalRecord");

            // Colors alternate by index. Indexes 0, 2 and 4 (client, referring vet, medical
            // record) get #002bfc, and indexes 1 and 3 (patient, medical history) get #149f5f. The
            // referring vet branch and the disabled checks below can overwrite these colors.
            for (int i = 0; i < btn.Count; i++)
            {
                RadButton radButton = (RadButton)this.MainPanel.FindName(btn[i]);
                if (i % 2 == 0)
                {
                    radButton.Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#002bfc");
                }
                else
                {
                    radButton.Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#149f5f");
                }
            }

            // Practice settings needs "_PreInstaller". Note templates has no permission check of
            // its own: its item and separator copy the visibility just set, so they are hidden
            // whenever practice settings is hidden.
            this.mipracticesetting.IsEnabled = (permissionList.Find(x => x.ScreenName == "_PreInstaller") != null && IsShow(permissionList.Find(x => x.ScreenName == "_PreInstaller")));
            if (this.mipracticesetting.IsEnabled == false)
            {
                this.mipracticesetting.Visibility = Visibility.Collapsed;
                this.seppracticesetting.Visibility = Visibility.Collapsed;
                this.sepNoteTemplates.Visibility = this.mipracticesetting.Visibility;
                this.miNoteTemplates.Visibility = this.seppracticesetting.Visibility;
            }
            else
            {
                this.mipracticesetting.Visibility = Visibility.Visible;
                this.seppracticesetting.Visibility = Visibility.Visible;
                this.sepNoteTemplates.Visibility = this.mipracticesetting.Visibility;
                this.miNoteTemplates.Visibility = this.seppracticesetting.Visibility;
            }

            // The practice users item and its separator are shown only when "_ListPracticeUsers"
            // passes; otherwise both collapse rather than just greying out.
            this.mipracticeuser.IsEnabled = (permissionList.Find(x => x.ScreenName == "_ListPracticeUsers") != null && IsShow(permissionList.Find(x => x.ScreenName == "_ListPracticeUsers")));

            if (this.mipracticeuser.IsEnabled == false)
            {
                this.mipracticeuser.Visibility = Visibility.Collapsed;
                this.seppracticeuser.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.mipracticeuser.Visibility = Visibility.Visible;
                this.seppracticeuser.Visibility = Visibility.Visible;
            }

            // RoleBitValue is compared with == and not masked, so a combined value such as 3
            // matches none of the tests below and hides all of these items. Values 1 and 2 show
            // role permissions and import.
            var roleBitValue = currentUser.CurrentUser.RoleBitValue;
            if (roleBitValue == 1 || roleBitValue == 2)
            {
                this.miRolePermission.Visibility = Visibility.Visible;
                this.sepRolePermission.Visibility = Visibility.Visible;
                this.sepImport.Visibility = Visibility.Visible;
                this.miImport.Visibility = Visibility.Visible;
            }
            else
            {
                this.miRolePermission.Visibility = Visibility.Collapsed;
                this.sepRolePermission.Visibility = Visibility.Collapsed;
                this.sepImport.Visibility = Visibility.Collapsed;
                this.miImport.Visibility = Visibility.Collapsed;
            }

            // Remote user access is granted to values 1 and 2 and also to 128.
            if (roleBitValue == 1 || roleBitValue == 2 || roleBitValue == 128)
            {
                this.sepRemoteuser.Visibility = Visibility.Visible;
                this.miRemoteuser.Visibility = Visibility.Visible;
            }
            else
            {
                this.sepRemoteuser.Visibility = Visibility.Collapsed;
                this.miRemoteuser.Visibility = Visibility.Collapsed;
            }

            // These brushes are applied last to each disabled button, so a disabled button always
            // ends up grey even if an earlier step colored it.
            var _visitedBack = (System.Windows.Media.Brush)bc.ConvertFrom("#DCDCDC");
            var _visitedFore = (System.Windows.Media.Brush)bc.ConvertFrom("#5A5A5A");
            var _defaultFore = (System.Windows.Media.Brush)bc.ConvertFrom("#FFFFFF");

            // With referring vets off, the button is disabled and collapsed whatever its
            // permission said. Client and patient then swap the colors the loop gave them (client
            // green, patient blue). The else branch sets the loop's colors again and makes the
            // button visible.
            if (currentUser.IsReferringVetAccept == false)
            {
                this.btnReff.IsEnabled = false;
                this.btnReff.Background = _visitedBack;
                this.btnReff.Foreground = _visitedFore;
                this.btnReff.Visibility = Visibility.Collapsed;

                this.btnPatient.Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#002bfc");
                this.btnClient.Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#149f5f");
            }
            else
            {
                this.btnPatient.Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#149f5f");
                this.btnClient.Background = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#002bfc");
                this.btnReff.Visibility = Visibility.Visible;
            }

            // Greying runs after every background assignment, so it overrides both the loop and
            // the referring vet branch. The foreground set here is only reset when the button is
            // enabled, and only btnReff gets that reset.
            if (this.btnClient.IsEnabled == false)
            {
                this.btnClient.Background = _visitedBack;
                this.btnClient.Foreground = _visitedFore;
            }
            if (this.btnPatient.IsEnabled == false)
            {
                this.btnPatient.Background = _visitedBack;
                this.btnPatient.Foreground = _visitedFore;
            }
            if (this.btnReff.IsEnabled == false)
            {
                this.btnReff.Background = _visitedBack;
                this.btnReff.Foreground = _visitedFore;
            }
            else
            {
                // Only the referring vet button has its foreground set back to white when it is
                // enabled; the other buttons keep whatever foreground they already had.
                this.btnReff.Foreground = _defaultFore;
            }
            // The calendar and abbreviation buttons are not in the alternating loop, so when
            // enabled they keep the background they had before this method ran.
            if (this.btnCalendar.IsEnabled == false)
            {
                this.btnCalendar.Background = _visitedBack;
                this.btnCalendar.Foreground = _visitedFore;
            }
            if (this.btnMedicalHistory.IsEnabled == false)
            {
                this.btnMedicalHistory.Background = _visitedBack;
                this.btnMedicalHistory.Foreground = _visitedFore;
            }
            if (this.btnMedicalRecord.IsEnabled == false)
            {
                this.btnMedicalRecord.Background = _visitedBack;
                this.btnMedicalRecord.Foreground = _visitedFore;
            }
            if (this.btnAbbreviation.IsEnabled == false)
            {
                this.btnAbbreviation.Background = _visitedBack;
                this.btnAbbreviation.Foreground = _visitedFore;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. A null, empty or unknown name leaves
        /// StyleManager.ApplicationTheme unchanged. The names are all different, so at most one
        /// assignment runs even though every if is checked.
        /// </summary>
        private void ApplyTheme(string theme)
        {
            if (!string.IsNullOrEmpty(theme))
            {
                if (theme == "Office Black") StyleManager.ApplicationTheme = new Office_BlackTheme();
                if (theme == "Office Blue") StyleManager.ApplicationTheme = new Office_BlueTheme();
                if (theme == "Office Silver") StyleManager.ApplicationTheme = new Office_SilverTheme();
                if (theme == "Expression Dark") StyleManager.ApplicationTheme = new Expression_DarkTheme();
                if (theme == "Summer") StyleManager.ApplicationTheme = new SummerTheme();
                if (theme == "Vista") StyleManager.ApplicationTheme = new VistaTheme();
                if (theme == "Windows 7") StyleManager.ApplicationTheme = new Windows7Theme();
                if (theme == "Transparent") StyleManager.ApplicationTheme = new TransparentTheme();
                if (theme == "Windows 8") StyleManager.ApplicationTheme = new Windows8Theme();
                // "Windows 8" and "Windows 8 Touch" both select Windows8Theme, so choosing either
                // gives the same look.
                if (theme == "Windows 8 Touch") StyleManager.ApplicationTheme = new Windows8Theme();
            }
        }

        /* Generic view methods */
        public void ShowMessage(string message)
        {

        }
        /// <summary>
        /// ShowMessage and Display fulfil IGenericView with empty bodies, so a call through that
        /// interface has no effect on this window.
        /// </summary>
        public void Display(object context) { }
    }
}
