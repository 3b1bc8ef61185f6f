/*
 * Appends timestamped, colour-coded HTML lines to one log file per day, named yyyyMMdd_log.html
 * under the static LogPath, and prunes old files in that directory. Both SaveLogFile overloads
 * build a span line and pass it to WriteFile, which appends under a process-wide lock.
 * CreatNewLogFile moves today's file aside and prunes by the date prefix in file names, while
 * DeleteAllLogs prunes by the same prefix with an age the caller chooses. LogPath must be set,
 * through the property or the constructor, before any call.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace WelraVio
{
    class LogFiles
    {
        static private string m_strLogPath;
        /// <summary>
        /// Shared by all writers so concurrent appends from different threads in this process do
        /// not interleave.
        /// </summary>
        static private object csFileLock = new object();

        public static string LogPath
        {
            set { m_strLogPath = value; }
            get { return m_strLogPath; }
        }

        /// <summary>
        /// The instance only sets the shared static path; all logging goes through static members.
        /// </summary>
        public LogFiles(string filePath)
        {
            m_strLogPath = filePath;
        }

        static public void SaveLogFile(byte[] _cmd, int _size, int _color)
        {
            string strLogMessage;
            string strLogPathFile;
            string strColor;

            strLogMessage = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss # ");
            // The first _size bytes are rendered as hyphen-separated hex, so {0x0A, 0xFF} becomes
            // "0A-FF".
            strLogMessage = strLogMessage + BitConverter.ToString(_cmd, 0, _size);

            // The file name uses the local date at the moment of writing, so entries after
            // midnight go to the next day's file.
            strLogPathFile = m_strLogPath + "/" + DateTime.Now.ToLocalTime().ToString("yyyyMMdd") + "_log.html";
            // Colour code 1 is red, 2 blue, 3 silver, 4 Orange, and any other value, including 0,
            // green.
            strColor = _color == 4 ? "Orange" : _color == 3 ? "silver" : _color == 2 ? "blue" : _color == 1 ? "red" : "green";
            strLogMessage = "<span style='color:" + strColor + "'>" + strLogMessage + "</span>";
            strLogMessage = strLogMessage + "</BR>";

            WriteFile(strLogPathFile, strLogMessage);
        }
        static public void SaveLogFile(string _message, int _color)
        {
            string strLogMessage;
            string strLogPathFile;
            string strColor;

            strLogMessage = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss ");
            strLogMessage = strLogMessage + _message;

            strLogPathFile = m_strLogPath + "/" + DateTime.Now.ToLocalTime().ToString("yyyyMMdd") + "_log.html";
            strColor = _color == 4 ? "Orange" : _color == 3 ? "silver" : _color == 2 ? "blue" : _color == 1 ? "red" : "green";
            strLogMessage = "<span style='color:" + strColor + "'>" + strLogMessage + "</span>";
            strLogMessage = strLogMessage + "</BR>";

            WriteFile(strLogPathFile, strLogMessage);
        }

        static private void WriteFile(string _path, string _content)
        {
            lock(csFileLock)
            {
                try
                {
                // Opened in append mode, creating the file if it is missing.
                using (StreamWriter writer = new StreamWriter(_path, true))
                    writer.Write(_content);
            }
            catch (Exception e)
            {
                throw e;
            }
            }
        }

        /// <summary>
        /// Переименовывает файл /Log/yyyyMMdd_log.html в /Log/yyyyMMdd_HHmmss_log.html.
        /// Если файла /Log/yyyyMMdd_log.html нет, то ничего не переименовывается.
        /// Файлы /Log/xxxxxxxx*.html, которые имеют возраст старше, чем 10 дней,
        /// удаляются.
        /// </summary>
        static public void CreatNewLogFile()
        {
            string strLogPath;
            string strRenamedLogPath;

            long lOldestKeptDate;

            strLogPath = m_strLogPath + "/" + DateTime.Now.ToLocalTime().ToString("yyyyMMdd") + "_log.html";
            strRenamedLogPath = m_strLogPath + "/" + DateTime.Now.ToLocalTime().ToString("yyyyMMdd_HHmmss") + "_log.html";

            // Проверяем есть ли исходный файл
            if (File.Exists(strLogPath))
            {
                // Перемещаем его в новый файл с именем по времени
                File.Move(strLogPath, strRenamedLogPath);
                File.Delete(strLogPath);
            }

            // Удалить старые файлы
            DateTime date = DateTime.Now;
            date = date.AddDays(-10);
            // The cutoff is the date ten days ago as a yyyyMMdd number, which orders the same way
            // as the dates themselves.
            long.TryParse(date.ToString("yyyyMMdd"), out lOldestKeptDate);
            foreach (var file in Directory.GetFiles(m_strLogPath, "*.html"))
            {
                string strFile = Path.GetFileName(file);
                try
                {
                    if (strFile.Length > 8)
                    {
                        long nFile = 0;
                        long.TryParse(strFile.Substring(0, 8), out nFile);
                        // A name whose first eight characters are not digits parses to 0 and is
                        // skipped by this check; renamed files with a time suffix keep the date
                        // prefix and are pruned the same way.
                        if(nFile > 2000)
                        if(lOldestKeptDate > nFile)
                            {
                                File.Delete(file);
                            }
                    }
                }
                catch (IOException e)
                {
                    // Only IO failures are caught; the message is logged in red to the current
                    // day's file and pruning continues.
                    SaveLogFile(e.Message, (int)CommonVariables.ColorSave.csRed);
                }
            }
        }

        public static void DeleteAllLogs(int _olderThenDays)
        {
            // Every file in the directory is considered, not only HTML logs.
            foreach (var file in Directory.GetFiles(m_strLogPath, "*.*"))
            {
                string strFile = Path.GetFileName(file);

                DateTime n = DateTime.Now;
                DateTime f;

                // The first eight characters are read as yyyy, MM and dd; Days counts whole days
                // since that date's midnight, so with _olderThenDays 10 a file goes once at least
                // 11 full days have passed.
                if (strFile.Length > 8)
                {
                    // A name that does not start with a date is left alone.
                    if (DateTime.TryParse(string.Format("{0}/{1}/{2}", strFile.Substring(0, 4), strFile.Substring(4, 2), strFile.Substring(6, 2)), out f)
                        && n.Subtract(f).Days > _olderThenDays)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch (Exception e)
                        {
                            // A failed delete is logged in red and the loop moves on to the next
                            // file.
                            SaveLogFile(string.Format("df - {0}", e.ToString()), (int)CommonVariables.ColorSave.csRed);
                        }
                    }
                }
            }
        }
    }
}
