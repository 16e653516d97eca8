using EVVETIA.Win.ViewModels.Base.Interface;

namespace EVVETIA.Tests.Win
{
    /// <summary>
    /// A view that keeps what its view model shows on it.
    /// </summary>
    public class ShownView : IGenericView
    {
        public object Shown { get; private set; }

        public void Display(object context) => Shown = context;

        public void ShowMessage(string message)
        {
        }
    }
}
