/*
 * Declares the state fields of the partial _AddDentalChart user control, which derives from
 * BaseUserControl and implements IGenericView.
 */
using EVVETIA.Objects;
using EVVETIA.Win.Classes;
using EVVETIA.Win.ViewModels;
using EVVETIA.Win.ViewModels.Base;
using EVVETIA.Win.ViewModels.Base.Interface;
using BusinessObjects;
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Resources;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Media.Imaging;

using System.Windows.Threading;
using EVVETIA.Win.Views.Partial;
using System.Data.SqlClient;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace EVVETIA.Win.Views.Partial.Chart
{
    /// <summary>
    /// Add Chart- UI code behind
    /// </summary>
    public partial class _AddDentalChart : BaseUserControl, IGenericView
    {
        private int IsCount;
        private int _selectedTabIndex;
        /// <summary>
        /// Holds Guid.Empty until a value is assigned.
        /// </summary>
        private Guid _lastSelectedPatientId;
        private bool isFocus;
        private bool ResearchDateExist;
        /// <summary>
        /// Public, so code outside the control can read and change it; starts at 0.
        /// </summary>
        public int pCount;
        /// <summary>
        /// Static, so every _AddDentalChart instance shares one value, and a change made in one
        /// instance is seen by all.
        /// </summary>
        private static bool IsChange;
        private bool IsFisttime;
    }
}
