using System.Windows.Forms;

namespace ValneNor
{
    /// <summary>
    /// Creates a custom Treeview Node that also contains a combo box.
    /// </summary>
    public class DropDownTreeNode : TreeNode
    {
        /// <summary>
        /// Each node creates its own combo box, so a deserialized node also starts with a fresh one
        /// rather than a restored one.
        /// </summary>
        ComboBox m_ComboBox = new ComboBox();

        //define all required constructors.
        public DropDownTreeNode() { }
        public DropDownTreeNode(string text) : base(text) { }
        public DropDownTreeNode(string text, TreeNode[] children) : base(text, children) { }
        public DropDownTreeNode(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context) : base(serializationInfo, context) { }
        public DropDownTreeNode(string text, int imageIndex, int selectedImageIndex) : base(text, imageIndex, selectedImageIndex) { }
        public DropDownTreeNode(string text, int imageIndex, int selectedImageIndex, TreeNode[] children) : base(text, imageIndex, selectedImageIndex, children) { }

        /// <summary>
        /// A combo box that can be added to a larger Treeview structure and used to select an item.
        /// </summary>
        public ComboBox ComboBox
        {
            // The style is reapplied on every read, so any combo box passed to the setter comes
            // back drop-down-list only, 200 wide and dark on green, whatever it was set to before.
            get
            {
                m_ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                m_ComboBox.Width = 200;
                m_ComboBox.BackColor = System.Drawing.Color.FromArgb(32, 32, 32);
                m_ComboBox.ForeColor = System.Drawing.Color.LimeGreen;
                return m_ComboBox;
            }
            // Only the list style is forced here; width and colours are applied on the next read
            // of the getter.
            set { m_ComboBox = value; m_ComboBox.DropDownStyle = ComboBoxStyle.DropDownList; }
        }
    }
}
