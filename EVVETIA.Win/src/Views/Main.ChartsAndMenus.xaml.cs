/*
 * Handles the main window's tile buttons and settings menu items, turning each click into a
 * MainViewModel command and switching the window from the home menu to the patient content pane.
 * Most handlers follow one path: check internet access, reset flags kept in
 * Application.Current.Properties, then inside DoGenericWork call RefreshSettingsForHomeButtonClick
 * and ReturnHomeCommand, run the target command, hide MenuBorder, show pnlPatientPane and size
 * mainContentPanel. The properties dictionary is state shared across the application, so the keys
 * written here act as signals for other screens. ShowHomePage and ShowHomePage1 bring back the
 * menu view and set the header layout.
 */
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using EVVETIA.Win.ViewModels.Common;
using EVVETIA.Win.Views.Partial;
using Microsoft.Xaml.Behaviors;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using static EVVETIA.Win.ViewModels.Common.CommonResource;

namespace EVVETIA.Win.Views
{
	public partial class Main : BaseWindow, IGenericView
	{
		#region Events
		/// <summary>
		/// Opens the dental chart. Unlike the other chart handlers, it resets to the home state and
		/// empties the local temp folder before the internet check, so that cleanup still runs when
		/// the check later stops the command.
		/// </summary>
		private void btnDentalChart_Click(object sender, RoutedEventArgs e)
		{
			// Application.Current.Properties throws on Add of a key that already exists, so every
			// flag in this file is removed first; Remove on a missing key does nothing.
			// IsSaveChanged false marks that no unsaved edits are pending.
			Application.Current.Properties.Remove("IsSaveChanged");
			Application.Current.Properties.Add("IsSaveChanged", false);

			MainViewModel vm = this.DataContext as MainViewModel;
			if (vm != null)
			{
				// The first delegate is empty, the second holds the actual work and the third
				// calls StopSpinnerOnError.
				DoGenericWork(() =>
				{
				},
								() =>
								{
									try
									{
										// The home reset runs before the new command so the chart
										// opens from the home state rather than on top of whatever
										// screen was showing.
										RefreshSettingsForHomeButtonClick();
										ReturnHomeCommand();
										Mouse.OverrideCursor = Cursors.Wait;
										// The folder is %LocalAppData%\EVVETIA\Temp. It is
										// deleted recursively with its contents and then created
										// again empty.
										string mainLocaltTmpPath = System.IO.Path.Combine(
										   Environment.GetFolderPath(
											  Environment.SpecialFolder.LocalApplicationData), "EVVETIA");
										// Delete(true) removes the folder together with its files
										// and subfolders; the folder is then created again, so it
										// exists and is empty when the chart starts.
										DirectoryInfo di = new DirectoryInfo(System.IO.Path.Combine(mainLocaltTmpPath, "Temp"));
										if (di.Exists) { di.Delete(true); }
										if (!Directory.Exists(System.IO.Path.Combine(mainLocaltTmpPath, "Temp"))) { Directory.CreateDirectory(System.IO.Path.Combine(mainLocaltTmpPath, "Temp")); };
									}
									catch
									{
										// A failure in the reset or the folder cleanup only
										// restores the normal cursor; the handler still goes on to
										// the internet check and the chart command.
										Mouse.OverrideCursor = null;
									}

									if (!AppNetworkListUser.IsInternetAvailable())
									{
										CommonResource.NoInternetConnection();
										return;
									}

									try
									{
										vm.DentalChartCommand.Execute(null);
										MenuBorder.Visibility = Visibility.Hidden;
										pnlPatientPane.Visibility = Visibility.Visible;
										// The content panel is kept 30 units shorter than the menu
										// area; with MenuBorder.Height at 700 it becomes 670.
										mainContentPanel.Height = MenuBorder.Height - 30;
										SetDispatcherTimer();
									}
									catch (Exception ex)
									{
										CommonResource.LogException(ex);
									}
								},
				  () =>
				  {
					  StopSpinnerOnError();
				  });

			}
		}

