using System.ComponentModel;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views
{
  partial class GeneralUserPreferencesControl
  {
    private IContainer components;
    private Label labelIgnoreSpots;
    private CheckBox checkBoxStartWindowMaximized;
    private Label labelSegregationCalculation;
    private Label labelPaverStopThresholdUnit;
    private NumericUpDown numericUpDownLengthBefore;
    private NumericUpDown numericUpDownPaverStopThreshold;
    private NumericUpDown numericUpDownLengthAfter;
    private Label labelPaverStopThreshold;
    private Label labelDistanceBefore;
    private Label labelDistanceAfter;
    private CheckBox checkBoxEnableGsiJapanMapProvider;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.labelIgnoreSpots = new System.Windows.Forms.Label();
      this.checkBoxStartWindowMaximized = new System.Windows.Forms.CheckBox();
      this.labelSegregationCalculation = new System.Windows.Forms.Label();
      this.labelPaverStopThresholdUnit = new System.Windows.Forms.Label();
      this.numericUpDownLengthBefore = new System.Windows.Forms.NumericUpDown();
      this.numericUpDownPaverStopThreshold = new System.Windows.Forms.NumericUpDown();
      this.numericUpDownLengthAfter = new System.Windows.Forms.NumericUpDown();
      this.labelPaverStopThreshold = new System.Windows.Forms.Label();
      this.labelDistanceBefore = new System.Windows.Forms.Label();
      this.labelDistanceAfter = new System.Windows.Forms.Label();
      this.checkBoxEnableGsiJapanMapProvider = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLengthBefore)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPaverStopThreshold)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLengthAfter)).BeginInit();
      this.SuspendLayout();
      // 
      // labelIgnoreSpots
      // 
      this.labelIgnoreSpots.AutoSize = true;
      this.labelIgnoreSpots.Location = new System.Drawing.Point(34, 34);
      this.labelIgnoreSpots.Name = "labelIgnoreSpots";
      this.labelIgnoreSpots.Size = new System.Drawing.Size(67, 13);
      this.labelIgnoreSpots.TabIndex = 12;
      this.labelIgnoreSpots.Text = "Ignore Spots";
      // 
      // checkBoxStartWindowMaximized
      // 
      this.checkBoxStartWindowMaximized.AutoSize = true;
      this.checkBoxStartWindowMaximized.Location = new System.Drawing.Point(13, 201);
      this.checkBoxStartWindowMaximized.Name = "checkBoxStartWindowMaximized";
      this.checkBoxStartWindowMaximized.Size = new System.Drawing.Size(138, 17);
      this.checkBoxStartWindowMaximized.TabIndex = 20;
      this.checkBoxStartWindowMaximized.Text = "Start window maximized";
      this.checkBoxStartWindowMaximized.UseVisualStyleBackColor = true;
      // 
      // labelSegregationCalculation
      // 
      this.labelSegregationCalculation.AutoSize = true;
      this.labelSegregationCalculation.Location = new System.Drawing.Point(10, 10);
      this.labelSegregationCalculation.Name = "labelSegregationCalculation";
      this.labelSegregationCalculation.Size = new System.Drawing.Size(122, 13);
      this.labelSegregationCalculation.TabIndex = 11;
      this.labelSegregationCalculation.Text = "Segregation Calculation:";
      // 
      // labelPaverStopThresholdUnit
      // 
      this.labelPaverStopThresholdUnit.AutoSize = true;
      this.labelPaverStopThresholdUnit.Location = new System.Drawing.Point(191, 97);
      this.labelPaverStopThresholdUnit.Name = "labelPaverStopThresholdUnit";
      this.labelPaverStopThresholdUnit.Size = new System.Drawing.Size(12, 13);
      this.labelPaverStopThresholdUnit.TabIndex = 19;
      this.labelPaverStopThresholdUnit.Text = "s";
      // 
      // numericUpDownLengthBefore
      // 
      this.numericUpDownLengthBefore.DecimalPlaces = 1;
      this.numericUpDownLengthBefore.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      this.numericUpDownLengthBefore.Location = new System.Drawing.Point(169, 32);
      this.numericUpDownLengthBefore.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.numericUpDownLengthBefore.Name = "numericUpDownLengthBefore";
      this.numericUpDownLengthBefore.Size = new System.Drawing.Size(50, 20);
      this.numericUpDownLengthBefore.TabIndex = 13;
      this.numericUpDownLengthBefore.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // numericUpDownPaverStopThreshold
      // 
      this.numericUpDownPaverStopThreshold.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numericUpDownPaverStopThreshold.Location = new System.Drawing.Point(135, 95);
      this.numericUpDownPaverStopThreshold.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.numericUpDownPaverStopThreshold.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numericUpDownPaverStopThreshold.Name = "numericUpDownPaverStopThreshold";
      this.numericUpDownPaverStopThreshold.Size = new System.Drawing.Size(50, 20);
      this.numericUpDownPaverStopThreshold.TabIndex = 18;
      this.numericUpDownPaverStopThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.numericUpDownPaverStopThreshold.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
      // 
      // numericUpDownLengthAfter
      // 
      this.numericUpDownLengthAfter.DecimalPlaces = 1;
      this.numericUpDownLengthAfter.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      this.numericUpDownLengthAfter.Location = new System.Drawing.Point(331, 32);
      this.numericUpDownLengthAfter.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.numericUpDownLengthAfter.Name = "numericUpDownLengthAfter";
      this.numericUpDownLengthAfter.Size = new System.Drawing.Size(50, 20);
      this.numericUpDownLengthAfter.TabIndex = 14;
      this.numericUpDownLengthAfter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // labelPaverStopThreshold
      // 
      this.labelPaverStopThreshold.AutoSize = true;
      this.labelPaverStopThreshold.Location = new System.Drawing.Point(10, 70);
      this.labelPaverStopThreshold.Name = "labelPaverStopThreshold";
      this.labelPaverStopThreshold.Size = new System.Drawing.Size(148, 13);
      this.labelPaverStopThreshold.TabIndex = 17;
      this.labelPaverStopThreshold.Text = "Time Threshold of Paver Stop";
      // 
      // labelDistanceBefore
      // 
      this.labelDistanceBefore.AutoSize = true;
      this.labelDistanceBefore.Location = new System.Drawing.Point(225, 34);
      this.labelDistanceBefore.Name = "labelDistanceBefore";
      this.labelDistanceBefore.Size = new System.Drawing.Size(75, 13);
      this.labelDistanceBefore.TabIndex = 15;
      this.labelDistanceBefore.Text = "[m] before and";
      // 
      // labelDistanceAfter
      // 
      this.labelDistanceAfter.AutoSize = true;
      this.labelDistanceAfter.Location = new System.Drawing.Point(387, 34);
      this.labelDistanceAfter.Name = "labelDistanceAfter";
      this.labelDistanceAfter.Size = new System.Drawing.Size(107, 13);
      this.labelDistanceAfter.TabIndex = 16;
      this.labelDistanceAfter.Text = "[m] after a paver stop";
      // 
      // checkBoxEnableGsiJapanMapProvider
      // 
      this.checkBoxEnableGsiJapanMapProvider.AutoSize = true;
      this.checkBoxEnableGsiJapanMapProvider.Location = new System.Drawing.Point(13, 178);
      this.checkBoxEnableGsiJapanMapProvider.Name = "checkBoxEnableGsiJapanMapProvider";
      this.checkBoxEnableGsiJapanMapProvider.Size = new System.Drawing.Size(282, 17);
      this.checkBoxEnableGsiJapanMapProvider.TabIndex = 21;
      this.checkBoxEnableGsiJapanMapProvider.Text = "Enable Geospatial Information Authority of Japan (GSI)";
      this.checkBoxEnableGsiJapanMapProvider.UseVisualStyleBackColor = true;
      // 
      // GeneralUserPreferencesControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.checkBoxEnableGsiJapanMapProvider);
      this.Controls.Add(this.labelIgnoreSpots);
      this.Controls.Add(this.checkBoxStartWindowMaximized);
      this.Controls.Add(this.labelSegregationCalculation);
      this.Controls.Add(this.labelPaverStopThresholdUnit);
      this.Controls.Add(this.numericUpDownLengthBefore);
      this.Controls.Add(this.numericUpDownPaverStopThreshold);
      this.Controls.Add(this.numericUpDownLengthAfter);
      this.Controls.Add(this.labelPaverStopThreshold);
      this.Controls.Add(this.labelDistanceBefore);
      this.Controls.Add(this.labelDistanceAfter);
      this.Name = "GeneralUserPreferencesControl";
      this.Size = new System.Drawing.Size(817, 236);
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLengthBefore)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPaverStopThreshold)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLengthAfter)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
