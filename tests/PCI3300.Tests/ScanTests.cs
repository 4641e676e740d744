/*
 * Drives the scan program, which reads both channels of one module, through its form. Tests choose
 * a module and options on the UI thread, start a scan and poll the two value labels, while the
 * module's acquisition status is read straight from the form's board object to see whether a scan
 * is still running, 0 meaning stopped. Settings the form refuses show a message box, which the
 * runner closes and whose text is compared. The last tests cover closing while scanning and
 * starting with no module or no board.
 */
using System;
using System.Windows.Forms;
using Xunit;
using ScanForm = Scan.Scan;

namespace PCI3300.Tests
{
    public class ScanTests : BoardInputs
    {
        static uint Status(PCI3300_NET.PCI3300 board, byte module)
        {
            uint status;
            // Status is read from the test thread, not through the UI thread; the tests expect 0
            // once a scan has stopped and 1 while a delayed scan is running.
            Assert.Equal(0, board.GetModuleAcquisitionStatus(module, out status));
            return status;
        }

        static uint Status(FormRunner<ScanForm> runner, byte module)
        {
            // The form keeps its board in a private field named board, reached by reflection.
            return Status(runner.Control<PCI3300_NET.PCI3300>("board"), module);
        }

        static void Shows(FormRunner<ScanForm> runner, string channel0, string channel1)
        {
            // Each Text call is a separate UI call, so both labels are read again on every poll
            // until they show the expected values together.
            FormRunner<ScanForm>.Until(() => runner.Text("pressureValue0Label") == channel0 && runner.Text("pressureValue1Label") == channel1);
        }

        static void StartContinuous(FormRunner<ScanForm> runner, byte module)
        {
            runner.Do(f =>
            {
                runner.Control<ComboBox>("moduleIndexComboBox").SelectedIndex = module;
                runner.Control<CheckBox>("continuousScanCheckBox").Checked = true;
            });
            runner.Click("startButton");
        }

        [Fact]
        public void ScansTheChosenModuleInVoltsThenAsPressure()
        {
            using (var runner = new FormRunner<ScanForm>())
            {
                StartContinuous(runner, 1);
                Shows(runner, "2.000000 V", "3.500000 V");
                runner.Click("stopButton");
                // Stop is expected to leave module 1 with no acquisition running.
                Assert.Equal(0u, Status(runner, 1));

                runner.Do(f =>
                {
                    runner.Control<CheckBox>("displayPressureCheckBox").Checked = true;
                    Assert.True(runner.Control<TextBox>("channel1SensorOffsetTextBox").Enabled);
                    runner.Control<TextBox>("channel0SensorSensibilityTextBox").Text = "2";
                    runner.Control<TextBox>("channel0SensorOffsetTextBox").Text = "1000";
                    runner.Control<TextBox>("channel1SensorSensibilityTextBox").Text = "4";
                    runner.Control<TextBox>("channel1SensorOffsetTextBox").Text = "500";
                });
                runner.Click("startButton");
                // Channel 0 gives (2000 − 1000) / 2 = 500 and channel 1 gives (3500 − 500) / 4 =
                // 750, matching (volts × 1000 − offset) / sensibility.
                Shows(runner, "500.000000", "750.000000");
                runner.Click("stopButton");
            }
        }

        [Fact]
        public void OneScanIsShownAndTheModuleStopsByItself()
        {
            using (var runner = new FormRunner<ScanForm>())
            {
                // Without the continuous box checked, one scan of module 0 is expected, after
                // which its status drops to 0 with no Stop click, so the status is polled.
                runner.Click("startButton");
                Shows(runner, "0.500000 V", "1.250000 V");
                FormRunner<ScanForm>.Until(() => Status(runner, 0) == 0);
            }
        }

