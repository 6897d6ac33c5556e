namespace ValneNor
{
    partial class TimeOfWeek
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPattern = new System.Windows.Forms.Label();
            this.m_lblOpenMarkets = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.m_lblMinTillOpen = new System.Windows.Forms.Label();
            this.m_lblMinTillClose = new System.Windows.Forms.Label();
            this.m_lblMinSinceOpen = new System.Windows.Forms.Label();
            this.m_B1 = new System.Windows.Forms.Label();
            this.m_B4 = new System.Windows.Forms.Label();
            this.m_B2 = new System.Windows.Forms.Label();
            this.m_B3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_lblTimingPoint = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblPattern
            // 
            this.lblPattern.AutoSize = true;
            this.lblPattern.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPattern.ForeColor = System.Drawing.Color.MediumSlateBlue;
            this.lblPattern.Location = new System.Drawing.Point(248, 4);
            this.lblPattern.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblPattern.Name = "lblPattern";
            this.lblPattern.Size = new System.Drawing.Size(49, 13);
            this.lblPattern.TabIndex = 3;
            this.lblPattern.Text = "Markets:";
            // 
            // m_lblOpenMarkets
            // 
            this.m_lblOpenMarkets.AutoSize = true;
            this.m_lblOpenMarkets.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblOpenMarkets.ForeColor = System.Drawing.Color.Orange;
            this.m_lblOpenMarkets.Location = new System.Drawing.Point(309, 4);
            this.m_lblOpenMarkets.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.m_lblOpenMarkets.Name = "m_lblOpenMarkets";
            this.m_lblOpenMarkets.Size = new System.Drawing.Size(107, 13);
            this.m_lblOpenMarkets.TabIndex = 4;
            this.m_lblOpenMarkets.Text = "SYD, TOK, LON, NYC";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Cyan;
            this.label2.Location = new System.Drawing.Point(248, 43);
            this.label2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Minutes Till Open:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Cyan;
            this.label3.Location = new System.Drawing.Point(248, 62);
            this.label3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(92, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Minutes Till Close:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.Cyan;
            this.label4.Location = new System.Drawing.Point(247, 81);
            this.label4.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(105, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Minutes Since Open:";
            // 
            // m_lblMinTillOpen
            // 
            this.m_lblMinTillOpen.AutoSize = true;
            this.m_lblMinTillOpen.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblMinTillOpen.ForeColor = System.Drawing.Color.Lime;
            this.m_lblMinTillOpen.Location = new System.Drawing.Point(367, 43);
            this.m_lblMinTillOpen.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.m_lblMinTillOpen.Name = "m_lblMinTillOpen";
            this.m_lblMinTillOpen.Size = new System.Drawing.Size(13, 13);
            this.m_lblMinTillOpen.TabIndex = 8;
            this.m_lblMinTillOpen.Text = "0";
            // 
            // m_lblMinTillClose
            // 
            this.m_lblMinTillClose.AutoSize = true;
            this.m_lblMinTillClose.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblMinTillClose.ForeColor = System.Drawing.Color.Lime;
            this.m_lblMinTillClose.Location = new System.Drawing.Point(366, 62);
            this.m_lblMinTillClose.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.m_lblMinTillClose.Name = "m_lblMinTillClose";
            this.m_lblMinTillClose.Size = new System.Drawing.Size(13, 13);
            this.m_lblMinTillClose.TabIndex = 9;
            this.m_lblMinTillClose.Text = "0";
            // 
            // m_lblMinSinceOpen
            // 
            this.m_lblMinSinceOpen.AutoSize = true;
            this.m_lblMinSinceOpen.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblMinSinceOpen.ForeColor = System.Drawing.Color.Lime;
            this.m_lblMinSinceOpen.Location = new System.Drawing.Point(365, 81);
            this.m_lblMinSinceOpen.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.m_lblMinSinceOpen.Name = "m_lblMinSinceOpen";
            this.m_lblMinSinceOpen.Size = new System.Drawing.Size(13, 13);
            this.m_lblMinSinceOpen.TabIndex = 10;
            this.m_lblMinSinceOpen.Text = "0";
            // 
            // m_B1
            // 
            this.m_B1.AutoSize = true;
            this.m_B1.Font = new System.Drawing.Font("Webdings", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.m_B1.ForeColor = System.Drawing.Color.Red;
            this.m_B1.Location = new System.Drawing.Point(428, 5);
            this.m_B1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.m_B1.Name = "m_B1";
            this.m_B1.Size = new System.Drawing.Size(19, 17);
            this.m_B1.TabIndex = 11;
            this.m_B1.Text = "n";
            this.m_B1.Click += new System.EventHandler(this.m_B1_Click);
            // 
            // m_B4
            // 
            this.m_B4.AutoSize = true;
            this.m_B4.Font = new System.Drawing.Font("Webdings", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.m_B4.ForeColor = System.Drawing.Color.Red;
            this.m_B4.Location = new System.Drawing.Point(428, 87);
            this.m_B4.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.m_B4.Name = "m_B4";
            this.m_B4.Size = new System.Drawing.Size(19, 17);
            this.m_B4.TabIndex = 12;
            this.m_B4.Text = "n";
            this.m_B4.Click += new System.EventHandler(this.m_B4_Click);
            // 
            // m_B2
            // 
            this.m_B2.AutoSize = true;
            this.m_B2.Font = new System.Drawing.Font("Webdings", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.m_B2.ForeColor = System.Drawing.Color.Red;
            this.m_B2.Location = new System.Drawing.Point(428, 33);
            this.m_B2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.m_B2.Name = "m_B2";
            this.m_B2.Size = new System.Drawing.Size(19, 17);
            this.m_B2.TabIndex = 13;
            this.m_B2.Text = "n";
            this.m_B2.Click += new System.EventHandler(this.m_B2_Click);
            // 
            // m_B3
            // 
            this.m_B3.AutoSize = true;
            this.m_B3.Font = new System.Drawing.Font("Webdings", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.m_B3.ForeColor = System.Drawing.Color.Red;
            this.m_B3.Location = new System.Drawing.Point(428, 61);
            this.m_B3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.m_B3.Name = "m_B3";
            this.m_B3.Size = new System.Drawing.Size(19, 17);
            this.m_B3.TabIndex = 14;
            this.m_B3.Text = "n";
            this.m_B3.Click += new System.EventHandler(this.m_B3_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.MediumSlateBlue;
            this.label1.Location = new System.Drawing.Point(248, 22);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Market Timing Point:";
            // 
            // m_lblTimingPoint
            // 
            this.m_lblTimingPoint.AutoSize = true;
            this.m_lblTimingPoint.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblTimingPoint.ForeColor = System.Drawing.Color.Yellow;
            this.m_lblTimingPoint.Location = new System.Drawing.Point(367, 23);
            this.m_lblTimingPoint.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.m_lblTimingPoint.Name = "m_lblTimingPoint";
            this.m_lblTimingPoint.Size = new System.Drawing.Size(13, 13);
            this.m_lblTimingPoint.TabIndex = 16;
            this.m_lblTimingPoint.Text = "0";
            // 
            // TimeOfWeek
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.Controls.Add(this.m_lblTimingPoint);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_B3);
            this.Controls.Add(this.m_B2);
            this.Controls.Add(this.m_B4);
            this.Controls.Add(this.m_B1);
            this.Controls.Add(this.m_lblMinSinceOpen);
            this.Controls.Add(this.m_lblMinTillClose);
            this.Controls.Add(this.m_lblMinTillOpen);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_lblOpenMarkets);
            this.Controls.Add(this.lblPattern);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Webdings", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.Margin = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.Name = "TimeOfWeek";
            this.Size = new System.Drawing.Size(454, 111);
            this.Load += new System.EventHandler(this.TimeOfWeek_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblPattern;
        private System.Windows.Forms.Label m_lblOpenMarkets;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label m_lblMinTillOpen;
        private System.Windows.Forms.Label m_lblMinTillClose;
        private System.Windows.Forms.Label m_lblMinSinceOpen;
        private System.Windows.Forms.Label m_B1;
        private System.Windows.Forms.Label m_B4;
        private System.Windows.Forms.Label m_B2;
        private System.Windows.Forms.Label m_B3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label m_lblTimingPoint;
    }
}