		/// <summary>
		/// Same flow as the dental chart, except that the wait cursor is set at once, the internet
		/// check runs first inside the work delegate, and there is no temp folder cleanup.
		/// </summary>
		private void btnBoneSoftTissueChart_Click(object sender, RoutedEventArgs e)
		{
			Mouse.OverrideCursor = Cursors.Wait;
			Application.Current.Properties.Remove("IsSaveChanged");
			Application.Current.Properties.Add("IsSaveChanged", false);

			MainViewModel vm = this.DataContext as MainViewModel;

			if (vm != null)
			{
				DoGenericWork(() =>
				{
				},
								() =>
								{
									if (!AppNetworkListUser.IsInternetAvailable())
									{
										CommonResource.NoInternetConnection();
										return;
									}

									try
									{
										RefreshSettingsForHomeButtonClick();
										ReturnHomeCommand();

										Mouse.OverrideCursor = Cursors.Wait;
										// Clears any dental chart flag and chart id left from
										// earlier use, so the command sees false and Guid.Empty
										// instead of a stale value.
										Application.Current.Properties.Remove("IsOpenDentalChart");
										Application.Current.Properties.Add("IsOpenDentalChart", false);

										Application.Current.Properties.Remove("BoneAndSoftTissueChartID");
										Application.Current.Properties.Add("BoneAndSoftTissueChartID", Guid.Empty);

										vm.BoneAndSoftTissueChartCommand.Execute(null);
										MenuBorder.Visibility = Visibility.Hidden;
										pnlPatientPane.Visibility = Visibility.Visible;
										mainContentPanel.Height = MenuBorder.Height - 30;
										SetDispatcherTimer();
									}
									catch (Exception ex)
									{
										CommonResource.LogException(ex);
									}
								},
				  () =>
				  {
					  StopSpinnerOnError();
				  });

			}
		}

		/// <summary>
		/// Opens the occlusal chart with the same steps as the bone and soft tissue chart, but
		/// without resetting the chart flag and id.
		/// </summary>
		private void btnOcclusalChart_Click(object sender, RoutedEventArgs e)
		{
			Mouse.OverrideCursor = Cursors.Wait;
			Application.Current.Properties.Remove("IsSaveChanged");
			Application.Current.Properties.Add("IsSaveChanged", false);

			MainViewModel vm = this.DataContext as MainViewModel;
			if (vm != null)
			{
				DoGenericWork(() =>
				{
				},
								() =>
								{
									if (!AppNetworkListUser.IsInternetAvailable())
									{
										CommonResource.NoInternetConnection();
										return;
									}

									try
									{
										RefreshSettingsForHomeButtonClick();
										ReturnHomeCommand();
										Mouse.OverrideCursor = Cursors.Wait;
										vm.OcclusalDentalChartCommand.Execute(null);
										MenuBorder.Visibility = Visibility.Hidden;
										pnlPatientPane.Visibility = Visibility.Visible;
										mainContentPanel.Height = MenuBorder.Height - 30;
										SetDispatcherTimer();
									}
									catch (Exception ex)
									{
										CommonResource.LogException(ex);
									}
								},
				  () =>
				  {
					  StopSpinnerOnError();
				  });

			}
		}

		/// <summary>
		/// Opens the bone and soft tissue summary; the wait cursor is set only inside the work
		/// delegate, after the internet check passes.
		/// </summary>
		private void btnBoneSoftTissueSummary_Click(object sender, RoutedEventArgs e)
		{
			Application.Current.Properties.Remove("IsSaveChanged");
			Application.Current.Properties.Add("IsSaveChanged", false);

			MainViewModel vm = this.DataContext as MainViewModel;
			if (vm != null)
			{
				DoGenericWork(() =>
				{
				},
								() =>
								{
									if (!AppNetworkListUser.IsInternetAvailable())
									{
										CommonResource.NoInternetConnection();
										return;
									}
									try
									{
										RefreshSettingsForHomeButtonClick();
										ReturnHomeCommand();
										Mouse.OverrideCursor = Cursors.Wait;
										vm.BoneandSoftTissueSummaryChartCommand.Execute(null);
										MenuBorder.Visibility = Visibility.Hidden;
										pnlPatientPane.Visibility = Visibility.Visible;
										mainContentPanel.Height = MenuBorder.Height - 30;
										SetDispatcherTimer();
									}
									catch (Exception ex)
									{
										CommonResource.LogException(ex);
									}
								},
				  () =>
				  {
					  StopSpinnerOnError();
				  });
			}
		}

