using EVVETIA.Objects.Constants;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVVETIA.Objects.Proxies.Common
{
    /// <summary>
    /// Request to send a templated e-mail, holding the type as an int together with a dynamic data
    /// object.
    /// </summary>
    public class EmailerProxy
    {
        private int _type;
        private object _data;

        public EmailerProxy(int type, object data)
        {
            this._type = type;
            this._data = data;
        }

        public string PortalAddress { get; set; }

        public Guid PracticeID { get; set; }

        public string Subject { get; set; }

        /// <summary>
        /// List of Emails to be sent
        /// </summary>
        public List<string> To { get; set; }

        public List<string> Cc { get; set; }

        public List<string> Bcc { get; set; }

        /// <summary>
        /// Values for named placeholders in the template.
        /// </summary>
        public Dictionary<ExplicitPlaceHolder, string> ExplicitPlaceHolders { get; set; }

        /// <summary>
        /// This will be used for foreach sectioned html templates population
        /// </summary>
        public List<Object> PlaceholderTemplateData { get; set; }
        /// <summary>
        /// The type should be mapped to the 'view' type from Constants.Emailers enum
        /// This type is of int purposefully to replicate the same behaviour from Emailer core class/properties
        /// </summary>
        public Emailers Type
        {
            get
            {
                Emailers retValue = Emailers.None;
                // Falls back to Emailers.None when the stored int does not parse as an Emailers
                // name or value.
                Enum.TryParse<Emailers>(this._type.ToString(), true, out retValue);

                return retValue;
            }
        }
        /// <summary>
        /// This is the dynamic model object
        /// </summary>
        public object Data
        {
            get
            {
                return this._data;
            }
        }
        public string JsonData { get; set; }

        /// <summary>
        /// The only way to change the type after construction.
        /// </summary>
        public void SetType(Emailers type)
        {
            this._type = (int)type;
        }
    }
}
