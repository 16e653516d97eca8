/*
 * Runs the import screen, which moves client and patient data in from one of three source kinds.
 * When it is built it fills two drop-downs: import types come from a service route, and the two
 * authentication choices are built locally. The import command checks the view's inputs, then
 * branches on the selected type's text. Avimark and Cornerstone upload a file and post a generic
 * import request; ImproMed reads a SQL Server database locally and passes the data set to an
 * ImproMed client. Each path reports its status in an alert, turns the cursor and view back on,
 * and for partial failures binds error rows to one of three grids. Cancel returns to the home
 * page, and the Loaded command fills the view from stored form data.
 */
#region Namespace References

using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Proxies;
using EVVETIA.Objects.Proxies.Common;
using EVVETIA.Objects.Proxies.Common.Files;
using EVVETIA.Objects.Proxies.Import;
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views;
using EVVETIA.Win.Views.Partial;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

#endregion

namespace EVVETIA.Win.ViewModels
{
    /// <summary>
    /// Represent class for Import __ViewModel.
    /// </summary>
    public class ImportViewModel : GenericFormViewModel
    {
        #region Public Properties
        /// <summary>
        /// Created on the first read of ImportCommand and reused afterwards, so the bound button
        /// always gets the same command instance.
        /// </summary>
        private DelegateCommand<object> _importCommand;

        /// <summary>
        /// Created on the first read of LoadedCommand; it runs ViewLoaded.
        /// </summary>
        private DelegateCommand _loadedCommand;
        /// <summary>
        /// Created on the first read of CancelCommand; it runs Cancel.
        /// </summary>
        private DelegateCommand _CancelCommand;
        /// <summary>
        /// Represent the list of Import types.
        /// </summary>
        public List<Import> ImportTypeDetails { get; private set; }

        /// <summary>
        /// Represent the List of Import types
        /// </summary>
        public ListCommonIdModel ImportTypeList { get; set; }


        /// <summary>
        /// Holds ID 1 for SQL Server and ID 2 for Windows authentication. ImportData compares the
        /// selected value with 1 to decide whether to send the login and password.
        /// </summary>
        public ListCommonIdModel AuthenticationTypeList { get; set; }


        /// <summary>
        /// Represent the Current User details
        /// </summary>
        UserSetting currentUser = AppHelper.GetCurrentUserSetting();
        #endregion
        #region Constructor

        /// <summary>
        /// Both lists are filled here, so building this view model makes the import-type service
        /// call at once.
        /// </summary>
        public ImportViewModel(Import newImportModel)
        {
            // Comes from the service route, unlike AuthenticationTypeList, which is built in
            // memory.
            ImportTypeList = BindImportTypeList();
            // Always has the same two entries in the same order.
            AuthenticationTypeList = BindAuthenticationType();


        }
        #endregion

        #region Commands


        /// <summary>
        /// Lazily creates the cancel command on first access.
        /// </summary>
        public DelegateCommand CancelCommand
        {
            get
            {
                // The null-coalescing assignment builds the command only once.
                return _CancelCommand ?? (_CancelCommand = new DelegateCommand(Cancel));
            }
        }
        /// <summary>
        /// Exposed as object, and its can-execute predicate always returns true, so the command
        /// itself never disables the import button.
        /// </summary>
        public object ImportCommand
        {
            get
            {
                // The parameter passed to the command reaches ImportData(object), which ignores it
                // and reads everything from the view.
                return _importCommand ?? (_importCommand = new DelegateCommand<object>(ImportData, arg => { return true; }));
            }
        }