		/// <summary>
		/// Opens the dental summary with the same steps as the bone and soft tissue summary.
		/// </summary>
		private void btnDentalSummary_Click(object sender, RoutedEventArgs e)
		{
			Application.Current.Properties.Remove("IsSaveChanged");
			Application.Current.Properties.Add("IsSaveChanged", false);

			MainViewModel vm = this.DataContext as MainViewModel;
			if (vm != null)
			{
				DoGenericWork(() =>
				{
				},
								() =>
								{
									if (!AppNetworkListUser.IsInternetAvailable())
									{
										CommonResource.NoInternetConnection();
										return;
									}
									try
									{
										RefreshSettingsForHomeButtonClick();
										ReturnHomeCommand();
										Mouse.OverrideCursor = Cursors.Wait;
										vm.DentalSummaryChartCommand.Execute(null);
										MenuBorder.Visibility = Visibility.Hidden;
										pnlPatientPane.Visibility = Visibility.Visible;
										mainContentPanel.Height = MenuBorder.Height - 30;
										SetDispatcherTimer();
									}
									catch (Exception ex)
									{
										CommonResource.LogException(ex);
									}
								},
				  () =>
				  {
					  StopSpinnerOnError();
				  });

			}
		}

		/// <summary>
		/// Opens the calendar. The appointment id is reset to Guid.Empty, AddRecord to false, and
		/// the saved start date, month, view and visible range keys are removed, so none of them
		/// carries over into the new calendar view.
		/// </summary>
		private void btnCalendar_Click(object sender, RoutedEventArgs e)
		{
			Application.Current.Properties.Remove("AppointMentID");
			Application.Current.Properties.Add("AppointMentID", System.Guid.Empty);
			Application.Current.Properties.Remove("AddRecord");
			Application.Current.Properties.Add("AddRecord", false);
			Application.Current.Properties.Remove("StartDate");
			Application.Current.Properties.Remove("Month");
			Application.Current.Properties.Remove("AppoientmentStartDate");
			Application.Current.Properties.Remove("ActiveView");
			Application.Current.Properties.Remove("VisibleRange");
			MainViewModel vm = this.DataContext as MainViewModel;
			// The internet check runs before DoGenericWork, so nothing is started when offline; vm
			// is not checked for null here, unlike the chart handlers.
			if (!AppNetworkListUser.IsInternetAvailable())
			{
				CommonResource.NoInternetConnection();
				return;
			}
			else
			{
				DoGenericWork(() =>
				{
				},
								() =>
								{
									try
									{
										((Button)btnCalendar).IsDefault = true;
										// The calendar button is the default button only while the
										// command runs; it is turned off right after, and also in
										// the catch when the command throws.
										vm.PatientCalendarCommand.Execute(null);
										mainContentPanel.Height = MenuBorder.Height - 30;
										((Button)btnCalendar).IsDefault = false;
									}
									catch (Exception ex)
									{
										((Button)btnCalendar).IsDefault = false;
										CommonResource.LogException(ex);
									}
								},
				  () =>
				  {
					  StopSpinnerOnError();
				  });

			}
		}

