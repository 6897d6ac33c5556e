/*
 * Shows a usage level by shrinking a black panel that hides the top of a scale background image,
 * recomputing the panel height whenever PercentUsage is set.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValneNor
{
    public class ProcessMeter : UserControl
    {
        private int m_nPercentUsage;

        public ProcessMeter()
        {
            InitializeComponent();
        }

        public int PercentUsage
        {
            set
            {
                m_nPercentUsage = value;

                // 88 is the covered height at 0%: a 100-pixel meter at 50% gives 88 - 50 = 38, in
                // integer math.
                int nDist = 88 - (this.Height * m_nPercentUsage / 100);
                Blinder.Height = nDist;
            }
        }

        #region Control Setup

        private System.Windows.Forms.Panel Blinder;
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
            this.Blinder = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // Blinder
            // 
            this.Blinder.BackColor = System.Drawing.Color.Black;
            this.Blinder.Location = new System.Drawing.Point(1, 0);
            this.Blinder.Name = "Blinder";
            this.Blinder.Size = new System.Drawing.Size(29, 87);
            this.Blinder.TabIndex = 0;
            // 
            // ProcessMeter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Resource1.Meter___Lines;
            this.Controls.Add(this.Blinder);
            this.Name = "ProcessMeter";
            this.Size = new System.Drawing.Size(30, 100);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
