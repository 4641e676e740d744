using System;
using PCI3300_NET;
using Xunit;

namespace PCI3300.Tests
{
    public class BoardTests
    {
        [Fact]
        public void OpenBoardGivesABoardBelowTheCountAndNullAtTheCount()
        {
            Environment.SetEnvironmentVariable("PCI3300_BOARDS", "2");
            try
            {
                Assert.NotNull(PCI3300_NET.PCI3300.OpenBoard(0));
                Assert.NotNull(PCI3300_NET.PCI3300.OpenBoard(1));
                Assert.Null(PCI3300_NET.PCI3300.OpenBoard(2));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PCI3300_BOARDS", null);
            }
        }
    }
}
