/*
 * Turns a table of time-stamped anesthetic readings into report tables. The DataSet builders copy
 * the rows and lay them on a 5-minute grid of 49 slots per page, always across two time tables.
 * They also fill a one-row table of "HH:mm: note" columns and the static pValue text. The Get
 * builder inserts padding rows ahead of the first reading and leaves IsAddRow and rowsToSkip set.
 * GetPivotChartTimeDetailDataTable later reads these to decide which rows start the transposed
 * table, which has one column for every third time row. The Old-prefixed builders produce the same
 * shapes without the padding or the shared flags.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EVVETIA.Win.Classes
{
    public static partial class ExportChart
    {
        /// <summary>
        /// Each time-detail DataSet builder resets this to empty and refills it with every
        /// non-empty note, joined by "\r\n", so it holds only the notes of the most recent call.
        /// </summary>
        public static string pValue;

        /// <summary>
        /// Builds the same three tables as GetAnestheticChartTimeDetailDataSet, but positions the
        /// grid by subtracting a minute offset from the induction time instead of inserting padding
        /// rows.
        /// </summary>
        private static DataSet OldGetAnestheticChartTimeDetailDataSet(DateTime inductionTime, Guid chartID, DataTable ChartTimeDetails)
        {
            // ToTable returns a new table in the default view's sort and filter order, and the
            // first and last rows of that order are read below as the chart's start and end.
            ChartTimeDetails = ChartTimeDetails.DefaultView.ToTable();
            DataSet reportDataSet = new DataSet();
            DateTime minDate = inductionTime;
            int iMinute = 0;
            int iAddMinutes = 15;
            // Offset examples: minutes 0, 15, 30 and 45 give 15. Minute 7 gives 15-7=8, reduced to
            // 3. Minute 22 gives 8, reduced to 3. Minute 12 gives 3, raised to 8. Minute 50 gives
            // 50-45=5, raised to 10. Minute 57 matches no range, so it keeps 15 and becomes 10.
            iMinute = inductionTime.Minute;
            switch (iMinute)
            {
                case 15:
                case 30:
                case 45:
                case 0:
                    iAddMinutes = 15;
                    break;
                default:
                    {
                        if (iMinute < 15)
                        {
                            iAddMinutes = 15 - iMinute;
                        }

                        if (iMinute > 15 && iMinute < 30)
                        {
                            iAddMinutes = 30 - iMinute;
                        }

                        if (iMinute > 30 && iMinute < 45)
                        {
                            iAddMinutes = 45 - iMinute;
                        }

                        if (iMinute > 45 && iMinute < 56)
                        {
                            iAddMinutes = iMinute - 45;
                        }

                        // The raw distance is moved by 5: above 5 it shrinks by 5, otherwise it
                        // grows by 5.
                        if (iAddMinutes > 5)
                        {
                            iAddMinutes -= 5;
                        }
                        else

                        {
                            iAddMinutes += 5;
                        }

                    }
                    break;
            }

            int totalRows = ChartTimeDetails.Rows.Count;
            int totalCols = ChartTimeDetails.Columns.Count;
            const string noteNo = "Note{0}";
            int iThis = 0;
            // The source columns are only read for name and type, because a DataColumn can belong
            // to just one table, so CreateNewDataTable builds fresh columns from them.
            DataColumn[] array = new DataColumn[totalCols];
            ChartTimeDetails.Columns.CopyTo(array, 0);
            if (totalRows > 0)
            {
                // Rows are taken to be in ascending time order: the last row marks the end of the
                // chart, and the first row supplies the calendar date.
                DateTime dtCurrentMinDate = Convert.ToDateTime(ChartTimeDetails.Rows[totalRows - 1]["Time"].ToString());
                DateTime dtDBMinDate = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                // Only the time of day of inductionTime is kept, placed on the first row's date.
                // For example, induction at 10:07 with offset 3 starts the grid at 10:04 on that
                // date.
                minDate = dtDBMinDate.Date.AddMinutes(minDate.TimeOfDay.TotalMinutes - iAddMinutes);
                int totalMin = Convert.ToInt32((dtCurrentMinDate - minDate).TotalMinutes);
                if (totalMin > 0)
                {
                    // iThis counts the pages needed beyond the first. 49 slots cover 240 minutes,
                    // so 240 gives 0, 241 gives 1, 480 gives 2-1=1 and 500 gives 2. Only two pages
                    // are built, so readings past the second page are not copied.
                    iThis = (totalMin / 240) - ((totalMin % 240) == 0 ? 1 : 0);
                }
            }

            int iCount = 0;
            int iAdd = 5;
            // Two passes always add two time tables, even when the second is left empty.
            for (int ix = 0; ix < 2; ix++)
            {
                // The second page re-snaps minDate with the same offset rule, applied to its own
                // minute. Starting at 10:04, the first page ends with minDate at 14:09. Minute 9
                // gives 15-9=6, reduced to 1, so page two starts at 14:08. Quarter-hour minutes
                // leave minDate unchanged here.
                if (ix == 1)
                {
                    int iMinute1 = 0;
                    int iAddMinutes1 = 15;
                    iMinute1 = minDate.Minute;
                    switch (iMinute1)
                    {
                        case 15:
                        case 30:
                        case 45:
                        case 0:
                            iAddMinutes1 = 15;
                            break;
                        default:
                            {
                                if (iMinute1 < 15)
                                {
                                    iAddMinutes1 = 15 - iMinute1;
                                }

                                if (iMinute1 > 15 && iMinute1 < 30)
                                {
                                    iAddMinutes1 = 30 - iMinute1;
                                }

                                if (iMinute1 > 30 && iMinute1 < 45)
                                {
                                    iAddMinutes1 = 45 - iMinute1;
                                }

                                if (iMinute1 > 45 && iMinute1 < 56)
                                {
                                    iAddMinutes1 = iMinute1 - 45;
                                }

                                if (iAddMinutes1 > 5)
                                {
                                    iAddMinutes1 = iAddMinutes1 - 5;
                                }
                                else

                                {
                                    iAddMinutes1 = iAddMinutes1 + 5;
                                }

                                minDate = minDate.AddMinutes(-iAddMinutes1);
                            }
                            break;
                    }
                }

                DataTable tChartTimeDetails = CreateNewDataTable(array);
                // The first table gets the bare name and the second gets a "2" suffix, so the
                // report can address each page by name.
                tChartTimeDetails.TableName = "Anesthetic_Chart_Time_Details" + (ix == 0 ? "" : (ix + 1).ToString());
                // Pages beyond iThis keep their columns but have no rows.
                if (ix <= iThis)
                {
                    // Each page has 49 slots, 5 minutes apart, covering offsets 0 through 240
                    // minutes.
                    for (var j = 0; j < 49; j++)
                    {
                        if (iCount < totalRows)
                        {
                            // A source row is copied only when its Time exactly equals the current
                            // slot. Otherwise a row holding just the slot time is written, and the
                            // same source row is compared again at the next slot. Source rows must
                            // therefore sit on the grid in ascending order to be copied.
                            DateTime dt2 = Convert.ToDateTime(ChartTimeDetails.Rows[iCount]["Time"].ToString());
                            if (minDate == dt2)
                            {
                                var dr = ChartTimeDetails.Rows[iCount];
                                tChartTimeDetails.ImportRow(dr);
                                iCount++;
                            }
                            else
                            {
                                var dr = tChartTimeDetails.NewRow();
                                dr["Time"] = minDate;
                                tChartTimeDetails.Rows.Add(dr);
                            }
                        }
                        else
                        {
                            var dr = tChartTimeDetails.NewRow();
                            dr["Time"] = minDate;
                            tChartTimeDetails.Rows.Add(dr);
                        }


                        // minDate keeps advancing past the last slot, so it enters the next page
                        // 245 minutes after the page started.
                        minDate = minDate.AddMinutes(iAdd);
                    }
                }

                reportDataSet.Tables.Add(tChartTimeDetails);
            }

            // iNoteCount numbers note columns from Note1 in row order. The shared newline starts
            // empty so that "\r\n" separates notes without leading the first one.
            int iNoteCount = 1;
            pValue = "";
            newline = "";
            // The notes table has one row, so every note lands in Rows[0], up to Note97.
            var tChartNotes = CreateNewNotesDataTable();
            tChartNotes.TableName = "Anesthetic_Chart_Notes_Detail";
            foreach (DataRow dr in ChartTimeDetails.Rows)
            {
                var dt2 = Convert.ToDateTime(dr["Time"].ToString());
                if (!(string.IsNullOrEmpty(dr["Notes"].ToString())))
                {
                    var columnName = string.Format(noteNo, iNoteCount.ToString());
                    // Notes are written in source-row order, and only rows with non-empty Notes
                    // use a column number.
                    tChartNotes.Rows[0][columnName] = dt2.ToString("HH:mm") + ": " + dr["Notes"].ToString();
                    pValue = pValue + newline + dt2.ToString("HH:mm") + ": " + dr["Notes"].ToString();
                    newline = "\r\n";
                    iNoteCount++;
                }
            }

            reportDataSet.Tables.Add(tChartNotes);
            return reportDataSet;
        }

        /// <summary>
        /// Pads the copied rows so the grid starts just before the induction time. Minutes 5, 20,
        /// 35 and 50 gain one row 5 minutes earlier. Minutes 10, 25, 40 and 55 gain two rows, 5 and
        /// 10 minutes earlier. Minutes 0, 15, 30 and 45 gain one row 5 minutes earlier, and that
        /// row is marked for skipping in the pivot. Other minutes insert nothing. The method then
        /// fills the two grid pages and the notes table.
        /// </summary>
        private static DataSet GetAnestheticChartTimeDetailDataSet(DateTime inductionTime, Guid chartID, DataTable ChartTimeDetails)
        {
            // The rows below are inserted into this copy made by ToTable, not into the caller's
            // table.
            ChartTimeDetails = ChartTimeDetails.DefaultView.ToTable();
            // IsAddRow ends true only when this call inserted a padding row. rowsToSkip is
            // assigned only for minutes that are multiples of 5.
            IsAddRow = false;
            DataSet reportDataSet = new DataSet();
            DateTime minDate = inductionTime;

            if (ChartTimeDetails.Rows.Count > 0)
            {
                int iMinute = 0;
                iMinute = inductionTime.Minute;
                // The first row's Time must match "MM-dd-yyyy HH:mm:ss" exactly, or ParseExact
                // throws. Later reads use Convert.ToDateTime with the current culture.
                DateTime firstRowTime = DateTime.ParseExact(ChartTimeDetails.Rows[0]["Time"].ToString(), "MM-dd-yyyy HH:mm:ss", new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None);
                // This row is shared by the first and third switch. The three case groups do not
                // overlap, so at most one insert uses it.
                var dr = ChartTimeDetails.NewRow();

                switch (iMinute)
                {
                    case 5:
                    case 20:
                    case 35:
                    case 50:
                        // Column positions are fixed: 0 gets a new id, 1 gets the chart id, and 2
                        // gets the time.
                        dr[0] = Guid.NewGuid();
                        dr[1] = chartID;
                        dr[2] = firstRowTime.AddMinutes(-5);
                        ChartTimeDetails.Rows.InsertAt(dr, 0);
                        minDate = minDate.AddMinutes(-5);
                        // rowsToSkip 0 keeps the inserted row visible in the pivot table.
                        rowsToSkip = 0;
                        IsAddRow = true;
                        break;
                }

                switch (iMinute)
                {
                    case 10:
                    case 25:
                    case 40:
                    case 55:
                        dr = ChartTimeDetails.NewRow();
                        dr[0] = Guid.NewGuid();
                        dr[1] = chartID;
                        dr[2] = firstRowTime.AddMinutes(-5);
                        ChartTimeDetails.Rows.InsertAt(dr, 0);
                        minDate = minDate.AddMinutes(-5);
                        // The second insert reads back the row just inserted, so column 2 must be
                        // the Time column. First row 10:10 yields padding rows at 10:05 and then
                        // 10:00.
                        DateTime firstRowTime1 = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                        dr = ChartTimeDetails.NewRow();
                        dr[0] = Guid.NewGuid();
                        dr[1] = chartID;
                        dr[2] = firstRowTime1.AddMinutes(-5);
                        ChartTimeDetails.Rows.InsertAt(dr, 0);
                        minDate = minDate.AddMinutes(-5);
                        rowsToSkip = 0;
                        IsAddRow = true;
                        break;
                }

                // Quarter-hour minutes insert one row 5 minutes earlier, and rowsToSkip 1 hides it
                // from the pivot. Induction at 10:30 gives a padding row at 10:25, and the grid
                // starts at 10:25.
                switch (iMinute)
                {
                    case 15:
                    case 30:
                    case 45:
                    case 0:
                        dr[0] = Guid.NewGuid();
                        dr[1] = chartID;
                        dr[2] = firstRowTime.AddMinutes(-5);
                        ChartTimeDetails.Rows.InsertAt(dr, 0);
                        minDate = minDate.AddMinutes(-5);
                        IsAddRow = true;
                        rowsToSkip = 1;
                        break;
                }
            }

            var totalRows = ChartTimeDetails.Rows.Count;
            var totalCols = ChartTimeDetails.Columns.Count;
            const string noteNo = "Note{0}";
            int iThis = 0;
            var columns = new DataColumn[totalCols];
            ChartTimeDetails.Columns.CopyTo(columns, 0);
            if (totalRows > 0)
            {
                DateTime dtDBCurrentMinDate = Convert.ToDateTime(ChartTimeDetails.Rows[totalRows - 1]["Time"].ToString());
                DateTime dtDBMinDate = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                // Unlike the Old builder, no offset is subtracted here, because the padding has
                // already moved minDate onto the first row.
                minDate = dtDBMinDate.Date.AddMinutes(minDate.TimeOfDay.TotalMinutes);
                int totalMin = Convert.ToInt32((dtDBCurrentMinDate - minDate).TotalMinutes);
                if (totalMin > 0)
                {
                    // Example: induction at 10:05 pads to 10:00. With a last row at 14:05,
                    // totalMin is 245 and iThis is 1-0=1, so the second page is filled.
                    iThis = (totalMin / 240) - ((totalMin % 240) == 0 ? 1 : 0);
                }
            }

            int iCount = 0;
            int iAdd = 5;
            // minDate is not re-snapped between pages, so page two begins exactly 5 minutes after
            // page one's last slot.
            for (int i = 0; i < 2; i++)
            {
                DataTable tChartTimeDetails = CreateNewDataTable(columns);
                tChartTimeDetails.TableName = "Anesthetic_Chart_Time_Details" + (i == 0 ? "" : (i + 1).ToString());
                if (i <= iThis)
                {
                    for (var j = 0; j < 49; j++)
                    {
                        if (iCount < totalRows)
                        {
                            DateTime dt2 = Convert.ToDateTime(ChartTimeDetails.Rows[iCount]["Time"].ToString());
                            // The same exact-time match applies: a source row is consumed only
                            // when it equals the slot.
                            if (minDate == dt2)
                            {
                                var dr = ChartTimeDetails.Rows[iCount];
                                tChartTimeDetails.ImportRow(dr);
                                iCount++;
                            }
                            else
                            {
                                var dr = tChartTimeDetails.NewRow();
                                dr["Time"] = minDate;
                                tChartTimeDetails.Rows.Add(dr);
                            }
                        }
                        else
                        {
                            var dr = tChartTimeDetails.NewRow();
                            dr["Time"] = minDate;
                            tChartTimeDetails.Rows.Add(dr);
                        }

                        minDate = minDate.AddMinutes(iAdd);
                    }
                }
                reportDataSet.Tables.Add(tChartTimeDetails);
            }

            int iNoteCount = 1;
            pValue = "";
            newline = "";
            var tChartNotes = CreateNewNotesDataTable();
            tChartNotes.TableName = "Anesthetic_Chart_Notes_Detail";
            // Padding rows have empty Notes, so they add no note columns.
            foreach (DataRow dr in ChartTimeDetails.Rows)
            {
                var dt2 = Convert.ToDateTime(dr["Time"].ToString());
                if (!(string.IsNullOrEmpty(dr["Notes"].ToString())))
                {
                    var columnName = string.Format(noteNo, iNoteCount.ToString());
                    string ColVal = String.Empty;
                    string finalNews = string.Empty;
                    ColVal = dt2.ToString("HH:mm") + ": " + dr["Notes"].ToString();
                    // The "HH:mm: " prefix is 7 characters long, so any line break inside the note
                    // passes this index test.
                    if (ColVal.IndexOf("\r\n") > 0)
                    {
                        string[] stringSeparators = new string[] { "\r\n" };
                        // Empty lines are dropped. Each later line is preceded by "\r\n" padded to
                        // 13 characters, which is 11 spaces. For example, "10:05: A\r\nB" becomes
                        // "10:05: A", a line break, 11 spaces, then "B".
                        string[] currentStingSrts = ColVal.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
                        int counter = 0;
                        string display = "\r\n";

                        foreach (var values in currentStingSrts)
                        {
                            if(!string.IsNullOrEmpty(values))
                            {
                                counter++;
                                if (counter > 1)
                                {
                                    finalNews = finalNews + display.PadRight(13) + values;
                                }
                                else
                                {
                                    finalNews = finalNews + values;
                                }
                            }
                            

                        }
                    }

                    // finalNews stays empty when the note had no line break, and the unsplit text
                    // is kept.
                    if (!string.IsNullOrEmpty(finalNews))
                    {
                        ColVal = string.Empty;
                        ColVal = finalNews;
                    }

                    tChartNotes.Rows[0][columnName] = ColVal;
                    pValue = pValue + newline + ColVal;
                    newline = "\r\n";
                    iNoteCount++;
                }
            }

            reportDataSet.Tables.Add(tChartNotes);
            return reportDataSet;
        }

        /// <summary>
        /// Copies only column names and types into a new empty table. Any column whose name
        /// contains "Int" becomes Int32, whatever its source type.
        /// </summary>
        private static DataTable CreateNewDataTable(DataColumn[] colarray)
        {
            var table = new DataTable();
            foreach (var c in colarray)
            {
                if (c.ColumnName.Contains("Int"))
                {
                    table.Columns.Add(c.ColumnName, typeof(Int32));
                }
                else
                {
                    table.Columns.Add(c.ColumnName, c.DataType);
                }
            }
            return table;
        }

        /// <summary>
        /// Each time-detail builder uses this table for its notes.
        /// </summary>
        private static DataTable CreateNewNotesDataTable()
        {
            var table = new DataTable();
            const string noteNo = "Note{0}";
            // Columns are Note1 through Note97 and are typed as strings, so at most 97 notes fit.
            for (int i = 1; i <= 97; i++)
            {
                table.Columns.Add(string.Format(noteNo, i.ToString()));
            }

            // One empty row is added so callers can write straight into Rows[0].
            table.Rows.Add(new object[] { });
            return table;
        }
         
        /// <summary>
        /// Transposes the readings: one label row per measure, and one column for every third time
        /// row.
        /// </summary>
        private static DataTable OldGetPivotChartTimeDetailDataTable(DataTable ChartTimeDetails, string WeightUOM, string TempUOM, string CRI1, string CRI2, int pPagenumber)
        {
           
            DataTable pivotTable = new DataTable();
            // Empty units default to kg and °C.
            WeightUOM = string.IsNullOrEmpty(WeightUOM) ? "kg" : WeightUOM;
            TempUOM = string.IsNullOrEmpty(TempUOM) ? "°C" : TempUOM;
            if (ChartTimeDetails != null && ChartTimeDetails.Rows.Count > 0)
            {
                bool HasCRI1 = false, HasCRI2 = false;
                int iCount = 1, iThis = -1;
                const string timeNo = "Time{0}";
                pivotTable.Columns.Add("FieldName");

                pivotTable.Rows.Add(new object[] { });
                pivotTable.Rows[0]["FieldName"] = "Time";
                pivotTable.Rows.Add(new object[] { });
                pivotTable.Rows[1]["FieldName"] = "Inhalant %";
                pivotTable.Rows.Add(new object[] { });
                pivotTable.Rows[2]["FieldName"] = "Oxygen L/min";
                pivotTable.Rows.Add(new object[] { });
                pivotTable.Rows[3]["FieldName"] = "Temperature " + TempUOM;
                if (!string.IsNullOrEmpty(CRI1))
                {
                    pivotTable.Rows.Add(new object[] { });
                    // The CRI label is used as a format string, so a {0} in it receives the weight
                    // unit.
                    pivotTable.Rows[4]["FieldName"] = string.Format(CRI1, WeightUOM);
                    HasCRI1 = true;
                }
                if (!string.IsNullOrEmpty(CRI2))
                {
                    pivotTable.Rows.Add(new object[] { });
                    if (!string.IsNullOrEmpty(CRI1))
                    {
                        // The CRI2 row sits at index 5 when CRI1 exists, and at index 4 otherwise.
                        pivotTable.Rows[5]["FieldName"] = string.Format(CRI2, WeightUOM);
                    }
                    else
                    {
                        pivotTable.Rows[4]["FieldName"] = string.Format(CRI2, WeightUOM);
                    }

                    HasCRI2 = true;
                }

                foreach (DataRow dr in ChartTimeDetails.Rows)
                {
                    iThis++;
                    // iThis starts at -1, so source rows 0, 3, 6 and so on become columns Time1,
                    // Time2 and onward.
                    if (iThis % 3 == 0)
                    {
                        var columnName = string.Format(timeNo, iCount.ToString());
                        pivotTable.Columns.Add(columnName);
                        pivotTable.Rows[0][columnName] = Convert.ToDateTime(dr["Time"].ToString()).ToString("HH:mm");
                        pivotTable.Rows[1][columnName] = dr["InhalantPercentage"].ToString();
                        pivotTable.Rows[2][columnName] = dr["Oxygen"].ToString();
                        string temperature = dr["Temperature"].ToString();
                        if (!string.IsNullOrEmpty(temperature))
                        {
                            // Whole-number temperatures gain ".0", so "38" shows as "38.0". Empty
                            // values stay empty.
                            if (!(temperature.Contains(".")))
                            {
                                pivotTable.Rows[3][columnName] = temperature + ".0";
                            }
                            else
                            {
                                pivotTable.Rows[3][columnName] = temperature;
                            }
                        }
                        else
                        {
                            pivotTable.Rows[3][columnName] = dr["Temperature"].ToString();
                        }

                        if (HasCRI1)
                        {
                            pivotTable.Rows[4][columnName] = dr["CRI1Value"].ToString();
                        }

                        if (HasCRI2)
                        {
                            if (!string.IsNullOrEmpty(CRI1))
                            {
                                pivotTable.Rows[5][columnName] = dr["CRI2Value"].ToString();
                            }
                            else
                            {
                                pivotTable.Rows[4][columnName] = dr["CRI2Value"].ToString();
                            }
                        }

                        iCount++;
                    }
                }

            }

            return pivotTable;
        }

        /// <summary>
        /// Builds the same label rows as OldGetPivotChartTimeDetailDataTable. It may then pad or
        /// trim the caller's table according to the page, skip rowsToSkip leading rows, and fill
        /// each column from the first row in its group that has data.
        /// </summary>
        private static DataTable GetPivotChartTimeDetailDataTable(DataTable ChartTimeDetails, string WeightUOM, string TempUOM, string CRI1, string CRI2, int pPagenumber)
        {

            DataTable pivotTable = new DataTable();

            WeightUOM = string.IsNullOrEmpty(WeightUOM) ? "kg" : WeightUOM;
            TempUOM = string.IsNullOrEmpty(TempUOM) ? "°C" : TempUOM;
            if (ChartTimeDetails.Rows.Count > 0)
            {
                bool HasCRI1 = false, HasCRI2 = false;
                int iCount = 1, iThis = -1;
                const string timeNo = "Time{0}";
                pivotTable.Columns.Add("FieldName");

                pivotTable.Rows.Add(new object[] { });
                pivotTable.Rows[0]["FieldName"] = "Time";
                pivotTable.Rows.Add(new object[] { });
                pivotTable.Rows[1]["FieldName"] = "Inhalant %";
                pivotTable.Rows.Add(new object[] { });
                pivotTable.Rows[2]["FieldName"] = "Oxygen L/min";
                pivotTable.Rows.Add(new object[] { });
                pivotTable.Rows[3]["FieldName"] = "Temperature " + TempUOM;
                if (!string.IsNullOrEmpty(CRI1))
                {
                    pivotTable.Rows.Add(new object[] { });
                    pivotTable.Rows[4]["FieldName"] = string.Format(CRI1, WeightUOM);
                    HasCRI1 = true;
                }
                if (!string.IsNullOrEmpty(CRI2))
                {
                    pivotTable.Rows.Add(new object[] { });
                    if (!string.IsNullOrEmpty(CRI1))
                    {
                        pivotTable.Rows[5]["FieldName"] = string.Format(CRI2, WeightUOM);
                    }
                    else
                    {
                        pivotTable.Rows[4]["FieldName"] = string.Format(CRI2, WeightUOM);
                    }

                    HasCRI2 = true;
                }
                
                // IsAddRow is true afterward only when the non-page-2 branch appends a trailing
                // row.
                IsAddRow = false;
                // For page 2, rows are inserted into, and possibly deleted from, the caller's own
                // table, since no copy is made here.
                if (pPagenumber == 2)
                {
                    if (ChartTimeDetails.Rows.Count > 0)
                    {
                        DateTime firstRowTime = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                        int iMinute = 0;
                        iMinute = firstRowTime.Minute;
                        DateTime firstRowTime1 = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                        var dr = ChartTimeDetails.NewRow();

                        switch (iMinute)
                        {
                            case 5:
                            case 20:
                            case 35:
                            case 50:
                                // The first two columns both get fresh GUIDs here.
                                dr[0] = Guid.NewGuid();
                                dr[1] = Guid.NewGuid();
                                dr[2] = firstRowTime1.AddMinutes(-5);
                                ChartTimeDetails.Rows.InsertAt(dr, 0);
                                firstRowTime = firstRowTime.AddMinutes(-5);
                                rowsToSkip = 0;
                                break;
                        }

                        switch (iMinute)
                        {
                            case 10:
                            case 25:
                            case 40:
                            case 55:
                                dr = ChartTimeDetails.NewRow();
                                dr[0] = Guid.NewGuid();
                                dr[1] = Guid.NewGuid();
                                dr[2] = firstRowTime1.AddMinutes(-5);
                                ChartTimeDetails.Rows.InsertAt(dr, 0);
                                firstRowTime = firstRowTime.AddMinutes(-5);
                                DateTime firstRowTime2 = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                                dr = ChartTimeDetails.NewRow();
                                dr[0] = Guid.NewGuid();
                                dr[1] = Guid.NewGuid();
                                dr[2] = firstRowTime2.AddMinutes(-5);
                                ChartTimeDetails.Rows.InsertAt(dr, 0);
                                firstRowTime = firstRowTime.AddMinutes(-5);
                                rowsToSkip = 0;
                                break;
                        }

                        switch (iMinute)
                        {
                            case 15:
                            case 30:
                            case 45:
                            case 0:
                                dr[0] = Guid.NewGuid();
                                dr[1] = Guid.NewGuid();
                                dr[2] = firstRowTime1.AddMinutes(-5);
                                ChartTimeDetails.Rows.InsertAt(dr, 0);
                                firstRowTime = firstRowTime.AddMinutes(-5);
                                // The quarter-hour padding row is inserted but skipped by the loop
                                // below.
                                rowsToSkip = 1;
                                break;
                        }


                        // For minutes 5, 20, 35 and 50, the one inserted row is balanced by
                        // removing the last row, so the row count is unchanged. AcceptChanges
                        // removes a row marked deleted from Rows, which keeps the loop from
                        // reading a deleted row.
                        switch (iMinute)
                        {
                            case 5:
                            case 20:
                            case 35:
                            case 50:
                                int totalRows = ChartTimeDetails.Rows.Count;
                                ChartTimeDetails.Rows[totalRows - 1].Delete();
                                ChartTimeDetails.AcceptChanges();
                                break;
                        }
                    }
                }
                else
                {
                    // For any other page, only a first-row minute of 10, 25, 40 or 55 changes the
                    // table.
                    if (ChartTimeDetails.Rows.Count > 0)
                    {
                        var dr = ChartTimeDetails.NewRow();
                        DateTime firstRowTime = Convert.ToDateTime(ChartTimeDetails.Rows[0]["Time"].ToString());
                        int totalRows = ChartTimeDetails.Rows.Count;
                        int iMinute = 0;
                        iMinute = firstRowTime.Minute;
                        DateTime firstRowTime1 = Convert.ToDateTime(ChartTimeDetails.Rows[totalRows-1]["Time"].ToString());
                        switch (iMinute)
                        {
                            case 10:
                            case 25:
                            case 40:
                            case 55:
                                dr[0] = Guid.NewGuid();
                                dr[1] = Guid.NewGuid();
                                dr[2] = firstRowTime1.AddMinutes(5);
                                // InsertAt with a position past the row count adds the row at the
                                // end, 5 minutes after the current last time.
                                ChartTimeDetails.Rows.InsertAt(dr, totalRows + 1);
                                IsAddRow = true;
                                break;
                            default:
                                IsAddRow = false;
                                break;
                        }
                    }
                }


                
                
                // This branch never assigns rowsToSkip, so its value comes from the last method
                // that set it.
                bool IsAddData = false, AddColumn = false;
                string AddColumnName = string.Empty;
                for (int i = 0; i < ChartTimeDetails.Rows.Count - rowsToSkip; i++)
                {
                    var dr = ChartTimeDetails.Rows[i + rowsToSkip];
                    iThis++;
                    // A row counts as having data if any of the five readings is non-empty,
                    // including the CRI values when no CRI row exists.
                    if (string.IsNullOrEmpty(dr["InhalantPercentage"].ToString())
                        && string.IsNullOrEmpty(dr["Oxygen"].ToString())
                        && string.IsNullOrEmpty(dr["Temperature"].ToString())
                        && string.IsNullOrEmpty(dr["CRI1Value"].ToString())
                        && string.IsNullOrEmpty(dr["CRI2Value"].ToString()))
                    {
                        IsAddData = false;
                    }
                    else
                    {
                        IsAddData = true;
                    }

                    // A column is added for every third row even when that row is empty. Its
                    // header is that row's time.
                    if (iThis % 3 == 0)
                    {
                        AddColumnName = string.Format(timeNo, iCount.ToString());
                        pivotTable.Columns.Add(AddColumnName);
                        pivotTable.Rows[0][AddColumnName] = Convert.ToDateTime(dr["Time"].ToString()).ToString("HH:mm");
                        AddColumn = true;
                        iCount++;
                    }

                    if (IsAddData)
                    {
                        // AddColumn stays true until some row in the group supplies data. For
                        // example, with rows 10:00 (empty), 10:05 (data) and 10:10, the column
                        // headed 10:00 shows the 10:05 values.
                        if (AddColumn)
                        {
                            pivotTable.Rows[1][AddColumnName] = dr["InhalantPercentage"].ToString();
                            pivotTable.Rows[2][AddColumnName] = dr["Oxygen"].ToString();
                            string temperature = dr["Temperature"].ToString();
                            if (!string.IsNullOrEmpty(temperature))
                            {
                                if (!(temperature.Contains(".")))
                                {
                                    pivotTable.Rows[3][AddColumnName] = temperature + ".0";
                                }
                                else
                                {
                                    pivotTable.Rows[3][AddColumnName] = temperature;
                                }
                            }
                            else
                            {
                                pivotTable.Rows[3][AddColumnName] = dr["Temperature"].ToString();
                            }

                            if (HasCRI1)
                            {
                                pivotTable.Rows[4][AddColumnName] = dr["CRI1Value"].ToString();
                            }

                            if (HasCRI2)
                            {
                                if (!string.IsNullOrEmpty(CRI1))
                                {
                                    pivotTable.Rows[5][AddColumnName] = dr["CRI2Value"].ToString();
                                }
                                else
                                {
                                    pivotTable.Rows[4][AddColumnName] = dr["CRI2Value"].ToString();
                                }
                            }

                            AddColumn = false;
                        }
                    }


                }

                // The final skip count and page number are passed on after the table is filled.
                ResetTableCilumanWidth(rowsToSkip, pPagenumber);
            }

            return pivotTable;
        }
    }

  
}
