/*
 * Holds system settings with the list of practices and the selected master practice and practice,
 * and turns the practices into select list items for a dropdown.
 */
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Proxies.Admin;
using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace EVVETIA.Objects.Proxies.Common.Settings
{
    public class SystemSettingProxy
    {
        public int SelectedMasterPracticeID { get; set; }

        public Guid SelectedPracticeID { get; set; }

        public List<PracticeViewProxy> Practices { get; set; }

        public SystemSettingModel SystemSetting { get; set; }

        /// <summary>
        /// Rebuilt on each read, with one item per practice: the name as text and the id as value.
        /// No item is marked selected here, and the list is empty when Practices is null or empty.
        /// </summary>
        public IEnumerable<SelectListItem> PracticesDDL
        {
            get
            {
                var lst = new List<SelectListItem>();

                if(this.Practices != null && this.Practices.Count > 0)
                {
                    this.Practices.ForEach(p =>
                    {
                        lst.Add(new SelectListItem
                        {
                            Text = p.Name,
                            Value = p.Id.ToString()
                        });
                    });
                }

                return lst;
            }
        }
    }
}
