namespace EVVETIA.Win.ViewModels.Base
{
    public partial class GenericFormViewModel
    {
        /// <summary>
        /// Shows the busy cursor before a long (progress) operation; HideChildFormProgressLoader
        /// takes it away.
        /// </summary>
        protected void ShowChildFormProgressLoader()
        {
            Helpers.AppHelper.ShowLoader();
        }
    }
}
