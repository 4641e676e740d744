/*
 * A Windows Forms window that opens PCI3300 board index 0, lists its modules, and starts or stops
 * a scan acquisition on the chosen module. It shows the first two channel values either in volts
 * or as converted pressure. Load opens the board, installs its interrupt routine, reads the module
 * count and subscribes to the scan event. Start validates the delay against the rate, copies the
 * sensor settings into fields, starts the acquisition and locks the configuration controls. The
 * scan handler reads those sensor fields to update the two value labels. Stop unlocks the
 * controls, and FormClosing stops every module index and resets the interrupt routine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using PCI3300_NET;

namespace Scan
{
    public class Scan : Form
    {
        #region Designer Code
        
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Label convertingTimeLabel;
        private System.Windows.Forms.ComboBox convertingTimeComboBox;
        private System.Windows.Forms.ComboBox moduleIndexComboBox;
        private System.Windows.Forms.Label moduleIndexLabel;
        private System.Windows.Forms.CheckBox displayPressureCheckBox;
        private System.Windows.Forms.TextBox channel0SensorOffsetTextBox;
        private System.Windows.Forms.TextBox channel0SensorSensibilityTextBox;
        private System.Windows.Forms.Label sensorOffsetLabel;
        private System.Windows.Forms.Label sensorSensitivityLabel;
        private System.Windows.Forms.TextBox channel1SensorOffsetTextBox;
        private System.Windows.Forms.TextBox channel1SensorSensibilityTextBox;
        private System.Windows.Forms.Label channel0Label;
        private System.Windows.Forms.Label channel1Label;
        private System.Windows.Forms.CheckBox delayCheckBox;
        private System.Windows.Forms.ComboBox delayUnitComboBox;
        private System.Windows.Forms.Label delayUnitLabel;
        private System.Windows.Forms.Label delayValueLabel;
        private System.Windows.Forms.TextBox delayValueTextBox;
        private System.Windows.Forms.GroupBox sensorGroupBox;
        private System.Windows.Forms.GroupBox delayGroupBox;
        private System.Windows.Forms.GroupBox moduleConfigurationGroupbox;
        private System.Windows.Forms.CheckBox continuousScanCheckBox;
        private System.Windows.Forms.GroupBox controlGroupBox;
        private System.Windows.Forms.Label triggerConfigurationLabel;
        private System.Windows.Forms.ComboBox triggerComboBox;
        private System.Windows.Forms.Label channel0ValueLabel;
        private System.Windows.Forms.Label pressureValue0Label;
        private System.Windows.Forms.Label channel1ValueLabel;
        private System.Windows.Forms.Label pressureValue1Label;
        private System.Windows.Forms.GroupBox valueGroupBox;

        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Scan));
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.startButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.convertingTimeLabel = new System.Windows.Forms.Label();
            this.convertingTimeComboBox = new System.Windows.Forms.ComboBox();
            this.moduleIndexComboBox = new System.Windows.Forms.ComboBox();
            this.moduleIndexLabel = new System.Windows.Forms.Label();
            this.displayPressureCheckBox = new System.Windows.Forms.CheckBox();
            this.channel0SensorOffsetTextBox = new System.Windows.Forms.TextBox();
            this.channel0SensorSensibilityTextBox = new System.Windows.Forms.TextBox();
            this.sensorOffsetLabel = new System.Windows.Forms.Label();
            this.sensorSensitivityLabel = new System.Windows.Forms.Label();
            this.channel1SensorOffsetTextBox = new System.Windows.Forms.TextBox();
            this.channel1SensorSensibilityTextBox = new System.Windows.Forms.TextBox();
            this.channel0Label = new System.Windows.Forms.Label();
            this.channel1Label = new System.Windows.Forms.Label();
            this.delayCheckBox = new System.Windows.Forms.CheckBox();
            this.delayUnitComboBox = new System.Windows.Forms.ComboBox();
            this.delayUnitLabel = new System.Windows.Forms.Label();
            this.delayValueLabel = new System.Windows.Forms.Label();
            this.delayValueTextBox = new System.Windows.Forms.TextBox();
            this.sensorGroupBox = new System.Windows.Forms.GroupBox();
            this.delayGroupBox = new System.Windows.Forms.GroupBox();
            this.moduleConfigurationGroupbox = new System.Windows.Forms.GroupBox();
            this.triggerConfigurationLabel = new System.Windows.Forms.Label();
            this.triggerComboBox = new System.Windows.Forms.ComboBox();
            this.continuousScanCheckBox = new System.Windows.Forms.CheckBox();
            this.controlGroupBox = new System.Windows.Forms.GroupBox();
            this.channel0ValueLabel = new System.Windows.Forms.Label();
            this.pressureValue0Label = new System.Windows.Forms.Label();
            this.channel1ValueLabel = new System.Windows.Forms.Label();
            this.pressureValue1Label = new System.Windows.Forms.Label();
            this.valueGroupBox = new System.Windows.Forms.GroupBox();
            this.sensorGroupBox.SuspendLayout();
            this.delayGroupBox.SuspendLayout();
            this.moduleConfigurationGroupbox.SuspendLayout();
            this.controlGroupBox.SuspendLayout();
            this.valueGroupBox.SuspendLayout();
            this.SuspendLayout();
            //
            // tabPage3
            //
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(1047, 155);
            this.tabPage3.TabIndex = 0;
            this.tabPage3.Text = "tabPage1";
            this.tabPage3.UseVisualStyleBackColor = true;
            //
            // tabPage4
            //
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(1047, 155);
            this.tabPage4.TabIndex = 1;
            this.tabPage4.Text = "tabPage2";
            this.tabPage4.UseVisualStyleBackColor = true;
            //
            // startButton
            //
            this.startButton.Location = new System.Drawing.Point(7, 39);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(105, 22);
            this.startButton.TabIndex = 11;
            this.startButton.Text = "Start";
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            //
            // stopButton
            //
            this.stopButton.Enabled = false;
            this.stopButton.Location = new System.Drawing.Point(118, 39);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(100, 22);
            this.stopButton.TabIndex = 12;
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            //
            // convertingTimeLabel
            //
            this.convertingTimeLabel.AutoSize = true;
            this.convertingTimeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.convertingTimeLabel.Location = new System.Drawing.Point(6, 46);
            this.convertingTimeLabel.Name = "convertingTimeLabel";
            this.convertingTimeLabel.Size = new System.Drawing.Size(80, 13);
            this.convertingTimeLabel.TabIndex = 32;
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
            this.convertingTimeComboBox.Location = new System.Drawing.Point(115, 43);
            this.convertingTimeComboBox.Name = "convertingTimeComboBox";
            this.convertingTimeComboBox.Size = new System.Drawing.Size(121, 21);
            this.convertingTimeComboBox.TabIndex = 31;
            //
            // moduleIndexComboBox
            //
            this.moduleIndexComboBox.FormattingEnabled = true;
            this.moduleIndexComboBox.Location = new System.Drawing.Point(115, 14);
            this.moduleIndexComboBox.Name = "moduleIndexComboBox";
            this.moduleIndexComboBox.Size = new System.Drawing.Size(121, 21);
            this.moduleIndexComboBox.TabIndex = 27;
            //
            // moduleIndexLabel
            //
            this.moduleIndexLabel.AutoSize = true;
            this.moduleIndexLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.moduleIndexLabel.Location = new System.Drawing.Point(6, 17);
            this.moduleIndexLabel.Name = "moduleIndexLabel";
            this.moduleIndexLabel.Size = new System.Drawing.Size(70, 13);
            this.moduleIndexLabel.TabIndex = 25;
            this.moduleIndexLabel.Text = "Module index";
            //
            // displayPressureCheckBox
            //
            this.displayPressureCheckBox.AutoSize = true;
            this.displayPressureCheckBox.Location = new System.Drawing.Point(11, 23);
            this.displayPressureCheckBox.Name = "displayPressureCheckBox";
            this.displayPressureCheckBox.Size = new System.Drawing.Size(134, 17);
            this.displayPressureCheckBox.TabIndex = 37;
            this.displayPressureCheckBox.Text = "Display Pressure Value";
            this.displayPressureCheckBox.UseVisualStyleBackColor = true;
            this.displayPressureCheckBox.CheckedChanged += new System.EventHandler(this.displayPressureCheckBox_CheckedChanged);
            //
            // channel0SensorOffsetTextBox
            //
            this.channel0SensorOffsetTextBox.Enabled = false;
            this.channel0SensorOffsetTextBox.Location = new System.Drawing.Point(160, 70);
            this.channel0SensorOffsetTextBox.Name = "channel0SensorOffsetTextBox";
            this.channel0SensorOffsetTextBox.Size = new System.Drawing.Size(73, 20);
            this.channel0SensorOffsetTextBox.TabIndex = 36;
            this.channel0SensorOffsetTextBox.Text = "0";
            //
            // channel0SensorSensibilityTextBox
            //
            this.channel0SensorSensibilityTextBox.Enabled = false;
            this.channel0SensorSensibilityTextBox.Location = new System.Drawing.Point(160, 43);
            this.channel0SensorSensibilityTextBox.Name = "channel0SensorSensibilityTextBox";
            this.channel0SensorSensibilityTextBox.Size = new System.Drawing.Size(73, 20);
            this.channel0SensorSensibilityTextBox.TabIndex = 35;
            this.channel0SensorSensibilityTextBox.Text = "1";
            //
            // sensorOffsetLabel
            //
            this.sensorOffsetLabel.AutoSize = true;
            this.sensorOffsetLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensorOffsetLabel.Location = new System.Drawing.Point(27, 73);
            this.sensorOffsetLabel.Name = "sensorOffsetLabel";
            this.sensorOffsetLabel.Size = new System.Drawing.Size(104, 13);
            this.sensorOffsetLabel.TabIndex = 34;
            this.sensorOffsetLabel.Text = "Sensor offset (in mV)";
            //
            // sensorSensitivityLabel
            //
            this.sensorSensitivityLabel.AutoSize = true;
            this.sensorSensitivityLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sensorSensitivityLabel.Location = new System.Drawing.Point(27, 46);
            this.sensorSensitivityLabel.Name = "sensorSensitivityLabel";
            this.sensorSensitivityLabel.Size = new System.Drawing.Size(122, 13);
            this.sensorSensitivityLabel.TabIndex = 33;
            this.sensorSensitivityLabel.Text = "Sensor sensibility (in mV)";
            //
            // channel1SensorOffsetTextBox
            //
            this.channel1SensorOffsetTextBox.Enabled = false;
            this.channel1SensorOffsetTextBox.Location = new System.Drawing.Point(247, 70);
            this.channel1SensorOffsetTextBox.Name = "channel1SensorOffsetTextBox";
            this.channel1SensorOffsetTextBox.Size = new System.Drawing.Size(73, 20);
            this.channel1SensorOffsetTextBox.TabIndex = 39;
            this.channel1SensorOffsetTextBox.Text = "0";
            //
            // channel1SensorSensibilityTextBox
            //
            this.channel1SensorSensibilityTextBox.Enabled = false;
            this.channel1SensorSensibilityTextBox.Location = new System.Drawing.Point(247, 43);
            this.channel1SensorSensibilityTextBox.Name = "channel1SensorSensibilityTextBox";
            this.channel1SensorSensibilityTextBox.Size = new System.Drawing.Size(73, 20);
            this.channel1SensorSensibilityTextBox.TabIndex = 38;
            this.channel1SensorSensibilityTextBox.Text = "1";
            //
            // channel0Label
            //
            this.channel0Label.AutoSize = true;
            this.channel0Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.channel0Label.Location = new System.Drawing.Point(157, 24);
            this.channel0Label.Name = "channel0Label";
            this.channel0Label.Size = new System.Drawing.Size(55, 13);
            this.channel0Label.TabIndex = 40;
            this.channel0Label.Text = "Channel 0";
            //
            // channel1Label
            //
            this.channel1Label.AutoSize = true;
            this.channel1Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.channel1Label.Location = new System.Drawing.Point(246, 24);
            this.channel1Label.Name = "channel1Label";
            this.channel1Label.Size = new System.Drawing.Size(55, 13);
            this.channel1Label.TabIndex = 41;
            this.channel1Label.Text = "Channel 1";
            //
            // delayCheckBox
            //
            this.delayCheckBox.AutoSize = true;
            this.delayCheckBox.Location = new System.Drawing.Point(6, 19);
            this.delayCheckBox.Name = "delayCheckBox";
            this.delayCheckBox.Size = new System.Drawing.Size(73, 17);
            this.delayCheckBox.TabIndex = 43;
            this.delayCheckBox.Text = "Use delay";
            this.delayCheckBox.UseVisualStyleBackColor = true;
            this.delayCheckBox.CheckedChanged += new System.EventHandler(this.delayCheckBox_CheckedChanged);
            //
            // delayUnitComboBox
            //
            this.delayUnitComboBox.Enabled = false;
            this.delayUnitComboBox.FormattingEnabled = true;
            this.delayUnitComboBox.Items.AddRange(new object[] {
            "ms",
            "s"});
            this.delayUnitComboBox.Location = new System.Drawing.Point(94, 38);
            this.delayUnitComboBox.Name = "delayUnitComboBox";
            this.delayUnitComboBox.Size = new System.Drawing.Size(124, 21);
            this.delayUnitComboBox.TabIndex = 44;
            //
            // delayUnitLabel
            //
            this.delayUnitLabel.AutoSize = true;
            this.delayUnitLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.delayUnitLabel.Location = new System.Drawing.Point(25, 41);
            this.delayUnitLabel.Name = "delayUnitLabel";
            this.delayUnitLabel.Size = new System.Drawing.Size(54, 13);
            this.delayUnitLabel.TabIndex = 45;
            this.delayUnitLabel.Text = "Delay unit";
            //
            // delayValueLabel
            //
            this.delayValueLabel.AutoSize = true;
            this.delayValueLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.delayValueLabel.Location = new System.Drawing.Point(25, 68);
            this.delayValueLabel.Name = "delayValueLabel";
            this.delayValueLabel.Size = new System.Drawing.Size(63, 13);
            this.delayValueLabel.TabIndex = 47;
            this.delayValueLabel.Text = "Delay value";
            //
            // delayValueTextBox
            //
            this.delayValueTextBox.Enabled = false;
            this.delayValueTextBox.Location = new System.Drawing.Point(94, 65);
            this.delayValueTextBox.Name = "delayValueTextBox";
            this.delayValueTextBox.Size = new System.Drawing.Size(124, 20);
            this.delayValueTextBox.TabIndex = 46;
            this.delayValueTextBox.Text = "1";
            //
            // sensorGroupBox
            //
            this.sensorGroupBox.Controls.Add(this.displayPressureCheckBox);
            this.sensorGroupBox.Controls.Add(this.sensorSensitivityLabel);
            this.sensorGroupBox.Controls.Add(this.channel0Label);
            this.sensorGroupBox.Controls.Add(this.sensorOffsetLabel);
            this.sensorGroupBox.Controls.Add(this.channel1SensorOffsetTextBox);
            this.sensorGroupBox.Controls.Add(this.channel0SensorSensibilityTextBox);
            this.sensorGroupBox.Controls.Add(this.channel1Label);
            this.sensorGroupBox.Controls.Add(this.channel0SensorOffsetTextBox);
            this.sensorGroupBox.Controls.Add(this.channel1SensorSensibilityTextBox);
            this.sensorGroupBox.Location = new System.Drawing.Point(265, 12);
            this.sensorGroupBox.Name = "sensorGroupBox";
            this.sensorGroupBox.Size = new System.Drawing.Size(329, 100);
            this.sensorGroupBox.TabIndex = 49;
            this.sensorGroupBox.TabStop = false;
            this.sensorGroupBox.Text = "Sensor properties";
            //
            // delayGroupBox
            //
            this.delayGroupBox.Controls.Add(this.delayCheckBox);
            this.delayGroupBox.Controls.Add(this.delayUnitComboBox);
            this.delayGroupBox.Controls.Add(this.delayValueLabel);
            this.delayGroupBox.Controls.Add(this.delayUnitLabel);
            this.delayGroupBox.Controls.Add(this.delayValueTextBox);
            this.delayGroupBox.Location = new System.Drawing.Point(600, 12);
            this.delayGroupBox.Name = "delayGroupBox";
            this.delayGroupBox.Size = new System.Drawing.Size(224, 100);
            this.delayGroupBox.TabIndex = 50;
            this.delayGroupBox.TabStop = false;
            this.delayGroupBox.Text = "Delay configuration";
            //
            // moduleConfigurationGroupbox
            //
            this.moduleConfigurationGroupbox.Controls.Add(this.triggerConfigurationLabel);
            this.moduleConfigurationGroupbox.Controls.Add(this.triggerComboBox);
            this.moduleConfigurationGroupbox.Controls.Add(this.moduleIndexLabel);
            this.moduleConfigurationGroupbox.Controls.Add(this.convertingTimeLabel);
            this.moduleConfigurationGroupbox.Controls.Add(this.convertingTimeComboBox);
            this.moduleConfigurationGroupbox.Controls.Add(this.moduleIndexComboBox);
            this.moduleConfigurationGroupbox.Location = new System.Drawing.Point(12, 12);
            this.moduleConfigurationGroupbox.Name = "moduleConfigurationGroupbox";
            this.moduleConfigurationGroupbox.Size = new System.Drawing.Size(247, 100);
            this.moduleConfigurationGroupbox.TabIndex = 42;
            this.moduleConfigurationGroupbox.TabStop = false;
            this.moduleConfigurationGroupbox.Text = "Module configuration";
            //
            // triggerConfigurationLabel
            //
            this.triggerConfigurationLabel.AutoSize = true;
            this.triggerConfigurationLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.triggerConfigurationLabel.Location = new System.Drawing.Point(6, 73);
            this.triggerConfigurationLabel.Name = "triggerConfigurationLabel";
            this.triggerConfigurationLabel.Size = new System.Drawing.Size(104, 13);
            this.triggerConfigurationLabel.TabIndex = 34;
            this.triggerConfigurationLabel.Text = "Trigger configuration";
            //
            // triggerComboBox
            //
            this.triggerComboBox.FormattingEnabled = true;
            this.triggerComboBox.Items.AddRange(new object[] {
            "Disabled",
            "Rising edges",
            "Falling edges",
            "Both edges"});
            this.triggerComboBox.Location = new System.Drawing.Point(115, 70);
            this.triggerComboBox.Name = "triggerComboBox";
            this.triggerComboBox.Size = new System.Drawing.Size(121, 21);
            this.triggerComboBox.TabIndex = 33;
            //
            // continuousScanCheckBox
            //
            this.continuousScanCheckBox.AutoSize = true;
            this.continuousScanCheckBox.Location = new System.Drawing.Point(7, 16);
            this.continuousScanCheckBox.Name = "continuousScanCheckBox";
            this.continuousScanCheckBox.Size = new System.Drawing.Size(105, 17);
            this.continuousScanCheckBox.TabIndex = 38;
            this.continuousScanCheckBox.Text = "Continuous scan";
            this.continuousScanCheckBox.UseVisualStyleBackColor = true;
            //
            // controlGroupBox
            //
            this.controlGroupBox.Controls.Add(this.continuousScanCheckBox);
            this.controlGroupBox.Controls.Add(this.startButton);
            this.controlGroupBox.Controls.Add(this.stopButton);
            this.controlGroupBox.Location = new System.Drawing.Point(600, 112);
            this.controlGroupBox.Name = "controlGroupBox";
            this.controlGroupBox.Size = new System.Drawing.Size(224, 68);
            this.controlGroupBox.TabIndex = 51;
            this.controlGroupBox.TabStop = false;
            this.controlGroupBox.Text = "Controls";
            //
            // channel0ValueLabel
            //
            this.channel0ValueLabel.AutoSize = true;
            this.channel0ValueLabel.Location = new System.Drawing.Point(16, 28);
            this.channel0ValueLabel.Name = "channel0ValueLabel";
            this.channel0ValueLabel.Size = new System.Drawing.Size(55, 13);
            this.channel0ValueLabel.TabIndex = 2;
            this.channel0ValueLabel.Text = "Channel 0";
            //
            // pressureValue0Label
            //
            this.pressureValue0Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pressureValue0Label.Location = new System.Drawing.Point(92, 19);
            this.pressureValue0Label.Name = "pressureValue0Label";
            this.pressureValue0Label.Size = new System.Drawing.Size(155, 31);
            this.pressureValue0Label.TabIndex = 3;
            this.pressureValue0Label.Text = "-";
            this.pressureValue0Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // channel1ValueLabel
            //
            this.channel1ValueLabel.AutoSize = true;
            this.channel1ValueLabel.Location = new System.Drawing.Point(280, 28);
            this.channel1ValueLabel.Name = "channel1ValueLabel";
            this.channel1ValueLabel.Size = new System.Drawing.Size(55, 13);
            this.channel1ValueLabel.TabIndex = 4;
            this.channel1ValueLabel.Text = "Channel 1";
            //
            // pressureValue1Label
            //
            this.pressureValue1Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pressureValue1Label.Location = new System.Drawing.Point(380, 19);
            this.pressureValue1Label.Name = "pressureValue1Label";
            this.pressureValue1Label.Size = new System.Drawing.Size(155, 31);
            this.pressureValue1Label.TabIndex = 5;
            this.pressureValue1Label.Text = "-";
            this.pressureValue1Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // valueGroupBox
            //
            this.valueGroupBox.Controls.Add(this.pressureValue1Label);
            this.valueGroupBox.Controls.Add(this.channel0ValueLabel);
            this.valueGroupBox.Controls.Add(this.channel1ValueLabel);
            this.valueGroupBox.Controls.Add(this.pressureValue0Label);
            this.valueGroupBox.Location = new System.Drawing.Point(12, 112);
            this.valueGroupBox.Name = "valueGroupBox";
            this.valueGroupBox.Size = new System.Drawing.Size(582, 62);
            this.valueGroupBox.TabIndex = 52;
            this.valueGroupBox.TabStop = false;
            this.valueGroupBox.Text = "Values";
            //
            // Scan
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(841, 190);
            this.Controls.Add(this.valueGroupBox);
            this.Controls.Add(this.controlGroupBox);
            this.Controls.Add(this.moduleConfigurationGroupbox);
            this.Controls.Add(this.delayGroupBox);
            this.Controls.Add(this.sensorGroupBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Scan";
            this.Text = "Sample: Scan";
            this.Load += new System.EventHandler(this.Scan_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Scan_FormClosing);
            this.sensorGroupBox.ResumeLayout(false);
            this.sensorGroupBox.PerformLayout();
            this.delayGroupBox.ResumeLayout(false);
            this.delayGroupBox.PerformLayout();
            this.moduleConfigurationGroupbox.ResumeLayout(false);
            this.moduleConfigurationGroupbox.PerformLayout();
            this.controlGroupBox.ResumeLayout(false);
            this.controlGroupBox.PerformLayout();
            this.valueGroupBox.ResumeLayout(false);
            this.valueGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Null until Load opens it. FormClosing checks for null, but the button and scan handlers
        /// assume Load succeeded.
        /// </summary>
        private PCI3300 board;
        /// <summary>
        /// Set by GetNumberOfModules in Load and used only to fill the module combo box, so the
        /// offered indexes run from 0 to count minus 1.
        /// </summary>
        private UInt32 _numberOfModules;
        /// <summary>
        /// Written only by a Start click whose parsing succeeds, and read by the scan handler for
        /// pressure conversion.
        /// </summary>
        private double[] _sensorOffset;
        private double[] _sensorSensibility;

        public Scan()
        {
            InitializeComponent();
            _numberOfModules = 0;

            // One entry per displayed channel, indexed 0 and 1 to match args in the scan handler.
            _sensorOffset = new double[2];
            _sensorSensibility = new double[2];
        }

        /// <summary>
        /// Each failure path shows the error code or exception and returns before the combo boxes
        /// are filled or the scan event is hooked, so the form is set up only after the board
        /// opened, installed its routine and reported a module count.
        /// </summary>
        private void Scan_Load(object sender, EventArgs e)
        {
            Int32 err = 0;

            try
            {
                // A null result and a thrown exception are handled separately below, and both
                // close the form.
                board = PCI3300.OpenBoard(0);

                if ( board == null)
                {
                    MessageBox.Show("Error OpenBoard returned null");
                    // Close in Load ends the form; the FormClosing handler still runs and board is
                    // either null or opened.
                    Close();
                    return;
                }

                // A nonzero return is treated as failure here and for every board call in this
                // class.
                err = board.SetBoardIntRoutine();
                if (err != 0)
                {
                    MessageBox.Show("SetBoardIntRoutine error : " + err.ToString());
                    Close();
                    return;
                }

                err = board.GetNumberOfModules(out _numberOfModules);
                if (err != 0)
                {
                    MessageBox.Show("GetNumberOfModules error : " + err.ToString());
                    Close();
                    return;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
                Close();
                return;
            }

            // With a count of 3 the combo box gets "0", "1" and "2", so an item's position equals
            // its module index, which Start and Stop cast to byte.
            for (int i = 0; i < _numberOfModules; ++i)
            {
                moduleIndexComboBox.Items.Add(i.ToString());
            }

            // Set after the board is opened but before any parsing or formatting, so text boxes
            // parse with a dot as the decimal separator and values display the same way.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            // Hooked only after every board check passed, so scan events never arrive on a form
            // whose setup failed.
            board.ScanEventReceived += new PCI3300.ScanEventHandler(board_ScanEventReceived);

            // With no modules found, no module is selected.
            moduleIndexComboBox.SelectedIndex = _numberOfModules > 0 ? 0 : -1;
            // Position 0 selects 20 Hz, the Disabled trigger and the ms unit. These positions are
            // sent to the board unchanged when Start is clicked.
            convertingTimeComboBox.SelectedIndex = 0;
            triggerComboBox.SelectedIndex = 0;
            delayUnitComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Raised by the board for each scan; only the first two values of args are read, whatever
        /// argsSize holds. Any exception here is swallowed, so a failed label update leaves the
        /// previous text shown.
        /// </summary>
        private void board_ScanEventReceived(IntPtr handle, byte overflow, UInt32 mask, Double[] args, UInt32 argsSize)
        {
            try
            {
                // The check box is read on every event, so toggling it mid-scan switches between
                // volts and pressure on the next scan. The offset and sensibility still come from
                // the last Start.
                if (displayPressureCheckBox.Checked == true)
                {
                    Double[] pressureValue = new Double[2];

                    for (int i = 0; i < 2; ++i)
                    {
                        // A nonzero result is reported as a zero sensibility; the scan is then
                        // stopped and the labels keep their values.
                        if ( board.ConvertAnalogToPressure(args[i], _sensorOffset[i], _sensorSensibility[i], out pressureValue[i]) != 0)
                        {
                            MessageBox.Show("Error sensor sensibility cannot be 0.0");
                            stopButton_Click(null, null);
                            return;
                        }
                    }

                    // Pressure is shown with six decimals and no unit, unlike the volt branch
                    // below.
                    pressureValue0Label.Text = pressureValue[0].ToString("0.000000");
                    pressureValue1Label.Text = pressureValue[1].ToString("0.000000");
                }
                else
                {
                    // Formatted under the en-US culture set in Load, so 1.5 is shown as "1.500000
                    // V".
                    pressureValue0Label.Text = args[0].ToString("0.000000") + " V";
                    pressureValue1Label.Text = args[1].ToString("0.000000") + " V";
                }
            }
            catch (Exception )
            {
            }
          }

        private void startButton_Click(object sender, EventArgs e)
        {

            Int32 err = 0;
            // Stays 0 if parsing throws, and the method returns before using it. In the delay
            // check it is promoted to int, so 65535 s scales to 65,535,000 ms without overflow.
            UInt16 delayValue = 0;
            
            try
            {
                // Runs even when the delay is off, so a non-numeric or out-of-range delay text
                // blocks every start. Convert.ToUInt16 throws for values above 65535 or below
                // zero.
                delayValue = Convert.ToUInt16(delayValueTextBox.Text);

                // The rate is 20 << SelectedIndex Hz, so 20, 40, 80 or 160 Hz; 5000 / rate gives
                // five conversion periods in milliseconds. At 20 Hz the delay must exceed 250 ms, at
                // 160 Hz it must exceed 31 ms (integer division). A delay in seconds (unit item 1)
                // is compared in milliseconds.
                if (delayCheckBox.Checked == true && delayValue * (delayUnitComboBox.SelectedIndex == 1 ? 1000 : 1) <= ((5000 / ((1 << convertingTimeComboBox.SelectedIndex) * 20))))
                {
                    MessageBox.Show("Delay value must be greater than 5 * 1 / (converting time value)");
                    return;
                }

                // Parsed at start and kept in fields because the sensor boxes are disabled while
                // scanning; edits only take effect on the next start.
                _sensorOffset[0] = Convert.ToDouble(channel0SensorOffsetTextBox.Text);
                _sensorOffset[1] = Convert.ToDouble(channel1SensorOffsetTextBox.Text);
                _sensorSensibility[0] = Convert.ToDouble(channel0SensorSensibilityTextBox.Text);
                _sensorSensibility[1] = Convert.ToDouble(channel1SensorSensibilityTextBox.Text);
            }
            catch (Exception exception)
            {
                // The arrays may be partly updated at this point, but they are rewritten in full
                // by the next successful Start.
                MessageBox.Show(exception.ToString());
                return;
            }

            // The rate argument repeats the formula used for the delay check; change both
            // together. The delay unit, continuous flag and trigger mode are passed as the combo
            // and check box positions, so the item order in those boxes is part of the call.
            err = board.InitAndStartScanModuleAcquisition((byte) moduleIndexComboBox.SelectedIndex,
                (UInt32)((1 << convertingTimeComboBox.SelectedIndex) * 20), (byte) (delayCheckBox.Checked ? 1 : 0),
                delayValue, (ushort)delayUnitComboBox.SelectedIndex, (byte)(continuousScanCheckBox.Checked ? 1 : 0), (byte)triggerComboBox.SelectedIndex);

            // On failure the controls stay enabled, so the settings can be changed and Start
            // retried.
            if (err != 0)
            {
                MessageBox.Show("StartScanModuleAcquisition error : " + err.ToString());
                return;
            }

            // Controls are locked only after a successful start, so a failed start leaves the form
            // editable.
            stopButton.Enabled = true;
            startButton.Enabled = false;
            delayGroupBox.Enabled = false;
            sensorGroupBox.Enabled = false;
            moduleConfigurationGroupbox.Enabled = false;
        }


        /// <summary>
        /// Also called from the scan handler with null arguments after a failed conversion. The
        /// sender and event arguments are not read.
        /// </summary>
        private void stopButton_Click(object sender, EventArgs e)
        {
            // Stops only the module currently selected; the configuration box is disabled while
            // scanning, so this is the one that was started.
            Int32 err = board.StopScanModuleAcquisition((byte) moduleIndexComboBox.SelectedIndex);
            // On a failed stop the controls stay locked and Stop stays enabled, so the user can
            // retry.
            if (err != 0)
            {
                MessageBox.Show("StopScanModuleAcquisition error : " + err.ToString());
                return;
            }

            stopButton.Enabled = false;
            startButton.Enabled = true;
            delayGroupBox.Enabled = true;
            sensorGroupBox.Enabled = true;
            moduleConfigurationGroupbox.Enabled = true;
        }

        private void Scan_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Null when OpenBoard returned null or threw during Load, so there is nothing to stop
            // or reset.
            if (board == null)
            {
                return;
            }

            // Stops module indexes 0 to 3 regardless of how many modules were reported, and the
            // return codes are ignored so closing is never blocked.
            for (byte i = 0; i < 4; ++i)
            {
                board.StopScanModuleAcquisition(i);
            }
            // Undoes SetBoardIntRoutine from Load, after all acquisitions are stopped.
            board.ResetBoardIntRoutine();
        }

        /// <summary>
        /// Enables the four offset and sensibility boxes only while pressure display is on. While a
        /// scan runs, the disabled sensor group box keeps them uneditable whatever this sets.
        /// </summary>
        private void displayPressureCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (displayPressureCheckBox.Checked == true)
            {
                channel0SensorOffsetTextBox.Enabled = true;
                channel0SensorSensibilityTextBox.Enabled = true;
                channel1SensorOffsetTextBox.Enabled = true;
                channel1SensorSensibilityTextBox.Enabled = true;
            }
            else
            {
                channel0SensorOffsetTextBox.Enabled = false;
                channel0SensorSensibilityTextBox.Enabled = false;
                channel1SensorOffsetTextBox.Enabled = false;
                channel1SensorSensibilityTextBox.Enabled = false;
            }

        }

        /// <summary>
        /// Only controls whether the unit and value boxes can be edited. Start still passes the
        /// value and unit to the board, together with a separate on/off flag taken from this check
        /// box.
        /// </summary>
        private void delayCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (delayCheckBox.Checked == true)
            {
                delayUnitComboBox.Enabled = true;
                delayValueTextBox.Enabled = true;
            }
            else
            {
                delayUnitComboBox.Enabled = false;
                delayValueTextBox.Enabled = false;

            }
        }  
    }
}
