/*
 * Exercises the board class directly, without a form: opening by index, error text, the read and
 * scan events, and digital inputs and outputs. Each test runs against the channel voltages that
 * BoardInputs sets, 0.5, 1.25, 2 and 3.5, and the expected values read them two to a module, so
 * module 0 gives 0.5 and 1.25 and module 1 gives 2 and 3.5.
 */
using System;
using System.Threading;
using Xunit;

namespace PCI3300.Tests
{
    public class BoardTests : BoardInputs
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own board; a field
        /// initializer runs before the BoardInputs constructor, so this board is opened before the
        /// channel voltages are set.
        /// </summary>
        readonly PCI3300_NET.PCI3300 board = PCI3300_NET.PCI3300.OpenBoard(0);

        [Fact]
        public void OpenBoardGivesABoardBelowTheCountAndNullAtTheCount()
        {
            Environment.SetEnvironmentVariable("PCI3300_BOARDS", "2");
            Assert.NotNull(PCI3300_NET.PCI3300.OpenBoard(0));
            Assert.NotNull(PCI3300_NET.PCI3300.OpenBoard(1));
            Assert.Null(PCI3300_NET.PCI3300.OpenBoard(2));
        }

        [Fact]
        public void GetLastErrorGivesTheTextOfARefusedCall()
        {
            double value;
            // These arguments are ones the board refuses with a nonzero code, which leaves error
            // text for GetLastError to return.
            Assert.NotEqual(0, board.Read1PressureChannel(0, 0, 0, 0, 0, 1, 60, 0, out value));
            Assert.False(string.IsNullOrEmpty(board.GetLastError()));
        }

        [Fact]
        public void ReadWithInterruptRaisesReadEventReceived()
        {
            int reads = 0;
            double value;
            board.ReadEventReceived += source => reads++;
            Assert.Equal(0, board.SetBoardIntRoutine());
            // With the interrupt routine set and the last argument 1, this read is expected to
            // raise the event exactly once and to give module 0, channel 1.
            Assert.Equal(0, board.Read1PressureChannel(0, 1, 0, 0, 0, 1, 160, 1, out value));
            board.ResetBoardIntRoutine();
            Assert.Equal(1.25, value);
            Assert.Equal(1, reads);
        }

        [Fact]
        public void ScanRaisesScanEventReceivedWithBothChannelVoltages()
        {
            // The scan event may come after the start call has returned, so the test waits on this
            // signal for up to ten seconds before checking what the handler stored.
            var scanned = new ManualResetEventSlim();
            double[] values = null;
            uint count = 0, modules = 0;
            board.ScanEventReceived += (handle, overflow, mask, args, argsSize) =>
            {
                values = args;
                count = argsSize;
                modules = mask;
                scanned.Set();
            };
            Assert.Equal(0, board.SetBoardIntRoutine());
            Assert.Equal(0, board.InitAndStartScanModuleAcquisition(1, 160, 0, 0, 0, 0, 0));
            Assert.True(scanned.Wait(TimeSpan.FromSeconds(10)));
            board.ResetBoardIntRoutine();
            Assert.Equal(new[] { 2.0, 3.5 }, values);
            Assert.Equal(2u, count);
            // The mask has one bit per module; scanning module 1 sets bit 1, which is 2.
            Assert.Equal(1u << 1, modules);
        }

        [Fact]
        public void DigitalInputsReadOneByOneAndAsAWhole()
        {
            // 10 is binary 1010, so channels 0 to 3 read 0, 1, 0, 1 and all four together read 10.
            Environment.SetEnvironmentVariable("PCI3300_DIGITAL_INPUTS", "10");
            byte value;
            for (byte channel = 0; channel < 4; channel++)
            {
                Assert.Equal(0, board.Read1DigitalInput(channel, out value));
                Assert.Equal((10 >> channel) & 1, value);
            }
            Assert.Equal(0, board.Read4DigitalInputs(out value));
            Assert.Equal(10, value);
        }

        [Fact]
        public void OutputSwitchedOnAndOffReadsBack()
        {
            byte status;
            Assert.Equal(0, board.SetDigitalOutputMemoryOn());
            Assert.Equal(0, board.Set1DigitalOutputOn(2));
            Assert.Equal(0, board.Get1DigitalOutputStatus(2, out status));
            Assert.Equal(1, status);
            Assert.Equal(0, board.Set1DigitalOutputOff(2));
            Assert.Equal(0, board.Get1DigitalOutputStatus(2, out status));
            Assert.Equal(0, status);
        }
    }
}
