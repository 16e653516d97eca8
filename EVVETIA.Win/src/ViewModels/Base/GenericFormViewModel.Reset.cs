namespace EVVETIA.Win.ViewModels.Base
{
    /// <summary>
    /// The reset confirmation of the administration screens (role permissions, record locks).
    /// </summary>
    public partial class GenericFormViewModel
    {
        /// <summary>
        /// Marks a name that is asked about as given, without "this" before it
        /// ("{#}Consultation record locks").
        /// </summary>
        public const string ResetNameAsGiven = "{#}";

        /// <summary>
        /// Asks "Are you sure you want to reset this {name}?", or "Are you sure you want to reset
        /// {name}?" when the name starts with ResetNameAsGiven; true when the user answers OK.
        /// </summary>
        protected bool ConfirmReset(string name, bool iscancel = true)
        {
            return AlertConfirm(ResetQuestion(name), string.Empty, iscancel);
        }

        /// <summary>
        /// The question ConfirmReset asks about that name.
        /// </summary>
        public static string ResetQuestion(string name)
        {
            name = name ?? string.Empty;
            if (name.StartsWith(ResetNameAsGiven))
            {
                return "Are you sure you want to reset " + name.Substring(ResetNameAsGiven.Length) + "?";
            }
            return "Are you sure you want to reset this " + name + "?";
        }
    }
}
