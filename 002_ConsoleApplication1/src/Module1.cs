using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;
using System.Text;

namespace ConsoleApplication1
{
    [StandardModule]
    sealed class Module1
    {
        [STAThread]
        public static void Main()
        {
            // StrCmp treats null and the empty string as equal, so a missing command line stops
            // here before Split runs.
            if (StringType.StrCmp(Interaction.Command(), null, false) == 0)
            {
                Console.Write("No parameter passed");
                return;
            }
            // The whole command line is split on commas only, so a path containing a comma shifts
            // the later arguments, and spaces around a comma stay part of the value.
            string[] paramArray = Interaction.Command().Split(new[] { ',' });
            // Empty pieces such as "a,,true" are rejected as well as fewer than three pieces.
            // Pieces beyond the third are echoed and then ignored.
            if (paramArray.Length < 3
                || StringType.StrCmp(paramArray[0], null, false) == 0
                || StringType.StrCmp(paramArray[1], null, false) == 0
                || StringType.StrCmp(paramArray[2], null, false) == 0)
            {
                Console.Write("No parameter passed");
                return;
            }
            for (int i = Information.LBound(paramArray, 1); i <= Information.UBound(paramArray, 1); i = checked(i + 1))
            {
                string text = "Parameter {0}{1}{2}{3}";
                object[] args = new object[4];
                args[0] = i;
                args[1] = " is ";
                args[2] = paramArray[i];
                args[3] = "\r\n";
                Console.Write(text, args);
            }
            Console.Write("\r\n");
            // Any third value other than one BooleanType can parse as true (such as "False" or
            // "0") selects the from-UTF-8 direction. Text it cannot parse throws, and nothing here
            // catches it.
            if (BooleanType.FromString(paramArray[2]))
            {
                Module1.ConvertTo_UTF8(paramArray[0], paramArray[1]);
                return;
            }
            Module1.ConvertFrom_UTF8(paramArray[0], paramArray[1]);
        }

        private static void ConvertTo_UTF8(string _source, string _destinatie)
        {
            Console.Write("Convert To UTF8");
            string text = null;
            try
            {
                // Encoding.Default lets a byte order mark in the source override the code page, so
                // a UTF-8 file with a BOM is still read as UTF-8.
                StreamReader streamReader = new StreamReader(_source, Encoding.Default);
                text = streamReader.ReadToEnd();
                Encoding currentEncoding = streamReader.CurrentEncoding;
                streamReader.Close();
            }
            catch (Exception ex)
            {
                // A failed read is reported and the destination is left as it was.
                ProjectData.SetProjectError(ex);
                Console.Write("\r\n{0}", ex.Message);
                ProjectData.ClearProjectError();
                return;
            }
            try
            {
                // Encoding.UTF8 writes a byte order mark at the start of the output.
                StreamWriter streamWriter = new StreamWriter(_destinatie, false, Encoding.UTF8);
                streamWriter.Write(text);
                streamWriter.Close();
            }
            catch (Exception ex2)
            {
                ProjectData.SetProjectError(ex2);
                Console.Write("\r\n{0}", ex2.Message);
                ProjectData.ClearProjectError();
            }
        }

        private static void ConvertFrom_UTF8(string _source, string _destinatie)
        {
            Console.Write("Convert From UTF8");
            string text = null;
            try
            {
                StreamReader streamReader = new StreamReader(_source, Encoding.UTF8);
                text = streamReader.ReadToEnd();
                streamReader.Close();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Console.Write("\r\n{0}", ex.Message);
                ProjectData.ClearProjectError();
                return;
            }
            try
            {
                StreamWriter streamWriter = new StreamWriter(_destinatie, false, Encoding.Default);
                streamWriter.Write(text);
                streamWriter.Close();
            }
            catch (Exception ex2)
            {
                ProjectData.SetProjectError(ex2);
                Console.Write("\r\n{0}", ex2.Message);
                ProjectData.ClearProjectError();
            }
        }
    }
}
