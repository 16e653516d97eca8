/*
 * Adds to the dental chart view model a nested class that carries client, patient, dentition,
 * occlusion and date values together; it only holds data, with settable properties and no checks
 * or logic.
 */
#pragma warning disable 108,114,618,612,1591

namespace EVVETIA.Win.ViewModels.Chart
{
    using System;
    using EVVETIA.Win.BusinessLogic;
    using EVVETIA.Win.ViewModels.Base;
    using EVVETIA.Win.Views;
    using EVVETIA.Objects;
    using Telerik.Windows.Controls;
    using EVVETIA.Objects.Constants;
    using EVVETIA.Objects.Models.Master;
    using System.Windows;
    using System.Windows.Controls;
    using System.Runtime.CompilerServices;
    using Microsoft.CSharp.RuntimeBinder;
    using EVVETIA.Objects.Models.Chart;

    public partial class AddDentalChartViewModel : GenericFormViewModel
    {


        public class BoneAndSoftTissueChartAddDetails
        {
            public string ClientId { get; set; }
            public string PatientId { get; set; }
            public int DentitionID { get; set; }
            public string ClientName { get; set; }
            public string PatientName { get; set; }
            public string Occlusion { get; set; }
            /// <summary>
            /// Until it is assigned, this stays DateTime.MinValue, just as the string properties
            /// stay null and DentitionID stays 0.
            /// </summary>
            public DateTime Date { get; set; }

        }

    }
}

#pragma warning restore 108,114,618,612,1591
