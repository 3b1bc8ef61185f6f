/*
 * Converts a text file between the system default encoding and UTF-8, driven by a comma-separated
 * command line of source path, destination path and direction flag. Main validates and echoes the
 * parameters, then calls one of two converters. Each converter reads the whole source into memory,
 * then overwrites the destination. Errors are printed to the console rather than thrown.
 */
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
            // A missing command line stops here before Split runs.
            if (string.IsNullOrEmpty(Interaction.Command()))
            {
                Console.Write("No parameter passed");
                return;
            }
            // Every comma splits, so a path containing a comma shifts the fields. For example
            // "in.txt,out.txt,True" yields three fields.
            string[] paramArray = Interaction.Command().Split(new[] { ',' });
            if (paramArray.Length < 3
                || string.IsNullOrEmpty(paramArray[0])
                || string.IsNullOrEmpty(paramArray[1])
                || string.IsNullOrEmpty(paramArray[2]))
            {
                Console.Write("No parameter passed");
                return;
            }
            // Fields beyond the third are echoed here but otherwise ignored.
            for (int i = 0; i < paramArray.Length; i++)
            {
                Console.Write("Parameter {0} is {1}\r\n", i, paramArray[i]);
            }
            Console.Write("\r\n");
            // The third field goes through Visual Basic boolean conversion, and a true result
            // selects conversion to UTF-8.
            if (BooleanType.FromString(paramArray[2]))
            {
                Module1.ConvertTo_UTF8(paramArray[0], paramArray[1]);
                return;
            }
            Module1.ConvertFrom_UTF8(paramArray[0], paramArray[1]);
        }

        /// <summary>
        /// Decodes the source with Encoding.Default and re-encodes the text as UTF-8.
        /// </summary>
        private static void ConvertTo_UTF8(string _source, string _destinatie)
        {
            Console.Write("Convert To UTF8");
            string text = null;
            try
            {
                StreamReader streamReader = new StreamReader(_source, Encoding.Default);
                text = streamReader.ReadToEnd();
                streamReader.Close();
            }
            catch (Exception ex)
            {
                // A failed read is reported and the destination is left as it was.
                Console.Write("\r\n{0}", ex.Message);
                return;
            }
            try
            {
                // Passing false for append truncates any existing destination. Encoding.UTF8 makes
                // the writer emit a byte order mark.
                StreamWriter streamWriter = new StreamWriter(_destinatie, false, Encoding.UTF8);
                streamWriter.Write(text);
                streamWriter.Close();
            }
            catch (Exception ex2)
            {
                Console.Write("\r\n{0}", ex2.Message);
            }
        }

        /// <summary>
        /// Mirrors ConvertTo_UTF8 with the encodings swapped, so the source is decoded as UTF-8 and
        /// written with Encoding.Default.
        /// </summary>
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
                Console.Write("\r\n{0}", ex.Message);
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
                Console.Write("\r\n{0}", ex2.Message);
            }
        }
    }
}