		/// <summary>
		/// Opens medical history; this handler does the internet check before DoGenericWork rather
		/// than inside it.
		/// </summary>
		private void btnMedicalHistory_Click(object sender, RoutedEventArgs e)
		{
			Application.Current.Properties.Remove("IsSaveChanged");
			Application.Current.Properties.Add("IsSaveChanged", false);

			MainViewModel vm = this.DataContext as MainViewModel;
			if (!AppNetworkListUser.IsInternetAvailable())
			{
				CommonResource.NoInternetConnection();
				return;
			}
			else
			{
				DoGenericWork(() =>
				{
				},
								() =>
								{
									try
									{
										RefreshSettingsForHomeButtonClick();
										ReturnHomeCommand();
										// Chart flags and ids are reset to false or Guid.Empty and
										// IsMedicalHistoryOpen is set true before the command
										// runs, so the new screen finds them already set.
										Application.Current.Properties.Remove("IsOpenDentalChart");
										Application.Current.Properties.Add("IsOpenDentalChart", false);

										Application.Current.Properties.Remove("BoneAndSoftTissueChartID");
										Application.Current.Properties.Add("BoneAndSoftTissueChartID", Guid.Empty);

										Application.Current.Properties.Remove("IsMedicalHistoryOpen");
										Application.Current.Properties.Add("IsMedicalHistoryOpen", true);

										Application.Current.Properties.Remove("btnAnestheticIsDefault");
										Application.Current.Properties.Add("btnAnestheticIsDefault", false);

										Application.Current.Properties.Remove("ChartID");
										Application.Current.Properties.Add("ChartID", Guid.Empty);


										((Button)btnMedicalHistory).IsDefault = true;
										// Removing the search patient and client ids keeps an
										// earlier search selection from carrying into medical
										// history.
										Application.Current.Properties.Remove("SearchPatientID");
										Application.Current.Properties.Remove("SearchClientID");

										vm.ShowMedicalHistoryCommand.Execute(null);
										MenuBorder.Visibility = Visibility.Hidden;
										pnlPatientPane.Visibility = Visibility.Visible;
										mainContentPanel.Height = MenuBorder.Height - 30;
										// A two second DispatcherTimer turns the medical history
										// button's IsDefault back off; the handler stops the timer
										// on its first tick, so it fires once.
										var timer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
										timer.Start();
										timer.Tick += (s, args) =>
										{
											timer.Stop();
											((Button)btnMedicalHistory).IsDefault = false;
										};
									}
									catch (Exception ex)
									{
										((Button)btnMedicalHistory).IsDefault = false;
										CommonResource.LogException(ex);
									}
								},
				  () =>
				  {
					  StopSpinnerOnError();
				  });

			}
		}

		/// <summary>
		/// Only switches from the menu to the content pane and sizes the panel; no command runs
		/// here.
		/// </summary>
		private void btnReport_Click(object sender, RoutedEventArgs e)
		{
			MenuBorder.Visibility = Visibility.Hidden;
			pnlPatientPane.Visibility = Visibility.Visible;
			mainContentPanel.Height = MenuBorder.Height - 30;
		}

		/// <summary>
		/// Same panel switch as btnReport_Click, with no command.
		/// </summary>
		private void btnRequestFeature_Click(object sender, RoutedEventArgs e)
		{
			MenuBorder.Visibility = Visibility.Hidden;
			pnlPatientPane.Visibility = Visibility.Visible;
			mainContentPanel.Height = MenuBorder.Height - 30;
		}

		private void btnTrial_Activate(object sender, Telerik.Windows.RadRoutedEventArgs e)
		{
			// Clears the cursor when the trial control is activated.
			CommonResource.RemoveCursor();
		}

		/// <summary>
		/// Swaps the menu for the content pane but, unlike the other panel switches, leaves
		/// mainContentPanel.Height unchanged.
		/// </summary>
		private void one_Click(object sender, RoutedEventArgs e)
		{
			MenuBorder.Visibility = Visibility.Hidden;
			pnlPatientPane.Visibility = Visibility.Visible;
		}

		private void RadTileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}

