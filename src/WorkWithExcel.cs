/*
 * Logs rows of values into an Excel sheet through COM interop. CreateBook starts Excel, opens a
 * one-sheet workbook and writes the header names into row 1 from column B, and CreateSheet adds
 * another sheet with its own headers. Each SetValue call appends the next row, with the current
 * time in column A and the values from column B on. CurrentRow holds the last row written. A null
 * app means no Excel is running: when a write fails, app is dropped and isEnable turns false.
 */
using System;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;

namespace ARM
{
    class WorkWithExcel
    {
        private Microsoft.Office.Interop.Excel.Application app;
        private Microsoft.Office.Interop.Excel.Workbooks workbooks;
        private Microsoft.Office.Interop.Excel._Workbook workbook;
        private Microsoft.Office.Interop.Excel.Sheets sheets;
        private Microsoft.Office.Interop.Excel._Worksheet worksheet;
        /// <summary>
        /// Maps a zero-based column index to letters: 0 gives A, 3 gives D, and 27 gives AB (27 /
        /// 26 = 1 picks A, 27 % 26 = 1 picks B). Indexes above 701 run past Alphavit.
        /// </summary>
        private string GetCol(int N)
        {
            string Buf = "";
            int i = N / 26;
            int j = N % 26;
            if (i > 0) Buf += Alphavit[i - 1];
            Buf += Alphavit[j];
            return Buf;
        }
        private int CurrentRow;
      private readonly string Alphavit;
       private bool set;
       /// <summary>
       /// Any assignment made while Excel is running, true or false, stores the value and appends a
       /// row holding the timestamp and a single empty element. With no Excel, set is forced to
       /// false.
       /// </summary>
       public bool Set
       {
           get { return set; }
           set
           {
               set = value;
               if (isEnable)
               {
                   string[] Heads = new String[1];
                   SetValue(ref Heads);
               }
               else
               {
                   set = false;
               }
           }
       }
        /// <summary>
        /// Reading this also clears set when there is no Excel instance.
        /// </summary>
        public bool isEnable {
            get
            {
                if (app == null)
                {
                    set = false;
                    return false;
                }
                else return true;
            }
        }
        /// <summary>
        /// Needs app; with no Excel instance created, this throws a NullReferenceException.
        /// </summary>
        public bool isVisible
        {
            get { return app.Visible; }
            set { app.Visible = value; }
        }
        public WorkWithExcel()
        {
            app = null;
            CurrentRow = 1;
            Alphavit ="ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            set = false;
        }
        /// <summary>
        /// The sheet-name dialog is shown before Excel starts, and the name is used only when text
        /// was entered and B1Pressed is true. With n headers, the range from B1 to GetCol(n) in row
        /// 1 has exactly n cells; for example, 3 headers fill B1:D1.
        /// </summary>
        public void CreateBook(string[] Heads)
        {
            Form7 f7 = new Form7();
            f7.label1.Text = "Задать название листа?";
            f7.ShowDialog();
            app = new ApplicationClass();
            if (app == null)
            {
                MessageBox.Show("Ошибка: Excel не может быть запущен");
            }
            else
            {
                CurrentRow = 1;
                set = true;
                app.Visible = true;
                workbooks = app.Workbooks;
                workbook = workbooks.Add(XlWBATemplate.xlWBATWorksheet);
                sheets = workbook.Worksheets;
                worksheet = (Microsoft.Office.Interop.Excel._Worksheet)sheets[1];
                if((f7.textBox1.Text.Length>0)&&(f7.B1Pressed))worksheet.Name = f7.textBox1.Text;
                GC.Collect();
                string Str1 = "B1";
                string Str2 = GetCol(Heads.Length)+"1";
                Range ExcelRange = worksheet.get_Range(Str1, Str2);
                ExcelRange.Borders.Weight = 2;
                ExcelRange.Value2 = Heads;
            }
        }
        /// <summary>
        /// Uses the workbook that CreateBook opened, so it must be called after it. CurrentRow goes
        /// back to 1, so data starts under the new headers.
        /// </summary>
        public void CreateSheet(string[] Heads)
        {
            Form7 f7 = new Form7();
            f7.label1.Text = "Создать новый лист?";
            f7.ShowDialog();
            if (f7.B1Pressed)
            {
                worksheet = (Microsoft.Office.Interop.Excel._Worksheet)workbook.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                if (f7.textBox1.Text.Length > 0) worksheet.Name = f7.textBox1.Text;
                CurrentRow = 1;
                GC.Collect();
                string Str1 = "B1";
                string Str2 = GetCol(Heads.Length) + "1";
                Range ExcelRange = worksheet.get_Range(Str1, Str2);
                ExcelRange.Borders.Weight = 2;
                ExcelRange.Value2 = Heads;
            }
        }
        /// <summary>
        /// CurrentRow is increased before writing, so the first row after the headers is row 2. The
        /// timestamp goes to A:B first, then the second range writes B again, leaving it holding
        /// Mass[0]. If Excel was closed, the write throws and the catch drops app, sets CurrentRow
        /// to 0 and clears set, so later calls do nothing until CreateBook.
        /// </summary>
        public void SetValue(ref string[] Mass)
        {
            if (app != null)
            {
                // Создаем массив данных
                // Массив будет с одним элементом, строкой

                // то, что будем писать в текущую строку
                string[] colDate = new string[1];
                // Увеличим номер строки на 1
                CurrentRow++;
                // Присвоим Строку1 строчку с A"номер строки"
                string Str1 = "A" + CurrentRow.ToString();
                // Присвоим Строку2 строчку с B"номер строки"
                string Str2 = "B" + CurrentRow.ToString();
                // Присвоим Str3 строчку с "буква на соотв. добавляемому кол-ву символов"+"номер строки"
                string Str3 = GetCol(Mass.Length) + CurrentRow.ToString();
                colDate[0] = DateTime.Now.ToString("G");

                // Произведем запись
                Range range1, range2;
                try
                {
                    range1 = worksheet.get_Range(Str1, Str2);
                    range1.Borders.Weight = 2;
                    // Запишем данные в Str1:Str2
                    range1.Value2 = colDate;
                    range2 = worksheet.get_Range(Str2, Str3);
                    range2.Borders.Weight = 2;
                    range2.Value2 = Mass;
                }
                catch
                {
                    MessageBox.Show("Excel был закрыт!");
                    app = null;
                    GC.Collect();
                    CurrentRow =0;
                    set = false;
                }
            }
        }
    }
}
