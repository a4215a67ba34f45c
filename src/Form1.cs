/*
 * Builds the dan schedule report from an Access database and writes it out by filling text
 * templates. save_danchuck_hml first works on a fresh copy of sm_md.mdb. It clears or adds the num
 * column of dan. It then folds dan rows that fall on consecutive highlighted sm_md_haksa days into
 * one range row, deleting the absorbed rows. Next it reads the remaining rows, groups runs of
 * identical mdlong text, derives a row height from the row count, and fills the head, row, totals
 * and tail templates by placeholder replacement. Helper calls go through a g_siilsu_get.Form1
 * instance, and the finished text is written under hwp and handed to Process.Start.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;

namespace dravalio.schoolmaster.hf_save_danchuk
{
     public partial class Form1 : Form
    {
         /// <summary>
         /// Points at the copy that save_danchuck_hml places in bin before connecting. Every ALTER,
         /// UPDATE and DELETE below therefore acts on that copy, and each run starts again from
         /// sm_md.mdb.
         /// </summary>
         string ConStr2 = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=bin\\\\sm_md.mdb";

         public Form1()
         {
             InitializeComponent();
         }

        /// <summary>
        /// Creates an instance without calling InitializeComponent, so button1 and checkBox1 stay
        /// null; anyok is not read.
        /// </summary>
        public Form1(int anyok)
        {
        }

        //단축-연장수업
        private void button1_Click(object sender, EventArgs e)
        {
            // Always requests grade "1", and checkBox1 is not consulted. The wait cursor is set
            // before the long synchronous run.
            Cursor.Current = Cursors.WaitCursor;
            save_danchuck_hml("1");
        }

        /// <summary>
        /// yearr "0" selects every dan row and the sisucheck_pfdb_ templates. Any other value keeps
        /// only rows whose y{yearr} column is '1' and uses the sisucheck_pfdb_y_ templates, which
        /// have one extra header row. The database merge must finish before the report query,
        /// because the report reads the merged rows.
        /// </summary>
        public void save_danchuck_hml(string yearr)
        {
            if (!Directory.Exists("bin")) Directory.CreateDirectory("bin");
            // Overwrites the working copy each time, so merges and deletions from a previous run
            // never carry over.
            File.Copy("sm_md.mdb", "bin\\sm_md.mdb", true);

            g_siilsu_get.Form1 g = new g_siilsu_get.Form1(1); //for using function
            List<int> num = new List<int>(30);
            int count = 0;
            List<string> startday = new List<string>(30);
            List<string> chasis = new List<string>(30);
            List<string> ylongday = new List<string>(30);
            List<string> amm = new List<string>(30);
            List<int> mdm = new List<int>(30);
            List<string> mddd = new List<string>(30);
            string tempd = "レ";
            int numl = 0;

            //hml에 입력에 필요한 데이타를 sm_md.mdb에서 분석입력하기
            OleDbConnection sqlConn6 = new OleDbConnection(ConStr2);
            sqlConn6.Open();

            //행사일수 삭제
            g.dell_huupildaanchuckil(sqlConn6);

            //////////////////////////1학년 기준 1//////////////
            string sql6 = "Select baseno From basesmmd where abase = '4'";
            OleDbCommand cmd6 = new OleDbCommand(sql6, sqlConn6);
            OleDbDataReader rd6 = cmd6.ExecuteReader();
            rd6.Read();
            // Only the first matching row is used. amonth is later compared with each row's mdno
            // to choose between the h1 and h2 mark columns.
            int amonth = rd6.GetInt32(0);
            rd6.Close();
            //////////////////////////1학년 기준 2//////////////
            string ayywhere = "";
            if (yearr != "0")
            {
                // Example: yearr "3" gives y3 = '1', which is reused in the second report query.
                ayywhere = "y" + yearr + " = '1'";
            }

            //행사의 년도만 이용
            List<string> yeokss = new List<string>(30);
            if (yearr == "0")
            {
                sql6 = "Select y0 From dan order by mdno, y0, sno";
            }
            else
            {
                sql6 = "Select y0 From dan where " + ayywhere + " order by mdno, y0, sno";
            }
            cmd6 = new OleDbCommand(sql6, sqlConn6);
            rd6 = cmd6.ExecuteReader();
            while (rd6.Read())
            {
                // Collected before the merge loop below, so each original dan row still counts as
                // one day in the totals even when it is later folded into a range.
                yeokss.Add(rd6[0].ToString());
            }
            rd6.Close();

            //패치 시작
            int first1 = -1;
            int old1 = 0;
            string oldlong1 = "";
            string oldsub = "";
            string snoo1 = "";
            string yeart = "";
            List<int> yess = new List<int>(366);
            List<string> dayss = new List<string>(366);

            // Merged ranges written below are longer than single-day mdlong values, so the column
            // is widened first.
            sql6 = "alter table dan alter column mdlong text(30)";
            cmd6 = new OleDbCommand(sql6, sqlConn6);
            cmd6.ExecuteNonQuery();

            List<string> columns = new List<string>();
            DataTable schema = sqlConn6.GetOleDbSchemaTable(OleDbSchemaGuid.Columns,
              new object[] { null, null, "dan", null });
            // Restricting the table to "dan" lists its columns only. ItemArray[3] is COLUMN_NAME
            // in the OLE DB schema rowset.
            for (int i = 0; i < schema.Rows.Count; i++)
            {
                string nm = schema.Rows[i].ItemArray[3].ToString();
                if (!nm.Contains("TMPCLP"))
                {
                    columns.Add(nm);
                }
            }

            try
            {
                // num holds merge counts, and clearing or adding it gives every row an empty num
                // before merging starts. Any failure in this step is swallowed and processing
                // continues.
                if (columns.Contains("num"))
                {
                    sql6 = "update dan set num =''";
                    cmd6 = new OleDbCommand(sql6, sqlConn6);
                    cmd6.ExecuteNonQuery();
                }
                else
                {
                    sql6 = "alter table dan add column num varchar(5)";
                    cmd6 = new OleDbCommand(sql6, sqlConn6);
                    cmd6.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
            }

            //공휴일에서 배경색이 있는 부분 yess에 기록
            sql6 = "Select mdno, ay From sm_md_haksa where bcolor = '1' order by mdno";
            cmd6 = new OleDbCommand(sql6, sqlConn6);
            rd6 = cmd6.ExecuteReader();
            while (rd6.Read())
            {
                // yess holds the mdno of each highlighted day in mdno order. Two neighbouring
                // entries are what counts as adjacent days when merging.
                yess.Add(rd6.GetInt32(0));
                dayss.Add(rd6[1].ToString());
            }
            rd6.Close();


            // Ordering by mdno, y0, sno makes rows arrive in day order, so adjacency is judged
            // against the previous row.
            sql6 = "Select mdno, md, mdlong, chasi, y0, sno From dan order by mdno, y0, sno";
            cmd6 = new OleDbCommand(sql6, sqlConn6);
            rd6 = cmd6.ExecuteReader();
            while (rd6.Read())
            {
                int num1 = rd6.GetInt32(0);
                // The first row becomes the anchor: its sno, mdlong, chasi and y0 are kept in
                // snoo1, oldlong1, oldsub and yeart.
                if (first1 == -1)
                {
                    first1 = num1;
                    old1 = num1;
                    oldlong1 = rd6[2].ToString();
                    oldsub = rd6[3].ToString();
                    yeart = rd6[4].ToString();
                    snoo1 = rd6[5].ToString();
                }
                else
                {
                    // A row joins only when its mdno is the entry right after the previous row's
                    // mdno in yess, with the same chasi and y0. A previous mdno absent from yess
                    // gives 0 here and joins nothing, nor does an empty yess.
                    int newnumno = yess.IndexOf(old1) + 1;
                    if (yess.Count > newnumno && newnumno > 0)
                    {
                        if (num1 == yess[newnumno] && oldsub == rd6[3].ToString() && yeart == rd6[4].ToString())
                        {
                            //mdlong 동일 여부
                            string a1 = oldlong1.Split('~')[0].Trim().Replace("(", "").Replace(")", "");
                            string[] b1 = a1.Split(' ');
                            string c1 = rd6[2].ToString();
                            string[] d1 = c1.Split(' ');
                            if (b1.Length == 3)
                            {
                                oldlong1 = b1[0] + " " + b1[1] + "(" + b1[2][0] + ") ~ " + d1[0] + " " + d1[1] + "(" + d1[2][0] + ")";
                            }
                            else
                            {
                                string day1 = b1[1].Substring(b1[1].Length - 1);
                                string month1 = b1[1].Substring(0, b1[1].Length - 1);

                                oldlong1 = b1[0] + " " + month1 + "(" + day1 + ") ~ " + d1[0] + " " + d1[1] + "(" + d1[2][0] + ")";
                            }
                            //end mdlong 리포트

                            //id 변경 때문에
                            string anchornum = "";
                            // Reads the anchor's current merge count. An empty value means this is
                            // its first merge, which covers two days, and each later merge adds
                            // one. Example: three adjacent rows leave the anchor with num 2, then
                            // 3.
                            sql6 = "Select num From dan where sno = " + snoo1;
                            cmd6 = new OleDbCommand(sql6, sqlConn6);
                            OleDbDataReader rd66 = cmd6.ExecuteReader();
                            while (rd66.Read())
                            {
                                anchornum = rd66[0].ToString();
                            }
                            rd66.Close();

                            if (anchornum == "")
                            {
                                anchornum = "2";
                            }
                            else
                            {
                                anchornum = (int.Parse(anchornum) + 1).ToString();
                            }

                            sql6 = "update dan set mdlong = ?, num = ? where sno = " + snoo1;
                            cmd6 = new OleDbCommand(sql6, sqlConn6);
                            cmd6.Parameters.AddWithValue("@mdlong", oldlong1);
                            cmd6.Parameters.AddWithValue("@num", anchornum);
                            cmd6.ExecuteNonQuery();

                            // The absorbed row is deleted, yet old1 still moves to its mdno at the
                            // end of the loop, so a run of adjacent days keeps extending the same
                            // anchor.
                            sql6 = "delete from dan where sno = " + rd6[5].ToString();
                            cmd6 = new OleDbCommand(sql6, sqlConn6);
                            cmd6.ExecuteNonQuery();
                        }
                        else
                        {
                            // When the row is not adjacent, or has a different chasi or y0, it
                            // becomes the new anchor.
                            first1 = num1;
                            oldlong1 = rd6[2].ToString();
                            oldsub = rd6[3].ToString();
                            yeart = rd6[4].ToString();
                            snoo1 = rd6[5].ToString();
                        }
                    }
                    else
                    {
                        first1 = num1;
                        oldlong1 = rd6[2].ToString();
                        oldsub = rd6[3].ToString();
                        yeart = rd6[4].ToString();
                        snoo1 = rd6[5].ToString();
                    }
                }

                old1 = num1;
            }
            rd6.Close();


            // The second pass reads the rows left after merging, filtered by grade when yearr is
            // not "0".
            if (yearr == "0")
            {
                sql6 = "Select mdno, md, mdlong, chasi, y0, num From dan order by mdno, y0, sno";
            }
            else
            {
                sql6 = "Select mdno, md, mdlong, chasi, y0, num From dan where " + ayywhere + " order by mdno, y0, sno";
            }

            cmd6 = new OleDbCommand(sql6, sqlConn6);
            rd6 = cmd6.ExecuteReader();
            while (rd6.Read())
            {
                string mdlong = rd6[2].ToString();

                startday.Add(mdlong);

                //print data
                count++;

                // tempd starts at the レ sentinel, meaning no group has begun. num collects the
                // length of each run of consecutive rows with the same mdlong, later used as the
                // row span. The last run is pushed after the loop.
                if (tempd != "レ")
                {
                    if (mdlong != tempd)
                    {
                        num.Add(numl);

                        numl = 1;
                        tempd = mdlong;
                    }
                    else
                    {
                        numl++;
                    }
                }
                else
                {
                    tempd = mdlong;
                    numl = 1;
                }
                amm.Add(rd6[1].ToString());
                // A single-day mdlong has three space-separated parts, and the first character of
                // the third part is shown. A merged range has more parts, so its num count is
                // shown in that place instead.
                if (rd6[2].ToString().Split(' ').Length == 3)
                {
                    mddd.Add((rd6[2].ToString().Split(' '))[2][0].ToString());
                }
                else
                {
                    mddd.Add("(" + rd6[5].ToString() + "일)");
                }
                chasis.Add(rd6[3].ToString());
                mdm.Add(int.Parse(rd6[0].ToString()));
                ylongday.Add(rd6[4].ToString());
                //end print
            }
            rd6.Close();

            if (tempd != "レ") num.Add(numl);

            sqlConn6.Close();

            // With no rows, the connection is already closed and no file is written.
            if (count == 0)
            {
                MessageBox.Show("설정된 단축-연장수업일이 없습니다.");
                return;
            }

            int needrowheight = 1680;
            int haprowheight = 1678;
            if (yearr != "0") haprowheight = 1678;

            int realpaperlength = 67646;

            // Spreads count rows over whole pages. Example: count 50 needs 84000, deal is 65968
            // and remain is 18032, so addpaper becomes 2, ttot 133614 and rowheight 2672. With
            // count 10, remain is negative, addpaper stays 1, and 65968 / 10 = 6596 is then capped
            // to 2000.
            int needtotalnum = count * needrowheight;
            int deal = realpaperlength - haprowheight;
            int remain = needtotalnum - deal;
            int addpaper = 1;

            if (remain > 0)
            {
                addpaper += remain / realpaperlength;
                int rem = remain % realpaperlength;
                if (rem > 0)
                {
                    addpaper++;
                }
            }

            int ttot = deal;
            if (addpaper > 1) ttot += (addpaper - 1) * realpaperlength;

            int rowheight = ttot / count;

            // The cap applies only when everything fits on one page.
            if (rowheight > 2000 && addpaper == 1) rowheight = 2000;

            string rowheighttext = rowheight.ToString();

            // rownum starts after the header rows: 2 for the all-grade template and 3 for the
            // per-grade one. Each body row and the totals row advance it by one.
            int rownum = 2;
            string dirr = ".\\prt_db\\dan\\sisucheck_pfdb_";
            if (yearr != "0")
            {
                dirr = ".\\prt_db\\dan\\sisucheck_pfdb_y_";
                rownum = 3;
            }

            //run--테이블 부분 전체 넣기

            string table = g.get_fromfile(dirr + "2tablehead");
            string row1 = g.get_fromfile(dirr + "3row1");
            string row2 = g.get_fromfile(dirr + "3row2");
            string row3 = g.get_fromfile(dirr + "3row3");

            StringBuilder stb = new StringBuilder(1000000);

            stb.Append(g.get_fromfile(dirr + "1pre"));
            stb.Append(table);
            stb.Replace("レ행사운영계획", "단축-연장수업일 운영 계획");
            if (yearr != "0")
            {
                stb.Replace("レ학년", yearr + "학년 ");
            }

            // gfont must split on ロ into at least seven fields. Fields 0 to 4 feed the five font
            // placeholders out of order, and fields 5 and 6 fill the two background placeholders.
            string gfont = inicls.IniControl.getIni(".\\printhml.ini", "gyangsic", "gfont");
            string[] gfontfields = gfont.Split('ロ');
            stb.Replace("レ폰트1", gfontfields[4]);
            stb.Replace("レ폰트2", gfontfields[0]);
            stb.Replace("レ폰트3", gfontfields[3]);
            stb.Replace("レ폰트4", gfontfields[1]);
            stb.Replace("レ폰트5", gfontfields[2]);
            stb.Replace("レ배경색1", gfontfields[5]);
            stb.Replace("レ배경색2", gfontfields[6]);

            StringBuilder stbr = new StringBuilder(10000);

            int indee = 0;
            // indee walks the second-pass lists in the same order the groups in num were counted.
            // The entries of num sum to count, so every list index stays in range.
            for (int i = 0; i < num.Count; i++)
            {
                for (int j = 0; j < num[i]; j++)
                {
                    rownum++;
                    // The first row of the first group uses row1, the first row of each later
                    // group uses row2, and continuation rows use row3.
                    if (j == 0)
                    {
                        if (i != 0)
                        {
                            stbr.Append(row2);
                        }
                        else
                        {
                            stbr.Append(row1);
                        }
                    }
                    else
                    {
                        stbr.Append(row3);
                    }

                    // These replacements act on stbr, which holds only the current row, so each
                    // template copy is filled once before it is appended.
                    stbr.Replace("요", mddd[indee]);
                    stbr.Replace("차", chasis[indee]);

                    // An mdno below amonth marks column h1, otherwise h2; the unused mark is
                    // blanked.
                    if (mdm[indee] < amonth)
                    {
                        stbr.Replace("h1", "◯");
                        stbr.Replace("h2", "");
                    }
                    else
                    {
                        stbr.Replace("h1", "");
                        stbr.Replace("h2", "◯");
                    }

                    // In the all-grade layout, each grade digit found in y0 marks its column, and
                    // the second loop blanks the placeholders left unmarked. Example: a y0
                    // containing 1 and 3 marks y1 and y3 and blanks the other four.
                    if (yearr == "0")
                    {
                        string[] grades = { "1", "2", "3", "4", "5", "6" };
                        string y0 = ylongday[indee];
                        for (int z = 0; z < grades.Length; z++)
                        {
                            if (y0.Contains(grades[z]))
                            {
                                stbr.Replace("y" + grades[z], "◯");
                            }
                        }
                        for (int z = 0; z < grades.Length; z++)
                        {
                            stbr.Replace("y" + grades[z], "");
                        }
                    }

                    stbr.Replace("템1", "");
                    stbr.Replace("달1", g.get_text(startday[indee]));

                    stbr.Replace("レ높", rowheighttext);
                    stbr.Replace("レ로에", rownum.ToString());
                    if (j == 0)
                    {
                        // Only the first row of a group receives the row span, equal to that
                        // group's length.
                        stbr.Replace("レ로스팬", num[i].ToString());
                    }
                    stb.Append(stbr);
                    // Clearing stbr keeps the next row from appending this one again.
                    stbr.Remove(0, stbr.Length);

                    indee++;
                }
            }

            rownum++;

            stbr.Append(g.get_fromfile(dirr + "4hap"));

            int[] hapd = new int[6];
            // A row counts toward every grade digit its y0 contains, so one row can add a day to
            // several grades.
            for (int i = 0; i < yeokss.Count; i++)
            {
                if (yeokss[i].Contains("1")) hapd[0]++;
                if (yeokss[i].Contains("2")) hapd[1]++;
                if (yeokss[i].Contains("3")) hapd[2]++;
                if (yeokss[i].Contains("4")) hapd[3]++;
                if (yeokss[i].Contains("5")) hapd[4]++;
                if (yeokss[i].Contains("6")) hapd[5]++;
            }

            if (yearr == "0")
            {
                string hapi = "※단축-연장수업일 합계: ▣1학년: " + hapd[0] + "일, ▣2학년: " + hapd[1] + "일, ▣3학년: " + hapd[2] + "일, ▣4학년: " + hapd[3] + "일, ▣5학년: " + hapd[4] + "일, ▣6학년: " + hapd[5] + "일";
                stbr.Replace("レ알림1", hapi);
            }
            else
            {
                // Only the totals line for the requested grade is filled. The per-grade template
                // uses the レ알림 placeholder, while the all-grade one uses レ알림1.
                if (yearr == "1")
                {
                    string hi = "▣ 단축-연장수업일 합계: " + hapd[0] + "일";
                    stbr.Replace("レ알림", hi);
                }
                if (yearr == "2")
                {
                    string hi = "▣ 단축-연장수업일 합계: " + hapd[1] + "일";
                    stbr.Replace("レ알림", hi);
                }
                if (yearr == "3")
                {
                    string hi = "▣ 단축-연장수업일 합계: " + hapd[2] + "일";
                    stbr.Replace("レ알림", hi);
                }
                if (yearr == "4")
                {
                    string hi = "▣ 단축-연장수업일 합계: " + hapd[3] + "일";
                    stbr.Replace("レ알림", hi);
                }
                if (yearr == "5")
                {
                    string hi = "▣ 단축-연장수업일 합계: " + hapd[4] + "일";
                    stbr.Replace("レ알림", hi);
                }
                if (yearr == "6")
                {
                    string hi = "▣ 단축-연장수업일 합계: " + hapd[5] + "일";
                    stbr.Replace("レ알림", hi);
                }
            }

            // The totals row uses haprowheight rather than the body row height.
            stbr.Replace("レ높", haprowheight.ToString());
            stbr.Replace("レ로에", rownum.ToString());

            stb.Append(stbr);

            //마무리
            int yuday = rownum + 1;
            stb.Replace("レ로카운트", yuday.ToString());
            stb.Replace("レ엔드로", rownum.ToString());
            stb.Append(g.get_fromfile(dirr + "5tail"));


            // Overwrites any earlier output and expects the hwp folder to exist already, since
            // only bin is created above.
            StreamWriter printfileo = new StreamWriter(".\\hwp\\단축증감수업일운영계획.hwp");
            printfileo.Write(stb);
            printfileo.Close();

            //run

            Process.Start(".\\hwp\\단축증감수업일운영계획.hwp");
        }

        /// <summary>
        /// Maps a subject code to the one printed for grade ahak. For grades 1 and 2, several codes
        /// collapse into four combined codes; for grades 3 and 4, only 실 becomes 과. Any other grade
        /// or code is returned unchanged. Example: ahak "2" with 체 gives 즐.
        /// </summary>
        private string get_realsubj(string subj, string ahak)
        {
            //subj: 원래과목, out: 출력과목
            string outd = subj;

            if (ahak == "1" || ahak == "2")
            {
                switch (subj)
                {
                    case "사":
                    case "도":
                        outd = "바"; break;
                    case "과":
                    case "실":
                        outd = "슬"; break;
                    case "체":
                    case "음":
                    case "미":
                        outd = "즐"; break;
                    case "영":
                    case "특":
                        outd = "창"; break;
                    default: break;
                }
            }
            else if (ahak == "3" || ahak == "4")
            {
                switch (subj)
                {
                    case "실":
                        outd = "과"; break;
                    default: break;
                }
            }
            return outd;
        }

    }
}
