/*
 * Lets the user pick a module, channel, gain and conversion rate, then polls one input of a
 * PCI3300 board on a BackgroundWorker and shows each reading. Loading the form opens board 0 and
 * fills the module list, and a failure at any step there shows a message and closes the form.
 * Start copies the selections into a ReadWorkerParams and hands it to the worker, which reads
 * about every 100 ms and sends each result back through ReportProgress: kind 2 carries a value,
 * kind 1 an error code. Stop only requests cancellation, and completion gives Start back.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;
using PCI3300_NET;

namespace Read1Pressure
{
    public partial class Read1Pressure : Form
    {
        /// <summary>
        /// Opened once in Read1Pressure_Load; the worker loop reads through this field rather than
        /// through the copy held in ReadWorkerParams.
        /// </summary>
        private PCI3300 board;
        private uint _numberOfModules;

        public Read1Pressure()
        {
            InitializeComponent();
        }

        private void Read1Pressure_Load(object sender, EventArgs e)
        {
            try
            {
                int errorCode;

                board = PCI3300.OpenBoard(0);
                if (board == null)
                {
                    MessageBox.Show("Error OpenBoard returned null");
                    Close();
                    return;
                }

                // A non-zero code means failure here and in the read loop; on success the count
                // fills the combo with 0 up to count-1, so a combo index equals the module index.
                errorCode = board.GetNumberOfModules(out this._numberOfModules);
                if (errorCode != 0)
                {
                    MessageBox.Show("GetNumberOfModules error : " + errorCode.ToString());
                    Close();
                    return;
                }

                // Add available module indexes to comboBox
                for (int i = 0; i < this._numberOfModules; i++)
                {
                    moduleIndexComboBox.Items.Add(i);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                Close();
                return;
            }

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            // With no modules found, no module is selected.
            moduleIndexComboBox.SelectedIndex = this._numberOfModules > 0 ? 0 : -1;
            channelIndexComboBox.SelectedIndex = 0;
            gainComboBox.SelectedIndex = 0;
            convertingTimeComboBox.SelectedIndex = 0;
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            ReadWorkerParams parameters = new ReadWorkerParams();

            // Combo indexes are cast straight to bytes; with no module listed, SelectedIndex is -1
            // and the unchecked cast gives 255.
            parameters.moduleIndex = (byte)moduleIndexComboBox.SelectedIndex;
            parameters.channelIndex = (byte)channelIndexComboBox.SelectedIndex;
            // Gain index 0..7 stands for x1..x128, so the board receives the index, e.g. x8 is
            // sent as 3.
            parameters.gain = (byte)gainComboBox.SelectedIndex;
            // Combo index 0..3 becomes 20, 40, 80 or 160, e.g. index 2 gives 80.
            parameters.convertingTime = (uint)((1 << convertingTimeComboBox.SelectedIndex) * 20);
            parameters.board = this.board;

            // dataFormat follows the checkbox: 1 when pressure display is on, otherwise 0;
            // ProgressChanged appends " V" only in the second case.
            if (displayPressureCheckBox.Checked)
            {
                parameters.dataFormat = 1;
            }
            else
            {
                parameters.dataFormat = 0;
            }

            try
            {
                // Both boxes are parsed even when disabled; a parse failure shows the exception
                // and nothing starts.
                parameters.sensorOffset = Convert.ToDouble(sensorOffsetTextBox.Text);
                parameters.sensorSensibility = Convert.ToDouble(sensorSensibilityTextBox.Text);
                if (parameters.sensorSensibility == 0.0)
                {
                    MessageBox.Show("Sensibility cannot be 0.0");
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return;
            }

            readWorker.RunWorkerAsync(parameters);

            // Start and the checkbox stay locked while reading; Start comes back only through the
            // error branch or RunWorkerCompleted.
            startButton.Enabled = false;
            stopButton.Enabled = true;
            displayPressureCheckBox.Enabled = false;
        }

        private void readWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            ReadWorkerParams param = (ReadWorkerParams)e.Argument;

            // Cancellation is checked once per pass, so a stop takes effect only after the current
            // sleep and read finish.
            while (true)
            {
                if (worker.CancellationPending)
                {
                    // User cancel
                    return;
                }

                Double value = 0.0;
                int errorCode = 0;

                // This pause adds to the board's conversion time in setting the polling period.
                Thread.Sleep(100);

                errorCode = board.Read1PressureChannel(
                    param.moduleIndex,
                    param.channelIndex,
                    param.gain,
                    param.dataFormat,
                    param.sensorOffset,
                    param.sensorSensibility,
                    param.convertingTime,
                    0,
                    out value);

                // After reporting the code as kind 1 the worker returns, which also raises
                // RunWorkerCompleted.
                if (errorCode != 0)
                {
                    worker.ReportProgress(1, errorCode);
                    return;
                }

                // ProgressPercentage is used as a message kind, not a percentage; the handler runs
                // on the UI thread.
                worker.ReportProgress(2, value);
            }
        }

        private void readWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 1)
            {
                MessageBox.Show("Error while reading Pressure : " +
                    (int)e.UserState);
                startButton.Enabled = true;
                stopButton.Enabled = false;
                displayPressureCheckBox.Enabled = true;
            }
            else if (e.ProgressPercentage == 2)
            {
                Double value = (Double)e.UserState;
                // Six decimals, e.g. a value of 0.0123 shows as "0.012300 V" when pressure display
                // is off.
                valueLabel.Text = String.Format("{0:0.000000}", value) + (displayPressureCheckBox.Checked ? "" : " V");
            }
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            // Only requests a stop; the worker may still deliver one more value. Start comes back
            // when the worker has ended.
            readWorker.CancelAsync();
            stopButton.Enabled = false;
        }

        private void readWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after every end of DoWork, whether by cancel or by error.
            startButton.Enabled = true;
            displayPressureCheckBox.Enabled = true;
        }

        private void displayPressureCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Offset and sensibility can be edited only while pressure display is selected.
            if (displayPressureCheckBox.Checked)
            {
                sensorOffsetTextBox.Enabled = true;
                sensorSensibilityTextBox.Enabled = true;
            }
            else
            {
                sensorOffsetTextBox.Enabled = false;
                sensorSensibilityTextBox.Enabled = false;
            }
        }
    }
}