		/// <summary>
		/// Handles every settings menu item; OpenSettingsItem picks the command from the sender.
		/// With unsaved changes the user must confirm discarding them first, and nothing opens
		/// while a bone and soft tissue chart window is open.
		/// </summary>
		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{

			if (!AppNetworkListUser.IsInternetAvailable())
			{
				CommonResource.NoInternetConnection();
				return;
			}
			Application.Current.Properties.Remove("IsPopupClosed");
			Application.Current.Properties.Add("IsPopupClosed", false);
			// Convert.ToBoolean returns false for null, so a missing IsSaveChanged key counts as
			// no unsaved changes.
			if (Convert.ToBoolean(Application.Current.Properties["IsSaveChanged"]))
			{
				if (ConfirmSaveChanged(string.Empty, true))
				{
					Window window = null;
					// Scans all open windows by title; the last match is kept, and any match
					// blocks the settings screen.
					foreach (var item in Application.Current.Windows)
					{
						Window w = item as Window;
						if (w.Title == "Add Bone And Soft Tissue Chart" || w.Title == "Bone And Soft Tissue Chart Window")
						{

							window = item as Window;
						}
					}
					if (window == null)
					{
						// Marks a settings item as open and resets the autosave, anesthetic button
						// and calendar back flags, and removes the quick view search detail,
						// before the screen is shown.
						Application.Current.Properties.Remove("IsSettingMenuItemOpen");
						Application.Current.Properties.Add("IsSettingMenuItemOpen", true);
						Application.Current.Properties.Remove("btnAnestheticIsDefault");
						Application.Current.Properties.Add("btnAnestheticIsDefault", false);
						Application.Current.Properties.Remove("pIsAutoSave");
						Application.Current.Properties.Add("pIsAutoSave", "0");
						Application.Current.Properties.Remove("IsOpenAutosave");
						Application.Current.Properties.Add("IsOpenAutosave", false);
						Application.Current.Properties.Remove("IsCalendarBack");
						Application.Current.Properties.Add("IsCalendarBack", "0");
						Application.Current.Properties.Remove("QuickViewSearchDetail");
						MenuBorder.Visibility = Visibility.Hidden;
						pnlPatientPane.Visibility = Visibility.Visible;
						mainContentPanel.Height = MenuBorder.Height - 30;
						// Anesthetic monitoring windows are minimized rather than closed so they
						// stay open behind the settings screen.
						foreach (var item in Application.Current.Windows)
						{
							Window w = item as Window;
							if (w.Title == "Anesthetic Monitoring Chart" || w.Title == "Anesthetic Monitoring Chart Detail")
							{
								w.WindowState = WindowState.Minimized;
							}
						}
					}

					// After a confirmed discard the unsaved flag is cleared even when a bone chart
					// window stops the settings screen from opening.
					Application.Current.Properties.Remove("IsSaveChanged");
					Application.Current.Properties.Add("IsSaveChanged", false);
					if (window == null)
					{
						OpenSettingsItem(sender);
					}
				}
				else
				{
					// Declining keeps the current screen, restores the normal cursor and sets
					// IsPopupClosed true.
					Mouse.OverrideCursor = null;
					Application.Current.Properties.Remove("IsPopupClosed");
					Application.Current.Properties.Add("IsPopupClosed", true);
				}
			}
			else
			{

				// With no pending changes the same window check, resets and minimizing run without
				// asking.
				Window window = null;
				foreach (var item in Application.Current.Windows)
				{
					Window w = item as Window;
					if (w.Title == "Add Bone And Soft Tissue Chart" || w.Title == "Bone And Soft Tissue Chart Window")
					{

						window = item as Window;
					}
				}
				if (window == null)
				{
					Application.Current.Properties.Remove("IsSettingMenuItemOpen");
					Application.Current.Properties.Add("IsSettingMenuItemOpen", true);
					Application.Current.Properties.Remove("btnAnestheticIsDefault");
					Application.Current.Properties.Add("btnAnestheticIsDefault", false);
					Application.Current.Properties.Remove("pIsAutoSave");
					Application.Current.Properties.Add("pIsAutoSave", "0");
					Application.Current.Properties.Remove("IsOpenAutosave");
					Application.Current.Properties.Add("IsOpenAutosave", false);
					Application.Current.Properties.Remove("IsCalendarBack");
					Application.Current.Properties.Add("IsCalendarBack", "0");
					Application.Current.Properties.Remove("QuickViewSearchDetail");
					MenuBorder.Visibility = Visibility.Hidden;
					pnlPatientPane.Visibility = Visibility.Visible;
					mainContentPanel.Height = MenuBorder.Height - 30;
					foreach (var item in Application.Current.Windows)
					{
						Window w = item as Window;
						if (w.Title == "Anesthetic Monitoring Chart" || w.Title == "Anesthetic Monitoring Chart Detail")
						{
							w.WindowState = WindowState.Minimized;
						}
					}
					OpenSettingsItem(sender);
				}


			}

		}

