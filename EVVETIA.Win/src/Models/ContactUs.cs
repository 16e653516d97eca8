using System.ComponentModel;

namespace EVVETIA.Win.Models
{
    /// <summary>
    /// The contact request form's input: a title and notes, both required (IDataErrorInfo).
    /// </summary>
    public class ContactUs : IDataErrorInfo
    {
        public string Title { get; set; }
        public string Notes { get; set; }

        /// <summary>
        /// No error for the object as a whole.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// "Title is required." or "Notes are required." while that field is empty or blank;
        /// otherwise null.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                switch (propertyName)
                {
                    case "Title":
                        return string.IsNullOrWhiteSpace(Title) ? "Title is required." : null;
                    case "Notes":
                        return string.IsNullOrWhiteSpace(Notes) ? "Notes are required." : null;
                    default:
                        return null;
                }
            }
        }
    }
}
