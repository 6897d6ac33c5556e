using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;


namespace ValneNor
{
    public class DropDownTreeView : TreeView
    {

        private DropDownTreeNode m_CurrentNode = null;

        public DropDownTreeView()
		{
		}

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            
            if (e.Node is DropDownTreeNode)
            {
                
                m_CurrentNode = (DropDownTreeNode)e.Node;
                
                Controls.Add(m_CurrentNode.ComboBox);
                // The editor covers the node, 1 px left, 2 px up and 25 px wider.
                m_CurrentNode.ComboBox.SetBounds(m_CurrentNode.Bounds.X - 1, m_CurrentNode.Bounds.Y - 2, m_CurrentNode.Bounds.Width+ 25,m_CurrentNode.Bounds.Height );
                m_CurrentNode.ComboBox.SelectedValueChanged += new EventHandler(ComboBox_SelectedValueChanged);
                m_CurrentNode.ComboBox.DropDownClosed +=new EventHandler(ComboBox_DropDownClosed);
                m_CurrentNode.ComboBox.Show();
                m_CurrentNode.ComboBox.DroppedDown = true;
            }
            
            base.OnNodeMouseClick(e);


        }


        private void ComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            HideComboBox();
        }
        private void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            HideComboBox();
        }

        /// <summary>
        /// Scrolling would move the node away from the fixed combo, so the edit is committed and
        /// closed first.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            HideComboBox();
            base.OnMouseWheel(e);
        }
        /// <summary>
        /// Colors the value nodes of a condition green, or red when its first value is "False".
        /// </summary>
        /// <param name="TheCondition"></param>
        private void ColorSelection(TreeNode TheCondition)
        {
            // Every child of the condition must have at least one child of its own.
            TreeNode FirstNode = TheCondition.Nodes[0].Nodes[0];
            if (FirstNode == null)
                FirstNode = TheCondition.Nodes[0];
            Color mColor = Color.Green;
            // Only the exact, case-sensitive text "False" turns red; any other text stays green.
            if (FirstNode.Text == "False")
                mColor = Color.FromArgb(240, 0, 0);
            foreach (TreeNode child in TheCondition.Nodes) {
                child.Nodes[0].ForeColor = mColor;
            }        }
        // One more overloaded method
        // to provide True - False mode color selection.
        private void ColorSelection(TreeNode TheCondition, string choice)
        {
            TreeNode FirstNode = TheCondition.Nodes[0].Nodes[0];           
            Color mColor = Color.Green;
            if (choice == "False")
                mColor = Color.FromArgb(240, 0, 0);
            foreach (TreeNode child in TheCondition.Nodes) child.Nodes[0].ForeColor = mColor;
        }

        private void HideComboBox()
        {
    
            if (m_CurrentNode != null) 
            {
                m_CurrentNode.ComboBox.SelectedValueChanged -= new EventHandler(ComboBox_SelectedValueChanged);
                m_CurrentNode.ComboBox.DropDownClosed -= new EventHandler(ComboBox_DropDownClosed);
                // The combo's text becomes the node's value before recoloring, so the color
                // follows the new value.
                m_CurrentNode.Text = m_CurrentNode.ComboBox.Text;
                // The edited node must sit two levels below a condition node (condition, field,
                // value), and that condition is recolored.
                TreeNode _condition = m_CurrentNode.Parent.Parent;
                if (m_CurrentNode.Text == "True") this.ColorSelection(_condition, "True");
                else if (m_CurrentNode.Text == "False") this.ColorSelection(_condition, "False");
                else ColorSelection(_condition);
                                               
                m_CurrentNode.ComboBox.Hide();
                m_CurrentNode.ComboBox.DroppedDown = false;
                // Handlers were detached first, so closing the list here cannot call back into
                // this method while it is clearing the node.
                this.Controls.Remove(m_CurrentNode.ComboBox);
                m_CurrentNode = null;
            }
        }//HideComboBox

        

        //Renk Secimi
        public void SetColorState()
        {            
            TreeNode SetupNode = Nodes[0];
            
            // The first four children of the first root node are skipped; conditions start at index 4.
            for (int i = 4; i < SetupNode.Nodes.Count; i++)
            {
                TreeNode _condition = SetupNode.Nodes[i];
                ColorSelection(_condition);
            }
        }

    }
   

    public class Class1
    {
        public Class1()
        {
        }
    }

}
