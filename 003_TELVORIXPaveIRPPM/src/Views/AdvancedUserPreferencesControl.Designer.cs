using System.ComponentModel;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.Views
{
  partial class AdvancedUserPreferencesControl
  {
    private IContainer components;
    private CheckBox checkBoxEnableExportSegment;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.checkBoxEnableExportSegment = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // checkBoxEnableExportSegment
      // 
      this.checkBoxEnableExportSegment.AutoSize = true;
      this.checkBoxEnableExportSegment.Location = new System.Drawing.Point(13, 13);
      this.checkBoxEnableExportSegment.Name = "checkBoxEnableExportSegment";
      this.checkBoxEnableExportSegment.Size = new System.Drawing.Size(133, 17);
      this.checkBoxEnableExportSegment.TabIndex = 0;
      this.checkBoxEnableExportSegment.Text = "Enable segment export";
      this.checkBoxEnableExportSegment.UseVisualStyleBackColor = true;
      // 
      // AdvancedUserPreferencesControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.checkBoxEnableExportSegment);
      this.Name = "AdvancedUserPreferencesControl";
      this.Size = new System.Drawing.Size(400, 236);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