		/// <summary>
		/// Opens the screen of the settings menu item that MenuItem_Click was raised for.
		/// </summary>
		private void OpenSettingsItem(object sender)
		{
			MainViewModel vm = this.DataContext as MainViewModel;
			// Matches the sender by reference against each menu item in turn; any sender that
			// matches none of them runs ManagePracticesCommand. vm is used without a null check.
			ICommand command = sender == tabmyaccount ? vm.MyAccountCommand
				: sender == mipracticesetting ? vm.PracticeSettingCommand
				: sender == miNoteTemplates ? vm.NoteTemplatesCommand
				: sender == mipracticeuser ? vm.PracticeUsersCommand
				: sender == miRemoteuser ? vm.RemoteUsersCommand
				: sender == miRolePermission ? vm.RolePermissionCommand
				: sender == miImport ? vm.ImportCommand
				: sender == miChangePassword ? vm.ChangePasswordCommand
				: sender == miSystemSettings ? vm.SystemSettingsCommand
				: vm.ManagePracticesCommand;
			command.Execute(null);
		}

		/// <summary>
		/// Opens the referring vet list after the same internet check and home reset used by the
		/// other handlers.
		/// </summary>
		private void btnReff_Click(object sender, RoutedEventArgs e)
		{

			MainViewModel vm = this.DataContext as MainViewModel;
			if (!AppNetworkListUser.IsInternetAvailable())
			{
				CommonResource.NoInternetConnection();
				return;
			}
			else
			{
				DoGenericWork(() =>
				{
				},
								() =>
								{
									try
									{

										RefreshSettingsForHomeButtonClick();
										ReturnHomeCommand();
										// When a bone and soft tissue chart window is open,
										// nothing more happens: no command runs and the button's
										// IsDefault is left as it was.
										Window window = null;
										foreach (var item in Application.Current.Windows)
										{
											Window w = item as Window;
											if (w.Title == "Add Bone And Soft Tissue Chart" || w.Title == "Bone And Soft Tissue Chart Window")
											{

												window = item as Window;
											}
										}
										if (window == null)
										{
											((Button)btnReff).IsDefault = true;
											vm.ListReferringVetCommand.Execute(null);
											MenuBorder.Visibility = Visibility.Hidden;
											pnlPatientPane.Visibility = Visibility.Visible;
											mainContentPanel.Height = MenuBorder.Height - 30;

											// The two second timer clears the referring vet
											// button's IsDefault once; its tick handler stops the
											// timer.
											var timer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
											timer.Start();
											timer.Tick += (s, args) =>
											{
												timer.Stop();
												((Button)btnReff).IsDefault = false;
											};
										}
									}
									catch (Exception ex)
									{
										((Button)btnReff).IsDefault = false;
										CommonResource.LogException(ex);
									}
								},
				  () =>
				  {
					  StopSpinnerOnError();
				  });

			}

		}

		/// <summary>
		/// Opens a new medical record and removes any NotesID and quick view search detail so the
		/// record does not start from earlier values.
		/// </summary>
		private void btnMedicalRecord_Click(object sender, RoutedEventArgs e)
		{
			MainViewModel vm = this.DataContext as MainViewModel;
			Application.Current.Properties.Remove("IsSaveChanged");
			Application.Current.Properties.Add("IsSaveChanged", false);
			if (!AppNetworkListUser.IsInternetAvailable())
			{
				CommonResource.NoInternetConnection();
				return;
			}
			else
			{
				DoGenericWork(() =>
				{
				},
								() =>
								{
									try
									{
										Application.Current.Properties.Remove("NotesID");
										Application.Current.Properties.Remove("QuickViewSearchDetail");
										((Button)btnMedicalRecord).IsDefault = true;
										vm.NewMedicalRecordCommand.Execute(null);
										MenuBorder.Visibility = Visibility.Hidden;
										pnlPatientPane.Visibility = Visibility.Visible;
										// Here the panel gets SetMargin and the full MenuBorder
										// height with no 30 unit reduction. IsDefault stays true
										// after success; only the catch turns it off.
										SetMargin();
										mainContentPanel.Height = MenuBorder.Height;
									}
									catch (Exception ex)
									{
										((Button)btnMedicalRecord).IsDefault = false;
										CommonResource.LogException(ex);
									}
								},
				  () =>
				  {
					  StopSpinnerOnError();
				  });
			}
		}

