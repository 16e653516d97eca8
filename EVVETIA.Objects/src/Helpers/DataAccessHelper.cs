/*
 * Turns raw values read from an IDataReader or DataRow into typed results, mapping null and DBNull
 * to defaults through IsDataRdrValue. Several parsers first convert strings or other numeric
 * types, so they accept values that a plain cast would reject. Also has two column-existence
 * checks and two small DateTime adjusters.
 */
using System;
using System.Data;
using System.Linq;

namespace EVVETIA.Objects.Helpers
{
    public sealed class DataAccessHelper
    {
        /// <summary>
        /// Compares the ColumnName field of each schema row with case-sensitive equality, whereas
        /// the DataRow overload uses DataColumnCollection.Contains, which ignores case.
        /// </summary>
        public static bool IfColumnExists(IDataReader reader, string columnName)
        {
            return reader.GetSchemaTable().Rows.OfType<DataRow>().Any(row => row["ColumnName"].ToString() == columnName);
        }
        public static bool IfColumnExists(DataRow row, string columnName)
        {
            return row.Table.Columns.Contains(columnName);
        }

        public static Guid ParseRdrGuid(object data)
        {
            // An empty string is swapped for Guid.Empty so it does not fail in Guid.Parse; any
            // other string goes to Guid.Parse and throws if malformed.
            if (data is string && string.IsNullOrEmpty(data.ToString()))
            {
                data = Guid.Empty;                
            }

            if (!IsDataRdrValue(data))
            {
                return Guid.Empty;
            }

            return Guid.Parse(data.ToString());
        }

        public static string ParseRdrString(object data)
        {
            if (!IsDataRdrValue(data))
            {
                return null;
            }
            return data.ToString();
        }
        public static string ParseRdrStringAndAppend(object data, string append)
        {
            if (!IsDataRdrValue(data))
            {
                return string.Empty;
            }
            return data.ToString() + append;
        }          

        public static int ParseRdrInt(object data)
        {
            // Strings and longs are converted before the null check. So "42" gives 42, a long
            // beyond the int range throws OverflowException, and a non-numeric string throws
            // FormatException.
            if (data is string)
            {
                return Convert.ToInt32(data);
            }
            else if (data is long)
            {
                return Convert.ToInt32(data);
            }

            if (!IsDataRdrValue(data))
            {
                return 0;
            }

            // Unboxing only succeeds for a boxed int; a short or byte, for example, throws
            // InvalidCastException.
            return (int)data;
        }

        public static decimal ParseRdrDecimal(object data)
        {
            if (data is string || data is int)
            {
                return Convert.ToDecimal(data);
            }

            if (!IsDataRdrValue(data))
            {
                return decimal.Zero;
            }

            // Same rule as the int parser: only a boxed decimal unboxes here, so a double or long
            // throws.
            return (decimal)data;
        }


        public static DateTime ParseRdrDateTime(object data)
        {
            if (!IsDataRdrValue(data))
            {
                return DateTime.MinValue;
            }

            return (DateTime)data;
        }


        #region time zone converter

        //Param 1: DateTime instance
        //Param 2: TimeZoneId from Windows TimeZone supported values
        public static DateTime ConvertTimeZone(DateTime data, string timezoneid)
        {
            try
            {
                // ToUniversalTime treats an Unspecified kind as local server time. An unknown zone
                // id, or any other failure, falls to the catch, which returns the input unchanged.
                DateTime dt_utc = data.ToUniversalTime();

                //Param = Time zone id in which you want to conver the server time. E.g. "India Standard Time" (Indiev), "Pacific Standard Time" (US)
                TimeZoneInfo tzi = TimeZoneInfo.FindSystemTimeZoneById(timezoneid);

                //Pass both parameters to below method to get the converted DateTime
                return TimeZoneInfo.ConvertTimeFromUtc(dt_utc, tzi);
            }
            catch (Exception ex)
            {
                return data;
            }
        }

        #endregion

        #region Difference will show later 

        //Param 1: DateTime instance
        //Param 2: Number of Minute from browser offset value

        public static DateTime AddMinutes(DateTime data, int OffsetValue)
        {
            DateTime date1 = data;
            // A negative offset moves the time back, e.g. 10:00 with -330 gives 04:30.
            date1 = date1.AddMinutes(OffsetValue);
            return date1;
        }
        #endregion
        public static DateTime ParseRdrDateTime(object data, string[] dateFormatExprs)
        {
            bool bIsParsed = false;
            DateTime dateResult = DateTime.MinValue;

            if (data is string)
            {
                // ParseExact tries the given formats under en-US rules and throws FormatException
                // when none match, instead of falling back to MinValue.
                dateResult = DateTime.ParseExact(data as string, dateFormatExprs, new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None);
                bIsParsed = true;
            }

            if (bIsParsed)
            {
                return dateResult;
            }


            if (!IsDataRdrValue(data))
            {
                return DateTime.MinValue;
            }

            return (DateTime)data;
        }

        public static bool ParseRdrBoolean(object data)
        {
            if (data is string)
            {
                var s = data as string;

                // An empty string counts as false. Any other string must read "true" or "false" in
                // any case, or Convert.ToBoolean throws.
                if (string.IsNullOrEmpty(s))
                {
                    s = "false";
                }
                return Convert.ToBoolean(s);
            }
            else if (data != null && string.Compare(data.GetType().Name, "Int32", true) == 0)
            {
                return Convert.ToBoolean(data);
            }

            if (!IsDataRdrValue(data))
            {
                return false;
            }

            // Any other non-null value must be a boxed bool, so a long or byte throws
            // InvalidCastException.
            return (bool)data;
        }

        public static bool IsDataRdrValue(object data)
        {
            if (data == null || data == DBNull.Value)
            {
                return false;
            }
            return true;
        }
    }
}
