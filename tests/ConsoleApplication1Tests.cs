/*
 * Runs ConsoleApplication1.exe as a child process. The command line is one comma-separated
 * argument: source, destination, and True or False for the direction. The tests compare the bytes
 * written and the text printed.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class ConsoleApplication1Tests
    {
        /// <summary>
        /// The program is expected beside the test binaries in Child.OutputDir.
        /// </summary>
        static readonly string Program = Path.Combine(Child.OutputDir, "ConsoleApplication1.exe");
        // The system code page of the child process: Latin-1 (.ci/run generates this locale).
        const string Latin1 = "LANG=de_DE.ISO-8859-1";
        static readonly byte[] Latin1Text = { (byte)'G', 0xE4, (byte)'r', (byte)'t', 0xE9, (byte)'\n' };
        static readonly byte[] Utf8Text = { (byte)'G', 0xC3, 0xA4, (byte)'r', (byte)'t', 0xC3, 0xA9, (byte)'\n' };
        /// <summary>
        /// Expected at the start of the True direction's output only.
        /// </summary>
        static readonly byte[] Bom = { 0xEF, 0xBB, 0xBF };

        [Fact]
        public void True_converts_the_system_code_page_to_utf8_with_a_byte_order_mark()
        {
            string dir = Child.NewFolder();
            File.WriteAllBytes(Path.Combine(dir, "in.txt"), Latin1Text);
            string output;
            // The Latin1 environment entry sets the code page the child converts to or from.
            Child.Run(Program, string.Format("{0}/in.txt,{0}/out.txt,True", dir), out output, Latin1);
            Assert.Contains("Convert To UTF8", output);
            // Output is the byte order mark followed by Utf8Text.
            Assert.Equal(Bom.Concat(Utf8Text), File.ReadAllBytes(Path.Combine(dir, "out.txt")));
            // A source that cannot be read is reported, and the destination stays as it was.
            Child.Run(Program, string.Format("{0}/missing.txt,{0}/out.txt,True", dir), out output, Latin1);
            Assert.Contains("Could not find file", output);
            Assert.Equal(Bom.Concat(Utf8Text), File.ReadAllBytes(Path.Combine(dir, "out.txt")));
        }

        [Fact]
        public void False_converts_utf8_to_the_system_code_page()
        {
            string dir = Child.NewFolder();
            File.WriteAllBytes(Path.Combine(dir, "in.txt"), Utf8Text);
            string output;
            Child.Run(Program, string.Format("{0}/in.txt,{0}/out.txt,False", dir), out output, Latin1);
            Assert.Contains("Convert From UTF8", output);
            // The False direction writes no byte order mark.
            Assert.Equal(Latin1Text, File.ReadAllBytes(Path.Combine(dir, "out.txt")));
            // A source that cannot be read is reported, and the destination stays as it was.
            Child.Run(Program, string.Format("{0}/missing.txt,{0}/out.txt,False", dir), out output, Latin1);
            Assert.Contains("Could not find file", output);
            Assert.Equal(Latin1Text, File.ReadAllBytes(Path.Combine(dir, "out.txt")));
        }

        [Fact]
        public void No_command_line_too_few_pieces_or_an_empty_piece_prints_no_parameter_passed()
        {
            // Cases: an empty command line, only two pieces, and an empty middle piece. All three
            // print exactly this text.
            foreach (string args in new[] { "", "a.txt,b.txt", "a.txt,,True" })
            {
                string output;
                // Run without the locale entry, since no conversion happens.
                Child.Run(Program, args, out output);
                Assert.Equal("No parameter passed", output);
            }
        }
    }
}
