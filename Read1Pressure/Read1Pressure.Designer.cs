namespace Read1Pressure
{
    partial class Read1Pressure
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Read1Pressure));
            this.sensorSensitivityLabel = new System.Windows.Forms.Label();
            this.sensorOffsetLabel = new System.Windows.Forms.Label();
            this.startButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.readWorker = new System.ComponentModel.BackgroundWorker();
            this.channelIndexComboBox = new System.Windows.Forms.ComboBox();
            this.moduleIndexComboBox = new System.Windows.Forms.ComboBox();
            this.channelIndexLabel = new System.Windows.Forms.Label();
            this.moduleIndexLabel = new System.Windows.Forms.Label();
            this.valueStringLabel = new System.Windows.Forms.Label();
            this.valueLabel = new System.Windows.Forms.Label();
            this.gainLabel = new System.Windows.Forms.Label();
            this.gainComboBox = new System.Windows.Forms.ComboBox();
            this.sensorSensibilityTextBox = new System.Windows.Forms.TextBox();
            this.sensorOffsetTextBox = new System.Windows.Forms.TextBox();
            this.displayPressureCheckBox = new System.Windows.Forms.CheckBox();
            this.convertingTimeLabel = new System.Windows.Forms.Label();
            this.convertingTimeComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // sensorSensitivityLabel
            // 
            this.sensorSensitivityLabel.AutoSize = true;
            this.sensorSensitivityLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensorSensitivityLabel.Location = new System.Drawing.Point(266, 42);
            this.sensorSensitivityLabel.Name = "sensorSensitivityLabel";
            this.sensorSensitivityLabel.Size = new System.Drawing.Size(122, 13);
            this.sensorSensitivityLabel.TabIndex = 0;
            this.sensorSensitivityLabel.Text = "Sensor sensibility (in mV)";
            // 
            // sensorOffsetLabel
            // 
            this.sensorOffsetLabel.AutoSize = true;
            this.sensorOffsetLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensorOffsetLabel.Location = new System.Drawing.Point(266, 69);
            this.sensorOffsetLabel.Name = "sensorOffsetLabel";
            this.sensorOffsetLabel.Size = new System.Drawing.Size(104, 13);
            this.sensorOffsetLabel.TabIndex = 1;
            this.sensorOffsetLabel.Text = "Sensor offset (in mV)";
            // 
            // startButton
            // 
            this.startButton.Location = new System.Drawing.Point(7, 122);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(75, 23);
            this.startButton.TabIndex = 6;
            this.startButton.Text = "Start";
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.Enabled = false;
            this.stopButton.Location = new System.Drawing.Point(88, 122);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(75, 23);
            this.stopButton.TabIndex = 7;
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // readWorker
            // 
            this.readWorker.WorkerReportsProgress = true;
            this.readWorker.WorkerSupportsCancellation = true;
            this.readWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.readWorker_DoWork);
            this.readWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.readWorker_ProgressChanged);
            this.readWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.readWorker_RunWorkerCompleted);
            // 
            // channelIndexComboBox
            // 
            this.channelIndexComboBox.FormattingEnabled = true;
            this.channelIndexComboBox.Items.AddRange(new object[] {
            "Channel 0",
            "Channel 1"});
            this.channelIndexComboBox.Location = new System.Drawing.Point(88, 39);
            this.channelIndexComboBox.Name = "channelIndexComboBox";
            this.channelIndexComboBox.Size = new System.Drawing.Size(121, 21);
            this.channelIndexComboBox.TabIndex = 13;
            // 
            // moduleIndexComboBox
            // 
            this.moduleIndexComboBox.FormattingEnabled = true;
            this.moduleIndexComboBox.Location = new System.Drawing.Point(88, 12);
            this.moduleIndexComboBox.Name = "moduleIndexComboBox";
            this.moduleIndexComboBox.Size = new System.Drawing.Size(121, 21);
            this.moduleIndexComboBox.TabIndex = 12;
            // 
            // channelIndexLabel
            // 
            this.channelIndexLabel.AutoSize = true;
            this.channelIndexLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.channelIndexLabel.Location = new System.Drawing.Point(4, 42);
            this.channelIndexLabel.Name = "channelIndexLabel";
            this.channelIndexLabel.Size = new System.Drawing.Size(74, 13);
            this.channelIndexLabel.TabIndex = 11;
            this.channelIndexLabel.Text = "Channel index";
            // 
            // moduleIndexLabel
            // 
            this.moduleIndexLabel.AutoSize = true;
            this.moduleIndexLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.moduleIndexLabel.Location = new System.Drawing.Point(4, 15);
            this.moduleIndexLabel.Name = "moduleIndexLabel";
            this.moduleIndexLabel.Size = new System.Drawing.Size(70, 13);
            this.moduleIndexLabel.TabIndex = 10;
            this.moduleIndexLabel.Text = "Module index";
            // 
            // valueStringLabel
            // 
            this.valueStringLabel.AutoSize = true;
            this.valueStringLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valueStringLabel.Location = new System.Drawing.Point(266, 127);
            this.valueStringLabel.Name = "valueStringLabel";
            this.valueStringLabel.Size = new System.Drawing.Size(34, 13);
            this.valueStringLabel.TabIndex = 14;
            this.valueStringLabel.Text = "Value";
            // 
            // valueLabel
            // 
            this.valueLabel.AutoSize = true;
            this.valueLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valueLabel.Location = new System.Drawing.Point(306, 122);
            this.valueLabel.Name = "valueLabel";
            this.valueLabel.Size = new System.Drawing.Size(20, 20);
            this.valueLabel.TabIndex = 15;
            this.valueLabel.Text = "- ";
            // 
            // gainLabel
            // 
            this.gainLabel.AutoSize = true;
            this.gainLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gainLabel.Location = new System.Drawing.Point(4, 95);
            this.gainLabel.Name = "gainLabel";
            this.gainLabel.Size = new System.Drawing.Size(29, 13);
            this.gainLabel.TabIndex = 16;
            this.gainLabel.Text = "Gain";
            // 
            // gainComboBox
            // 
            this.gainComboBox.FormattingEnabled = true;
            this.gainComboBox.Items.AddRange(new object[] {
            "x1",
            "x2",
            "x4",
            "x8",
            "x16",
            "x32",
            "x64",
            "x128"});
            this.gainComboBox.Location = new System.Drawing.Point(88, 92);
            this.gainComboBox.Name = "gainComboBox";
            this.gainComboBox.Size = new System.Drawing.Size(121, 21);
            this.gainComboBox.TabIndex = 17;
            // 
            // sensorSensibilityTextBox
            // 
            this.sensorSensibilityTextBox.Enabled = false;
            this.sensorSensibilityTextBox.Location = new System.Drawing.Point(407, 39);
            this.sensorSensibilityTextBox.Name = "sensorSensibilityTextBox";
            this.sensorSensibilityTextBox.Size = new System.Drawing.Size(121, 20);
            this.sensorSensibilityTextBox.TabIndex = 18;
            this.sensorSensibilityTextBox.Text = "1000";
            // 
            // sensorOffsetTextBox
            // 
            this.sensorOffsetTextBox.Enabled = false;
            this.sensorOffsetTextBox.Location = new System.Drawing.Point(407, 66);
            this.sensorOffsetTextBox.Name = "sensorOffsetTextBox";
            this.sensorOffsetTextBox.Size = new System.Drawing.Size(121, 20);
            this.sensorOffsetTextBox.TabIndex = 19;
            this.sensorOffsetTextBox.Text = "1000";
            // 
            // displayPressureCheckBox
            // 
            this.displayPressureCheckBox.AutoSize = true;
            this.displayPressureCheckBox.Location = new System.Drawing.Point(269, 16);
            this.displayPressureCheckBox.Name = "displayPressureCheckBox";
            this.displayPressureCheckBox.Size = new System.Drawing.Size(134, 17);
            this.displayPressureCheckBox.TabIndex = 20;
            this.displayPressureCheckBox.Text = "Display Pressure Value";
            this.displayPressureCheckBox.UseVisualStyleBackColor = true;
            this.displayPressureCheckBox.CheckedChanged += new System.EventHandler(this.displayPressureCheckBox_CheckedChanged);
            // 
            // convertingTimeLabel
            // 
            this.convertingTimeLabel.AutoSize = true;
            this.convertingTimeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.convertingTimeLabel.Location = new System.Drawing.Point(4, 69);
            this.convertingTimeLabel.Name = "convertingTimeLabel";
            this.convertingTimeLabel.Size = new System.Drawing.Size(80, 13);
            this.convertingTimeLabel.TabIndex = 24;
            this.convertingTimeLabel.Text = "Converting time";
            // 
            // convertingTimeComboBox
            // 
            this.convertingTimeComboBox.FormattingEnabled = true;
            this.convertingTimeComboBox.Items.AddRange(new object[] {
            "20 Hz",
            "40 Hz",
            "80 Hz",
            "160 Hz"});
            this.convertingTimeComboBox.Location = new System.Drawing.Point(88, 66);
            this.convertingTimeComboBox.Name = "convertingTimeComboBox";
            this.convertingTimeComboBox.Size = new System.Drawing.Size(121, 21);
            this.convertingTimeComboBox.TabIndex = 23;
            // 
            // Read1Pressure
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(537, 153);
            this.Controls.Add(this.convertingTimeLabel);
            this.Controls.Add(this.convertingTimeComboBox);
            this.Controls.Add(this.displayPressureCheckBox);
            this.Controls.Add(this.sensorOffsetTextBox);
            this.Controls.Add(this.sensorSensibilityTextBox);
            this.Controls.Add(this.gainComboBox);
            this.Controls.Add(this.gainLabel);
            this.Controls.Add(this.valueLabel);
            this.Controls.Add(this.valueStringLabel);
            this.Controls.Add(this.channelIndexComboBox);
            this.Controls.Add(this.moduleIndexComboBox);
            this.Controls.Add(this.channelIndexLabel);
            this.Controls.Add(this.moduleIndexLabel);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.sensorOffsetLabel);
            this.Controls.Add(this.sensorSensitivityLabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Read1Pressure";
            this.Text = "Sample: Read 1 Pressure";
            this.Load += new System.EventHandler(this.Read1Pressure_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label sensorSensitivityLabel;
        private System.Windows.Forms.Label sensorOffsetLabel;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Button stopButton;
        private System.ComponentModel.BackgroundWorker readWorker;
        private System.Windows.Forms.ComboBox channelIndexComboBox;
        private System.Windows.Forms.ComboBox moduleIndexComboBox;
        private System.Windows.Forms.Label channelIndexLabel;
        private System.Windows.Forms.Label moduleIndexLabel;
        private System.Windows.Forms.Label valueStringLabel;
        private System.Windows.Forms.Label valueLabel;
        private System.Windows.Forms.Label gainLabel;
        private System.Windows.Forms.ComboBox gainComboBox;
        private System.Windows.Forms.TextBox sensorSensibilityTextBox;
        private System.Windows.Forms.TextBox sensorOffsetTextBox;
        private System.Windows.Forms.CheckBox displayPressureCheckBox;
        private System.Windows.Forms.Label convertingTimeLabel;
        private System.Windows.Forms.ComboBox convertingTimeComboBox;
    }
}
