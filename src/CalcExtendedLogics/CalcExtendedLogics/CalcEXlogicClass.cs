/*
 * Runs one of several calculations on a DataSet, chosen by the argument string, and writes the
 * results into the named target table. For "aaa", it scans the Month column of every table to find
 * the first and last month. It then fills one month-indexed array per pair of values from columns
 * 1 and 2 of table 0. Finally it clears the target table and adds one row per month slot for each
 * pair. For "bbbbbb", it sets Value to 1 on every existing target row; "cccc" and any other
 * argument change nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace CalcExtendedLogics
{
    public class CalcEXlogicClass
    {
        /// <summary>
        /// Returns true only when the chosen case finishes; any exception (missing table or column,
        /// failed cast, unparsable month) is swallowed and reported as false.
        /// </summary>
        static public bool Execute(DataSet _DataSet, string _CalcArgument, string _TargetDataTableName)
        {
            bool re = false;

            try
            {
                switch( _CalcArgument )
                {
                    case "cccc":
                        {

                        }
                        break;
                    case "aaa":
                        {
                            //対象のデータテーブルを取得
                            DataTable dtTarget = _DataSet.Tables[_TargetDataTableName];

                            //利用データの開始及び終了年月を取得
                            int minMonth = Int32.MaxValue;
                            int maxMonth = 0;
                            // Month must be a string whose first four characters are the year and
                            // next two the month, e.g. "202103"; every table in the set is
                            // scanned, not only table 0.
                            foreach (DataTable dt in _DataSet.Tables)
                            {
                                //検索
                                foreach (DataRow dr in dt.Rows)
                                {
                                    minMonth = Math.Min(minMonth, Int32.Parse((string)dr["Month"]));
                                    maxMonth = Math.Max(maxMonth, Int32.Parse((string)dr["Month"]));
                                }
                            }

                            //何ヶ月分のデータか
                            int rangeMonth = (Int32.Parse(maxMonth.ToString().Substring(0,4)) - Int32.Parse(minMonth.ToString().Substring(0,4)) + 1) * 12;

                            //作業用配列
                            Dictionary<Tuple<string, string>, double[]> dicBuf = new Dictionary<Tuple<string, string>, double[]>();

                            //チェックするデータ配列を取得
                            foreach ( DataRow dr in _DataSet.Tables[0].Rows )
                            {
                                //OS、会社情報のKeyを作成
                                Tuple<string, string> key = new Tuple<string, string>((string)dr[1], (string)dr[2]);

                                //ディクショリに無ければ追加
                                if( !dicBuf.ContainsKey(key) )
                                {
                                    //開始～終了年数分の配列を用意。
                                    double[] doubles = new double[rangeMonth + 1];
                                    // Arrays count months from January of the first year, with
                                    // index 0 unused; a repeated pair reuses its array, and a
                                    // later row with the same month overwrites the earlier value.
                                    dicBuf.Add(key, doubles);
                                }

                                //何ヶ月目かを求める
                                int intMonth = (Int32.Parse(dr["Month"].ToString().Substring(0, 4)) - Int32.Parse(minMonth.ToString().Substring(0, 4))) * 12 + Int32.Parse(dr["Month"].ToString().Substring(4, 2));

                                //指定箇所に値をセット
                                dicBuf[key][intMonth] = (double)dr["Value"];
                            }

                            //今回のデータを初期化
                            dtTarget.Rows.Clear();

                            //チェック部分
                            int cntID = 0;
                            foreach (Tuple<string, string> key in dicBuf.Keys)
                            {
                                for (int i = 1; i <= dicBuf[key].Length - 1; i++)
                                {
                                    cntID++;
                                    DataRow dr = dtTarget.NewRow();
                                    dr["ID"] = cntID;
                                    dr[1] = key.Item1;    //OS名
                                    dr[2] = key.Item2;  //会社名

                                    // With minMonth 202103 and maxMonth 202211 each array has 25
                                    // slots; a 202211 row was stored at (2022-2021)*12+11 = 23,
                                    // and here i=23 gives year 2021+22/12 = 2022, month 22%12+1 =
                                    // 11, so "202211" is rebuilt.
                                    int tYear = (Int32.Parse(minMonth.ToString().Substring(0, 4)) + (i - 1) / 12);
                                    int tMonth = ((i - 1) % 12) + 1;
                                    dr["Month"] = tYear.ToString("0000") + tMonth.ToString("00");

                                    // The average spans every slot from 1, including months with
                                    // no source row, which stay 0, so all rows of one pair get the
                                    // same value.
                                    dr["Value"] = dicBuf[key].Skip(1).Average(); //１始まりで平均
                                    dtTarget.Rows.Add(dr);
                                }
                            }
                        }
                        break;

                    case "bbbbbb":
                        {
                            DataTable dtTarget = _DataSet.Tables[_TargetDataTableName];

                            foreach ( DataRow dr in dtTarget.Rows )
                            {
                                // Only existing rows are changed; none are added or removed.
                                dr["Value"] = 1;
                            }
                        }
                        break;

                    default:

                        break;
                }

                re = true;
            }
            catch (Exception)
            {
                // Rows already cleared or added before the failure stay as they are.
                re = false;
            }

            return re;
        }
    }
}
