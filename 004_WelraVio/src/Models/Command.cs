using System.Drawing;

namespace WelraVio.Models
{
    /// <summary>
    /// One console button: its id ("Unit5"), the serial code from Touchdata.ini and the screen
    /// point from TouchdataIP.ini.
    /// </summary>
    public class Command
    {
        public string id;
        public string serialpoints;
        public Point IPpoints;
        public bool relative;
        public int timeout;
        public string description;

        public Command()
        {
        }

        public Command(Command _cmd)
        {
            id = _cmd.id;
            serialpoints = _cmd.serialpoints;
            IPpoints = _cmd.IPpoints;
            relative = _cmd.relative;
            timeout = _cmd.timeout;
            description = _cmd.description;
        }
    }
}