        /// <summary>
        /// Bound to the view's Loaded event so that stored form data is shown once the view exists.
        /// </summary>
        public DelegateCommand LoadedCommand
        {
            get
            {
                // Created once and then reused on later reads.
                return _loadedCommand ?? (_loadedCommand = new DelegateCommand(this.ViewLoaded));
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Method to Bind Drop down data for AuthenticationType list
        /// </summary>
        /// <returns></returns>
        public ListCommonIdModel BindAuthenticationType()
        {
            // Builds the list in a fixed order; the IDs matter because ImportData treats ID 1 as
            // SQL Server authentication.
            ListCommonIdModel lstDDlUserLogin = new ListCommonIdModel();
            CommonIdModel objmodel = new CommonIdModel();
            // ID 1 is the only value that makes ImportData send the typed login and password.
            objmodel.ID = 1;
            objmodel.Name = "SQL Server Authentication";
            lstDDlUserLogin.Add(objmodel);
            // A new instance is needed here; reusing the first one would change the item already
            // in the list.
            objmodel = new CommonIdModel();
            // Any value other than 1, including this 2, turns SQL authentication off in
            // ImportData.
            objmodel.ID = 2;
            objmodel.Name = "Windows Authentication";
            lstDDlUserLogin.Add(objmodel);
            return lstDDlUserLogin;
        }

        /// <summary>
        /// Method to Bind the List of Import Data Source Types
        /// </summary>
        /// <returns></returns>
        private ListCommonIdModel BindImportTypeList()
        {
            // The empty list made here is replaced at once by the service result, so the method
            // returns whatever GetJsonAsync gives back.
            var ImportTypelist = new ListCommonIdModel();
            return ImportTypelist = APIHelper<ListCommonIdModel>.GetJsonAsync(ServiceRouteData.App.Common.Master.GET_IMPORTTYPE_DDL);
        }

        /// <summary>
        /// Method to Cancel the Import Action
        /// </summary>
        private void Cancel()
        {
            // The loader is shown before the work starts, and each path in the second delegate
            // hides it again.
            this.ShowChildFormLoader();
            // DoGenericWork receives three delegates: an empty first one, the navigation work, and
            // a third that calls OnError.
            DoGenericWork(() =>
            { return; },
                () =>
                {
                    // With no network the user stays on the import screen; the loader is hidden
                    // and the no-connection message is shown.
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        HideChildFormLoader();
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    // Loads the main view model, shows the home-page return button, hides the
                    // content-page return button and then shows the home page.
                    AppHelper.LoadView(new MainViewModel());
                    AppHelper.SetHomePageReturnButton(true);
                    AppHelper.SetContentPageReturnButton(false);
                    (Application.Current.MainWindow as Main).ShowHomePage();
                    HideChildFormLoader();
                }, () => { OnError(); }
            );
        }


        /// <summary>
        /// Method redirects to Add action of Import Screen
        /// </summary>
        private void AddViewModel()
        {
            // Clears the stored form data before loading a fresh import view, whose Loaded handler
            // passes AppHelper.GetFormData to View.Display.
            AppHelper.SetFormData(null);
            AppHelper.LoadView(new ImportViewModel(null));
        }

        /// <summary>
        /// Method implements the Import Data scenario
        /// </summary>
        /// <param name="searchText"></param>
        private void ImportData(object searchText)
        {
            // A direct cast of a null View gives null, and the check inside the work delegate
            // catches that case; a non-null view of another type would throw here.
            var view = (_ImportClientPatient)View;
            // The loader stays up through validation and the import; the final HideChildFormLoader
            // comes after the try/catch.
            this.ShowChildFormLoader();


            // The import itself runs inside the second delegate; the third delegate calls OnError.
            DoGenericWork(() =>
            { return; },
                () =>
                {
                    // Returns before any view access when there is no network, hiding the loader
                    // and showing the no-connection message.
                    if (!AppNetworkListUser.IsInternetAvailable())
                    {
                        HideChildFormLoader();
                        CommonResource.NoInternetConnection();
                        return;
                    }
                    try
                    {
                        // Returns before the cursor is changed or the view is disabled.
                        if (view == null)
                        {
                            return;
                        }

                        // Clears rgvErrordata and collapses rows 10 and 11 before a new run.
                        HideRaidGridView();
                        // Disables both the import page and the main window for the run; the
                        // result handlers, the validation exits and the catch block turn them back
                        // on with EnabledView(true, true).
                        EnabledView(false, false);

                        // The wait cursor is removed through CommonResource.RemoveCursor on the
                        // validation exits, in the result handlers and in the catch block.
                        Mouse.OverrideCursor = Cursors.Wait;

                        // pFileName is filled from lblFileName and pFileName1 from
                        // lblImportFileName, and they are passed to the file overload as pPath and
                        // pFileName in that order.
                        var pFileName = "";
                        var pFileName1 = "";
                        var importfilename = "";
                        var path = currentUser.BasePath;
                        string ErrorMsg = "";



                        // The checks run in this order: type and file both missing, then file
                        // missing for types whose text lacks "SQL", then type missing, then
                        // database missing for SQL types. For example, no type selected and an
                        // empty file label gives the first message only.
                        if ((view.rcbImportType.SelectedValue == null) && ((view.lblImportFileName.Content.ToString() == "")))
                        {
                            ErrorMsg = "Import Type and File are required.";
                            CommonResource.RemoveCursor();
                            EnabledView(true, true);
                            frmAllertConfirmFor_OK alert = new frmAllertConfirmFor_OK("EVVETIA Notice", ErrorMsg, false);
                            alert.ShowDialog();
                            view.rcbImportType.Focus();
                            return;
                        }

                        // Types whose text contains "SQL" read a database, so an empty file label
                        // is allowed for them.
                        if ((view.lblImportFileName.Content.ToString() == "") && !view.rcbImportType.Text.Contains("SQL"))
                        {
                            ErrorMsg = "Import File is required. ";
                            CommonResource.RemoveCursor();
                            EnabledView(true, true);
                            frmAllertConfirmFor_OK alert = new frmAllertConfirmFor_OK("EVVETIA Notice", ErrorMsg, false);
                            alert.ShowDialog();
                            view.btnUpload.Focus();
                            return;
                        }

                        // Reached when a file is present but no type is selected.
                        if (view.rcbImportType.SelectedValue == null)
                        {
                            ErrorMsg = "Import Type is required. ";

                            CommonResource.RemoveCursor();
                            EnabledView(true, true);
                            frmAllertConfirmFor_OK alert = new frmAllertConfirmFor_OK("EVVETIA Notice", ErrorMsg, false);
                            alert.ShowDialog();
                            view.rcbImportType.Focus();
                            return;
                        }

                        // SelectedIndex -1 means no database is picked, which only matters when
                        // the type text contains "SQL".
                        if ((view.rcbDbName.SelectedIndex == -1) && (view.rcbImportType.Text.Contains("SQL")))
                        {
                            ErrorMsg = "Database Name is required. ";

                            CommonResource.RemoveCursor();
                            EnabledView(true, true);
                            frmAllertConfirmFor_OK alert = new frmAllertConfirmFor_OK("EVVETIA Notice", ErrorMsg, false);
                            alert.ShowDialog();
                            view.rcbDbName.Focus();
                            return;
                        }


                        // All matching below uses string.Contains, which is case-sensitive, on
                        // this trimmed text; "ImproMed" must match with that capitalisation.
                        var ImportTypeSelection = ((_ImportClientPatient)View).rcbImportType.Text.Trim();

                        // Stays None when the text matches none of the three names, and then none
                        // of the import branches below runs.
                        ImportType type = ImportType.None;

                        // ImproMed reads from a database, so no file names are passed on.
                        if (ImportTypeSelection.Contains("ImproMed"))
                        {
                            pFileName = null;
                            pFileName1 = null;
                        }
                        else
                        {
                            // Label contents are taken as they are; lblFileName holds the value
                            // later used as the path, from which the overload takes the directory.
                            pFileName = ((_ImportClientPatient)View).lblFileName.Content.ToString();
                            pFileName1 = ((_ImportClientPatient)View).lblImportFileName.Content.ToString();
                        }

                        // Maps the selection text to the enum. For example, text containing
                        // "Cornerstone" gives ImportType.Cornerstone, and any text without one of
                        // the three names gives None.
                        if (ImportTypeSelection.Contains("Cornerstone"))
                        {
                            type = ImportType.Cornerstone;
                        }
                        else if (ImportTypeSelection.Contains("ImproMed"))
                        {
                            type = ImportType.Impromed;
                        }
                        else if (ImportTypeSelection.Contains("Avimark"))
                        {
                            type = ImportType.Avimark;
                        }
                        else
                        {
                            type = ImportType.None;
                        }
                        // Avimark and Cornerstone take the same upload path; only the type passed
                        // along differs.
                        if (ImportTypeSelection.Contains("Avimark"))
                        {
                            ImportData(pFileName, pFileName1, type);
                        } else if (ImportTypeSelection.Contains("Cornerstone"))
                        {
                            ImportData(pFileName, pFileName1, type);
                        }
                        else if (ImportTypeSelection.Contains("ImproMed"))
                        {
                            // Filled by exactly one of the four branches below, according to
                            // species and weight unit.
                            ImportParamProxy paramProxy = null;

                            // Defaults are overwritten by both branches of the authentication test
                            // below.
                            var auth = true;
                            var username = string.Empty;
                            var password = string.Empty;
                            // Convert.ToInt32 of a null selection returns 0, so no selection acts
                            // like Windows authentication: auth is false and the credentials are
                            // empty.
                            if (Convert.ToInt32(((_ImportClientPatient)View).rcbAuthentication.SelectedValue) == 1)
                            {
                                auth = true;
                                // Only SQL Server authentication (ID 1) reads the login and
                                // password boxes.
                                username = ((_ImportClientPatient)View).txtlogin.Text;
                                password = ((_ImportClientPatient)View).txtpassword.Password;
                            }
                            else
                            {
                                // For any other ID, empty credentials are sent and SQL
                                // authentication is marked off.
                                auth = false;
                                username = "";
                                password = "";
                            }

                            // The four branches differ only in species and weight unit: when
                            // canine is not selected, PatientSpeciesType is set to Feline,
                            // otherwise it is left unset. WeightUOM is lbs when the user's
                            // WeightUOMID equals lbs, otherwise kg. For example, canine not
                            // selected and WeightUOMID kg gives Feline with kg.
                            if (currentUser.IsCanineSelected == false)
                            {
                                // Weight unit lbs with Feline species.
                                if (currentUser.WeightUOMID == (int)WeightUOM.lbs)
                                {
                                    paramProxy = new ImportParamProxy()
                                    {
                                        ImportDBConnection = new DBConnectionProxy()
                                        {
                                            DataSource = ((_ImportClientPatient)View).txtServerName.Text,
                                            InitialCatalog = ((_ImportClientPatient)View).rcbDbName.Text,
                                            IsSQLAuthEnabled = auth,
                                            Password = password,
                                            Username = username

                                        },
                                        ImportType = ImportType.Impromed,
                                        PatientSpeciesType = SpeciesType.Feline,
                                        AdditionalParams = new List<AdditionalParam>(){
                                            new AdditionalParam("WeightUOM", (int)WeightUOM.lbs),
                                            new AdditionalParam("NoteType",(int)NoteType.Notes)

                                        }
                                    };
                                }
                                else
                                {
                                    // Any WeightUOMID other than lbs is sent as kg.
                                    paramProxy = new ImportParamProxy()
                                    {
                                        ImportDBConnection = new DBConnectionProxy()
                                        {
                                            DataSource = ((_ImportClientPatient)View).txtServerName.Text,
                                            InitialCatalog = ((_ImportClientPatient)View).rcbDbName.Text,
                                            IsSQLAuthEnabled = auth,
                                            Password = password,
                                            Username = username

                                        },
                                        ImportType = ImportType.Impromed,
                                        PatientSpeciesType = SpeciesType.Feline,
                                        AdditionalParams = new List<AdditionalParam>(){
                                            new AdditionalParam("WeightUOM", (int)WeightUOM.kg),
                                            new AdditionalParam("NoteType",(int)NoteType.Notes)

                                        }
                                    };
                                }
                            }

                            else
                            {
                                // Canine selected: no species is set, and the unit is lbs here.
                                if (currentUser.WeightUOMID == (int)WeightUOM.lbs)
                                {
                                    paramProxy = new ImportParamProxy()
                                    {
                                        ImportDBConnection = new DBConnectionProxy()
                                        {
                                            DataSource = ((_ImportClientPatient)View).txtServerName.Text,
                                            InitialCatalog = ((_ImportClientPatient)View).rcbDbName.Text,
                                            IsSQLAuthEnabled = auth,
                                            Password = password,
                                            Username = username

                                        },
                                        ImportType = ImportType.Impromed,
                                        AdditionalParams = new List<AdditionalParam>(){
                                            new AdditionalParam("WeightUOM", (int)WeightUOM.lbs),
                                            new AdditionalParam("NoteType",(int)NoteType.Notes)

                                        }
                                    };
                                }
                                else
                                {
                                    // Canine selected and a unit other than lbs: kg is sent.
                                    paramProxy = new ImportParamProxy()
                                    {
                                        ImportDBConnection = new DBConnectionProxy()
                                        {
                                            DataSource = ((_ImportClientPatient)View).txtServerName.Text,
                                            InitialCatalog = ((_ImportClientPatient)View).rcbDbName.Text,
                                            IsSQLAuthEnabled = auth,
                                            Password = password,
                                            Username = username

                                        },
                                        ImportType = ImportType.Impromed,
                                        AdditionalParams = new List<AdditionalParam>(){
                                            new AdditionalParam("WeightUOM", (int)WeightUOM.kg),
                                            new AdditionalParam("NoteType",(int)NoteType.Notes)

                                        }
                                    };
                                }
                            }
                            // Passed by ref to ProcessImport; the grid below reads its errors from
                            // results.ErrorsToDataTable.
                            List<ErrorRow> erroreneousRows = null;
                            ImportResults results = null;
                            // ResultStatus is read right after construction, and only
                            // ConnectionSuccess goes on to query the source database.
                            ImproMedClient client = new ImproMedClient(paramProxy);
                            // When the connection check does not succeed, results carries the
                            // service's status (a failed connection answers inValidDatabase), and
                            // the switch below shows its message.
                            if (client.ResultStatus == ResponseProxyStatus.ConnectionSuccess)
                            {
                                // An exception from the connection, the query or ProcessImport
                                // lands in the catch below instead of the outer handler.
                                try
                                {
                                    // Loads all rows returned by client.ProviderSQL into memory
                                    // before processing.
                                    DataSet dataSet = new DataSet();
                                    // The using block disposes the connection once the adapter is
                                    // filled.
                                    using (SqlConnection sqlConnection = new SqlConnection(client.DBConnectionString))
                                    {
                                        SqlDataAdapter adapter = new SqlDataAdapter(client.ProviderSQL, sqlConnection);
                                        // SqlDataAdapter.Fill opens the closed connection itself
                                        // and closes it again afterwards.
                                        adapter.Fill(dataSet);
                                    }
                                    // Processing starts only after the connection is disposed,
                                    // working on the in-memory data set.
                                    results = client.ProcessImport(dataSet, ref erroreneousRows);
                                }
                                catch
                                {
                                    // Every exception here is reported as inValidDatabase, so a
                                    // query failure and a processing failure show the same
                                    // message.
                                    results = new ImportResults()
                                    {
                                        Status = ResponseProxyStatus.inValidDatabase,
                                        ImportType = ImportType.Impromed
                                    };
                                }
                            }
                            else
                            {
                                results = new ImportResults() { Status = client.ResultStatus, ImportType = ImportType.Impromed };
                            }


                            // The status picks the message; after the switch the cursor is removed
                            // and the view enabled again in every case, including the statuses
                            // that show nothing.
                            switch (results.Status)
                            {
                                // These three statuses share the generic retry message.
                                case ResponseProxyStatus.Invalid:
                                case ResponseProxyStatus.NotFound:
                                case ResponseProxyStatus.Error:
                                    CommonResource.RemoveCursor();
                                    EnabledView(true, true);
                                    AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                                    break;
                                // Partial failure: only the ImproMed error grid is bound, and row
                                // 12 takes the remaining height while rows 10 and 11 collapse to
                                // zero.
                                case ResponseProxyStatus.ImportPetsFailed:
                                    CommonResource.RemoveCursor();
                                    EnabledView(true, true);
                                    AlertConfirm("Data has been imported.\n  Click \"OK\" to view records that could not be imported.", "", false);
                                    ((_ImportClientPatient)View).rgvCornerstone.ItemsSource = null;
                                    ((_ImportClientPatient)View).rgvErrordata.ItemsSource = null;
                                    ((_ImportClientPatient)View).rgvImpromedErrordata.ItemsSource = results.ErrorsToDataTable().DefaultView;
                                    ((_ImportClientPatient)View).pRow10.Height = new GridLength(0);
                                    ((_ImportClientPatient)View).pRow11.Height = new GridLength(0);
                                    ((_ImportClientPatient)View).pRow12.Height = new GridLength(1, GridUnitType.Star);
                                    break;
                                // Also reached from the catch above when reading or processing
                                // throws.
                                case ResponseProxyStatus.inValidDatabase:
                                    CommonResource.RemoveCursor();
                                    EnabledView(true, true);
                                    AlertConfirm("Invalid database.", "", false);
                                    break;
                                // Reported as a database that holds no data the import can use.
                                case ResponseProxyStatus.ImportPetsPetFailed:
                                    CommonResource.RemoveCursor();
                                    EnabledView(true, true);
                                    AlertConfirm("The database does not contain relevant data.", "", false);
                                    break;
                                // The source database columns do not match what the client
                                // expects.
                                case ResponseProxyStatus.ImportColumnMisMatch:
                                    CommonResource.RemoveCursor();
                                    EnabledView(true, true);
                                    AlertConfirm("Invalid database format.\n There is a column name mismatch.", "", false);
                                    break;
                                // Shown the same way as ImportPetsFailed: same message, same grid,
                                // same row heights.
                                case ResponseProxyStatus.ImportfailedwithValidations:
                                    CommonResource.RemoveCursor();
                                    EnabledView(true, true);
                                    AlertConfirm("Data has been imported.\n  Click \"OK\" to view records that could not be imported.", "", false);
                                    ((_ImportClientPatient)View).rgvCornerstone.ItemsSource = null;
                                    ((_ImportClientPatient)View).rgvErrordata.ItemsSource = null;
                                    ((_ImportClientPatient)View).rgvImpromedErrordata.ItemsSource = results.ErrorsToDataTable().DefaultView;
                                    ((_ImportClientPatient)View).pRow10.Height = new GridLength(0);
                                    ((_ImportClientPatient)View).pRow11.Height = new GridLength(0);
                                    ((_ImportClientPatient)View).pRow12.Height = new GridLength(1, GridUnitType.Star);
                                    break;
                                // On this path the selection always contains "ImproMed", so the
                                // email request is sent before the success alert.
                                case ResponseProxyStatus.Success:
                                    if (ImportTypeSelection.Contains("ImproMed"))
                                    {
                                        try
                                        {
                                            // The request carries the current user's email, title,
                                            // first and last name, and ChunkID 0.
                                            dynamic smarty = new ExpandoObject();
                                            smarty.UserEmail = currentUser.CurrentUser.Email;
                                            smarty.Title = currentUser.CurrentUser.Title;
                                            smarty.FirstName = currentUser.CurrentUser.FirstName;
                                            smarty.LastName = currentUser.CurrentUser.LastName;
                                            smarty.ChunkID = 0;
                                            // A null reply makes sdasd.Message throw, which lands
                                            // in the catch below.
                                            var sdasd = APIHelper<ResponseProxy>.GetJsonAsync(ServiceRouteData.App.ImportData.SEND_EMAIL_WITH_IMPORTDATA, SourceIdenfifier.DesktopApplication, smarty);
                                            ResponseProxyStatus ErrorCode = ResponseProxyStatus.Invalid;
                                            // Enum.TryParse does not throw on text it cannot
                                            // parse; ErrorCode is left at its default.
                                            Enum.TryParse(sdasd.Message, out ErrorCode);
                                            CommonResource.RemoveCursor();
                                            EnabledView(true, true);
                                            AlertConfirm("Data imported successfully.", "", false);
                                            // This break leaves the switch, and the code after the
                                            // switch turns the cursor and view back on again.
                                            break;
                                        }
                                        catch
                                        {
                                            // If the email call fails, no alert is shown; the code
                                            // after the switch still restores the cursor and view.
                                            break;
                                        }
                                    }
                                    CommonResource.RemoveCursor();
                                    EnabledView(true, true);
                                    AlertConfirm("Data imported successfully.", "", false);
                                    break;
                                // This status and the ones below it show no message on this path;
                                // only the cleanup after the switch runs.
                                case ResponseProxyStatus.PatientPetsDvmClientFailed:
                                    break;
                                case ResponseProxyStatus.inValidDataFolder:
                                    break;
                                case ResponseProxyStatus.inValidDataFormat:
                                    break;
                                case ResponseProxyStatus.inValidSheet:
                                    break;
                                case ResponseProxyStatus.DBError:
                                    break;
                                default:
                                    break;
                            }

                            // Runs after every case, so the view is usable again even when a
                            // status shows no alert.
                            CommonResource.RemoveCursor();
                            EnabledView(true, true);
                        }
                    }
                    catch (Exception ex)
                    {

                        // Restores the cursor and re-enables the view before the message, so the
                        // dialog is not shown over a disabled window.
                        CommonResource.RemoveCursor();
                        EnabledView(true, true);

                        // The inner exception's message is preferred. A message containing "The
                        // process cannot access the file", as raised when the file is open
                        // elsewhere, is replaced with a plainer one; any other message is shown as
                        // it is.
                        var message = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                        if (message.Contains("The process cannot access the file"))
                        {
                            AlertConfirm("The file cannot be accessed because it is being used by another process.", "", false);
                        }
                        else
                        {
                            AlertConfirm(message, "", false);

                        }
                    }
                    // Hides the loader after the import finishes or fails with a caught exception.
                    this.HideChildFormLoader();

                }, () => { OnError(); }
            );
        }
        #endregion


        /// <summary>
        /// File import for Avimark and Cornerstone. It uploads the file, posts a generic import
        /// request that references the first upload result, and shows the returned status. Callers
        /// pass the lblFileName value as pPath and the lblImportFileName value as pFileName.
        /// </summary>
        private void ImportData(string pPath, string pFileName, ImportType type)
        {
            ImportParamProxy paramProxy = null;
            // Only the directory of pPath is sent. For example, pPath "C:\imports\sheet.xlsx"
            // gives Path "C:\imports", with the file name taken from pFileName.
            var finalPath = pPath;
            List<FileProxy> fileProxys = new List<FileProxy>();
            fileProxys.Add(new FileProxy() { Path = System.IO.Path.GetDirectoryName(finalPath), FileName = pFileName });
            // Only results[0] is used below, even when the upload returns more than one entry.
            List<FileResultProxy> results = APIHelper<FileResultProxy>.PostFilesAsync(ServiceRouteData.App.Common.UPLOAD_FILES, fileProxys, SourceIdenfifier.DesktopApplication);
            // When the upload returns nothing, the error alert is shown and the view enabled again.
            if (results != null && results.Count > 0)
            {
                // Same species rule as the ImproMed path: Feline when canine is not selected,
                // otherwise unset; the user's email is sent in both cases.
                if(!currentUser.IsCanineSelected)
                {
                    paramProxy = new ImportParamProxy()
                    {
                        ImportSheet = results[0],
                        ImportType = type,
                        PatientSpeciesType = SpeciesType.Feline,
                        UserEmail = currentUser.CurrentUser.Email

                    };
                }
                else
                {
                    paramProxy = new ImportParamProxy()
                    {
                        ImportSheet = results[0],
                        ImportType = type,
                        UserEmail = currentUser.CurrentUser.Email

                    };
                }
                // A null reply is treated as Error by the switch below.
                var importResult = APIHelper<ImportResults>.PostJsonAsync(ServiceRouteData.App.ImportData.GENERIC_IMPORT, paramProxy);

                // default sits among the error labels, which C# allows, so every status without
                // its own case also gets the generic retry message.
                switch (importResult != null ? importResult.Status : ResponseProxyStatus.Error)
                {
                    case ResponseProxyStatus.Success:
                        CommonResource.RemoveCursor();
                        EnabledView(true, true);
                        AlertConfirm("Data imported successfully..", "", false);
                        break;
                    case ResponseProxyStatus.Invalid:
                    case ResponseProxyStatus.NotFound:
                    case ResponseProxyStatus.Error:
                    // Any other status is reported as an error and the view is enabled again.
                    default:
                        // Cursor and view are restored before each alert on this path.
                        CommonResource.RemoveCursor();
                        EnabledView(true, true);
                        AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
                        break;
                    // The grid shown depends on the ImportType in the reply: Avimark binds
                    // rgvErrordata in row 10, Cornerstone binds rgvCornerstone in row 11, and any
                    // other type shows the alert only.
                    case ResponseProxyStatus.ImportPetsFailed:
                        CommonResource.RemoveCursor();
                        EnabledView(true, true);
                        AlertConfirm("Data Import failed.\n  Click \"OK\" to view failed records with validation errors.", "", false);
                        if (importResult.ImportType == ImportType.Avimark)
                        {
                            ((_ImportClientPatient)View).rgvCornerstone.ItemsSource = null;
                            ((_ImportClientPatient)View).rgvImpromedErrordata.ItemsSource = null;
                            ((_ImportClientPatient)View).rgvErrordata.ItemsSource = importResult.ErrorsToDataTable().DefaultView;
                            ((_ImportClientPatient)View).pRow10.Height = new GridLength(1, GridUnitType.Star);
                            ((_ImportClientPatient)View).pRow11.Height = new GridLength(0);
                            ((_ImportClientPatient)View).pRow12.Height = new GridLength(0);
                        }

                        // The other two grids are cleared, and only row 11 is given star height.
                        if (importResult.ImportType == ImportType.Cornerstone)
                        {
                            ((_ImportClientPatient)View).rgvErrordata.ItemsSource = null;
                            ((_ImportClientPatient)View).rgvImpromedErrordata.ItemsSource = null;
                            ((_ImportClientPatient)View).rgvCornerstone.ItemsSource = importResult.ErrorsToDataTable().DefaultView;
                            ((_ImportClientPatient)View).pRow10.Height = new GridLength(0);
                            ((_ImportClientPatient)View).pRow11.Height = new GridLength(1, GridUnitType.Star);
                            ((_ImportClientPatient)View).pRow12.Height = new GridLength(0);

                        }
                        break;
                    // This status is reported as a column-count mismatch with the template.
                    case ResponseProxyStatus.PatientPetsDvmClientFailed:
                        CommonResource.RemoveCursor();
                        EnabledView(true, true);
                        AlertConfirm("Data Import failed.\n  Number of columns in the source file do not match template.", "", false);
                        break;
                    // Column names, not their count, differ from the template.
                    case ResponseProxyStatus.ImportColumnMisMatch:
                        CommonResource.RemoveCursor();
                        EnabledView(true, true);
                        AlertConfirm("Import Data failed.\n  The column name(s) in the source file do not match the template.", "", false);
                        break;
                    // The uploaded sheet's format was rejected.
                    case ResponseProxyStatus.inValidDataFormat:
                        CommonResource.RemoveCursor();
                        EnabledView(true, true);
                        AlertConfirm("Import Data failed.\n  The sheet is not in a valid format. Please select a correctly formatted file.", "", false);
                        break;
                    // The source has no records to import.
                    case ResponseProxyStatus.ImportPetsPetFailed:
                        CommonResource.RemoveCursor();
                        EnabledView(true, true);
                        AlertConfirm("Import Data failed.\n  There are no records in the database source.", "", false);
                        break;
                    // The Excel sheet name is not accepted.
                    case ResponseProxyStatus.inValidSheet:
                        CommonResource.RemoveCursor();
                        EnabledView(true, true);
                        AlertConfirm("Import Data failed.\n There is an invalid Excel sheet name.", "", false);
                        break;
                    
                    // This status is reported as an invalid Excel file.
                    case ResponseProxyStatus.inValidDataFolder:
                        CommonResource.RemoveCursor();
                        EnabledView(true, true);
                        AlertConfirm("Import Data failed.\n The Excel file is invalid.", "", false);
                        break;
                    // Rows were imported but some failed validation; grid binding follows the same
                    // Avimark and Cornerstone rules as ImportPetsFailed, with a different message.
                    case ResponseProxyStatus.ImportfailedwithValidations:
                        CommonResource.RemoveCursor();
                        EnabledView(true, true);
                        AlertConfirm("Data imported successfully..\n  Click \"OK\" to view records that could not be imported.", "", false);
                        if (importResult.ImportType == ImportType.Avimark)
                        {
                            ((_ImportClientPatient)View).rgvCornerstone.ItemsSource = null;
                            ((_ImportClientPatient)View).rgvImpromedErrordata.ItemsSource = null;
                            ((_ImportClientPatient)View).rgvErrordata.ItemsSource = importResult.ErrorsToDataTable().DefaultView;
                            ((_ImportClientPatient)View).pRow10.Height = new GridLength(1, GridUnitType.Star);
                            ((_ImportClientPatient)View).pRow11.Height = new GridLength(0);
                            ((_ImportClientPatient)View).pRow12.Height = new GridLength(0);
                        }

                        // For Cornerstone, rgvCornerstone is bound and row 11 fills the space,
                        // while rows 10 and 12 collapse.
                        if (importResult.ImportType == ImportType.Cornerstone)
                        {
                            ((_ImportClientPatient)View).rgvErrordata.ItemsSource = null;
                            ((_ImportClientPatient)View).rgvImpromedErrordata.ItemsSource = null;
                            ((_ImportClientPatient)View).rgvCornerstone.ItemsSource = importResult.ErrorsToDataTable().DefaultView;
                            ((_ImportClientPatient)View).pRow10.Height = new GridLength(0);
                            ((_ImportClientPatient)View).pRow11.Height = new GridLength(1, GridUnitType.Star);
                            ((_ImportClientPatient)View).pRow12.Height = new GridLength(0);

                        }
                        break;

                }
            }
            else
            {
                // Reached when the upload returns null or an empty list; no import request is
                // sent.
                CommonResource.RemoveCursor();
                EnabledView(true, true);
                AlertConfirm("An error occurred while processing your request. Please try again.", "", false);
            }
        }

        /// <summary>
        /// Only rgvErrordata and rows 10 and 11 are touched; rgvCornerstone, rgvImpromedErrordata
        /// and row 12 keep their state.
        /// </summary>
        private void HideRaidGridView()
        {
            ((_ImportClientPatient)View).rgvErrordata.ItemsSource = null;
            ((_ImportClientPatient)View).rgvErrordata.ItemsSource = null;
            ((_ImportClientPatient)View).pRow10.Height = new GridLength(0);
            ((_ImportClientPatient)View).pRow11.Height = new GridLength(0);
        }
        /// <summary>
        /// The first flag enables or disables the import page, skipped when View is not an import
        /// page; the second does the same for the main window. ResizeMode is set to CanResize on
        /// every call.
        /// </summary>
        private void EnabledView(bool pPageView, bool pmainPageView)
        {
            var importpage = ((_ImportClientPatient)View);
            if (importpage != null)
            {
                importpage.IsEnabled = pPageView;
            }
            var mainpage = (Application.Current.MainWindow as Main);
            // This line assumes the application's main window is a Main instance; `as` gives null
            // for any other type.
            mainpage.IsEnabled = pmainPageView;
            mainpage.ResizeMode = System.Windows.ResizeMode.CanResize;
        }
        /// <summary>
        /// Method implements the Loaded event of the import screen.
        /// </summary>
        private void ViewLoaded()
        {
            // Fills the view from the stored form data, then clears IsDefault on btnMedicalRecord
            // in any window titled "Animal Dental Chart", so that pressing Enter no longer
            // triggers that button while this screen is in use.
            if (View != null)
            {
                View.Display(AppHelper.GetFormData());
                foreach (System.Windows.Window window in Application.Current.Windows)
                {
                    // Windows are matched by title; a match that is not a Main makes the cast
                    // throw, and the empty catch ignores it.
                    if (window.Title == "Animal Dental Chart")
                    {
                        try
                        {
                            // The flag is only written when it is currently true.
                            if (((System.Windows.Controls.Button)((Main)window).btnMedicalRecord).IsDefault == true)
                            {
                                ((System.Windows.Controls.Button)((Main)window).btnMedicalRecord).IsDefault = false;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }
    }
}
