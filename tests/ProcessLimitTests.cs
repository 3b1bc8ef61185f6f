using MelroTec.Classes;
using Xunit;

namespace Tests
{
    public class ProcessLimitTests
    {
        [Fact]
        public void The_running_copies_itself_included_are_compared_with_the_number_accepted()
        {
            Assert.True(new ProcessLimit("Tests", 0).ExceedLimit);
            Assert.False(new ProcessLimit("Tests", 1).ExceedLimit);
        }
    }
}
