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

            // When processName is this program's own, the count includes this process itself, so
            // with a limit of 1, a second copy sees 2 and exceeds it.
            if (Process.GetProcessesByName(processName).Count() > processesNumberAccepted)
            {
                // Application is running
                ExceedLimit = true;
            }
        }
    }
}
