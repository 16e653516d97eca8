/*
 * Declares private value types that copy the layout of the Win32 window placement record:
 * WINDOWPLACEMENT holds two POINTAPI corners and one RECT. They are C# structs, so fields stay in
 * declaration order, which the native layout relies on.
 */
using EVVETIA.Objects.Constants;
using EVVETIA.Objects.Extensions;
using EVVETIA.Objects.Models;
using EVVETIA.Objects.Models.Admin;
using EVVETIA.Objects.Models.Master;
using EVVETIA.Objects.Models.Patient;
using EVVETIA.Objects.Proxies;
using EVVETIA.Win.Helpers;
using System.Windows;

namespace EVVETIA.Win.ViewModels.Common
{
    public static partial class CommonResource
    {
        private struct WINDOWPLACEMENT
        {
            /// <summary>
            /// Under the Win32 convention, length must hold the byte size of the whole struct
            /// before the record is passed to native code.
            /// </summary>
            public int length;
            public int flags;
            public int showCmd;
            public POINTAPI ptMinPosition;
            public POINTAPI ptMaxPosition;
            /// <summary>
            /// Restored bounds as edge coordinates, so width is right minus left.
            /// </summary>
            public RECT rcNormalPosition;
        }

        private struct POINTAPI
        {
            public int x;
            public int y;
        }

        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
    }
}
