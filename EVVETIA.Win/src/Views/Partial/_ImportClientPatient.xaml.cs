/*
 * Drives a user control that imports client and patient data, either from a chosen CSV or XLS file
 * or from a SQL Server database reached over ODBC. The import-type combo decides which grid rows
 * show: file rows for CSV and XLS, server and login rows for SQL. For SQL, the connect button
 * checks the fields, opens a connection to master, lists the databases and then posts the entered
 * login details to a service. Display reloads those saved details for the current user to fill the
 * form. openconn and serverName share the conn, cmd and dr fields.
 */
using EVVETIA.Objects;
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.Models;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using BusinessObjects;
using BusinessObjects.Model;
using System;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Win32;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace EVVETIA.Win.Views.Partial
{
    /// <summary>
    /// Interaction logic for _ImportClientPatient.xaml
    /// </summary>
    public partial class _ImportClientPatient : UserControl, IGenericView
    {
        /// <summary>
        /// Read once when the control is built. Its CurrentUser.ID keys both loading and saving the
        /// login details, and its BasePath roots the sample-file lookup.
        /// </summary>
        private UserSetting currentUser = AppHelper.GetCurrentUserSetting();

        public _ImportClientPatient()
        {
            InitializeComponent();

            var model = new Import();
            // The view model is given this view as its View. Its loaded command runs from the
            // Loaded event rather than here, so it runs only once the control is in the visual
            // tree.
            DataContext = new ImportViewModel(model);
            (DataContext as ImportViewModel).View = this;
            Loaded += (s, e) => (DataContext as ImportViewModel).LoadedCommand.Execute(null);

            // Rows 2 to 8 and 10 to 12 start collapsed at height 0, so neither the file section
            // nor the server section shows until an import type is picked. Row 9 keeps its XAML
            // height here and is changed only by serverName.
            pRow2.Height = new GridLength(0);
            pRow3.Height = new GridLength(0);
            pRow4.Height = new GridLength(0);
            pRow5.Height = new GridLength(0);
            pRow6.Height = new GridLength(0);
            pRow7.Height = new GridLength(0);
            pRow8.Height = new GridLength(0);
            pRow10.Height = new GridLength(0);
            pRow11.Height = new GridLength(0);
            pRow12.Height = new GridLength(0);
        }

        public string currentWidth;
        public string currentHeight;
        public string heig;
        #region ImproMed

        private void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            // The upload stops with a notice before any dialog opens when no network is available.
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Multiselect = true;
            openFileDialog1.Filter = string.Empty;
            // The filter is picked by matching text on the selected import type. "Avimark" limits
            // the dialog to .csv and "Cornerstone" to .xls. Any other text leaves the filter
            // empty, so every file is listed.
            if (rcbImportType.Text.Contains("Avimark") == true)
            {
                openFileDialog1.Filter = "csv Files (*.csv)|*.csv";
            }
            else if (rcbImportType.Text.Contains("Cornerstone") == true)
            {
                openFileDialog1.Filter = "xls Files (*.xls)|*.xls";
            }
            else
            {
                openFileDialog1.Filter = string.Empty;
            }
            openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            bool foundMatch = false;

            if (openFileDialog1.ShowDialog() == true)
            {
                // The accepted-extension list has one entry: the extension of FileName, which is
                // the first selected file, cut from its last dot. For example,
                // "C:\data\clients.csv" gives ".csv", and every selected file is compared with it.
                string[] array = new string[] { openFileDialog1.FileName.Substring(openFileDialog1.FileName.LastIndexOf(".")) };
                // Each pass overwrites both labels, so after the loop they show the last file
                // handled. lbFiles is also cleared before every add, so it ends with at most one
                // entry.
                foreach (var res in openFileDialog1.FileNames)
                {
                    lblFileName.Content = res;
                    lblImportFileName.Content = Path.GetFileName(res);
                    string rExt = Path.GetExtension(res);
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (rExt == array[i])
                        {
                            foundMatch = true;
                        }
                        if (foundMatch == false)
                        {
                            // A mismatch empties the file list and both labels, which also
                            // discards a file accepted earlier in the same selection.
                            MessageBox.Show("Invalid File. Please upload a File with extension " + string.Join(",", array));
                            lbFiles.Items.Clear();
                            lblImportFileName.Content = "";
                            lblFileName.Content = "";
                        }
                        else
                        {
                            lbFiles.Items.Clear();
                            lbFiles.Items.Add(new FileModel()
                            {
                                FileName = Path.GetFileName(res),
                                FilePath = res
                            });

                        }
                    }
                }
            }
        }

        /// <summary>
        /// The IGenericView entry point. It only reloads the saved login details for the current
        /// user.
        /// </summary>
        public void Display(object context)
        {
            GetImproMedLiginDetails();
        }
        /// <summary>
        /// Fetches the current user's saved login details and fills the form with them. A null
        /// result, or an ID equal to Guid.Empty, counts as nothing saved and clears txtID. That
        /// makes the next SaveImproMedLoginDetails send Guid.Empty as the ID. Authentication value
        /// 1 enables the login and password boxes; any other value disables them.
        /// </summary>
        private void GetImproMedLiginDetails()
        {
            ImproMedLoginDetailsModel model = new ImproMedLoginDetailsModel();
            model = GetNoteTemplateById(currentUser.CurrentUser.ID);
            if (model.IsNotNull())
            {
                if (model.ID != System.Guid.Empty)
                {
                    txtID.Text = model.ID.ToString();
                    // Each combo's SelectedValue is assigned before the text boxes that follow it.
                    // Values written to the boxes therefore land after anything the combos'
                    // selection handlers clear.
                    rcbImportType.SelectedValue = model.ImportType;
                    txtServerName.Text = model.ServerName;
                    rcbAuthentication.SelectedValue = model.AuthenticationType;
                    txtlogin.Text = model.LoginName;
                    txtpassword.Password = model.LoginPassword;
                    // Value 1 is the mode whose credentials are typed in by the user. openconn
                    // sends the login and password as Uid and Pwd for any value except 2.
                    if (Convert.ToInt32(model.AuthenticationType) == 1)
                    {
                        txtlogin.IsEnabled = true;
                        txtpassword.IsEnabled = true;
                    }
                    else
                    {
                        txtlogin.IsEnabled = false;
                        txtpassword.IsEnabled = false;
                    }
                }
                else
                {
                    txtID.Text = string.Empty;
                }
            }
            else
            {
                txtID.Text = string.Empty;
            }
        }

        // IGenericView members

        public void ShowMessage(string message)
        {
        }

        #region ImproMedOnClick
        #region ImportType
        /// <summary>
        /// Rearranges the form for the chosen import type, matched by a substring of its text. CSV
        /// and XLS show rows 2 and 3 for file picking, enable the definitions button and drop any
        /// chosen file. SQL shows rows 4 to 7, hides rows 2 and 3, preselects the first
        /// authentication entry and empties the server, login and database fields. Clearing the
        /// selection to -1 restores the file layout with the button off.
        /// </summary>
        private void rcbImportType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (rcbImportType.SelectedIndex != -1)
            {
                if (rcbImportType.Text.Contains("CSV"))
                {
                    lblFileExtension.Content = "( CSV files only)";
                    pRow3.Height = new GridLength(0);
                    pRow4.Height = new GridLength(0);
                    pRow5.Height = new GridLength(0);
                    pRow6.Height = new GridLength(0);
                    pRow7.Height = new GridLength(0);
                    pRow3.Height = new GridLength(1, GridUnitType.Star);
                    pRow2.Height = new GridLength(1, GridUnitType.Star);
                    btnImportDefinitions.IsEnabled = true;
                    // Clears the authentication choice, since authentication does not apply to
                    // file imports.
                    rcbAuthentication.SelectedIndex = -1;
                    lbFiles.Items.Clear();
                    lblImportFileName.Content = "";
                    lblFileName.Content = "";

                }
                else if (rcbImportType.Text.Contains("XLS"))
                {
                    lblFileExtension.Content = "( XLS files only)";
                    pRow3.Height = new GridLength(0);
                    pRow4.Height = new GridLength(0);
                    pRow5.Height = new GridLength(0);
                    pRow6.Height = new GridLength(0);
                    pRow7.Height = new GridLength(0);
                    pRow3.Height = new GridLength(1, GridUnitType.Star);
                    pRow2.Height = new GridLength(1, GridUnitType.Star);
                    btnImportDefinitions.IsEnabled = true;
                    rcbAuthentication.SelectedIndex = -1;
                    lbFiles.Items.Clear();
                    lblImportFileName.Content = "";
                    lblFileName.Content = "";
                    return;
                }
                else if (rcbImportType.Text.Contains("SQL"))
                {
                    lblFileExtension.Content = "( MDF files only)";
                    // Preselecting the first authentication entry makes the login boxes follow
                    // that entry's mode.
                    rcbAuthentication.SelectedIndex = 0;
                    pRow3.Height = new GridLength(1, GridUnitType.Star);
                    pRow4.Height = new GridLength(1, GridUnitType.Star);
                    pRow5.Height = new GridLength(1, GridUnitType.Star);
                    pRow6.Height = new GridLength(1, GridUnitType.Star);
                    pRow7.Height = new GridLength(1, GridUnitType.Star);
                    pRow3.Height = new GridLength(0);
                    pRow2.Height = new GridLength(0);
                    // The server name is checked before it is cleared below. If a name had been
                    // typed, the saved details are reloaded at the end, so switching back to SQL
                    // restores them instead of leaving the fields blank.
                    bool flagservername = false;
                    if (!string.IsNullOrEmpty(txtServerName.Text))
                    {
                        flagservername = true;
                    }
                    // The button stays disabled until serverName lists databases successfully.
                    btnImportDefinitions.IsEnabled = false;
                    txtServerName.Text = "";
                    txtlogin.Text = "";
                    txtpassword.Password = "";
                    rcbDbName.Items.Clear();

                    if (flagservername == true)
                    {
                        GetImproMedLiginDetails();
                    }
                }
            }
            else
            {
                // With nothing selected the file layout shows, but the button is off because no
                // type has been chosen.
                lblFileExtension.Content = "( CSV files only)";
                pRow3.Height = new GridLength(0);
                pRow4.Height = new GridLength(0);
                pRow5.Height = new GridLength(0);
                pRow6.Height = new GridLength(0);
                pRow7.Height = new GridLength(0);
                pRow2.Height = new GridLength(1, GridUnitType.Star);
                pRow3.Height = new GridLength(1, GridUnitType.Star);
                btnImportDefinitions.IsEnabled = false;
            }
        }
        #endregion ImportType

        #region TestConnection
        /// <summary>
        /// Checks the SQL form and, if it passes, lists databases through serverName. The checks
        /// run in order and the first that matches is reported. For example, in mode 1 with a
        /// server typed but login and password blank, the message asks for both. In other modes
        /// only the server name is required. Every failure branch clears the wait cursor set here;
        /// on the connect path, serverName or openconn clears it.
        /// </summary>
        private void btnConnect_Click(object sender, RoutedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;
            string message = "";
            if (string.IsNullOrEmpty(txtServerName.Text) && string.IsNullOrEmpty(txtlogin.Text) && string.IsNullOrEmpty(txtpassword.Password) && Convert.ToInt32(rcbAuthentication.SelectedValue) == 1)
            {
                message = "Server name and login name and password \n are required.";
                CommonResource.RemoveCursor();
                frmAllertConfirmFor_OK f = new frmAllertConfirmFor_OK("EVVETIA Notice", message, false);
                f.ShowDialog();
                return;
            }
            else if (string.IsNullOrEmpty(txtlogin.Text) && string.IsNullOrEmpty(txtpassword.Password) && Convert.ToInt32(rcbAuthentication.SelectedValue) == 1)
            {
                message = "Login name and password \n are required. ";
                CommonResource.RemoveCursor();
                frmAllertConfirmFor_OK f = new frmAllertConfirmFor_OK("EVVETIA Notice", message, false);
                f.ShowDialog();
                return;
            }
            else if (string.IsNullOrEmpty(txtpassword.Password) && Convert.ToInt32(rcbAuthentication.SelectedValue) == 1)
            {
                message = "Password is required.";
                CommonResource.RemoveCursor();
                frmAllertConfirmFor_OK f = new frmAllertConfirmFor_OK("EVVETIA Notice", message, false);
                f.ShowDialog();
                return;
            }
            else if (string.IsNullOrEmpty(txtServerName.Text))
            {
                message = "Server name is required.";
                CommonResource.RemoveCursor();
                frmAllertConfirmFor_OK f = new frmAllertConfirmFor_OK("EVVETIA Notice", message, false);
                f.ShowDialog();
                return;
            }
            else if (string.IsNullOrEmpty(txtlogin.Text) && Convert.ToInt32(rcbAuthentication.SelectedValue) == 1)
            {
                message = "Login is required.";
                CommonResource.RemoveCursor();
                frmAllertConfirmFor_OK f = new frmAllertConfirmFor_OK("EVVETIA Notice", message, false);
                f.ShowDialog();
                return;
            }
            else if (!string.IsNullOrEmpty(txtServerName.Text))
            {
                // In mode 1 all three fields are checked again before connecting. Other modes
                // connect with only the server name, using the Windows account.
                if (Convert.ToInt32(rcbAuthentication.SelectedValue) == 1)
                {
                    if (!string.IsNullOrEmpty(txtServerName.Text) && !string.IsNullOrEmpty(txtlogin.Text) && !string.IsNullOrEmpty(txtpassword.Password))
                    {
                        serverName();
                    }
                }
                else
                {
                    serverName();
                }
            }
            else
            {
                if (string.IsNullOrEmpty(txtServerName.Text))
                {
                    message = "Unable to connect to the SQL server.";
                }
                else
                {
                    message = "Unable to connect to " + txtServerName.Text + "\n Please check connection settings.";
                }
                CommonResource.RemoveCursor();
                frmAllertConfirmFor_OK f = new frmAllertConfirmFor_OK("EVVETIA Notice", message, false);
                f.ShowDialog();
                return;
            }
        }
        /// <summary>
        /// Builds an ODBC connection string for the "SQL Server" driver against the master database
        /// of the typed server. Value 2 selects Windows integrated login with
        /// Trusted_Connection=Yes; any other value sends the login and password as Uid and Pwd. For
        /// example, server "DBHOST" with a typed login "user1" gives Driver={SQL
        /// Server};Server=DBHOST;DataBase=master;Uid=user1;Pwd=... . The new connection is stored
        /// in conn as well as returned. On failure it empties the database list, disables the
        /// button, shows a notice and returns null.
        /// </summary>
        public OdbcConnection openconn(int pAuthentication)
        {
            string connectionString = string.Empty;
            OdbcConnectionStringBuilder builder = new OdbcConnectionStringBuilder();
            builder.Driver = "SQL Server";
            builder["Server"] = txtServerName.Text;
            builder["DataBase"] = "master";
            if (pAuthentication == 2)
            {
                builder["Trusted_Connection"] = "Yes";
            }
            else
            {
                builder["Uid"] = txtlogin.Text;
                builder["Pwd"] = txtpassword.Password;
            }
            connectionString = builder.ConnectionString;
            conn = new OdbcConnection(connectionString);
            try
            {
                // A connection created just above is always Closed at this point, so this branch
                // always tries Open.
                if (conn.State == System.Data.ConnectionState.Closed)
                {
                    conn.Open();
                    return conn;
                }
            }
            catch (Exception)
            {
                rcbDbName.Items.Clear();
                CommonResource.RemoveCursor();
                btnImportDefinitions.IsEnabled = false;
                string message = "The EVVETIA application is unable to connect to " + txtServerName.Text + "\n Please check your connection settings.";
                frmAllertConfirmFor_OK f = new frmAllertConfirmFor_OK("EVVETIA Notice", message, false);
                f.ShowDialog();
                return null;
            }
            return conn;
        }
        /// <summary>
        /// Shared by openconn and serverName. conn is replaced on every connect attempt.
        /// </summary>
        private OdbcConnection conn;
        private OdbcCommand cmd;
        private OdbcDataReader dr;

        /// <summary>
        /// Lists the user databases on the server. On success it saves the login details, enables
        /// the button and shows row 9. The query skips dbid 1 to 4, which are SQL Server's system
        /// databases, plus the two report-server databases, and sorts by name. conn is read after
        /// openconn has run while the command was built, so it is the new connection. If openconn
        /// failed, conn stays Closed: the query is skipped and nothing is saved.
        /// </summary>
        public void serverName()
        {
            try
            {
                rcbDbName.Items.Clear();
                cmd = new OdbcCommand("SELECT [name] FROM master.dbo.sysdatabases WHERE dbid > 4 and [name] <> 'ReportServer' and [name] <> 'ReportServerTempDB' order by [name]", openconn(Convert.ToInt32(rcbAuthentication.SelectedValue)));
                if (conn.State != System.Data.ConnectionState.Closed)
                {
                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        rcbDbName.Items.Add(dr[0]);
                    }
                    dr.Close();
                    // An exact "IMPROMED" entry is preferred. The mixed-case "ImproMed" is chosen
                    // only when nothing was selected by that first check.
                    if (rcbDbName.Items.Contains("IMPROMED") == true)
                    {
                        rcbDbName.SelectedItem = "IMPROMED";
                    }
                    if (rcbDbName.SelectedItem == null)
                    {
                        if (rcbDbName.Items.Contains("ImproMed") == true)
                        {
                            rcbDbName.SelectedItem = "ImproMed";
                        }
                    }
                    // Details are saved only after the database list was read, so only settings
                    // that actually connected get stored.
                    SaveImproMedLoginDetails();
                    CommonResource.RemoveCursor();
                    btnImportDefinitions.IsEnabled = true;
                    pRow9.Height = new GridLength(1, GridUnitType.Star);
                }
            }
            catch (Exception)
            {
                rcbDbName.Items.Clear();
                CommonResource.RemoveCursor();
                btnImportDefinitions.IsEnabled = false;
                pRow9.Height = new GridLength(0);
            }
        }
        #endregion TestConnection

        /// <summary>
        /// Posts the form's login details for the current user to the service. The server, login
        /// and password text is trimmed first. The reply's Message is parsed into a
        /// ResponseProxyStatus.
        /// </summary>
        private void SaveImproMedLoginDetails()
        {
            ImproMedLoginDetailsModel model = new ImproMedLoginDetailsModel();
            // txtID holds the ID loaded by GetImproMedLiginDetails, so a loaded record is sent
            // back with its own ID. An empty box sends Guid.Empty. Text that is not a GUID throws
            // here, and serverName's catch handles it.
            model.ID = string.IsNullOrEmpty(txtID.Text) ? Guid.Empty : new Guid(txtID.Text);
            model.UserID = currentUser.CurrentUser.ID;
            model.ImportType = Convert.ToInt32(rcbImportType.SelectedValue);
            model.AuthenticationType = Convert.ToInt32(rcbAuthentication.SelectedValue);
            model.ServerName = txtServerName.Text.Trim();
            model.LoginName = txtlogin.Text.Trim();
            model.LoginPassword = txtpassword.Password.Trim();
            model.CreatedBy = currentUser.CurrentUser.ID;

            var postData = APIHelper<ResponseProxy>.PostJsonAsync(ServiceRouteData.App.ImportData.SAVE_IMPROMED_LOGINDETAILS, model, SourceIdenfifier.EVVETIA, null, SourceIdenfifier.SERVICE, null);

            ResponseProxyStatus status = new ResponseProxyStatus();
            Enum.TryParse(postData.Message, out status);
            switch (status)
            {
                case ResponseProxyStatus.StatusSuccess:
                    break;
                case ResponseProxyStatus.StatusError:
                    break;
                case ResponseProxyStatus.StatusUnknow:
                    break;
                case ResponseProxyStatus.StatusInvalid:
                    break;
                case ResponseProxyStatus.StatusNoFound:
                    break;
            }
        }

        #endregion ImproMedOnClick
        #region ImportDefinitions
        /// <summary>
        /// Opens the link's URI with the system's default handler after a network check. Setting
        /// Handled stops the event from routing further.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }

            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
        #endregion ImportDefinitions
        /// <summary>
        /// Asks the service for the saved details of the given user, passing the user ID as the
        /// parameter. GetImproMedLiginDetails treats a null result as nothing saved.
        /// </summary>
        public ImproMedLoginDetailsModel GetNoteTemplateById(Guid UserID)
        {
            ImproMedLoginDetailsModel OCGeneralSettings = new ImproMedLoginDetailsModel();

            dynamic param = new System.Dynamic.ExpandoObject();
            param.UserID = UserID;

            return APIHelper<ImproMedLoginDetailsModel>.GetJsonAsync(ServiceRouteData.App.ImportData.GET_IMPROMED_LOGINDETAILS_BY_USERID, SourceIdenfifier.EVVETIA, param);
        }
        /// <summary>
        /// Switches the login boxes by mode. Mode 1 enables them and clears both. Any other value,
        /// including no selection (Convert.ToInt32 of null is 0), puts the current Windows account
        /// name in the login box and disables both. The definitions button is enabled for file
        /// types and left off for SQL, where serverName turns it on. The database list is cleared,
        /// so it must be fetched again after a switch.
        /// </summary>
        private void rcbAuthentication_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            if (Convert.ToInt32(rcbAuthentication.SelectedValue) == 1)
            {
                txtlogin.IsEnabled = true;
                txtpassword.IsEnabled = true;
                lbllogin.Content = "Login:";
                txtpassword.Password = "";
                txtlogin.Text = "";
            }
            else
            {
                string user = WindowsIdentity.GetCurrent().Name.ToString();
                txtlogin.IsEnabled = false;
                txtpassword.IsEnabled = false;
                txtlogin.Text = user;
                lbllogin.Content = "User Name:";
                txtpassword.Password = "";
            }
            if (rcbImportType.Text.Contains("SQL"))
            {
                btnImportDefinitions.IsEnabled = false;
            }
            else
            {
                btnImportDefinitions.IsEnabled = true;
            }
            rcbDbName.Items.Clear();
        }

        /// <summary>
        /// Opens the sample import file for the chosen type from System\ImportFile under the user's
        /// base path: CSV maps to Avimark_Data.CSV and XLS to Cornerstone_Data.xls. With no
        /// matching type the name is empty, so the path names the folder itself. FileInfo.Exists is
        /// false for a folder, so the notice is shown.
        /// </summary>
        private void hylViewReqiredImportFormat_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            string pdfFile = "";
            #region FileName
            if (rcbImportType.SelectedIndex != -1)
            {
                if (rcbImportType.Text.Contains("CSV"))
                {
                    pdfFile = "Avimark_Data.CSV";
                }
                else if (rcbImportType.Text.Contains("XLS"))
                {
                    pdfFile = "Cornerstone_Data.xls";
                }
                else
                {
                    pdfFile = string.Empty;
                }
            }
            #endregion FileName
            // For example, a BasePath of "C:\App" with the CSV type gives
            // "C:\App\System\ImportFile\Avimark_Data.CSV".
            string filePath = string.Concat(currentUser.BasePath, "\\System\\ImportFile\\" + pdfFile);
            FileInfo fi = new FileInfo(filePath);
            Mouse.OverrideCursor = Cursors.Wait;
            if (!AppNetworkListUser.IsInternetAvailable())
            {
                CommonResource.NoInternetConnection();
                return;
            }
            if (fi.Exists)
            {
                // Starting a file path opens it with the program associated with its extension.
                Process.Start(filePath);
                CommonResource.RemoveCursor();
            }
            else
            {
                string message = "A CSV or XLS file cannot be read by your system.\n Please install a PDF reader software.";
                frmAllertConfirmFor_OK f = new frmAllertConfirmFor_OK("EVVETIA Notice", message, false);
                f.ShowDialog();
                CommonResource.RemoveCursor();
            }
        }

        #endregion ImpromedTab

    }
}
