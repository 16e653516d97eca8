using System;
using System.Net;

using EVVETIA.Objects.Models.User;

namespace EVVETIA.Objects.Proxies.Client
{
	public class ClientProxy
	{
		public Guid ID { get; set; }
		public Guid RefVetID { get; set; }
		public Guid PracticeID { get; set; }
		public string Title { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string FullName
		{
			get
			{
				// Missing parts leave extra spaces; only outer ones are trimmed, e.g. no title
				// gives "Ann Lee", no first name gives "Mr  Lee".
				return string.Format("{0} {1} {2}",
					!string.IsNullOrEmpty(Title) ? Title.Trim() : string.Empty,
					!string.IsNullOrEmpty(FirstName) ? FirstName.Trim() : string.Empty,
					!string.IsNullOrEmpty(LastName) ? LastName.Trim() : string.Empty).Trim();
			}
		}
		public bool IsSelected { get; set; }
		public ContactModel Contact { get; set; }
		/// <summary>
		/// Email and phone are prefixed with raw "&lt;br&gt;" so each lands on its own line; values
		/// are HTML-encoded, and the result must be rendered as markup.
		/// </summary>
		public string FullNameWithEmailAndPhone
		{
			get
			{
				return string.Format("{0} {1} {2}",
					!string.IsNullOrEmpty(FullName) ? WebUtility.HtmlEncode(FullName.Trim()) : string.Empty,
					Contact != null && !string.IsNullOrEmpty(Contact.Email) ? "<br>" + WebUtility.HtmlEncode(Contact.Email.Trim()) : string.Empty,
					Contact != null && !string.IsNullOrEmpty(Contact.PrimaryPhone) ? "<br>" + WebUtility.HtmlEncode(Contact.PrimaryPhone.Trim()) : string.Empty).Trim();
			}
		}
	}
}
