/*
 * Starts the Windows Forms application with visual styles and shows Form1, whose button runs the
 * report for grade 1.
 */
using System;
using System.Windows.Forms;

namespace dravalio.schoolmaster.hf_save_danchuk
{
    static class Program
    {
        /// <summary>
        /// 해당 응용 프로그램의 주 진입점입니다.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
