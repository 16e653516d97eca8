using EVVETIA.Objects.Constants;

namespace EVVETIA.Win.Helpers
{
    /// <summary>
    /// E-mail templates the practice user screen sends, as the template numbers EmailerProxy
    /// takes (values of Emailers): a new user's welcome with the password, and an edited user's
    /// new password.
    /// </summary>
    public static class EmailType
    {
        public const int PracticeUserCreation = (int)Emailers.WelcomeUser;
        public const int PracticeUserEdit = (int)Emailers.ResetPassword;
    }
}
