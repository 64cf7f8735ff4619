/*
 * Each test gets a fresh app folder from its constructor, since xUnit makes a new instance per
 * test, then sends Access-style SQL through Database and the OleDb stub and checks what comes
 * back.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace BuildANNModel.Tests
{
    /// <summary>The Access SQL the tools send, through the tool's Database and the OleDb stand-in.</summary>
    public class AccessDialectTests
    {
        public AccessDialectTests()
        {
            AppFolder.Create(2);
        }

        [Fact]
        public void DeclaredTypesGiveTheTypesTheToolsCastTo()
        {
            // Each cast below throws unless the declared column type gave that exact CLR type:
            // float for SpectraBinSizeNM, int rather than SQLite's 64-bit integer for SpecimenID,
            // bool for Train.
            DataTable table = Database.ExecuteSelectSQL("SELECT TOP 1 m.ID, m.SpectraBinSizeNM, d.Created, d.SpecimenID, d.ReferenceValue, d.Train, d.Tags FROM Models m, ModelData d WHERE d.ModelID = m.ID ORDER BY d.SpecimenID");
            DataRow row = Assert.Single(table.Rows.Cast<DataRow>());
            Assert.Equal(AppFolder.ModelID, (Guid)row["ID"]);
            Assert.Equal(3f, (float)row["SpectraBinSizeNM"]);
            Assert.Equal(new DateTime(2026, 12, 31, 23, 59, 58), (DateTime)row["Created"]);
            Assert.Equal(1, (int)row["SpecimenID"]);
            Assert.Equal(8d, (double)row["ReferenceValue"]);
            Assert.True((bool)row["Train"]);
            Assert.Equal("Lot #0", (string)row["Tags"]);
        }

        [Fact]
        public void AccessTrueIsMinusOneAndNamesIgnoreCase()
        {
            // Train is compared with Database.BooleanTrue and with -1, Access's true, through
            // upper- and mixed-case names: 10 rows are true, 2 are not.
            Assert.Equal(10, Database.ExecuteSelectSQL("SELECT ID FROM MODELDATA WHERE TRAIN = " + Database.BooleanTrue).Rows.Count);
            Assert.Equal(2, Database.ExecuteSelectSQL("SELECT ID FROM ModelData WHERE Train <> -1").Rows.Count);
            Database.ExecuteSql("UPDATE ModelData SET Test = -1 WHERE SpecimenID > 6 AND Train = -1");
            Assert.Equal(4, Database.ExecuteSelectSQL("SELECT ID FROM ModelData WHERE (Test = -1)").Rows.Count);
        }

        [Fact]
        public void StringsJoinWithPlusAndKeepTheirText()
        {
            // An UPDATE sent through the select helper, as the tools do.
            Assert.Empty(Database.ExecuteSelectSQL("UPDATE ModelData SET Tags = Tags + ' #Latitude=1.5 {x} TOP 3' WHERE SpecimenID = 2").Columns);
            Assert.Equal("Lot #1 #Latitude=1.5 {x} TOP 3", Database.ExecuteSelectSQL("SELECT Tags FROM ModelData WHERE SpecimenID = 2").Rows[0][0]);
        }

        [Fact]
        public void TopTakesTheFirstRowsOfTheOrderAndUseIsIgnored()
        {
            Database.ExecuteSql("USE [" + Guid.NewGuid() + "]");
            // The model ID is an upper-case GUID in braces; getting 12 then 11 shows TOP 2 is
            // taken after the descending order.
            DataTable table = Database.ExecuteSelectSQL("SELECT TOP 2 SpecimenID FROM ModelData WHERE ModelID = {" + AppFolder.ModelID.ToString().ToUpper() + "} ORDER BY SpecimenID DESC");
            Assert.Equal(new object[] { 12, 11 }, new[] { table.Rows[0][0], table.Rows[1][0] });
        }
    }
}
