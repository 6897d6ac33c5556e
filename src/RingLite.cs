/*
 * Shows one ring picture as the control's background, chosen from a fixed set by the current
 * RingState. Every change of State goes through SetState, which swaps the background image, so the
 * stored state and the picture stay in step.
 */
using System.Windows.Forms;

namespace ValneNor
{
    public partial class RingLite : UserControl
    {
        private RingState m_State;

        public RingLite()
        {
            InitializeComponent();

            // Start in Grey and apply it at once, so the control has a picture before any caller
            // sets State.
            m_State = RingState.Grey;
            SetState();
        }

        public RingState State
        {
            get { return m_State; }
            set
            {
                // The image is reapplied even when the new value equals the old one.
                m_State = value;
                SetState();
            }
        }

        private void SetState()
        {
            // Thirteen states map one-to-one to resource images; a value with no case leaves the
            // previous image in place.
            switch (m_State)
            {
                case RingState.Green1:
                    BackgroundImage = Resource1.Ring___Green_1;
                    break;
                case RingState.Green2:
                    BackgroundImage = Resource1.Ring___Green_2;
                    break;
                case RingState.Green3:
                    BackgroundImage = Resource1.Ring___Green_3;
                    break;
                case RingState.Green4:
                    BackgroundImage = Resource1.Ring___Green_4;
                    break;
                case RingState.Grey:
                    BackgroundImage = Resource1.Ring___Grey;
                    break;
                case RingState.Red1:
                    BackgroundImage = Resource1.Ring___Red_1;
                    break;
                case RingState.Red2:
                    BackgroundImage = Resource1.Ring___Red_2;
                    break;
                case RingState.Red3:
                    BackgroundImage = Resource1.Ring___Red_3;
                    break;
                case RingState.Red4:
                    BackgroundImage = Resource1.Ring___Red_4;
                    break;
                case RingState.Yellow1:
                    BackgroundImage = Resource1.Ring___Yellow_1;
                    break;
                case RingState.Yellow2:
                    BackgroundImage = Resource1.Ring___Yellow_2;
                    break;
                case RingState.Yellow3:
                    BackgroundImage = Resource1.Ring___Yellow_3;
                    break;
                case RingState.Yellow4:
                    BackgroundImage = Resource1.Ring___Yellow_4;
                    break;
            }
        }
    }
}
