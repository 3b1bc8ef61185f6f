using System;
using System.Linq;
using System.Diagnostics;

namespace MelroTec.Classes
{
    public class ProcessLimit
    {
        public bool ExceedLimit { get; private set; }
        public ProcessLimit(string processName, int processesNumberAccepted)
        {
            ExceedLimit = false;

            // The count includes this process itself, so with a limit of 1, a second copy sees 2
            // and exceeds it.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Count() > processesNumberAccepted)
            {
                // Application is running
                ExceedLimit = true;
            }
        }
    }
}
