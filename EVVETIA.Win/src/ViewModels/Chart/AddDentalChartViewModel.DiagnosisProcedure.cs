/*
 * Adds nothing to the partial view model class and defines DiagnosisProcedure, a plain settable
 * record linking a type string and button id to an identifier and modification time.
 */
using System;
using Microsoft.Win32;
using Newtonsoft.Json;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Constants;
using System.Xml.Serialization;
using EVVETIA.Win.BusinessLogic;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Runtime.InteropServices;

namespace EVVETIA.Win.ViewModels.Chart
{
    public partial class AddDentalChartViewModel : GenericFormViewModel
    {
    }

    public class DiagnosisProcedure
    {
        public string Type { get; set; }
        public string BtnId { get; set; }
        /// <summary>
        /// Defaults to Guid.Empty until assigned.
        /// </summary>
        public Guid DiagProcId { get; set; }
        /// <summary>
        /// Defaults to DateTime.MinValue until assigned.
        /// </summary>
        public DateTime DiagProcModifiedDate { get; set; }
    }
}
