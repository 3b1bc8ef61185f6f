/*
 * Loads the ini through the static Config. LoadFile returns "" on success, or an error text whose
 * first words name the bad setting.
 */
using System.IO;
using WelraVio;
using Xunit;

namespace Tests
{
    public class ConfigTests
    {
        [Fact]
        public void A_missing_ini_gives_the_defaults_and_a_wrong_mouse_move_type_is_reported()
        {
            string ini = Path.Combine(Child.NewFolder(), "IZNetHeidiScreen.ini");
            // A file that does not exist is not an error: the defaults apply, such as port 8888
            // and ComPort 5.
            Assert.Equal("", Config.LoadFile(ini));
            Assert.Equal(Const.MMT_RELATIVE, Config.MouseMoveType);
            Assert.Equal(8888, Config.IPPort);
            Assert.Equal(5, Config.ComPort_DorleVo);

            File.WriteAllText(ini, "[General]\nMouseMoveType=Sideways\nActionTimeout=7\n");
            Assert.StartsWith("Incorect MouseMoveType value!", Config.LoadFile(ini));
            // Settings read after MouseMoveType keep their earlier values.
            Assert.Equal(120, Config.ActionTimeout);
        }
    }
}
