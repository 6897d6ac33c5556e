/*
 * Shows support and resistance levels on a meter, with the pivot condition as a caption, and
 * raises ControlClicked when the meter is double-clicked. Setting Pivots copies the levels and
 * prices into the meter and redraws it.
 */
using System;
using System.Windows.Forms;

namespace ValneNor
{
    public partial class PivotIndicator : UserControl
    {
        public PivotIndicator()
        {
            InitializeComponent();
            s_R_Meter1.DoubleClick += new EventHandler(s_R_Meter1_DoubleClick);
        }
        void s_R_Meter1_DoubleClick(object sender, EventArgs e)
        {
            // Skips raising the event when no handler is subscribed.
            if (ControlClicked != null)
                ControlClicked();
        }
        PivotPoints m_Pivots;
        public delegate void ClickEvent();
        public event ClickEvent ControlClicked;
        public PivotPoints Pivots
        {
            set
            {
                m_Pivots = value;
                s_R_Meter1.Supports = new double[3] { value.S1, value.S2, value.S3 };
                s_R_Meter1.Resistances = new double[3] { value.R1, value.R2, value.R3 };
                s_R_Meter1.Price = value.Price;
                s_R_Meter1.CurrentHigh = value.CurrentHigh;
                s_R_Meter1.CurrentLow = value.CurrentLow;
                // Underscores in the condition's name become spaces for the caption.
                lbl_Data.Text = value.Condition.ToString().Replace("_", " ");
                s_R_Meter1.Invalidate();
            }
        }
    }
}
