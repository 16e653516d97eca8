/*
 * Gives the Main window typed internal fields for the controls named in its XAML layout, and
 * subscribes their event handlers. The fields are grouped by screen region: the header and
 * settings menu, the navigation buttons, three menus, the content area, the footer and help menu,
 * and then the subscription, quick-view and payment popups. InitializeNamedElements fills the
 * fields by passing each one's own name to Named, which wraps FindName with a type-checked cast.
 * It attaches Main's handlers right after each lookup. Until it runs, the fields hold null, and
 * its lookups only succeed once the window's XAML has been loaded.
 */
using EVVETIA.BusinessLogic;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models.Ap;
using EVVETIA.Objects.Models.Base;
using EVVETIA.Objects.Models.Notification;
using EVVETIA.Objects.Models.RequestModel;
using EVVETIA.Objects.Models.User;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Admin;
using EVVETIA.Objects.Proxies.MedicalRecord;
using EVVETIA.Objects.Proxies.Shared;
using EVVETIA.Objects.Proxies.User;
using EVVETIA.Win.BusinessLogic.Helpers.AppControlHelpers;
using EVVETIA.Win.BusinessLogic.Helpers.ControlHelpers.VisualTree;
using EVVETIA.Win.BusinessLogic.Helpers.NotifyHelpers;
using EVVETIA.Win.BusinessLogic.Helpers.SharedControlHelpers;
using EVVETIA.Win.BusinessLogic.Managers.Navigation;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Item_Dictionaries;
using EVVETIA.Win.ViewModels.Shared;
using EVVETIA.Win.ViewModels.Shared.CalendarMenu;
using EVVETIA.Win.Views.Areas.Medical_Record.Consultation.Brush;
using BusinessObjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Telerik.Windows.Controls;
using TreeList = System.Windows.Controls.TreeView;
using TreeListItem = System.Windows.Controls.TreeViewItem;
using ClosedXML.Excel;
using EVVETIA.Objects;
using EVVETIA.Objects.Proxies.SchedulingProxy;
using EVVETIA.Objects.Proxies.BillingProxy;
using EVVETIA.Objects.Models.BillingView;
using EVVETIA.Objects.Proxies.Dashboard;
using EVVETIA.Win.Views.Areas.MedicalChart.BoneandSoftTissue;
using EVVETIA.Win.Views.Areas.MedicalChart.BoneandSoftTissue.BoneSoftTissueReports;
using EVVETIA.Objects.Proxies.SchedulingProxy.Dashboard;
using EVVETIA.Win.Views.Areas.MedicalChart.DentalChart.DentalSummaryReport;
using EVVETIA.Win.BusinessLogic.Helpers.ExceptionHelpers;
using EVVETIA.Win.BusinessLogic.Helpers.DialogHelpers;
using EVVETIA.Win.BusinessLogic.Managers.Contracts;
using EVVETIA.Win.ViewModels.MedicalChart.ClientEducation;
using EVVETIA.Win.BusinessLogic.AppInitialization;
using EVVETIA.Objects.Proxies.Formulary;
using EVVETIA.Win.ViewModels.MedicalChart.DischargeSummary;

