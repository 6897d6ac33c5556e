namespace ValneNor
{
    partial class PivotIndicator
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
            this.lbl_Data = new System.Windows.Forms.Label();
            this.s_R_Meter1 = new S_R_Meter();
            this.SuspendLayout();
            // 
            // lbl_Data
            // 
            this.lbl_Data.AutoSize = true;
            this.lbl_Data.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Data.ForeColor = System.Drawing.Color.Aqua;
            this.lbl_Data.Location = new System.Drawing.Point(3, 1);
            this.lbl_Data.Name = "lbl_Data";
            this.lbl_Data.Size = new System.Drawing.Size(38, 13);
            this.lbl_Data.TabIndex = 2;
            this.lbl_Data.Text = "Range";
            // 
            // s_R_Meter1
            // 
            this.s_R_Meter1.BackColor = System.Drawing.Color.Black;
            this.s_R_Meter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.s_R_Meter1.Location = new System.Drawing.Point(3, 23);
            this.s_R_Meter1.Name = "s_R_Meter1";
            this.s_R_Meter1.Size = new System.Drawing.Size(173, 28);
            this.s_R_Meter1.TabIndex = 0;
            // 
            // PivotIndicator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.Controls.Add(this.lbl_Data);
            this.Controls.Add(this.s_R_Meter1);
            this.Name = "PivotIndicator";
            this.Size = new System.Drawing.Size(179, 55);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private S_R_Meter s_R_Meter1;
        private System.Windows.Forms.Label lbl_Data;
    }
}