		/// <summary>
		/// Chooses between two height changes by the string form of pnlMedicalRecord's content.
		/// </summary>
		private void SetSecondScreenHeight()
		{
			var contentName = pnlMedicalRecord.Content.ToString();

			// When the content's ToString gives one of these two view model type names, the
			// content panel takes the full menu height; otherwise MenuBorder is set back to the
			// stored preHeight.
			if (contentName == "EVVETIA.Win.ViewModels.MainViewModel" || contentName == "EVVETIA.Win.ViewModels.GenericViewModel")
			{
				mainContentPanel.Height = MenuBorder.Height;
			}
			else
			{
				MenuBorder.Height = preHeight;
			}
		}

		/// <summary>
		/// Shows a modal confirm dialog and returns true only when the string form of its dialog
		/// result is "OK".
		/// </summary>
		public bool ConfirmSaveChanged(string name, bool iscancel = false)
		{
			// name goes straight after the word changes; an empty name gives "Do you wish to exit
			// without saving changes?".
			frmAllertConfirm confirm = new frmAllertConfirm("EVVETIA Notice", "Do you wish to exit without saving changes" + name + "?", iscancel);
			if (confirm.ShowDialog().ToString() == "OK")
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Shows abbreviations inside the main content pane through AbbreviationCommand, with the
		/// same internet check, home reset and 30 unit height reduction as the other screens.
		/// </summary>
		private void oldbtnAbbreviation_Click(object sender, RoutedEventArgs e)
		{
			Application.Current.Properties.Remove("IsSaveChanged");
			Application.Current.Properties.Add("IsSaveChanged", false);

			MainViewModel vm = this.DataContext as MainViewModel;
			if (!AppNetworkListUser.IsInternetAvailable())
			{
				CommonResource.NoInternetConnection();
				return;
			}
			else
			{
				DoGenericWork(() =>
				{
				},
				() =>
				{
					try
					{
						#region - Do Generic Work here -
						RefreshSettingsForHomeButtonClick();
						ReturnHomeCommand();

						((Button)btnAbbreviation).IsDefault = true;
						MenuBorder.Visibility = Visibility.Hidden;
						pnlPatientPane.Visibility = Visibility.Visible;
						vm.AbbreviationCommand.Execute(null);
						mainContentPanel.Height = MenuBorder.Height - 30;
						#endregion - Do Generic Work here -
					}
					catch (Exception ex)
					{
						((Button)btnAbbreviation).IsDefault = false;
						CommonResource.LogException(ex);
					}
				},
				() =>
				{
					StopSpinnerOnError();
				});
			}
		}

		/// <summary>
		/// Opens abbreviations in a separate window owned by the main window, outside DoGenericWork
		/// and with no home reset.
		/// </summary>
		private void btnAbbreviation_Click(object sender, RoutedEventArgs e)
		{
			if (!AppNetworkListUser.IsInternetAvailable())
			{
				Mouse.OverrideCursor = null;

				CommonResource.NoInternetConnection();
				return;
			}
			else
			{
				try
				{
					// Only one Abbreviation window is allowed; when one is already open, an alert
					// asks the user to close it instead.
					Window window = null;
					foreach (var item in Application.Current.Windows)
					{
						Window w = item as Window;
						if (w.Title == "Abbreviation" || w.Title == "Abbreviation")
						{

							window = item as Window;
						}
					}
					if (window == null)
					{

						Window shell = new Window();
						shell.Content = new Partial.Patient._Abbreviation();
						shell.Title = "Abbreviation";
						shell.WindowStartupLocation = WindowStartupLocation.CenterOwner;

						CommonResource.RemoveCursor();
						shell.Owner = Application.Current.MainWindow;
						shell.Top = 52;
						shell.ResizeMode = ResizeMode.CanResize;
						// Window size is 90 percent of the main window after rounding to whole
						// units; a main window 1000.6 high gives 1001, so the height is 900.9.
						double mainHeight = Convert.ToInt32(Application.Current.MainWindow.ActualHeight);
						double mainWidth = Convert.ToInt32(Application.Current.MainWindow.ActualWidth);
						double height = (mainHeight * 90) / 100;
						double width = (mainWidth * 90) / 100;
						shell.Height = height;
						shell.Width = width;
						// These minimums take over when 90 percent of the main window is smaller,
						// for example a width of 1000 gives 900, raised to 966.
						shell.MinHeight = 560;
						shell.MinWidth = 966;
						shell.Show();
					}
					else
					{
						AlertConfirm("Abbreviation is " + " open." +
						 "\n" + " Please close it then open again.", string.Empty, false);
					}

					// IsSaveChanged2 is reset whether a new window opened or the alert was shown.
					Application.Current.Properties.Remove("IsSaveChanged2");
					Application.Current.Properties.Add("IsSaveChanged2", false);
				}
				catch (Exception ex)
				{
					CommonResource.LogGuiException(ex);
				}
			}
		}

		/// <summary>
		/// Opens annotated client education through the same internet check, home reset, wait
		/// cursor and panel switch as the chart handlers.
		/// </summary>
		private void btnAnnotatedClientEducation_Click(object sender, RoutedEventArgs e)
		{
			Application.Current.Properties.Remove("IsSaveChanged");
			Application.Current.Properties.Add("IsSaveChanged", false);

			MainViewModel vm = this.DataContext as MainViewModel;
			if (!AppNetworkListUser.IsInternetAvailable())
			{
				CommonResource.NoInternetConnection();
				return;
			}
			else
			{
				DoGenericWork(() =>
				{
				},
				() =>
				{
					try
					{
						#region - Do Generic Work here -
						RefreshSettingsForHomeButtonClick();
						ReturnHomeCommand();
						Mouse.OverrideCursor = Cursors.Wait;

						vm.AnotedClientEducationCommand.Execute(null);
						MenuBorder.Visibility = Visibility.Hidden;
						pnlPatientPane.Visibility = Visibility.Visible;
						mainContentPanel.Height = MenuBorder.Height - 30;
						SetDispatcherTimer();

						#endregion - Do Generic Work here -
					}
					catch (Exception ex)
					{
						CommonResource.LogException(ex);
					}
				},
				() =>
				{
					StopSpinnerOnError();
				});

			}
		}

		#endregion Events

		#region Show
		/// <summary>
		/// Shows the home page.
		/// </summary>
		public void ShowHomePage()
		{

			// Shows the practice name from currentUser, falling back to the name on
			// currentUser.CurrentUser when that is null.
			txbPracticeName.Text = currentUser.PracticeName == null ? currentUser.CurrentUser.PracticeName : currentUser.PracticeName;

			// The logo path is BasePath joined by plain concatenation with PracticeLogoFilePath;
			// the logo is only replaced when that file exists, otherwise the current image stays.
			if (System.IO.File.Exists(currentUser.BasePath + currentUser.PracticeLogoFilePath))
			{
				System.Windows.Controls.Image tmpImage = new System.Windows.Controls.Image();
				tmpImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(currentUser.BasePath + currentUser.PracticeLogoFilePath, System.UriKind.RelativeOrAbsolute));
				imgLogo.Source = tmpImage.Source;
			};

			// Brings back the menu and hides the content pane, the reverse of what the click
			// handlers do.
			pnlPatientPane.Visibility = Visibility.Collapsed;
			MenuBorder.Visibility = Visibility.Visible;
			// Applies the user's role bit value to the screen before the buttons are placed.
			int roleID = currentUser.CurrentUser.RoleBitValue;
			RoleSetting(roleID);
			SetButtonPlacment();
		}

		/// <summary>
		/// Sets the header layout from whether the button row is visible: a 75 unit header with
		/// single row spans and an active return button, or a 45 unit header with double row spans
		/// and a return button that ignores clicks.
		/// </summary>
		public void ShowHomePage1()
		{

			if (wrpbutton.Visibility == Visibility.Visible)
			{
				HeaderBorder.Height = 75;
				wrpsettings.SetValue(Grid.RowSpanProperty, 1);
				txbPracticeName.SetValue(Grid.RowSpanProperty, 1);
				btnReturn.IsHitTestVisible = true;

			}
			else
			{
				HeaderBorder.Height = 45;
				wrpsettings.SetValue(Grid.RowSpanProperty, 2);
				txbPracticeName.SetValue(Grid.RowSpanProperty, 2);
				btnReturn.IsHitTestVisible = false;
			}
		}

		#endregion Show


	}
}
