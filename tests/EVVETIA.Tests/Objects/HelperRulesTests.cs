using System;
using System.Collections.Generic;
using System.Data;
using EVVETIA.Objects.Helpers;
using EVVETIA.Objects.Infrastructure.Iterator;
using EVVETIA.Objects.Infrastructure.Iterator.Base;
using EVVETIA.Objects.Proxies.Common;
using Xunit;

namespace EVVETIA.Tests.Objects
{
    /// <summary>
    /// The rules of part 001's helpers that the import, the web API client and the sign-in rest on.
    /// </summary>
    public class HelperRulesTests
    {
        [Fact]
        public void JsonHelperWritesTypeNamesAndGivesNullForBadInput()
        {
            string json = JsonHelper<FileProxy>.Serialize(new FileProxy { FileName = "scan.png" });
            Assert.Contains("\"$type\"", json);
            Assert.Equal("scan.png", JsonHelper<FileProxy>.Deserialize(json).FileName);
            Assert.Null(JsonHelper<FileProxy>.Deserialize("{not json"));
        }

        [Fact]
        public void CryptoHelperDecryptsWhatItEncrypts()
        {
            string cipher = CryptoHelper.Encrypt("Bella, 12 kg");
            Assert.NotEqual("Bella, 12 kg", cipher);
            Assert.Equal("Bella, 12 kg", CryptoHelper.Decrypt(cipher));
        }

        [Fact]
        public void DataAccessHelperTurnsEmptyValuesIntoDefaults()
        {
            Assert.Equal(Guid.Empty, DataAccessHelper.ParseRdrGuid(""));
            Assert.Equal(Guid.Empty, DataAccessHelper.ParseRdrGuid(DBNull.Value));
            Assert.Null(DataAccessHelper.ParseRdrString(DBNull.Value));
            Assert.Equal(string.Empty, DataAccessHelper.ParseRdrStringAndAppend(null, " kg"));
            Assert.Equal(7, DataAccessHelper.ParseRdrInt(7L));
            Assert.Equal(0, DataAccessHelper.ParseRdrInt(DBNull.Value));
            Assert.False(DataAccessHelper.ParseRdrBoolean(""));
            Assert.True(DataAccessHelper.ParseRdrBoolean(1));
            Assert.Equal(new DateTime(2026, 3, 4), DataAccessHelper.ParseRdrDateTime("04/03/2026", new[] { "dd/MM/yyyy" }));
            Assert.Equal(DateTime.MinValue, DataAccessHelper.ParseRdrDateTime(DBNull.Value));
        }

        [Fact]
        public void DataTableIteratorReadsPagesOfRows()
        {
            var table = new DataTable();
            table.Columns.Add("Name");
            for (int i = 0; i < 10; i++)
            {
                table.Rows.Add("row" + i);
            }

            CollectionIterator iterator = new DataTableAggregate(table, 4).Instantiate();
            var pages = new List<int>();
            while (iterator.Read())
            {
                pages.Add(((DataTable)iterator.Current()).Rows.Count);
            }

            Assert.Equal(new[] { 4, 4, 2 }, pages);
        }

        [Fact]
        public void ArrayListIteratorStopsAfterTheLastItem()
        {
            var list = new ArrayListAggregate();
            list[0] = "b";
            list[0] = "a";

            CollectionIterator iterator = list.Instantiate();
            Assert.Null(iterator.Current());
            Assert.True(iterator.Read());
            Assert.Equal("a", iterator.Current());
            Assert.True(iterator.Read());
            Assert.Equal("b", iterator.Current());
            Assert.False(iterator.Read());
        }
    }
}
