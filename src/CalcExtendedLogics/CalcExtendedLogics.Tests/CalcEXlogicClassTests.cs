/*
 * These tests run CalcEXlogicClass.Execute on a fresh data set and check how each calculation
 * argument changes the target table. Each data set has a "Data" table with two OS/Company pairs
 * over several months and a "Result" table holding one stale row. The "aaa" test expects the
 * target to be rebuilt as monthly averages. The "bbbbbb" test expects only the target's values to
 * change. Any other argument should leave the data set untouched. A missing table should return
 * false.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace CalcExtendedLogics.Tests
{
    public class CalcEXlogicClassTests
    {
        //Data 及び Result テーブルを持つデータセットを作成
        static DataSet SampleDataSet()
        {
            DataSet ds = new DataSet();
            foreach (string name in new[] { "Data", "Result" })
            {
                DataTable dt = ds.Tables.Add(name);
                dt.Columns.Add("ID", typeof(int));
                dt.Columns.Add("OS", typeof(string));
                dt.Columns.Add("Company", typeof(string));
                dt.Columns.Add("Month", typeof(string));
                dt.Columns.Add("Value", typeof(double));
            }
            // Windows/CompanyA totals 24 and Linux/CompanyB totals 12. The months span 202301 to
            // 202412, which gives the 24 that the aaa test divides by.
            ds.Tables["Data"].Rows.Add(1, "Windows", "CompanyA", "202301", 10.0);
            ds.Tables["Data"].Rows.Add(2, "Windows", "CompanyA", "202412", 14.0);
            ds.Tables["Data"].Rows.Add(3, "Linux", "CompanyB", "202306", 6.0);
            ds.Tables["Data"].Rows.Add(4, "Linux", "CompanyB", "202402", 6.0);
            // The stale row lets tests see whether Result is replaced (aaa) or left alone
            // (bbbbbb).
            ds.Tables["Result"].Rows.Add(1, "Old", "Old", "202305", 7.0);
            return ds;
        }

        [Fact]
        public void Aaa_FillsEveryMonthOfEachPairWithItsAverage()
        {
            DataSet ds = SampleDataSet();

            Assert.True(CalcEXlogicClass.Execute(ds, "aaa", "Result"));

            DataTable dt = ds.Tables["Result"];
            // 48 rows means 2 pairs × 24 months, with the stale row gone.
            Assert.Equal(48, dt.Rows.Count);
            for (int i = 0; i < 48; i++)
            {
                Assert.Equal(i + 1, dt.Rows[i]["ID"]);
                Assert.Equal(i < 24 ? "Windows" : "Linux", dt.Rows[i]["OS"]);
                Assert.Equal(i < 24 ? "CompanyA" : "CompanyB", dt.Rows[i]["Company"]);
                // Each month holds its pair's total divided by 24: 24/24 = 1.0 for Windows and
                // 12/24 = 0.5 for Linux.
                Assert.Equal(i < 24 ? 24.0 / 24 : 12.0 / 24, dt.Rows[i]["Value"]);
            }
            // Each pair's block runs from its first month to its last.
            Assert.Equal(new[] { "202301", "202412", "202301", "202412" }, new[] { 0, 23, 24, 47 }.Select(i => dt.Rows[i]["Month"]));
        }

        [Fact]
        public void Bbbbbb_SetsValueOfTargetRowsOnly()
        {
            DataSet ds = SampleDataSet();

            Assert.True(CalcEXlogicClass.Execute(ds, "bbbbbb", "Data"));

            Assert.All(ds.Tables["Data"].Rows.Cast<DataRow>(), dr => Assert.Equal(1.0, dr["Value"]));
            // Result keeps 7.0, so only the target table was written.
            Assert.Equal(7.0, ds.Tables["Result"].Rows[0]["Value"]);
        }

        [Theory]
        [InlineData("cccc")]
        [InlineData("zzz")]
        public void OtherArguments_ChangeNothing(string calcArgument)
        {
            DataSet ds = SampleDataSet();
            // The GetXml snapshot covers both tables, so any change anywhere fails the test.
            string before = ds.GetXml();

            Assert.True(CalcEXlogicClass.Execute(ds, calcArgument, "Result"));

            Assert.Equal(before, ds.GetXml());
        }

        [Fact]
        public void MissingTargetTable_ReturnsFalse()
        {
            // An unknown target name returns false instead of throwing.
            Assert.False(CalcEXlogicClass.Execute(SampleDataSet(), "bbbbbb", "Nope"));
        }
    }
}
