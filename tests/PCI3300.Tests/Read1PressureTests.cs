/*
 * Drives the single-channel pressure reading program through its form, with the board reading the
 * voltages that BoardInputs sets. Each test starts the program with a FormRunner, sets controls on
 * the UI thread, starts a read and polls the value label until it shows the expected text. Every
 * Stop is followed by waiting for the read worker to go idle, because a start while it is still
 * busy is tested as a case of its own. Disposing the runner closes any message box left open and
 * checks that the program ended without an exception.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Xunit;
using Read1PressureForm = Read1Pressure.Read1Pressure;

namespace PCI3300.Tests
{
    public class Read1PressureTests : BoardInputs
    {
        static void Stop(FormRunner<Read1PressureForm> runner)
        {
            runner.Click("stopButton");
            // The worker belongs to the form, so IsBusy is read on the UI thread through Get and
            // polled until the read loop has ended.
            FormRunner<Read1PressureForm>.Until(() => !runner.Get(f => runner.Control<BackgroundWorker>("readWorker").IsBusy));
        }

        static void ReadsUntil(FormRunner<Read1PressureForm> runner, string value)
        {
            // Clearing the label first keeps a value left from an earlier read from ending the
            // wait at once.
            runner.Do(f => runner.Control<Label>("valueLabel").Text = "");
            runner.Click("startButton");
            FormRunner<Read1PressureForm>.Until(() => runner.Text("valueLabel") == value);
            Stop(runner);
        }

        [Fact]
        public void ShowsTheChosenChannelInVoltsThenAsPressure()
        {
            using (var runner = new FormRunner<Read1PressureForm>())
            {
                runner.Do(f =>
                {
                    runner.Control<ComboBox>("moduleIndexComboBox").SelectedIndex = 1;
                    runner.Control<ComboBox>("channelIndexComboBox").SelectedIndex = 1;
                });
                // Module 1, channel 1 is the fourth voltage, 3.5 V.
                ReadsUntil(runner, "3.500000 V");

                runner.Do(f =>
                {
                    runner.Control<CheckBox>("displayPressureCheckBox").Checked = true;
                    Assert.True(runner.Control<TextBox>("sensorSensibilityTextBox").Enabled);
                    runner.Control<TextBox>("sensorSensibilityTextBox").Text = "2";
                    runner.Control<TextBox>("sensorOffsetTextBox").Text = "500";
                });
                // The expected text matches (volts × 1000 − offset) / sensibility: (3500 − 500) /
                // 2 = 1500.
                ReadsUntil(runner, "1500.000000");
            }
        }

        [Fact]
        public void StartRightAfterStopWaitsForTheReadToEnd()
        {
            using (var runner = new FormRunner<Read1PressureForm>())
            {
                ReadsUntil(runner, "0.500000 V");
                runner.Click("startButton");
                runner.Do(f =>
                {
                    // Both clicks run in one UI call, so the second start comes while the worker
                    // of the first read may still be busy; the test then waits for Start to be
                    // enabled again and checks that reads still work.
                    runner.Control<Button>("stopButton").PerformClick();
                    runner.Control<Button>("startButton").PerformClick();
                });
                FormRunner<Read1PressureForm>.Until(() => runner.Get(f => runner.Control<Button>("startButton").Enabled));
                ReadsUntil(runner, "0.500000 V");
            }
        }

        [Fact]
        public void EveryConvertingTimeItemReadsWithoutError()
        {
            using (var runner = new FormRunner<Read1PressureForm>())
            {
                for (int item = 0; item < 4; item++)
                {
                    // Do waits for the UI call to finish, so the loop variable captured here still
                    // holds this pass's item when it runs.
                    runner.Do(f => runner.Control<ComboBox>("convertingTimeComboBox").SelectedIndex = item);
                    ReadsUntil(runner, "0.500000 V");
                }
            }
        }

        [Fact]
        public void ZeroOrNonNumericSensibilityIsRefusedAndNoReadStarts()
        {
            using (var runner = new FormRunner<Read1PressureForm>())
            {
                foreach (string sensibility in new[] { "0", "abc" })
                {
                    runner.Do(f => runner.Control<TextBox>("sensorSensibilityTextBox").Text = sensibility);
                    // ClickForMessage is used because the refused click shows a modal box, which
                    // would keep a plain Click from returning; for "abc" the text is expected to
                    // name the exception type.
                    Assert.Contains(sensibility == "0" ? "Sensibility cannot be 0.0" : "FormatException", runner.ClickForMessage("startButton"));
                    Assert.False(runner.Get(f => runner.Control<BackgroundWorker>("readWorker").IsBusy));
                    Assert.True(runner.Get(f => runner.Control<Button>("startButton").Enabled));
                }
            }
        }

        [Fact]
        public void ReadErrorIsShownAndStartComesBack()
        {
            using (var runner = new FormRunner<Read1PressureForm>())
            {
                runner.Do(f => runner.Control<ComboBox>("moduleIndexComboBox").SelectedIndex = 1);
                // The module count is lowered only after index 1 has been chosen, so the read of
                // module 1 is expected to fail with a negative code.
                Environment.SetEnvironmentVariable("PCI3300_MODULES", "1");
                runner.Click("startButton");

                Assert.StartsWith("Error while reading Pressure : -", runner.CloseMessage());
                FormRunner<Read1PressureForm>.Until(() => runner.Get(f => runner.Control<Button>("startButton").Enabled));
                Assert.False(runner.Get(f => runner.Control<Button>("stopButton").Enabled));
            }
        }

        [Fact]
        public void WithNoBoardItSaysSoAndCloses()
        {
            Environment.SetEnvironmentVariable("PCI3300_BOARDS", "0");
            // Load is not awaited: the program shows this box and then ends, so the test waits for
            // the box instead.
            using (var runner = new FormRunner<Read1PressureForm>(waitForLoad: false))
            {
                Assert.Equal("Error OpenBoard returned null", runner.CloseMessage());
                Assert.True(runner.Exited);
            }
        }
    }
}
