namespace EVVETIA.Win.ViewModels
{
    /// <summary>
    /// What ChangePasswordViewModel offers as an IGenericView: it hands the call on to its own view.
    /// </summary>
    public partial class ChangePasswordViewModel
    {
        /// <summary>
        /// Displays the context in the view; nothing without a view.
        /// </summary>
        public void Display(object context)
        {
            if (View != null)
            {
                View.Display(context);
            }
        }

        /// <summary>
        /// Shows the message in the view; nothing without a view.
        /// </summary>
        public void ShowMessage(string message)
        {
            if (View != null)
            {
                View.ShowMessage(message);
            }
        }
    }
}