namespace EVVETIA.Win.Views
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : BaseWindow
    {
        // Header and settings menu
        internal System.Windows.Controls.Border HeaderBorder;
        /// <summary>
        /// Fields in this group are internal, so any type in the assembly can reach them. Each one
        /// stays null until InitializeNamedElements assigns it, so reading one earlier gives null
        /// rather than the control.
        /// </summary>
        internal System.Windows.Controls.DockPanel Header;
        /// <summary>
        /// The only plain WPF Button in the header. InitializeNamedElements wires its Click to
        /// btnHeaderbuttion_Click.
        /// </summary>
        internal System.Windows.Controls.Button btnHeaderbuttion;
        internal System.Windows.Controls.Image imgLogo;
        internal System.Windows.Controls.WrapPanel wrpsettings;
        internal Telerik.Windows.Controls.RadMenu rmSettings;
        /// <summary>
        /// One of seven settings items that share the MenuItem_Click handler. The others are
        /// mipracticesetting, miNoteTemplates, mipracticeuser, miRemoteuser, miRolePermission and
        /// miImport. Inside that handler, the sender argument is what tells these items apart.
        /// </summary>
        internal Telerik.Windows.Controls.RadMenuItem tabmyaccount;
        /// <summary>
        /// The sep-prefixed menu items in this group get no event subscription. They are held as
        /// fields so code can reach them, for example to change their visibility together with the
        /// item they follow.
        /// </summary>
        internal Telerik.Windows.Controls.RadMenuItem Septabmyaccount;
        internal Telerik.Windows.Controls.RadMenuItem mipracticesetting;
        internal Telerik.Windows.Controls.RadMenuItem seppracticesetting;
        internal Telerik.Windows.Controls.RadMenuItem miNoteTemplates;
        internal Telerik.Windows.Controls.RadMenuItem sepNoteTemplates;
        internal Telerik.Windows.Controls.RadMenuItem mipracticeuser;
        internal Telerik.Windows.Controls.RadMenuItem seppracticeuser;
        internal Telerik.Windows.Controls.RadMenuItem miRemoteuser;
        internal Telerik.Windows.Controls.RadMenuItem sepRemoteuser;
        internal Telerik.Windows.Controls.RadMenuItem miRolePermission;
        internal Telerik.Windows.Controls.RadMenuItem sepRolePermission;
        internal Telerik.Windows.Controls.RadMenuItem miImport;
        internal Telerik.Windows.Controls.RadMenuItem sepImport;
        /// <summary>
        /// The two TextBlocks have nothing attached to them in InitializeNamedElements. They only
        /// display text.
        /// </summary>
        internal System.Windows.Controls.TextBlock txbUserName;
        internal System.Windows.Controls.TextBlock txbPracticeName;

        // Main navigation buttons
        internal System.Windows.Controls.WrapPanel wrpbutton;
        /// <summary>
        /// Each of the five navigation buttons gets its own Click handler, named after the button,
        /// so changing what one button does leaves the other four alone.
        /// </summary>
        internal Telerik.Windows.Controls.RadButton btnClient;
        internal Telerik.Windows.Controls.RadButton btnPatient;
        internal Telerik.Windows.Controls.RadButton btnReff;
        internal Telerik.Windows.Controls.RadButton btnMedicalHistory;
        internal Telerik.Windows.Controls.RadButton btnMedicalRecord;

        // Medical records menu
        internal System.Windows.Controls.WrapPanel wrpMedicalRecords;
        /// <summary>
        /// The parent item of the medical records menu gets no Click handler. Only its child items,
        /// from btnWeight through btnCaseSummary, are wired, each to a handler of its own.
        /// </summary>
        internal Telerik.Windows.Controls.RadMenuItem rmiMedicalRecords;
        internal Telerik.Windows.Controls.RadMenuItem btnWeight;
        internal Telerik.Windows.Controls.RadMenuItem SeptabBodyWeight;
        internal Telerik.Windows.Controls.RadMenuItem btnConsultation;
        internal Telerik.Windows.Controls.RadMenuItem sepConsultation;
        internal Telerik.Windows.Controls.RadMenuItem btnRecheck;
        internal Telerik.Windows.Controls.RadMenuItem sepRecheck;
        internal Telerik.Windows.Controls.RadMenuItem btnMasterProblemList;
        internal Telerik.Windows.Controls.RadMenuItem sepMasterProblemList;
        internal Telerik.Windows.Controls.RadMenuItem btnProgressNotes;
        internal Telerik.Windows.Controls.RadMenuItem sepHospitalFlowsheetandNotes;
        internal Telerik.Windows.Controls.RadMenuItem btnCaseSummary;

        // Medical charts menu
        internal System.Windows.Controls.WrapPanel wrpMedicalChart;
        /// <summary>
        /// Like rmiMedicalRecords, this parent item is left unwired. Its four chart entries each
        /// get their own Click handler.
        /// </summary>
        internal Telerik.Windows.Controls.RadMenuItem rmiMedicalCharts;
        internal Telerik.Windows.Controls.RadMenuItem btnAnesthetic;
        internal Telerik.Windows.Controls.RadMenuItem SeptabAnestheticMonitoringChart;
        internal Telerik.Windows.Controls.RadMenuItem btnDentalChart;
        internal Telerik.Windows.Controls.RadMenuItem sepDentalChart;
        internal Telerik.Windows.Controls.RadMenuItem btnOcclusalChart;
        internal Telerik.Windows.Controls.RadMenuItem sepOcclusalDentalChart;
        internal Telerik.Windows.Controls.RadMenuItem btnBoneSoftTissueChart;

        // Client charts and education menu
        internal System.Windows.Controls.WrapPanel wrpclientCharteduction;
        /// <summary>
        /// A separate RadMenu hosts the client charts and education items. rmiClientChartsEducation
        /// is its top-level item, and its five entries are wired individually.
        /// </summary>
        internal Telerik.Windows.Controls.RadMenu rmclientCharteduction;
        internal Telerik.Windows.Controls.RadMenuItem rmiClientChartsEducation;
        internal Telerik.Windows.Controls.RadMenuItem btnDentalSummary;
        internal Telerik.Windows.Controls.RadMenuItem SeptabDentalSummaryChart;
        internal Telerik.Windows.Controls.RadMenuItem btnBoneSoftTissueSummary;
        internal Telerik.Windows.Controls.RadMenuItem sepBoneandSoftTissueSummaryChart;
        internal Telerik.Windows.Controls.RadMenuItem btnDischargeSummary;
        internal Telerik.Windows.Controls.RadMenuItem sepDischargeSummary;
        internal Telerik.Windows.Controls.RadMenuItem btnClientEducation;
        internal Telerik.Windows.Controls.RadMenuItem sepClientEducation;
        internal Telerik.Windows.Controls.RadMenuItem btnAnnotatedClientEducation;

        // Content area
        internal System.Windows.Controls.Border MenuBorder;
        internal System.Windows.Controls.WrapPanel MainPanel;
        internal System.Windows.Controls.Button btnHomePagecontentImage;
        internal System.Windows.Controls.Image imgHomePagecontentImage;
        internal System.Windows.Controls.Border pnlPatientPane;
        internal System.Windows.Controls.ContentControl ctlSelectedPatientDetails;
        internal System.Windows.Controls.WrapPanel medicalrecord;
        /// <summary>
        /// Looked up with the custom type _ScrollableLeftNav. If the XAML element named
        /// ctlPatientMenu is of any other type, the as-cast in Named leaves this field null instead
        /// of throwing.
        /// </summary>
        internal EVVETIA.Win.Views.Partial._ScrollableLeftNav ctlPatientMenu;
        internal System.Windows.Controls.TextBlock pageHeader;
        internal System.Windows.Controls.WrapPanel mainContentPanel;
        /// <summary>
        /// A ContentControl shows one Content object at a time, so assigning new content here
        /// replaces whatever was shown before.
        /// </summary>
        internal System.Windows.Controls.ContentControl pnlMedicalRecord;

        // Footer
        internal System.Windows.Controls.Border MenuBorderfooter;
        internal System.Windows.Controls.WrapPanel wplfooterbutton;
        internal System.Windows.Controls.WrapPanel wrpHome;
        /// <summary>
        /// The footer buttons are RadButtons. Those that InitializeNamedElements wires use
        /// Telerik's Click event, which the handlers must match in signature.
        /// </summary>
        internal Telerik.Windows.Controls.RadButton btnReturn;
        internal System.Windows.Controls.WrapPanel wrpQuickview;
        internal Telerik.Windows.Controls.RadButton btnQuickview;
        internal System.Windows.Controls.WrapPanel wrpAbbreviation;
        internal Telerik.Windows.Controls.RadButton btnAbbreviation;
        internal System.Windows.Controls.WrapPanel wrpCalendar;
        internal Telerik.Windows.Controls.RadButton btnCalendar;
        internal System.Windows.Controls.WrapPanel wrpHelp;
        internal Telerik.Windows.Controls.RadMenu rmHelp;
        internal Telerik.Windows.Controls.RadButton btnimgHelp;
        internal System.Windows.Controls.Image imgHelp;
        /// <summary>
        /// Help menu entries. Each one that is wired gets its own handler, so the About, update,
        /// trial, release notes, support and user guide actions stay independent.
        /// </summary>
        internal Telerik.Windows.Controls.RadMenuItem btnAnimalDentalCareVersion;
        internal Telerik.Windows.Controls.RadMenuItem SepmiAboutEVVETIA;
        internal Telerik.Windows.Controls.RadMenuItem btnCheck;
        internal Telerik.Windows.Controls.RadMenuItem sepCheckforUpdate;
        internal Telerik.Windows.Controls.RadMenuItem btnTrial;
        internal Telerik.Windows.Controls.RadMenuItem sepTrialSubscriptionInfo;
        internal Telerik.Windows.Controls.RadMenuItem btnReleaseNotes;
        internal Telerik.Windows.Controls.RadMenuItem sepReleaseNotes;
        internal Telerik.Windows.Controls.RadMenuItem btnContact;
        internal Telerik.Windows.Controls.RadMenuItem sepRequestSupport;
        internal Telerik.Windows.Controls.RadMenuItem btnUserGuide;
        internal Telerik.Windows.Controls.RadButton btnReturnMedicalRecord;

        // Subscription information popup
        internal EVVETIA.Win.ViewModels.NonTopmostPopup popup2;
        /// <summary>
        /// A RowDefinition is found by FindName like any other named element. That lets code change
        /// this row's height directly without indexing into the grid's RowDefinitions collection.
        /// </summary>
        internal System.Windows.Controls.RowDefinition gridrow;
        internal Telerik.Windows.Controls.Label lblSubscriptionType;
        internal Telerik.Windows.Controls.Label lblSubscriptionTypeValue;
        internal Telerik.Windows.Controls.Label lblSubscriptionFee;
        internal Telerik.Windows.Controls.Label lblSubscriptionFeeValue;
        internal Telerik.Windows.Controls.Label lblApplicationSupportFee;
        internal Telerik.Windows.Controls.Label lblApplicationSupportFeeValue;
        internal Telerik.Windows.Controls.Label lblUnsubscribeblock;
        internal System.Windows.Controls.TextBlock lblUnsubscribe;
        /// <summary>
        /// Hyperlink is a content element rather than a control. Named still finds it because the
        /// lookup constraint only demands a reference type, and FindName searches the same
        /// namescope.
        /// </summary>
        internal System.Windows.Documents.Hyperlink hypUnsubscribe;
        internal Telerik.Windows.Controls.RadButton btnPopupOk;

        // Quick view popup
        internal EVVETIA.Win.ViewModels.NonTopmostPopup QuickviewPopup;
        internal Telerik.Windows.Controls.Label lblClient;
        /// <summary>
        /// Editable client and patient combo boxes in the quick-view popup. They are wired to two
        /// different KeyUp handlers, rcbsearch_KeyUp for this one and rcb_KeyUp for rcbPatient.
        /// </summary>
        internal Telerik.Windows.Controls.RadComboBox rcbClient;
        internal Telerik.Windows.Controls.Label lblPatient;
        internal Telerik.Windows.Controls.RadComboBox rcbPatient;
        internal Telerik.Windows.Controls.Label lblTotalCount;
        internal Telerik.Windows.Controls.RadGridView rgvMedicalHistory;
        /// <summary>
        /// These column objects belong to rgvMedicalHistory. A property set on one affects the
        /// whole column, not a single row.
        /// </summary>
        internal Telerik.Windows.Controls.GridViewDataColumn columanAction;
        internal Telerik.Windows.Controls.GridViewDataColumn columanDate;
        internal Telerik.Windows.Controls.GridViewDataColumn columanRecordType;
        internal Telerik.Windows.Controls.GridViewDataColumn columanNotes;
        internal Telerik.Windows.Controls.RadButton btnPopupCancel;

        // Subscribe popup
        internal EVVETIA.Win.ViewModels.NonTopmostPopup popup;
        internal Telerik.Windows.Controls.Label lblHeadingname;
        internal System.Windows.Controls.GroupBox grbSubscriptionTerm;
        internal System.Windows.Controls.WrapPanel popup1st_Row1;
        internal Telerik.Windows.Controls.Label lblpopup_Meassage;
        internal System.Windows.Controls.WrapPanel popup1st_Row2;
        /// <summary>
        /// The term choices are RadioButtons wired through Click. Click follows a user click, even
        /// on an already selected option, but setting IsChecked from code does not raise it.
        /// </summary>
        internal System.Windows.Controls.RadioButton chkAnnual;
        internal Telerik.Windows.Controls.Label popup1st_Row3;
        internal System.Windows.Controls.WrapPanel popup1st_Row6;
        internal System.Windows.Controls.RadioButton chkMonthly;
        internal Telerik.Windows.Controls.Label popup1st_Row7;
        internal System.Windows.Controls.WrapPanel popup1st_Row4;
        internal System.Windows.Controls.RadioButton chkQuarterly;
        /// <summary>
        /// The licence count combo box feeds rcbnumberOflicenses_SelectionChanged. SelectionChanged
        /// fires on any change of selection, including one made from code.
        /// </summary>
        internal Telerik.Windows.Controls.RadComboBox rcbnumberOflicenses;
        internal Telerik.Windows.Controls.Label popup1st_Row5;
        internal System.Windows.Controls.GroupBox grbCouponCode;
        internal System.Windows.Controls.WrapPanel popup2nd_Row1;
        internal System.Windows.Controls.TextBlock lblPaymentPolicy;
        internal System.Windows.Controls.WrapPanel popup2nd_Row2;
        /// <summary>
        /// The coupon text box and its Apply button form the coupon input of the subscribe popup.
        /// </summary>
        internal System.Windows.Controls.TextBox txtCouponCode;
        internal Telerik.Windows.Controls.RadButton btnApply;

        // Monthly payment calculation
        internal System.Windows.Controls.GroupBox grbMonthlyPaymentCalculation;
        /// <summary>
        /// The monthly and annual breakdowns live in separate group boxes with their own grids.
        /// Figures for one term are written to one set of labels and do not appear in the other.
        /// </summary>
        internal System.Windows.Controls.Grid popupMonthlyGrid;
        internal Telerik.Windows.Controls.Label lblItemDesc;
        internal Telerik.Windows.Controls.Label lblpopupSubscriptionType;
        internal Telerik.Windows.Controls.Label lblpopupSubscriptionTypeValue;
        internal Telerik.Windows.Controls.Label lblAnnualApplicationSupport;
        internal Telerik.Windows.Controls.Label lblAnnualApplicationSupportValue;
        internal Telerik.Windows.Controls.Label lblStafftraining;
        internal Telerik.Windows.Controls.Label lblStafftrainingValye;
        internal Telerik.Windows.Controls.Label lblSupportForEVVETIA;
        internal Telerik.Windows.Controls.Label lblSupportForEVVETIAValue;
        internal Telerik.Windows.Controls.Label lblRemoteDesktopLicense;
        internal Telerik.Windows.Controls.Label lblRemoteDesktopLicenseValue;
        internal Telerik.Windows.Controls.Label lblSubtotal;
        internal Telerik.Windows.Controls.Label lblSubtotalValue;
        internal Telerik.Windows.Controls.Label lblSubscriptionPayment;
        internal Telerik.Windows.Controls.Label lblSubscriptionPaymentValue;

        // Annual payment calculation
        internal System.Windows.Controls.GroupBox grbAnualPaymentCalculation;
        internal System.Windows.Controls.Grid popupAnualGrid;
        /// <summary>
        /// Eleven row definitions, row0 through row10, belong to the annual grid. Individual rows
        /// can be resized or hidden through these fields.
        /// </summary>
        internal System.Windows.Controls.RowDefinition row0;
        internal System.Windows.Controls.RowDefinition row1;
        internal System.Windows.Controls.RowDefinition row2;
        internal System.Windows.Controls.RowDefinition row3;
        internal System.Windows.Controls.RowDefinition row4;
        internal System.Windows.Controls.RowDefinition row5;
        internal System.Windows.Controls.RowDefinition row6;
        internal System.Windows.Controls.RowDefinition row7;
        internal System.Windows.Controls.RowDefinition row8;
        internal System.Windows.Controls.RowDefinition row9;
        internal System.Windows.Controls.RowDefinition row10;
        internal Telerik.Windows.Controls.Label lblAnualSubscriptionType;
        internal Telerik.Windows.Controls.Label lblAnualSubscriptionTypeValue;
        internal Telerik.Windows.Controls.Label lblAnnual1stYearSubscriptionDiscount;
        internal Telerik.Windows.Controls.Label lblAnnual1stYearSubscriptionDiscountValue;
        internal Telerik.Windows.Controls.Label lblAnnualSupport;
        internal Telerik.Windows.Controls.Label lblAnnualSupportValue;
        internal Telerik.Windows.Controls.Label lblAnnualSupportForEVVETIA;
        internal Telerik.Windows.Controls.Label lblAnnualSupportForEVVETIAValue;
        internal Telerik.Windows.Controls.Label lblStafftrainingForEVVETIA;
        internal Telerik.Windows.Controls.Label lblStafftrainingForEVVETIAValue;
        internal Telerik.Windows.Controls.Label lblAnnual1stYearSupportDiscount;
        internal Telerik.Windows.Controls.Label lblAnnual1stYearSupportDiscountValue;
        internal Telerik.Windows.Controls.Label lblAnnualRemoteDesktopLicense;
        internal Telerik.Windows.Controls.Label lblAnnualRemoteDesktopLicenseValue;
        internal Telerik.Windows.Controls.Label lblAnnualSubtotal;
        internal Telerik.Windows.Controls.Label lblAnnualSubtotalValue;
        internal Telerik.Windows.Controls.Label lbAnnuallCouponDiscount;
        internal Telerik.Windows.Controls.Label lblAnnualCouponDiscountValue;
        internal Telerik.Windows.Controls.Label lblAnnualDiscountAmount;
        internal Telerik.Windows.Controls.Label lblAnnualDiscountAmountValue;
        internal Telerik.Windows.Controls.Label lblAnnualSubscriptionPayment;
        internal Telerik.Windows.Controls.Label lblAnnualSubscriptionPaymentValue;

        // Subscribe summary
        internal System.Windows.Controls.GroupBox grbSubscribe;
        internal Telerik.Windows.Controls.Label lblSubscriptionTypeDescription;
        internal System.Windows.Controls.WrapPanel lblSubscriptionTermandConditionDesc;
        internal System.Windows.Controls.TextBlock txbterm;
        internal Telerik.Windows.Controls.Label lblSubscriptionPaymentDesc;
        internal System.Windows.Controls.WrapPanel wrpbuttondetails;
        /// <summary>
        /// btnpopupCancel differs from btnPopupCancel, declared earlier, only in letter case. C#
        /// and XAML names are case-sensitive, so these are two distinct fields and two distinct
        /// lookups, and only this one gets a Click handler.
        /// </summary>
        internal Telerik.Windows.Controls.RadButton btnpopupsave;
        internal Telerik.Windows.Controls.RadButton btnpopupCancel;

        // Subscribe now popup
        internal EVVETIA.Win.ViewModels.NonTopmostPopup frmSubscribeNow;
        internal Telerik.Windows.Controls.RadButton btnpopupclose;
        internal System.Windows.Controls.TextBlock lblDisplayText;
        internal Telerik.Windows.Controls.RadButton btnContinue;
        internal Telerik.Windows.Controls.RadButton btnSubscribeNow;

        /// <summary>
        /// Unlike the other popups, this one is a plain WPF Popup. It sits outside the commented
        /// groups, and InitializeNamedElements attaches no handler to it.
        /// </summary>
        internal System.Windows.Controls.Primitives.Popup dlgSaveDentalChart;

        /// <summary>
        /// Resolves a XAML name to a typed reference. The result is null when the name is not in
        /// the window's namescope or when the element is of a different type. For example, if
        /// btnClient were declared as a plain Button in XAML, Named&lt;RadButton&gt;("btnClient")
        /// would return null instead of raising InvalidCastException. The class constraint is
        /// required because the as operator only works with reference types.
        /// </summary>
        private T Named<T>(string name) where T : class
        {
            // FindName searches the namescope that loading the window's XAML creates, so called
            // before loading it finds nothing and every result is null.
            return FindName(name) as T;
        }

        /// <summary>
        /// Looks up the named elements of the window layout and attaches their event handlers.
        /// </summary>
        private void InitializeNamedElements()
        {
            // Each field is assigned before any handler is attached to it. Subscribing first would
            // dereference the still-null field and throw. Running this method a second time would
            // attach every handler again, and each click would then run its handler twice.
            HeaderBorder = Named<System.Windows.Controls.Border>("HeaderBorder");
            Header = Named<System.Windows.Controls.DockPanel>("Header");
            btnHeaderbuttion = Named<System.Windows.Controls.Button>("btnHeaderbuttion");
            // If the lookup on the line above returned null, this subscription throws
            // NullReferenceException. A renamed or retyped element that has a handler therefore
            // fails here as soon as the method runs, while fields without handlers stay null
            // without any error.
            btnHeaderbuttion.Click += btnHeaderbuttion_Click;
            imgLogo = Named<System.Windows.Controls.Image>("imgLogo");
            wrpsettings = Named<System.Windows.Controls.WrapPanel>("wrpsettings");
            rmSettings = Named<Telerik.Windows.Controls.RadMenu>("rmSettings");
            tabmyaccount = Named<Telerik.Windows.Controls.RadMenuItem>("tabmyaccount");
            // The first of the seven MenuItem_Click subscriptions. Adding another settings item to
            // that shared handler only needs the same lookup-then-subscribe pair.
            tabmyaccount.Click += MenuItem_Click;
            Septabmyaccount = Named<Telerik.Windows.Controls.RadMenuItem>("Septabmyaccount");
            mipracticesetting = Named<Telerik.Windows.Controls.RadMenuItem>("mipracticesetting");
            mipracticesetting.Click += MenuItem_Click;
            seppracticesetting = Named<Telerik.Windows.Controls.RadMenuItem>("seppracticesetting");
            miNoteTemplates = Named<Telerik.Windows.Controls.RadMenuItem>("miNoteTemplates");
            miNoteTemplates.Click += MenuItem_Click;
            sepNoteTemplates = Named<Telerik.Windows.Controls.RadMenuItem>("sepNoteTemplates");
            mipracticeuser = Named<Telerik.Windows.Controls.RadMenuItem>("mipracticeuser");
            mipracticeuser.Click += MenuItem_Click;
            seppracticeuser = Named<Telerik.Windows.Controls.RadMenuItem>("seppracticeuser");
            miRemoteuser = Named<Telerik.Windows.Controls.RadMenuItem>("miRemoteuser");
            miRemoteuser.Click += MenuItem_Click;
            sepRemoteuser = Named<Telerik.Windows.Controls.RadMenuItem>("sepRemoteuser");
            miRolePermission = Named<Telerik.Windows.Controls.RadMenuItem>("miRolePermission");
            miRolePermission.Click += MenuItem_Click;
            sepRolePermission = Named<Telerik.Windows.Controls.RadMenuItem>("sepRolePermission");
            miImport = Named<Telerik.Windows.Controls.RadMenuItem>("miImport");
            // miImport is the last item wired to the shared MenuItem_Click. The separators between
            // these items get no subscriptions.
            miImport.Click += MenuItem_Click;
            sepImport = Named<Telerik.Windows.Controls.RadMenuItem>("sepImport");
            txbUserName = Named<System.Windows.Controls.TextBlock>("txbUserName");
            txbPracticeName = Named<System.Windows.Controls.TextBlock>("txbPracticeName");

            // Each navigation button gets its lookup first and its Click subscription on the next
            // line, keeping the assign-then-subscribe order the whole method relies on.
            wrpbutton = Named<System.Windows.Controls.WrapPanel>("wrpbutton");
            btnClient = Named<Telerik.Windows.Controls.RadButton>("btnClient");
            btnClient.Click += btnClient_Click;
            btnPatient = Named<Telerik.Windows.Controls.RadButton>("btnPatient");
            btnPatient.Click += btnPatient_Click;
            btnReff = Named<Telerik.Windows.Controls.RadButton>("btnReff");
            btnReff.Click += btnReff_Click;
            btnMedicalHistory = Named<Telerik.Windows.Controls.RadButton>("btnMedicalHistory");
            btnMedicalHistory.Click += btnMedicalHistory_Click;
            btnMedicalRecord = Named<Telerik.Windows.Controls.RadButton>("btnMedicalRecord");
            btnMedicalRecord.Click += btnMedicalRecord_Click;

            // The parent menu items are looked up but left unwired, so clicking the top-level
            // entry raises nothing handled here. Only the child items below receive Click
            // handlers.
            wrpMedicalRecords = Named<System.Windows.Controls.WrapPanel>("wrpMedicalRecords");
            rmiMedicalRecords = Named<Telerik.Windows.Controls.RadMenuItem>("rmiMedicalRecords");
            btnWeight = Named<Telerik.Windows.Controls.RadMenuItem>("btnWeight");
            // RadMenuItem.Click is Telerik's event, so btnWeight_Click must match Telerik's
            // handler signature, not that of a WPF Button's Click.
            btnWeight.Click += btnWeight_Click;
            SeptabBodyWeight = Named<Telerik.Windows.Controls.RadMenuItem>("SeptabBodyWeight");
            btnConsultation = Named<Telerik.Windows.Controls.RadMenuItem>("btnConsultation");
            btnConsultation.Click += btnConsultation_Click;
            sepConsultation = Named<Telerik.Windows.Controls.RadMenuItem>("sepConsultation");
            btnRecheck = Named<Telerik.Windows.Controls.RadMenuItem>("btnRecheck");
            btnRecheck.Click += btnRecheck_Click;
            sepRecheck = Named<Telerik.Windows.Controls.RadMenuItem>("sepRecheck");
            btnMasterProblemList = Named<Telerik.Windows.Controls.RadMenuItem>("btnMasterProblemList");
            btnMasterProblemList.Click += btnMasterProblemList_Click;
            sepMasterProblemList = Named<Telerik.Windows.Controls.RadMenuItem>("sepMasterProblemList");
            btnProgressNotes = Named<Telerik.Windows.Controls.RadMenuItem>("btnProgressNotes");
            btnProgressNotes.Click += btnProgressNotes_Click;
            sepHospitalFlowsheetandNotes = Named<Telerik.Windows.Controls.RadMenuItem>("sepHospitalFlowsheetandNotes");
            btnCaseSummary = Named<Telerik.Windows.Controls.RadMenuItem>("btnCaseSummary");
            btnCaseSummary.Click += btnCaseSummary_Click;

            // The chart entries are wired in menu order: anesthetic, dental, occlusal, then bone
            // and soft tissue.
            wrpMedicalChart = Named<System.Windows.Controls.WrapPanel>("wrpMedicalChart");
            rmiMedicalCharts = Named<Telerik.Windows.Controls.RadMenuItem>("rmiMedicalCharts");
            btnAnesthetic = Named<Telerik.Windows.Controls.RadMenuItem>("btnAnesthetic");
            btnAnesthetic.Click += btnAnesthetic_Click;
            SeptabAnestheticMonitoringChart = Named<Telerik.Windows.Controls.RadMenuItem>("SeptabAnestheticMonitoringChart");
            btnDentalChart = Named<Telerik.Windows.Controls.RadMenuItem>("btnDentalChart");
            btnDentalChart.Click += btnDentalChart_Click;
            sepDentalChart = Named<Telerik.Windows.Controls.RadMenuItem>("sepDentalChart");
            btnOcclusalChart = Named<Telerik.Windows.Controls.RadMenuItem>("btnOcclusalChart");
            btnOcclusalChart.Click += btnOcclusalChart_Click;
            sepOcclusalDentalChart = Named<Telerik.Windows.Controls.RadMenuItem>("sepOcclusalDentalChart");
            btnBoneSoftTissueChart = Named<Telerik.Windows.Controls.RadMenuItem>("btnBoneSoftTissueChart");
            btnBoneSoftTissueChart.Click += btnBoneSoftTissueChart_Click;

            // Both the client charts menu and its top-level item are kept as fields, but neither
            // gets a handler. The five entries that follow do.
            wrpclientCharteduction = Named<System.Windows.Controls.WrapPanel>("wrpclientCharteduction");
            rmclientCharteduction = Named<Telerik.Windows.Controls.RadMenu>("rmclientCharteduction");
            rmiClientChartsEducation = Named<Telerik.Windows.Controls.RadMenuItem>("rmiClientChartsEducation");
            btnDentalSummary = Named<Telerik.Windows.Controls.RadMenuItem>("btnDentalSummary");
            btnDentalSummary.Click += btnDentalSummary_Click;
            SeptabDentalSummaryChart = Named<Telerik.Windows.Controls.RadMenuItem>("SeptabDentalSummaryChart");
            btnBoneSoftTissueSummary = Named<Telerik.Windows.Controls.RadMenuItem>("btnBoneSoftTissueSummary");
            btnBoneSoftTissueSummary.Click += btnBoneSoftTissueSummary_Click;
            sepBoneandSoftTissueSummaryChart = Named<Telerik.Windows.Controls.RadMenuItem>("sepBoneandSoftTissueSummaryChart");
            btnDischargeSummary = Named<Telerik.Windows.Controls.RadMenuItem>("btnDischargeSummary");
            btnDischargeSummary.Click += btnDischargeSummary_Click;
            sepDischargeSummary = Named<Telerik.Windows.Controls.RadMenuItem>("sepDischargeSummary");
            btnClientEducation = Named<Telerik.Windows.Controls.RadMenuItem>("btnClientEducation");
            btnClientEducation.Click += btnClientEducation_Click;
            sepClientEducation = Named<Telerik.Windows.Controls.RadMenuItem>("sepClientEducation");
            btnAnnotatedClientEducation = Named<Telerik.Windows.Controls.RadMenuItem>("btnAnnotatedClientEducation");
            btnAnnotatedClientEducation.Click += btnAnnotatedClientEducation_Click;

            MenuBorder = Named<System.Windows.Controls.Border>("MenuBorder");
            MainPanel = Named<System.Windows.Controls.WrapPanel>("MainPanel");
            btnHomePagecontentImage = Named<System.Windows.Controls.Button>("btnHomePagecontentImage");
            // The home page image is a WPF Button, so its handler uses the standard
            // RoutedEventHandler signature.
            btnHomePagecontentImage.Click += btnHomePagecontentImage_Click;
            imgHomePagecontentImage = Named<System.Windows.Controls.Image>("imgHomePagecontentImage");
            pnlPatientPane = Named<System.Windows.Controls.Border>("pnlPatientPane");
            ctlSelectedPatientDetails = Named<System.Windows.Controls.ContentControl>("ctlSelectedPatientDetails");
            medicalrecord = Named<System.Windows.Controls.WrapPanel>("medicalrecord");
            // If the XAML element is not a _ScrollableLeftNav, the cast leaves this null. Nothing
            // is subscribed on it here, so no error appears at this point.
            ctlPatientMenu = Named<EVVETIA.Win.Views.Partial._ScrollableLeftNav>("ctlPatientMenu");
            pageHeader = Named<System.Windows.Controls.TextBlock>("pageHeader");
            mainContentPanel = Named<System.Windows.Controls.WrapPanel>("mainContentPanel");
            pnlMedicalRecord = Named<System.Windows.Controls.ContentControl>("pnlMedicalRecord");

            // The footer buttons follow. Each wired one gets its own Click handler, mirroring the
            // navigation block above.
            MenuBorderfooter = Named<System.Windows.Controls.Border>("MenuBorderfooter");
            wplfooterbutton = Named<System.Windows.Controls.WrapPanel>("wplfooterbutton");
            wrpHome = Named<System.Windows.Controls.WrapPanel>("wrpHome");
            btnReturn = Named<Telerik.Windows.Controls.RadButton>("btnReturn");
            btnReturn.Click += btnReturn_Click;
            wrpQuickview = Named<System.Windows.Controls.WrapPanel>("wrpQuickview");
            btnQuickview = Named<Telerik.Windows.Controls.RadButton>("btnQuickview");
            wrpAbbreviation = Named<System.Windows.Controls.WrapPanel>("wrpAbbreviation");
            btnAbbreviation = Named<Telerik.Windows.Controls.RadButton>("btnAbbreviation");
            btnAbbreviation.Click += btnAbbreviation_Click;
            wrpCalendar = Named<System.Windows.Controls.WrapPanel>("wrpCalendar");
            btnCalendar = Named<Telerik.Windows.Controls.RadButton>("btnCalendar");
            btnCalendar.Click += btnCalendar_Click;
            wrpHelp = Named<System.Windows.Controls.WrapPanel>("wrpHelp");
            rmHelp = Named<Telerik.Windows.Controls.RadMenu>("rmHelp");
            btnimgHelp = Named<Telerik.Windows.Controls.RadButton>("btnimgHelp");
            imgHelp = Named<System.Windows.Controls.Image>("imgHelp");
            // The help menu's entries are wired one by one. The separators between them stay
            // unwired, like the other sep-prefixed items.
            btnAnimalDentalCareVersion = Named<Telerik.Windows.Controls.RadMenuItem>("btnAnimalDentalCareVersion");
            btnAnimalDentalCareVersion.Click += btnAnimalDentalCareVersion_Click;
            SepmiAboutEVVETIA = Named<Telerik.Windows.Controls.RadMenuItem>("SepmiAboutEVVETIA");
            btnCheck = Named<Telerik.Windows.Controls.RadMenuItem>("btnCheck");
            btnCheck.Click += btnCheck_Click;
            sepCheckforUpdate = Named<Telerik.Windows.Controls.RadMenuItem>("sepCheckforUpdate");
            btnTrial = Named<Telerik.Windows.Controls.RadMenuItem>("btnTrial");
            btnTrial.Click += btnTrial_Click;
            sepTrialSubscriptionInfo = Named<Telerik.Windows.Controls.RadMenuItem>("sepTrialSubscriptionInfo");
            btnReleaseNotes = Named<Telerik.Windows.Controls.RadMenuItem>("btnReleaseNotes");
            btnReleaseNotes.Click += btnReleaseNotes_Click;
            sepReleaseNotes = Named<Telerik.Windows.Controls.RadMenuItem>("sepReleaseNotes");
            btnContact = Named<Telerik.Windows.Controls.RadMenuItem>("btnContact");
            btnContact.Click += btnContact_Click;
            sepRequestSupport = Named<Telerik.Windows.Controls.RadMenuItem>("sepRequestSupport");
            btnUserGuide = Named<Telerik.Windows.Controls.RadMenuItem>("btnUserGuide");
            btnUserGuide.Click += btnUserGuide_Click;
            // The return-to-medical-record button is looked up with the footer elements and gets
            // its own Click handler.
            btnReturnMedicalRecord = Named<Telerik.Windows.Controls.RadButton>("btnReturnMedicalRecord");
            btnReturnMedicalRecord.Click += btnReturnMedicalRecord_Click;

            // The subscription information popup and its labels are looked up here. Only the
            // hyperlink and the OK button get handlers.
            popup2 = Named<EVVETIA.Win.ViewModels.NonTopmostPopup>("popup2");
            gridrow = Named<System.Windows.Controls.RowDefinition>("gridrow");
            lblSubscriptionType = Named<Telerik.Windows.Controls.Label>("lblSubscriptionType");
            lblSubscriptionTypeValue = Named<Telerik.Windows.Controls.Label>("lblSubscriptionTypeValue");
            lblSubscriptionFee = Named<Telerik.Windows.Controls.Label>("lblSubscriptionFee");
            lblSubscriptionFeeValue = Named<Telerik.Windows.Controls.Label>("lblSubscriptionFeeValue");
            lblApplicationSupportFee = Named<Telerik.Windows.Controls.Label>("lblApplicationSupportFee");
            lblApplicationSupportFeeValue = Named<Telerik.Windows.Controls.Label>("lblApplicationSupportFeeValue");
            lblUnsubscribeblock = Named<Telerik.Windows.Controls.Label>("lblUnsubscribeblock");
            lblUnsubscribe = Named<System.Windows.Controls.TextBlock>("lblUnsubscribe");
            hypUnsubscribe = Named<System.Windows.Documents.Hyperlink>("hypUnsubscribe");
            // A WPF Hyperlink signals activation through RequestNavigate. Whatever the link does
            // when clicked happens in hypUnsubscribe_RequestNavigate.
            hypUnsubscribe.RequestNavigate += hypUnsubscribe_RequestNavigate;
            btnPopupOk = Named<Telerik.Windows.Controls.RadButton>("btnPopupOk");
            btnPopupOk.Click += btnPopupOk_Click;

            QuickviewPopup = Named<EVVETIA.Win.ViewModels.NonTopmostPopup>("QuickviewPopup");
            lblClient = Named<Telerik.Windows.Controls.Label>("lblClient");
            rcbClient = Named<Telerik.Windows.Controls.RadComboBox>("rcbClient");
            // KeyUp is raised after the key is released, by the time a typed character has already
            // changed the editable combo box's text.
            rcbClient.KeyUp += rcbsearch_KeyUp;
            lblPatient = Named<Telerik.Windows.Controls.Label>("lblPatient");
            rcbPatient = Named<Telerik.Windows.Controls.RadComboBox>("rcbPatient");
            // rcbPatient is subscribed to two independent events. SelectionChanged covers any
            // change of the selected patient, and KeyUp covers typing, so both handlers can run
            // during one interaction.
            rcbPatient.SelectionChanged += rcbPatient_SelectionChanged;
            rcbPatient.KeyUp += rcb_KeyUp;
            lblTotalCount = Named<Telerik.Windows.Controls.Label>("lblTotalCount");
            rgvMedicalHistory = Named<Telerik.Windows.Controls.RadGridView>("rgvMedicalHistory");
            // The four grid columns are only looked up, with no events. Their names keep the
            // columan spelling, which the XAML must match exactly for the lookup to succeed.
            columanAction = Named<Telerik.Windows.Controls.GridViewDataColumn>("columanAction");
            columanDate = Named<Telerik.Windows.Controls.GridViewDataColumn>("columanDate");
            columanRecordType = Named<Telerik.Windows.Controls.GridViewDataColumn>("columanRecordType");
            columanNotes = Named<Telerik.Windows.Controls.GridViewDataColumn>("columanNotes");
            btnPopupCancel = Named<Telerik.Windows.Controls.RadButton>("btnPopupCancel");

            // The subscribe popup's term options, licence selector, coupon input and payment
            // labels are looked up in this block in layout order.
            popup = Named<EVVETIA.Win.ViewModels.NonTopmostPopup>("popup");
            lblHeadingname = Named<Telerik.Windows.Controls.Label>("lblHeadingname");
            grbSubscriptionTerm = Named<System.Windows.Controls.GroupBox>("grbSubscriptionTerm");
            popup1st_Row1 = Named<System.Windows.Controls.WrapPanel>("popup1st_Row1");
            lblpopup_Meassage = Named<Telerik.Windows.Controls.Label>("lblpopup_Meassage");
            popup1st_Row2 = Named<System.Windows.Controls.WrapPanel>("popup1st_Row2");
            chkAnnual = Named<System.Windows.Controls.RadioButton>("chkAnnual");
            // The three term radio buttons each get their own Click handler, so each term's setup
            // stays separate even though they share one group box.
            chkAnnual.Click += chkAnnual_Click;
            popup1st_Row3 = Named<Telerik.Windows.Controls.Label>("popup1st_Row3");
            popup1st_Row6 = Named<System.Windows.Controls.WrapPanel>("popup1st_Row6");
            chkMonthly = Named<System.Windows.Controls.RadioButton>("chkMonthly");
            chkMonthly.Click += chkMonthly_Click;
            popup1st_Row7 = Named<Telerik.Windows.Controls.Label>("popup1st_Row7");
            popup1st_Row4 = Named<System.Windows.Controls.WrapPanel>("popup1st_Row4");
            chkQuarterly = Named<System.Windows.Controls.RadioButton>("chkQuarterly");
            chkQuarterly.Click += chkQuarterly_Click;
            rcbnumberOflicenses = Named<Telerik.Windows.Controls.RadComboBox>("rcbnumberOflicenses");
            // Any selection change on the licence count, whether by the user or from code, reaches
            // rcbnumberOflicenses_SelectionChanged.
            rcbnumberOflicenses.SelectionChanged += rcbnumberOflicenses_SelectionChanged;
            popup1st_Row5 = Named<Telerik.Windows.Controls.Label>("popup1st_Row5");
            grbCouponCode = Named<System.Windows.Controls.GroupBox>("grbCouponCode");
            popup2nd_Row1 = Named<System.Windows.Controls.WrapPanel>("popup2nd_Row1");
            lblPaymentPolicy = Named<System.Windows.Controls.TextBlock>("lblPaymentPolicy");
            popup2nd_Row2 = Named<System.Windows.Controls.WrapPanel>("popup2nd_Row2");
            txtCouponCode = Named<System.Windows.Controls.TextBox>("txtCouponCode");
            // PreviewMouseDown is a tunnelling event, so txtCouponCode_PreviewMouseDown runs
            // before the bubbling MouseLeftButtonDown subscribed on the next line.
            txtCouponCode.PreviewMouseDown += txtCouponCode_PreviewMouseDown;
            txtCouponCode.MouseLeftButtonDown += txtCouponCode_MouseLeftButtonDown;
            btnApply = Named<Telerik.Windows.Controls.RadButton>("btnApply");
            // The coupon is acted on only through btnApply_Click. Typing into txtCouponCode raises
            // no handler subscribed here.
            btnApply.Click += btnApply_Click;

            // The monthly calculation labels are display-only. Nothing in this block is subscribed
            // to any event.
            grbMonthlyPaymentCalculation = Named<System.Windows.Controls.GroupBox>("grbMonthlyPaymentCalculation");
            popupMonthlyGrid = Named<System.Windows.Controls.Grid>("popupMonthlyGrid");
            lblItemDesc = Named<Telerik.Windows.Controls.Label>("lblItemDesc");
            lblpopupSubscriptionType = Named<Telerik.Windows.Controls.Label>("lblpopupSubscriptionType");
            lblpopupSubscriptionTypeValue = Named<Telerik.Windows.Controls.Label>("lblpopupSubscriptionTypeValue");
            lblAnnualApplicationSupport = Named<Telerik.Windows.Controls.Label>("lblAnnualApplicationSupport");
            lblAnnualApplicationSupportValue = Named<Telerik.Windows.Controls.Label>("lblAnnualApplicationSupportValue");
            lblStafftraining = Named<Telerik.Windows.Controls.Label>("lblStafftraining");
            lblStafftrainingValye = Named<Telerik.Windows.Controls.Label>("lblStafftrainingValye");
            lblSupportForEVVETIA = Named<Telerik.Windows.Controls.Label>("lblSupportForEVVETIA");
            lblSupportForEVVETIAValue = Named<Telerik.Windows.Controls.Label>("lblSupportForEVVETIAValue");
            lblRemoteDesktopLicense = Named<Telerik.Windows.Controls.Label>("lblRemoteDesktopLicense");
            lblRemoteDesktopLicenseValue = Named<Telerik.Windows.Controls.Label>("lblRemoteDesktopLicenseValue");
            lblSubtotal = Named<Telerik.Windows.Controls.Label>("lblSubtotal");
            lblSubtotalValue = Named<Telerik.Windows.Controls.Label>("lblSubtotalValue");
            lblSubscriptionPayment = Named<Telerik.Windows.Controls.Label>("lblSubscriptionPayment");
            lblSubscriptionPaymentValue = Named<Telerik.Windows.Controls.Label>("lblSubscriptionPaymentValue");

            // The annual calculation grid, its eleven row definitions and its label pairs are
            // looked up here, all without handlers.
            grbAnualPaymentCalculation = Named<System.Windows.Controls.GroupBox>("grbAnualPaymentCalculation");
            popupAnualGrid = Named<System.Windows.Controls.Grid>("popupAnualGrid");
            // The rows are looked up by name one at a time, row0 through row10. Adding a row to
            // the annual grid in XAML therefore needs its own field and its own line here if code
            // is to reach it.
            row0 = Named<System.Windows.Controls.RowDefinition>("row0");
            row1 = Named<System.Windows.Controls.RowDefinition>("row1");
            row2 = Named<System.Windows.Controls.RowDefinition>("row2");
            row3 = Named<System.Windows.Controls.RowDefinition>("row3");
            row4 = Named<System.Windows.Controls.RowDefinition>("row4");
            row5 = Named<System.Windows.Controls.RowDefinition>("row5");
            row6 = Named<System.Windows.Controls.RowDefinition>("row6");
            row7 = Named<System.Windows.Controls.RowDefinition>("row7");
            row8 = Named<System.Windows.Controls.RowDefinition>("row8");
            row9 = Named<System.Windows.Controls.RowDefinition>("row9");
            row10 = Named<System.Windows.Controls.RowDefinition>("row10");
            lblAnualSubscriptionType = Named<Telerik.Windows.Controls.Label>("lblAnualSubscriptionType");
            lblAnualSubscriptionTypeValue = Named<Telerik.Windows.Controls.Label>("lblAnualSubscriptionTypeValue");
            lblAnnual1stYearSubscriptionDiscount = Named<Telerik.Windows.Controls.Label>("lblAnnual1stYearSubscriptionDiscount");
            lblAnnual1stYearSubscriptionDiscountValue = Named<Telerik.Windows.Controls.Label>("lblAnnual1stYearSubscriptionDiscountValue");
            lblAnnualSupport = Named<Telerik.Windows.Controls.Label>("lblAnnualSupport");
            lblAnnualSupportValue = Named<Telerik.Windows.Controls.Label>("lblAnnualSupportValue");
            lblAnnualSupportForEVVETIA = Named<Telerik.Windows.Controls.Label>("lblAnnualSupportForEVVETIA");
            lblAnnualSupportForEVVETIAValue = Named<Telerik.Windows.Controls.Label>("lblAnnualSupportForEVVETIAValue");
            lblStafftrainingForEVVETIA = Named<Telerik.Windows.Controls.Label>("lblStafftrainingForEVVETIA");
            lblStafftrainingForEVVETIAValue = Named<Telerik.Windows.Controls.Label>("lblStafftrainingForEVVETIAValue");
            lblAnnual1stYearSupportDiscount = Named<Telerik.Windows.Controls.Label>("lblAnnual1stYearSupportDiscount");
            lblAnnual1stYearSupportDiscountValue = Named<Telerik.Windows.Controls.Label>("lblAnnual1stYearSupportDiscountValue");
            lblAnnualRemoteDesktopLicense = Named<Telerik.Windows.Controls.Label>("lblAnnualRemoteDesktopLicense");
            lblAnnualRemoteDesktopLicenseValue = Named<Telerik.Windows.Controls.Label>("lblAnnualRemoteDesktopLicenseValue");
            lblAnnualSubtotal = Named<Telerik.Windows.Controls.Label>("lblAnnualSubtotal");
            lblAnnualSubtotalValue = Named<Telerik.Windows.Controls.Label>("lblAnnualSubtotalValue");
            lbAnnuallCouponDiscount = Named<Telerik.Windows.Controls.Label>("lbAnnuallCouponDiscount");
            lblAnnualCouponDiscountValue = Named<Telerik.Windows.Controls.Label>("lblAnnualCouponDiscountValue");
            lblAnnualDiscountAmount = Named<Telerik.Windows.Controls.Label>("lblAnnualDiscountAmount");
            lblAnnualDiscountAmountValue = Named<Telerik.Windows.Controls.Label>("lblAnnualDiscountAmountValue");
            lblAnnualSubscriptionPayment = Named<Telerik.Windows.Controls.Label>("lblAnnualSubscriptionPayment");
            lblAnnualSubscriptionPaymentValue = Named<Telerik.Windows.Controls.Label>("lblAnnualSubscriptionPaymentValue");

            // The subscribe summary's save and cancel buttons are the only wired controls in this
            // block.
            grbSubscribe = Named<System.Windows.Controls.GroupBox>("grbSubscribe");
            lblSubscriptionTypeDescription = Named<Telerik.Windows.Controls.Label>("lblSubscriptionTypeDescription");
            lblSubscriptionTermandConditionDesc = Named<System.Windows.Controls.WrapPanel>("lblSubscriptionTermandConditionDesc");
            txbterm = Named<System.Windows.Controls.TextBlock>("txbterm");
            lblSubscriptionPaymentDesc = Named<Telerik.Windows.Controls.Label>("lblSubscriptionPaymentDesc");
            wrpbuttondetails = Named<System.Windows.Controls.WrapPanel>("wrpbuttondetails");
            btnpopupsave = Named<Telerik.Windows.Controls.RadButton>("btnpopupsave");
            // btnpopupsave_Click and btnpopupCancel_Click are the handlers for the subscribe
            // popup's two closing actions.
            btnpopupsave.Click += btnpopupsave_Click;
            btnpopupCancel = Named<Telerik.Windows.Controls.RadButton>("btnpopupCancel");
            btnpopupCancel.Click += btnpopupCancel_Click;

            // frmSubscribeNow's three buttons each get a Click handler. The text block between
            // them is display-only.
            frmSubscribeNow = Named<EVVETIA.Win.ViewModels.NonTopmostPopup>("frmSubscribeNow");
            btnpopupclose = Named<Telerik.Windows.Controls.RadButton>("btnpopupclose");
            btnpopupclose.Click += btnpopupclose_Click;
            lblDisplayText = Named<System.Windows.Controls.TextBlock>("lblDisplayText");
            btnContinue = Named<Telerik.Windows.Controls.RadButton>("btnContinue");
            btnContinue.Click += btnContinue_Click;
            btnSubscribeNow = Named<Telerik.Windows.Controls.RadButton>("btnSubscribeNow");
            btnSubscribeNow.Click += btnSubscribeNow_Click;

            // The last lookup. dlgSaveDentalChart is a plain Popup, and nothing is subscribed on
            // it here, so a wrong name or type would leave it null without an error at this point.
            dlgSaveDentalChart = Named<System.Windows.Controls.Primitives.Popup>("dlgSaveDentalChart");
        }
    }
}
