// ホストプログラムの代わりに CalcEXlogicClass.Execute を呼び出すサンプル
using System;
using System.Data;
using System.Globalization;
using System.Linq;

namespace CalcExtendedLogics.Example
{
    public class Program
    {
        static public int Main(string[] args)
        {
            // With no calculation argument there is nothing to run, so it prints usage and exits
            // with code 1 before stdin is read.
            if( args.Length == 0 )
            {
                Console.WriteLine("Usage: CalcExtendedLogics.Example <calcArgument> [targetTableName] < OS,Company,yyyyMM,Value lines");
                return 1;
            }

            //標準入力からデータテーブルを作成
            DataSet ds = new DataSet();
            // The table is named "Data" to match the default target name, and its columns follow
            // the same layout the tests build.
            DataTable dtData = ds.Tables.Add("Data");
            dtData.Columns.Add("ID", typeof(int));
            dtData.Columns.Add("OS", typeof(string));
            dtData.Columns.Add("Company", typeof(string));
            dtData.Columns.Add("Month", typeof(string));
            dtData.Columns.Add("Value", typeof(double));

            string line;
            while( (line = Console.ReadLine()) != null )
            {
                string[] items = line.Split(',');
                // IDs are 1-based from the current row count. Each line needs at least four
                // comma-separated fields, or indexing throws. Value is parsed with the invariant
                // culture, so "Linux,CompanyB,202306,6.5" gives row 1 with 6.5 whatever the
                // locale.
                dtData.Rows.Add(dtData.Rows.Count + 1, items[0], items[1], items[2], Double.Parse(items[3], CultureInfo.InvariantCulture));
            }

            //計算を実行
            string targetTableName = args.Length > 1 ? args[1] : "Data";
            // The boolean from Execute is printed as True or False before any rows.
            Console.WriteLine(CalcEXlogicClass.Execute(ds, args[0], targetTableName));

            //結果を出力
            if( ds.Tables.Contains(targetTableName) )
            {
                foreach (DataRow dr in ds.Tables[targetTableName].Rows)
                {
                    Console.WriteLine(String.Join(",", dr.ItemArray.Select(o => Convert.ToString(o, CultureInfo.InvariantCulture))));
                }
            }

            // Exit code is 0 even when Execute returned false.
            return 0;
        }
    }
}
