/*
 * Saves program options and each protocol's serial-port setup to an encrypted settings file, saves
 * the serial-number list to a separate encrypted license file, and saves or loads one tab's group
 * values as plain text. Every stored value is one line: EncriptStr encrypts it with a static
 * Rijndael transform and Base64-encodes it, and LoadProp reads the lines back in the same order
 * through DecriptStr. SaveProp writes the license file first, then computes a two-byte running sum
 * over its raw bytes and stores that sum, plus a flag byte, in the settings file. LoadProp
 * recomputes both and falls back to SetDefault on any mismatch or read error. Each property setter
 * calls SaveProp at once, so the protocol array passed to the constructor must be fully populated
 * before any setter is used.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.IO.Ports;

namespace ARM
{
    // Класс отвечает за сохраниние и загрузку свойств(различные), вкладок
    class SaveProperties
    {
        /// <summary>
        /// Relative paths, so both files are resolved against the process's current working
        /// directory.
        /// </summary>
        public const string Path = "Resourses\\Properties.crpt";//Путь до файла с настройками.
        public const string Path3 = "Resourses\\License.crpt";//Путь до файла с лицензиями.
        public const string Path2 = "Temp\\Tab";//Путь к файлу вкладок + табномер + расширение
        public string Name;//Имя программы
        #region Объекты

        /// <summary>
        /// Путь к файлу настроек для работы
        /// </summary>
        public string SettingsPath
        {
            get { return settingsPath; }
            set 
            {
                // Keeps only the last folder and the file name: "C:\A\Resourses\Settings.ini"
                // drops "C:" and then "A", leaving "Resourses\Settings.ini". A value without a
                // backslash is kept whole, and a null value throws before anything is stored.
                string tmp = value;
                //Оставляем только последнюю папку и имя файла
                string str = tmp.Substring(tmp.IndexOf("\\") + 1);
                while (str.IndexOf("\\") > 0)
                {
                    tmp = str;
                    str = tmp.Substring(tmp.IndexOf("\\") + 1);
                }
                // Вот теперь присваиваем
                settingsPath = tmp;
                // Each change rewrites both the license file and the settings file.
                SaveProp();
            }
        }
        /// <summary>
        /// Путь к файлу руководства по эксплутации СПУГ-4
        /// </summary>
        public string ManualSPUPG
        {
            get { return manualSPUPG; }
            set 
            {
                // Same trimming as SettingsPath: only the last folder and file name are stored.
                string tmp = value;
                //Оставляем только последнюю папку и имя файла
                string str = tmp.Substring(tmp.IndexOf("\\") + 1);
                while(str.IndexOf("\\")> 0)
                {
                    tmp = str;
                    str = tmp.Substring(tmp.IndexOf("\\") + 1);
                }
                // Вот теперь присваиваем
                manualSPUPG = tmp;
                SaveProp();
            }
        }
        /// <summary>
        /// Путь к файлу руководства по эксплутации ПП(9 байт)
        /// </summary>
        public string ManualPP
        {
            get { return manualPP; }
            set 
            {
                // Same trimming as SettingsPath, followed by an immediate save.
                string tmp = value;
                //Оставляем только последнюю папку и имя файла
                string str = tmp.Substring(tmp.IndexOf("\\") + 1);
                while (str.IndexOf("\\") > 0)
                {
                    tmp = str;
                    str = tmp.Substring(tmp.IndexOf("\\") + 1);
                }
                // Вот теперь присваиваем
                manualPP = tmp;
                SaveProp();
            }
        }
        /// <summary>
        /// Показывать команды или нет в окне связи
        /// </summary>
        public bool ShowCommands
        {
            get { return showCommands; }
            // Setting the value saves everything immediately, even if it did not change.
            set { showCommands = value; SaveProp(); }
        }
        /// <summary>
        /// Показывать окно предупреждений или нет
        /// </summary>
        public bool ShowPref
        {
            get { return showPref; }
            set { showPref = value; SaveProp(); }
        }
        #endregion
        /// <summary>
        /// Создаем реффернс на массив с протоколами
        /// </summary>
        public SaveProperties(ref Protocol[] Mass)
        {
            // Only sets in-memory defaults and nothing is read from disk, so LoadProp must be
            // called to get stored values. The array reference is kept, so LoadProp and SetDefault
            // change the caller's Protocol objects directly.
            Name = "ARM";
            MassProtBase = Mass;
            showCommands = false;
            showPref = false;
            settingsPath = "Resourses\\Settings.ini";
            manualSPUPG = "Resourses\\Manual.ini";
            manualPP = "Resourses\\Manual_9_byte.ini";           
        }
        #region Свойства(Private)
        // Имя файла с настройками
        private string settingsPath;
        // Путь и имя до файла руководства по СПУГ-4
        private string manualSPUPG;
        // Путь и имя до файла руководства по ПП (9байт)
        private string manualPP;
        // Показывать предупреждения или нет
        private bool showPref;
        // Показывать команды или нет
        private bool showCommands;
        // Ссылка на существующий массив
        private Protocol[] MassProtBase;
        // Криптографические объекты
        private static string pd = "PLACEHOLDER_PASSWORD";
        /// <summary>
        /// Static, so the algorithm and both transforms are built once for the type and shared by
        /// every call and every instance.
        /// </summary>
        private static SymmetricAlgorithm sa = Rijndael.Create();
        /// <summary>
        /// The encryptor and decryptor get the same 16-byte key, derived from pd, and the same IV,
        /// so DecriptStr can reverse EncriptStr.
        /// </summary>
        private static ICryptoTransform ct_in = sa.CreateEncryptor(new PasswordDeriveBytes(pd, null).GetBytes(16), new byte[16]);
        private static ICryptoTransform ct_out = sa.CreateDecryptor(new PasswordDeriveBytes(pd, null).GetBytes(16), new byte[16]);
        #endregion

        /// <summary>
        /// Function used to encrypt a string, returns an encrypted string
        /// </summary>
        public static string EncriptStr(string Sourse_Str)
        {
            // get the bytes
            byte[] str = System.Text.Encoding.UTF8.GetBytes(Sourse_Str);

            // create streams to encrypt
            MemoryStream ms = new MemoryStream();
            // Text is encoded as UTF-8 before encryption, and the stream reader in DecriptStr
            // decodes it back to text.
            CryptoStream cs = new CryptoStream(ms, ct_in, CryptoStreamMode.Write);
            cs.Write(str, 0, str.Length);
            // FlushFinalBlock pads and writes the last block; ms.ToArray must come after it or the
            // final block would be missing from the result.
            cs.FlushFinalBlock();

            // get base64 string
            string retStr = Convert.ToBase64String(ms.ToArray());
            cs.Close();
            ms.Close();
            return retStr;
        }

        /// <summary>
        /// Reverses EncriptStr: Base64-decodes the input and then decrypts it to text. Bad Base64
        /// or bad padding throws, and so does a null input, which ReadLine returns at end of file;
        /// LoadProp's try blocks turn all of these into a fallback to defaults.
        /// </summary>
        public static string DecriptStr(string Sourse_Str)
        {
            // convert base64 string to bytes
            byte[] str = Convert.FromBase64String(Sourse_Str);

            // create streams to decrypt
            MemoryStream ms = new MemoryStream(str);
            CryptoStream cs = new CryptoStream(ms, ct_out, CryptoStreamMode.Read);
            StreamReader sr = new StreamReader(cs);

            // get decrypted string
            string retStr = sr.ReadToEnd();
            ms.Close();
            cs.Close();
            return retStr;
        }
        // Потоки записи и чтения
        private StreamReader Reader;
        private StreamWriter Writer;
        /// <summary>
        /// Процедура сохраняет параметры
        /// </summary>
        public void SaveProp()
        {
            try
            {
                // The license file is overwritten on every save, with one encrypted serial number
                // per line taken from the first protocol.
                Writer = new System.IO.StreamWriter(Path3);
            }
            catch
            {
                MessageBox.Show("Cann't open: " + Path3 + " for saving!");
                return;
            }
            // With no serial list, the license file is left empty, and its checksum below is then
            // zero.
            if (MassProtBase[0].Serials != null)
            {
                for (int i = 0; i < MassProtBase[0].Serials.Length; ++i)
                    Writer.WriteLine(EncriptStr(MassProtBase[0].Serials[i].ToString()));
            }   
            // The writer must be closed before the checksum pass so that the file is complete on
            // disk.
            Writer.Close();
            //Формируем контркнопку для лиц. файла r - старший байт q - младший
            byte r = 0, q = 0;
            // r is the 8-bit sum of all bytes and q is the sum of the successive r values, both
            // wrapping at 256. For bytes 41 42 0D 0A (hex), r goes 41, 83, 90, 9A and q goes 41,
            // C4, 54, EE. Because line-break bytes are counted too, any edit to the file changes
            // the sum.
            System.IO.BinaryReader BinaryReader = new System.IO.BinaryReader(System.IO.File.OpenRead(Path3));
            while (BinaryReader.PeekChar() > -1)//пока не дошли до конца 
            {
                r += BinaryReader.ReadByte();
                q += r;
            }
            BinaryReader.Close();

            try
            {
                // The settings file's line order is a contract: LoadProp reads exactly this
                // sequence, so any addition must be made in both places at the same position.
                Writer = new System.IO.StreamWriter(Path);
            }
            catch
            {
                MessageBox.Show("Cann't open: "+Path+" for saving!");
                return;
            }
            //Счетчик контр. кнопки
            byte cntr = 0;
            Writer.WriteLine(EncriptStr(settingsPath));
            Writer.WriteLine(EncriptStr(manualSPUPG));    
            Writer.WriteLine(EncriptStr(manualPP));
            Writer.WriteLine(EncriptStr(showCommands.ToString()));
            // cntr packs the two flags: bit 0 is showCommands and bit 1 is showPref, so both set
            // gives 3.
            if (showCommands) cntr |= 0x01;
            Writer.WriteLine(EncriptStr(showPref.ToString()));
            if (showPref) cntr |= 0x02;
            Writer.WriteLine(EncriptStr(cntr.ToString()));
            // The license checksum goes into the settings file, so LoadProp can detect a license
            // file changed on its own.
            Writer.WriteLine(EncriptStr(r.ToString()));
            Writer.WriteLine(EncriptStr(q.ToString()));
            #region Сохранение протоколов
            // Writes 16 lines per protocol. LoadProp reads this block using its own
            // MassProtBase.Length, so the array length must be the same on save and on load. Each
            // serialPort must be non-null here.
            for (int i = 0; i < MassProtBase.Length; ++i)
            {
                Writer.WriteLine(EncriptStr(MassProtBase[i].Name));
                Writer.WriteLine(EncriptStr(MassProtBase[i].Auto.ToString()));
                Writer.WriteLine(EncriptStr(MassProtBase[i].Delay.ToString()));
                Writer.WriteLine(EncriptStr(MassProtBase[i].Repeat.ToString()));
                Writer.WriteLine(EncriptStr(MassProtBase[i].Channel.ToString()));
                Writer.WriteLine(EncriptStr(MassProtBase[i].Code.ToString()));
                Writer.WriteLine(EncriptStr(MassProtBase[i].Lock.ToString()));
                Writer.WriteLine(EncriptStr(MassProtBase[i].Activity.ToString()));
                Writer.WriteLine(EncriptStr(MassProtBase[i].serialPort.PortName));
                Writer.WriteLine(EncriptStr(MassProtBase[i].serialPort.BaudRate.ToString()));
                Writer.WriteLine(EncriptStr(MassProtBase[i].serialPort.Parity.ToString()));
                Writer.WriteLine(EncriptStr(MassProtBase[i].serialPort.DataBits.ToString()));
                Writer.WriteLine(EncriptStr(MassProtBase[i].serialPort.StopBits.ToString()));
                Writer.WriteLine(EncriptStr(MassProtBase[i].serialPort.Handshake.ToString()));
                Writer.WriteLine(EncriptStr(MassProtBase[i].serialPort.DtrEnable.ToString()));
                Writer.WriteLine(EncriptStr(MassProtBase[i].serialPort.RtsEnable.ToString()));
            }
            #endregion
            Writer.Close();
        }
        /// <summary>
        /// Установка настроек по умолчанию
        /// </summary>
        private void SetDefault()
        {
            // Defaults are not saved here; they stay in memory until a setter or SaveProp writes
            // them.
            showCommands = false;
            showPref = false;
            settingsPath = "Resourses\\Settings.crpt";
            manualSPUPG = "Resourses\\Manual.crpt";
            manualPP = "Resourses\\Manual_9_byte.crpt";
            for (int i = 0; i < MassProtBase.Length; ++i)
            {
                // Index 1 is named "ПП" and every other index is named "Вычислитель".
                switch (i)
                {
                    case 0:
                        MassProtBase[i].Name = "Вычислитель";
                        break;
                    case 1:
                        MassProtBase[i].Name = "ПП";
                        break;
                    default:
                        MassProtBase[i].Name = "Вычислитель";
                        break;
                }
                MassProtBase[i].Auto = 1;
                MassProtBase[i].Delay = 1300;
                MassProtBase[i].Repeat = 5;
                MassProtBase[i].Channel = 1;
                MassProtBase[i].Code = 0;
                // Only index 1 is left unlocked, and only index 0 is marked active.
                if (i == 1)
                    MassProtBase[i].Lock = false;
                else
                    MassProtBase[i].Lock = true;
                if (i == 0)
                    MassProtBase[i].Activity = true;
                else
                    MassProtBase[i].Activity = false;
                MassProtBase[i].serialPort.PortName = "COM1";
                MassProtBase[i].serialPort.BaudRate = 9600;
                MassProtBase[i].serialPort.Parity = Parity.None;
                MassProtBase[i].serialPort.DataBits = 8;
                MassProtBase[i].serialPort.StopBits = StopBits.One;
                MassProtBase[i].serialPort.Handshake = Handshake.None;
                MassProtBase[i].serialPort.DtrEnable = true;
                MassProtBase[i].serialPort.RtsEnable = false;
                // Each protocol gets its own one-element serial list holding 0, whereas LoadProp
                // makes all protocols share a single array.
                MassProtBase[i].Serials = new int[1];
                MassProtBase[i].Serials[0] = 0;
            }
        }
        /// <summary>
        /// Процедура загружает параметры
        /// </summary>
        public void LoadProp()
        {
            // When the settings file is missing, the license file is not read and defaults replace
            // everything.
            if (!System.IO.File.Exists(Path))
            {
                MessageBox.Show("Не обнаружен файл:" + Path + "\n\tВведите настройки снова!");
                SetDefault();
                return;
            }            
            #region Загрузка свойств\лицензий
            try
            {
                Reader = new System.IO.StreamReader(Path3);
            }
            catch
            {
                MessageBox.Show("Cann't open:" + Path3);
                SetDefault();
                return;
            }
            int len = 0;
            // The first pass only counts lines to size the serial array; the file is then reopened
            // so reading starts again from the first line. An empty file gives a zero-length
            // array.
            while (Reader.Peek() > -1) { Reader.ReadLine(); ++len; }
            Reader.Close();
            Reader = new System.IO.StreamReader(Path3);
            try
            {
                // A line that fails to decrypt or parse discards the whole list and restores
                // defaults.
                MassProtBase[0].Serials = new int[len];
                for (int i = 0; i < len; ++i)
                    MassProtBase[0].Serials[i] = Convert.ToInt32(DecriptStr(Reader.ReadLine()));
            }
            catch
            {
                MessageBox.Show("Error in file " + Path3 + "! Reenter properties!");
                Reader.Close();
                SetDefault();
                return;
            }
            // Every protocol refers to the same array instance, so a change made through one is
            // seen by all.
            for (int i = 1; i < MassProtBase.Length; ++i)//Сейчас у первого элемента, далее им копируют другие
                MassProtBase[i].Serials = MassProtBase[0].Serials;
            Reader.Close();
            #endregion
            //Формируем контркнопку r - старший байт q - младший
            byte r = 0, q = 0;
            // Recomputes the checksum exactly as SaveProp does, for comparison with the values
            // stored in the settings file.
            System.IO.BinaryReader BinaryReader = new System.IO.BinaryReader(System.IO.File.OpenRead(Path3));
            while (BinaryReader.PeekChar() > -1)//пока не дошли до конца 
            {
                r += BinaryReader.ReadByte();
                q += r;
            }
            BinaryReader.Close();

            try
            {
                Reader = new System.IO.StreamReader(Path);
            }
            catch
            {
                MessageBox.Show("Cann't open:" + Path);
                SetDefault();
                return;
            }
            #region Сама загрузка
            //Контркнопка
            byte cntr = 0;
            try
            {
                settingsPath = DecriptStr(Reader.ReadLine());
                manualSPUPG = DecriptStr(Reader.ReadLine());   
                manualPP = DecriptStr(Reader.ReadLine());
                showCommands = Convert.ToBoolean(DecriptStr(Reader.ReadLine()));
                // cntr is rebuilt from the flags just read so it can be checked against the stored
                // flag byte.
                if (showCommands) cntr |= 0x01;
                showPref = Convert.ToBoolean(DecriptStr(Reader.ReadLine()));
                if (showPref) cntr |= 0x02;
                // showCommands is forced off without showPref only after cntr is built, so the
                // check still uses the stored values.
                if (!showPref) showCommands = false;
                // The three checks short-circuit: a later line is read only if the earlier check
                // passed. A non-numeric line throws and is handled by the catch below.
                if (Convert.ToByte(DecriptStr(Reader.ReadLine())) != cntr || Convert.ToByte(DecriptStr(Reader.ReadLine())) != r || Convert.ToByte(DecriptStr(Reader.ReadLine())) != q)// Не прошла проверка
                {
                    MessageBox.Show("Error in file " + Path + "! Reenter properties!");
                    Reader.Close();
                    SetDefault();
                    return;
                }                
                // Reads the same 16 lines per protocol that SaveProp writes; Enum.Parse expects
                // the enum names produced by ToString.
                for (int i = 0; i < MassProtBase.Length; ++i)
                {
                    MassProtBase[i].Name = DecriptStr(Reader.ReadLine());
                    MassProtBase[i].Auto = Convert.ToInt32(DecriptStr(Reader.ReadLine()));
                    MassProtBase[i].Delay = Convert.ToInt32(DecriptStr(Reader.ReadLine()));
                    MassProtBase[i].Repeat = Convert.ToInt32(DecriptStr(Reader.ReadLine()));
                    MassProtBase[i].Channel = Convert.ToByte(DecriptStr(Reader.ReadLine()));
                    MassProtBase[i].Code = Convert.ToInt32(DecriptStr(Reader.ReadLine()));
                    MassProtBase[i].Lock = Convert.ToBoolean(DecriptStr(Reader.ReadLine()));
                    MassProtBase[i].Activity = Convert.ToBoolean(DecriptStr(Reader.ReadLine()));
                    MassProtBase[i].serialPort.PortName = DecriptStr(Reader.ReadLine());
                    MassProtBase[i].serialPort.BaudRate = Convert.ToInt32(DecriptStr(Reader.ReadLine()));
                    MassProtBase[i].serialPort.Parity = (Parity)Enum.Parse(typeof(Parity),DecriptStr(Reader.ReadLine()));
                    MassProtBase[i].serialPort.DataBits = Convert.ToInt32(DecriptStr(Reader.ReadLine()));
                    MassProtBase[i].serialPort.StopBits = (StopBits)Enum.Parse(typeof(StopBits),DecriptStr(Reader.ReadLine()));
                    MassProtBase[i].serialPort.Handshake = (Handshake)Enum.Parse(typeof(Handshake), DecriptStr(Reader.ReadLine()));
                    MassProtBase[i].serialPort.DtrEnable = Convert.ToBoolean(DecriptStr(Reader.ReadLine()));
                    MassProtBase[i].serialPort.RtsEnable = Convert.ToBoolean(DecriptStr(Reader.ReadLine()));
                }
                Reader.Close();
                // Returning here on success skips the fallback after the catch block.
                return;
            }
            catch
            {
                // Protocols read before the failing line are already changed, but SetDefault below
                // overwrites all of them.
                MessageBox.Show("Error in file " + Path + "! Reenter properties!");
                Reader.Close();
            }
            // Reached only after an exception, so a bad file shows this message as well before
            // defaults are restored.
            MessageBox.Show("Не обнаружен файл:" + Path + "\n\tВведите настройки снова!");
            SetDefault();
            #endregion
        }
        #region Работа с вкладками
        /// <summary>
        /// Сохранение вкладок
        /// </summary>
        /// <param name="Tab">Номер вкладки</param>
        /// <param name="Path">Полный путь сохранения</param>
        public bool SaveTab(ref RS485[][] MassRS, int Tab, string Path)
        {
            // The Path parameter hides the class constant inside this method. The file format is
            // each group's Name on one line followed by one line per value from GetValues.
            try
            {
                Writer = new System.IO.StreamWriter(Path);
            }
            catch
            {
                MessageBox.Show("Не могу открыть:" + Path);                
                return false;
            }
            object[] tmp;
            for (int i = 0; i < MassRS[Tab].Length; ++i)
            {
                tmp = MassRS[Tab][i].GetValues();
                Writer.WriteLine(MassRS[Tab][i].Name);
                for (int j = 0; j < tmp.Length; ++j)
                {
                    // A null entry from GetValues would throw here and leave the writer open.
                    Writer.WriteLine(tmp[j].ToString());
                }

            }
            Writer.Flush();
            Writer.Close();
            // The confirmation is shown only after the file has been closed successfully.
            MessageBox.Show("Текущая вкладка была сохранена в:" + Path);
            return true;
        }
        /// <summary>
        /// Загрузка вкладки
        /// </summary>
        /// <param name="MassRS">Всегда ref  ref RS485[] MassRS или по чем еще хранятся группы</param>
        /// <param name="Tab">Номер вкладки</param>
        /// <param name="Path">Путь к файлу</param>
        public bool LoadTab(ref RS485[][] MassRS, int Tab, string Path)
        {
            // Returns false and changes nothing when the file is absent.
            if (!System.IO.File.Exists(Path))
            {
                MessageBox.Show("Файл не существует:" + Path);
                return false;
            }
            try
            {
                Reader = new System.IO.StreamReader(Path);
            }
            catch
            {
                MessageBox.Show("Не могу открыть:" + Path);                
                return false;
            }
            object[] tmp;
            string str;
            // Groups are read in the tab's current order, and each stored name must match the
            // group at the same position.
            for (int i = 0; i < MassRS[Tab].Length; ++i)
            {
                str = Reader.ReadLine();
                if (str != MassRS[Tab][i].Name)
                {
                    MessageBox.Show("Ошибка на вкладке. Возможно были изменены группы на данной вкладке!");
                    Reader.Close();
                    return false;
                }
                // The line count per group comes from Count, so Count must equal the number of
                // values SaveTab wrote for that group or later lines shift and names mismatch.
                tmp = new object[MassRS[Tab][i].Count];
                for (int j = 0; j < MassRS[Tab][i].Count; ++j)
                {
                    tmp[j] = Reader.ReadLine();
                }
                // Each group is updated before the next one is checked, so a mismatch further on
                // leaves the earlier groups already loaded.
                MassRS[Tab][i].SetValues(tmp);
            }
            MessageBox.Show("Вкладка была загружена из файла:" + Path);
            Reader.Close();
            return true;
        }
        #endregion
    }
}
