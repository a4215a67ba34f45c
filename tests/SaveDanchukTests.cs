/*
 * Each test builds a fresh working folder, fills an SQLite file named sm_md.mdb through Prepare
 * and runs the save, either with Form1(1).save_danchuck_hml or with a click on button1. It then
 * loads the written hwp file as XML and checks the table's shape and cell text. Prepare sets the
 * process's current directory, which the run and the relative path in Document both depend on, so
 * each test must call Prepare (directly or through Save) first.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mono.Data.Sqlite;
using Xunit;
using dravalio.schoolmaster.hf_save_danchuk;

// Each test runs save_danchuck_hml as the program does: in a new working folder with the build's printhml.ini,
// prt_db and hwp, and a sm_md.mdb holding class days 1 to 60 but the closed ones and the given dan rows.
public class SaveDanchukTests
{
    // dan rows are "mdno|mdlong|chasi|y0"; y1 to y6 are '1' for the grades that y0 names
    static void Prepare(int baseno, int[] closed, params string[] dan)
    {
        // A new GUID folder per test keeps one test's database and output from leaking into
        // another.
        string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        string build = AppDomain.CurrentDomain.BaseDirectory;
        Directory.CreateDirectory(Path.Combine(work, "hwp"));
        Directory.CreateDirectory(Path.Combine(work, "prt_db", "dan"));
        File.Copy(Path.Combine(build, "printhml.ini"), Path.Combine(work, "printhml.ini"));
        foreach (string f in Directory.GetFiles(Path.Combine(build, "prt_db", "dan")))
            File.Copy(f, Path.Combine(work, "prt_db", "dan", Path.GetFileName(f)));
        // The program's OleDbConnection hands its Data Source to SqliteConnection, so an SQLite
        // file under the .mdb name is what it reads.
        using (SqliteConnection conn = new SqliteConnection("Data Source=" + Path.Combine(work, "sm_md.mdb")))
        {
            conn.Open();
            // All inserts share one transaction, committed once when Commit runs; without it each
            // insert would commit on its own.
            SqliteTransaction tr = conn.BeginTransaction();
            Exec(conn, "create table basesmmd (baseno integer, abase text); create table sm_md_haksa (mdno integer, ay text, bcolor text);"
                + " create table dan (sno integer primary key, mdno integer, md text, mdlong text(20), chasi text, y0 text,"
                + " y1 text, y2 text, y3 text, y4 text, y5 text, y6 text)");
            Exec(conn, "insert into basesmmd values (?, ?)", baseno, "4");
            // Closed days get bcolor "0", open days "1". dell_huupildaanchuckil deletes dan rows
            // whose mdno is not a "1" day, so rows on closed days disappear.
            for (int d = 1; d <= 60; d++)
                Exec(conn, "insert into sm_md_haksa values (?, ?, ?)", d, "", closed.Contains(d) ? "0" : "1");
            foreach (string row in dan)
            {
                string[] v = row.Split('|');
                // md is left empty, and y1 to y6 follow the digits in y0. For example, y0 "26"
                // gives y2 and y6 "1" and the rest "0", in the column order of the insert.
                Exec(conn, "insert into dan (mdno, md, mdlong, chasi, y0, y1, y2, y3, y4, y5, y6) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                    new object[] { int.Parse(v[0]), "", v[1], v[2], v[3] }.Concat("123456".Select(g => (object)(v[3].Contains(g) ? "1" : "0"))).ToArray());
            }
            tr.Commit();
        }
        // The current directory is process-wide, and the program and Document resolve
        // printhml.ini, prt_db and hwp against it.
        Environment.CurrentDirectory = work;
    }

    static void Exec(SqliteConnection conn, string sql, params object[] values)
    {
        SqliteCommand cmd = new SqliteCommand(sql, conn);
        // Values bind to the ? marks by position, in the order given.
        foreach (object v in values) cmd.Parameters.Add(new SqliteParameter { Value = v });
        cmd.ExecuteNonQuery();
    }

    // The written document, checked to be a table whose RowCount is its number of rows and whose cells,
    // spans counted, fill ColCount in every row; its data rows come back (the summary row last).
    static XElement[] Document(int headerRows)
    {
        XElement table = XDocument.Load(Path.Combine("hwp", "단축증감수업일운영계획.hwp")).Descendants("TABLE").Single();
        XElement[] rows = table.Elements("ROW").ToArray();
        Assert.Equal(rows.Length.ToString(), (string)table.Attribute("RowCount"));
        int[] filled = new int[rows.Length];
        // Each cell adds its ColSpan to every row it covers. For example, RowAddr 4, RowSpan 2,
        // ColSpan 1 adds 1 to filled[4] and to filled[5].
        foreach (XElement c in table.Descendants("CELL"))
            for (int r = 0; r < ((int?)c.Attribute("RowSpan") ?? 1); r++)
                filled[(int)c.Attribute("RowAddr") + r] += (int?)c.Attribute("ColSpan") ?? 1;
        Assert.All(filled, n => Assert.Equal((string)table.Attribute("ColCount"), n.ToString()));
        return rows.Skip(headerRows).ToArray();
    }

    static string Cell(XElement row, int col)
    {
        // Only cells whose ColAddr matches are found. A column covered by a RowSpan from an
        // earlier row has no cell here, and Single throws.
        return row.Elements("CELL").Single(c => (string)c.Attribute("ColAddr") == col.ToString()).Value;
    }

    static XElement[] Save(string yearr, int baseno, int[] closed, params string[] dan)
    {
        Prepare(baseno, closed, dan);
        new Form1(1).save_danchuck_hml(yearr);
        // A yearr of "0" produces 3 header rows; any other value produces 4.
        return Document(yearr == "0" ? 3 : 4);
    }

    [Fact]
    public void Button1_WritesTheGradeOnePlan()
    {
        // The dan row for mdno 3 has y0 "2" and does not appear in the grade-one plan, which
        // leaves one data row and the summary.
        Prepare(30, new int[0], "2|3월 2일 월요일|4|1", "3|3월 3일 화요일|5|2");
        using (Form1 form = new Form1())
        {
            form.Show();
            ((Button)form.Controls["button1"]).PerformClick();
        }
        XElement[] rows = Document(4);
        Assert.Equal(new[] { "3월 2일 월요일", "월", "◯", "", "4" }, Enumerable.Range(0, 5).Select(c => Cell(rows[0], c)));
        Assert.Equal("▣ 단축-연장수업일 합계: 1일", rows[1].Value);
        Assert.Equal(2, rows.Length);
    }

    [Fact]
    public void SaveForAllGrades_MarksEachGradeAndTotalsThem()
    {
        // Digits "2" and "6" in y0 mark grade columns 5 and 9 of the second row.
        XElement[] rows = Save("0", 30, new int[0], "2|3월 2일 월요일|4|1", "4|3월 4일 수요일|5|26");
        Assert.Equal(new[] { "◯", "", "", "", "", "" }, Enumerable.Range(4, 6).Select(c => Cell(rows[0], c)));
        Assert.Equal(new[] { "", "◯", "", "", "", "◯" }, Enumerable.Range(4, 6).Select(c => Cell(rows[1], c)));
        Assert.Equal("※단축-연장수업일 합계: ▣1학년: 1일, ▣2학년: 1일, ▣3학년: 0일, ▣4학년: 0일, ▣5학년: 0일, ▣6학년: 1일", rows[2].Value);
    }

    [Fact]
    public void ConsecutiveClassDays_MergeAcrossAClosureDay_WhoseOwnRowIsGone()
    {
        // Day 3 is closed and its row is deleted. Days 2, 4 and 5 still form one range, and "(3일)"
        // counts only those kept days. Day 6 stays a separate row.
        XElement[] rows = Save("1", 30, new[] { 3 },
            "2|3월 2일 월요일|4|1", "3|3월 3일 화요일|4|1", "4|3월 4일 수요일|4|1", "5|3월 5일 목요일|4|1", "6|3월 6일 금요일|5|1");
        Assert.Equal("3월 2일(월) ~ 3월 5일(목)", Cell(rows[0], 0));
        Assert.Equal("(3일)", Cell(rows[0], 1));
        Assert.Equal("3월 6일 금요일", Cell(rows[1], 0));
        Assert.Equal(3, rows.Length);
    }

    [Fact]
    public void Totals_CountEveryDayBeforeTheMerge_ForEachGradeInY0()
    {
        // Both days collapse into one data row, yet each of grades 1, 3 and 5 totals 2 days.
        XElement[] rows = Save("0", 30, new int[0], "2|3월 2일 월요일|4|135", "3|3월 3일 화요일|4|135");
        Assert.Equal(2, rows.Length);
        Assert.Equal("※단축-연장수업일 합계: ▣1학년: 2일, ▣2학년: 0일, ▣3학년: 2일, ▣4학년: 0일, ▣5학년: 2일, ▣6학년: 0일", rows[1].Value);
    }

    [Fact]
    public void RowsWithTheSameDate_ShareOneDateCell()
    {
        // Two rows share mdno 2. The first gets RowSpan 2 on its date cell, so the second row has
        // 10 cells.
        XElement[] rows = Save("0", 30, new int[0], "2|3월 2일 월요일|4|1", "2|3월 2일 월요일|5|2", "4|3월 4일 수요일|4|1");
        Assert.Equal("2", (string)rows[0].Element("CELL").Attribute("RowSpan"));
        Assert.Equal(10, rows[1].Elements("CELL").Count());
        Assert.Equal("1", (string)rows[2].Element("CELL").Attribute("RowSpan"));
    }

    [Fact]
    public void DaysBeforeTheSecondSemester_AreMarkedH1_OthersH2()
    {
        // With baseno 30, mdno 29 is marked in column 2 and mdno 30 in column 3.
        XElement[] rows = Save("1", 30, new int[0], "29|3월 29일 일요일|4|1", "30|3월 30일 월요일|5|1");
        Assert.Equal(new[] { "◯", "" }, new[] { Cell(rows[0], 2), Cell(rows[0], 3) });
        Assert.Equal(new[] { "", "◯" }, new[] { Cell(rows[1], 2), Cell(rows[1], 3) });
    }

    [Theory]
    [InlineData(10, "2000")]
    [InlineData(40, "3340")]
    public void RowHeight_SpreadsThePagesOverTheRows(int count, string height)
    {
        // Each day d has chasi d. The expected height changes with the row count, from 10 rows to
        // 40.
        XElement[] rows = Save("1", 60, new int[0], Enumerable.Range(1, count).Select(d => d + "|3월 " + d + "일 월요일|" + d + "|1").ToArray());
        Assert.All(rows.Take(count).SelectMany(r => r.Elements("CELL")), c => Assert.Equal(height, (string)c.Attribute("Height")));
    }
}
