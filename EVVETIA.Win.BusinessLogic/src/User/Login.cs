namespace EVVETIA.Win.BusinessLogic.Controller.User
{
    /// <summary>
    /// Controller of the sign-in screen. The sign-in itself is made by the window and AppHelper;
    /// the screen's view model only holds one.
    /// </summary>
    public class Login : BaseController
    {
        public Login(string screenName = null)
            : base(screenName)
        {

        }
    }
}
