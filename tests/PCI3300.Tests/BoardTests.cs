using System;
using Xunit;

namespace PCI3300.Tests
{
    public class BoardTests : BoardInputs
    {
        [Fact]
        public void OpenBoardGivesABoardBelowTheCountAndNullAtTheCount()
        {
            Environment.SetEnvironmentVariable("PCI3300_BOARDS", "2");
            Assert.NotNull(PCI3300_NET.PCI3300.OpenBoard(0));
            Assert.NotNull(PCI3300_NET.PCI3300.OpenBoard(1));
            Assert.Null(PCI3300_NET.PCI3300.OpenBoard(2));
        }
    }
}
