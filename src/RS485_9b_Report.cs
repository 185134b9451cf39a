/*
 * Sets up a report entry with read command 0x00, a 9-byte packet and 44 table rows that all start
 * disabled, blank and zero, plus one RS485_9b helper object per row. Current starts at -1, meaning
 * no helper has been selected yet, and RestartCount puts it back there. Rep starts at zero. Report
 * subscriptions are added and removed under a lock on the instance, and the handlers are stored in
 * _Report.
 */
using System.IO.Ports;
using System.Windows.Forms;

namespace ARM
{
    class RS485_9b_Report : RS485
    {
        protected const int N = 44;
        DelegateForEvents _Report;
        protected int Right;
        protected object[] mass;
        protected RS485[] MassOfObjects;
        protected int Current;
        protected string path;
        protected int Rep;
        public virtual event DelegateForEvents Report
        {
            add
            {
                lock (this)
                {
                    _Report += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _Report -= value;
                }
            }
        }
        // Конструктор
        public RS485_9b_Report()
        {
            count = N;
            length = 9;
            CommandForRead = 0x00;
            Name = "Отчёт";
            Table = new TableStract[count];
            _LengthOfRead = 9; _LengthOfWrite = 9;
            channelNumber = 1;
            StartNumber = 0;
            Packet = new byte[length];
            Right = 0;
            for (int i = 0; i < count; i++)
            {
                Table[i].Enable = false;
                Table[i].Comment = "";
                Table[i].Read = 0;
                Table[i].Write = 0;
                Table[i].Value = 0;
            }
            MakeObjects();
            Current = -1;
            Rep = 0;
        }
        // Свойства
        public string Path
        {
            get { return path; }
        }
        // Сбросить счетчик текущего объекта
        public void RestartCount()
        {
            Current = -1;
        }
        // Сформировать вспомогательные объекты
        private void MakeObjects()
        {
            // The table rows and the helper array are both sized by N = 44, so each row index has
            // a matching helper.
            MassOfObjects = new RS485[N];
            for (int i = 0; i < N; i++)
            {
                MassOfObjects[i] = new RS485_9b();
            }
        }
    }
}
