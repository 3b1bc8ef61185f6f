/*
 * ExceedLimit is true when more copies of the named program run than the number accepted. This
 * test process is one copy, so 0 is exceeded and 1 is not.
 */
using MelroTec.Classes;
using System.Diagnostics;
using Xunit;

namespace Tests
{
    public class ProcessLimitTests
    {
        [Fact]
        public void The_running_copies_of_the_named_program_are_compared_with_the_number_accepted()
        {
            string self = Process.GetCurrentProcess().ProcessName;
            Assert.True(new ProcessLimit(self, 0).ExceedLimit);
            Assert.False(new ProcessLimit(self, 1).ExceedLimit);
            // Another program's name counts that program's copies, not this one's.
            Assert.False(new ProcessLimit("NoSuchProgram", 0).ExceedLimit);
        }
    }
}
