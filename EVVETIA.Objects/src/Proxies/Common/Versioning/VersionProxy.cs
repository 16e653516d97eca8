/*
 * Describes a release by number, name, release date and download links, and formats the date for
 * display.
 */
using EVVETIA.Objects.Helpers;
using System;

namespace EVVETIA.Objects.Proxies.Common.Versioning
{
    public class VersionProxy
    {
        public int Id { get; set; }

        public decimal Number { get; set; }

        public string Name { get; set; }

        public DateTime ReleaseDate { get; set; }

        public string DownloadLink { get; set; }

        public string DownloadUserGuideLink { get; set; }

        public string FormattedReleaseDate
        {
            get
            {
                var formattedDate = string.Empty;
                // An unset date stays MinValue and yields an empty string instead of a formatted
                // date.
                if (this.ReleaseDate != DateTime.MinValue)
                {
                    formattedDate = EVVETIAHelper.GetFormattedDate(this.ReleaseDate);
                }

                return formattedDate;
            }
        }
    }
}
