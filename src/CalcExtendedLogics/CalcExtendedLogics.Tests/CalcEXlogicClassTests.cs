using System;
using System.Data;
using System.Linq;
using Xunit;

namespace CalcExtendedLogics.Tests
{
    public class CalcEXlogicClassTests
    {
        //ID, OS, Company, Month, Value の列を持つテーブルを追加
        static DataTable AddTable(DataSet ds, string name, params object[][] rows)
        {
            DataTable dt = ds.Tables.Add(name);
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("OS", typeof(string));
            dt.Columns.Add("Company", typeof(string));
            dt.Columns.Add("Month", typeof(string));
            dt.Columns.Add("Value", typeof(double));
            foreach (object[] row in rows)
            {
                dt.Rows.Add(new object[] { dt.Rows.Count + 1 }.Concat(row).ToArray());
            }
            return dt;
        }

        static DataSet SampleDataSet()
        {
            DataSet ds = new DataSet();
            AddTable(ds, "Data",
                new object[] { "Windows", "CompanyA", "202301", 10.0 },
                new object[] { "Windows", "CompanyA", "202412", 14.0 },
                new object[] { "Linux", "CompanyB", "202306", 6.0 },
                new object[] { "Linux", "CompanyB", "202402", 6.0 });
            AddTable(ds, "Result", new object[] { "Old", "Old", "202305", 7.0 });
            return ds;
        }

        [Fact]
        public void Aaa_FillsEveryMonthOfEachPairWithItsAverage()
        {
            DataSet ds = SampleDataSet();

            Assert.True(CalcEXlogicClass.Execute(ds, "aaa", "Result"));

            DataRow[] rows = ds.Tables["Result"].Rows.Cast<DataRow>().ToArray();
            Assert.Equal(48, rows.Length);
            Assert.Equal(Enumerable.Range(1, 48), rows.Select(dr => (int)dr["ID"]));
            Assert.DoesNotContain(rows, dr => (string)dr["OS"] == "Old");
            foreach (int first in new[] { 0, 24 })
            {
                Assert.Equal("202301", rows[first]["Month"]);
                Assert.Equal("202412", rows[first + 23]["Month"]);
            }
            Assert.All(rows.Take(24), dr => Assert.Equal(new object[] { "Windows", "CompanyA", 24.0 / 24 }, new[] { dr["OS"], dr["Company"], dr["Value"] }));
            Assert.All(rows.Skip(24), dr => Assert.Equal(new object[] { "Linux", "CompanyB", 12.0 / 24 }, new[] { dr["OS"], dr["Company"], dr["Value"] }));
        }

        [Fact]
        public void Bbbbbb_SetsValueOfTargetRowsOnly()
        {
            DataSet ds = SampleDataSet();

            Assert.True(CalcEXlogicClass.Execute(ds, "bbbbbb", "Data"));

            Assert.All(ds.Tables["Data"].Rows.Cast<DataRow>(), dr => Assert.Equal(1.0, dr["Value"]));
            Assert.Equal(7.0, ds.Tables["Result"].Rows[0]["Value"]);
        }

        [Theory]
        [InlineData("cccc")]
        [InlineData("zzz")]
        public void OtherArguments_ChangeNothing(string calcArgument)
        {
            DataSet ds = SampleDataSet();
            DataSet before = ds.Copy();

            Assert.True(CalcEXlogicClass.Execute(ds, calcArgument, "Result"));

            foreach (DataTable dt in before.Tables)
            {
                Assert.Equal(dt.Rows.Cast<DataRow>().Select(dr => dr.ItemArray), ds.Tables[dt.TableName].Rows.Cast<DataRow>().Select(dr => dr.ItemArray));
            }
        }

        [Fact]
        public void BadInput_ReturnsFalse()
        {
            Assert.False(CalcEXlogicClass.Execute(SampleDataSet(), "bbbbbb", "Nope"));

            DataSet ds = SampleDataSet();
            ds.Tables["Data"].Rows[0]["Month"] = "2023-1";
            Assert.False(CalcEXlogicClass.Execute(ds, "aaa", "Result"));
        }
    }
}
