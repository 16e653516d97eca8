/*
 * Backs the sign-in window. The constructor creates a login controller and loads the active remote
 * license list. The two commands are built lazily on the first read of their properties, and
 * running the login command hands off to AppHelper.
 */
using EVVETIA.Win.Commands;
using EVVETIA.Win.Helpers;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace EVVETIA.Win.ViewModels
{
	#region LoginViewModel
	public class LoginViewModel : GenericFormViewModel
	{
		private DelegateCommand _loginCommand;
		private DelegateCommand _forgotCommand;
		private BusinessLogic.Controller.User.Login _controller;
		public List<string> ActiveRemoteLicenses { get; set; }
		/// <summary>
		/// Raised when the view model asks the sign-in window to close; the splash screen, which
		/// opens that window, subscribes.
		/// </summary>
		public event EventHandler RequestClose;
		public LoginViewModel()
		{
			_controller = new BusinessLogic.Controller.User.Login();
			// Filled once when the view model is built; the public setter lets callers replace the
			// list later.
			ActiveRemoteLicenses = CommonResource.GetActiveRemoteLicenses();
		}
		public ICommand LoginCommand
		{
			get
			{
				// Created on first access and cached, so every binding gets the same command
				// instance.
				if (_loginCommand == null)
					_loginCommand = new DelegateCommand(Login);
				return _loginCommand;
			}
		}
		public ICommand ForgotCommand
		{
			get
			{
				if (_forgotCommand == null)
					_forgotCommand = new DelegateCommand(Forgot);
				return _forgotCommand;
			}
		}
		private void Login()
		{
			new AppHelper().Login();
		}
		private void Forgot()
		{
		}

	}
	#endregion


}
