using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace g_siilsu_get
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Like hf_save_danchuk's Form1(int anyok), this skips InitializeComponent: only the functions are used.
        /// </summary>
        public Form1(int anyok)
        {
        }

        //휴업일(sm_md_haksa에서 bcolor가 '1'이 아닌 날)의 단축-연장수업 삭제
        public void dell_huupildaanchuckil(OleDbConnection sqlConn)
        {
            OleDbCommand cmd = new OleDbCommand("delete from dan where mdno not in (select mdno from sm_md_haksa where bcolor = ?)", sqlConn);
            cmd.Parameters.AddWithValue("@bcolor", "1");
            cmd.ExecuteNonQuery();
        }

        public string get_fromfile(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }

        //hml(xml)에 넣을 글자
        public string get_text(string text)
        {
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }
    }
}