        [Fact]
        public void DelayOfFivePeriodsInMsIsRefusedAndOneSecondIsTaken()
        {
            using (var runner = new FormRunner<ScanForm>())
            {
                runner.Do(f =>
                {
                    runner.Control<CheckBox>("delayCheckBox").Checked = true;
                    Assert.True(runner.Control<TextBox>("delayValueTextBox").Enabled);
                    runner.Control<TextBox>("delayValueTextBox").Text = "250";
                });
                Assert.Equal("Delay value must be greater than 5 * 1 / (converting time value)", runner.ClickForMessage("startButton"));
                Assert.Equal(0u, Status(runner, 0));
                Assert.True(runner.Get(f => runner.Control<Button>("startButton").Enabled));

                runner.Do(f =>
                {
                    runner.Control<ComboBox>("delayUnitComboBox").SelectedIndex = 1;
                    runner.Control<TextBox>("delayValueTextBox").Text = "1";
                    // Clicking inside Do means that a message box here would keep the UI call from
                    // answering and fail the test; none is expected, and the status right after is
                    // 1.
                    runner.Control<Button>("startButton").PerformClick();
                });
                Assert.Equal(1u, Status(runner, 0));
                runner.Click("stopButton");
            }
        }

        [Fact]
        public void ZeroSensibilityIsReportedAndTheScanStopped()
        {
            using (var runner = new FormRunner<ScanForm>())
            {
                runner.Do(f =>
                {
                    runner.Control<CheckBox>("displayPressureCheckBox").Checked = true;
                    runner.Control<TextBox>("channel1SensorSensibilityTextBox").Text = "0";
                });
                // Start is clicked with Click, which would time out if the click itself showed a
                // box, so the zero sensibility is expected to be reported later, while the scan
                // runs.
                StartContinuous(runner, 0);

                Assert.Equal("Error sensor sensibility cannot be 0.0", runner.CloseMessage());
                FormRunner<ScanForm>.Until(() => runner.Get(f => runner.Control<Button>("startButton").Enabled));
                Assert.Equal(0u, Status(runner, 0));
            }
        }

        [Fact]
        public void ClosingStopsTheScanAndResetsTheRoutine()
        {
            using (var runner = new FormRunner<ScanForm>())
            {
                // The board is taken before closing so it can still be used after the program has
                // ended.
                PCI3300_NET.PCI3300 board = runner.Control<PCI3300_NET.PCI3300>("board");
                StartContinuous(runner, 1);
                Shows(runner, "2.000000 V", "3.500000 V");
                runner.Do(f => f.Close());
                Assert.True(runner.Exited);
                Assert.Equal(0u, Status(board, 1));

                int scans = 0;
                board.ScanEventReceived += (handle, overflow, mask, args, argsSize) => scans++;
                // Started directly on the same board after the program closed; the status is
                // polled until this scan ends, and by then the handler added here is expected not
                // to have run.
                Assert.Equal(0, board.InitAndStartScanModuleAcquisition(1, 160, 0, 0, 0, 0, 0));
                FormRunner<ScanForm>.Until(() => Status(board, 1) == 0);
                Assert.Equal(0, scans);
            }
        }

        [Fact]
        public void WithNoModuleTheFormStillLoads()
        {
            // The module count is set before the program starts, so the form loads with no module
            // and its combo boxes must still get their first item.
            Environment.SetEnvironmentVariable("PCI3300_MODULES", "0");
            using (var runner = new FormRunner<ScanForm>())
            {
                Assert.Equal(0, runner.Get(f => runner.Control<ComboBox>("triggerComboBox").SelectedIndex));
                Assert.Equal(0, runner.Get(f => runner.Control<ComboBox>("delayUnitComboBox").SelectedIndex));
            }
        }

        [Fact]
        public void WithNoBoardItSaysSoAndCloses()
        {
            Environment.SetEnvironmentVariable("PCI3300_BOARDS", "0");
            // As with the single-read program, Load is not awaited; the message box comes and the
            // program ends.
            using (var runner = new FormRunner<ScanForm>(waitForLoad: false))
            {
                Assert.Equal("Error OpenBoard returned null", runner.CloseMessage());
                Assert.True(runner.Exited);
            }
        }
    }
}
