/*
 * Edits the Setup_Rules of a Setups collection through a tree. Picking a name loads that rule into
 * m_Rule and rebuilds the tree from it by reflection. Save reads the tree back into a rule and
 * passes it to Setups.AddSetup, and New and Delete also go through Setups before relisting the
 * names. Values live as text in DropDownTreeNodes and are parsed by field type only on Save.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ValneNor
{
    /// <summary>
    /// Shows and edits the setups. The tree's first node is the picked setup; its first four
    /// children hold the general values, then each condition of Setup_Rules follows with its
    /// fields, each field with one DropDownTreeNode value child. The first field of a condition is
    /// its Use, so DropDownTreeView colours the condition by it.
    /// </summary>
    public class SetupsEditor : Form
    {
        /// <summary>
        /// These are offered for any field that is not bool, enum or int, after an empty entry.
        /// </summary>
        private static readonly string[] Currencies = { "EUR", "GBP", "AUD", "NZD", "USD", "CAD", "CHF", "JPY" };

        private Setups m_Setups;
        /// <summary>
        /// This is the setup picked in the combo box. Save and Delete act on it, and ReadRule
        /// starts from it, so fields the tree does not show keep their values.
        /// </summary>
        private Setup_Rules m_Rule;

        public SetupsEditor(Setups setups)
        {
            m_Setups = setups;
            InitializeComponent();
            ShowSetups(null);
        }

        /// <summary>
        /// Lists the setups with their state; the two-setup cap of an unactivated copy shows here.
        /// </summary>
        private void ShowSetups(string pick)
        {
            m_cmbSetups.Items.Clear();
            int active = 0;
            foreach (Setup_Rules rule in m_Setups.AllSetups)
            {
                m_cmbSetups.Items.Add(rule.SetupName);
                if (rule.Use)
                    active++;
            }
            m_lblActive.Text = "Active: " + active + " of " + m_Setups.AllSetups.Length;

            // With no pick the first setup is chosen. An unlisted pick gives IndexOf -1 and an
            // empty list fails the bound; either way the tree is cleared. Setting SelectedIndex
            // raises SelectedIndexChanged, which loads the rule and rebuilds the tree.
            int index = pick == null ? 0 : m_cmbSetups.Items.IndexOf(pick);
            if (index >= 0 && index < m_cmbSetups.Items.Count)
                m_cmbSetups.SelectedIndex = index;
            else
                m_Tree.Nodes.Clear();
        }

        private void m_cmbSetups_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_Rule = m_Setups.AllSetups[m_cmbSetups.SelectedIndex];
            ShowRule(m_Rule);
        }

        private void ShowRule(Setup_Rules rule)
        {
            // BeginUpdate holds redrawing until EndUpdate, so the tree is drawn once, after all
            // nodes are added.
            m_Tree.BeginUpdate();
            // A value's combo box still open on the old tree goes with it.
            m_Tree.Controls.Clear();
            m_Tree.Nodes.Clear();
            TreeNode root = m_Tree.Nodes.Add(rule.SetupName + (rule.Use ? " (active)" : " (inactive)"));
            root.Nodes.Add(FieldNode("Use", rule.Use));
            root.Nodes.Add(FieldNode("OrderType", rule.OrderType));
            root.Nodes.Add(FieldNode("TradeStrengthWeight", rule.TradeStrengthWeight));
            root.Nodes.Add(FieldNode("Action", rule.Action));

            // Only public fields whose type name starts with Setup_ count as conditions. ReadRule
            // writes values back through the FieldInfo kept in each node's Tag, so the listing
            // order matters only for display.
            foreach (FieldInfo condition in typeof(Setup_Rules).GetFields())
            {
                if (!condition.FieldType.Name.StartsWith("Setup_"))
                    continue;
                object values = condition.GetValue(rule);
                TreeNode node = root.Nodes.Add(condition.Name);
                node.Tag = condition;
                foreach (FieldInfo field in condition.FieldType.GetFields())
                {
                    TreeNode fieldNode = FieldNode(field.Name, field.GetValue(values));
                    fieldNode.Tag = field;
                    // Use (spelled use in Setup_MarketTimimg) goes first.
                    if (field.Name.ToLower() == "use")
                        node.Nodes.Insert(0, fieldNode);
                    else
                        node.Nodes.Add(fieldNode);
                }
            }
            root.Expand();
            // This runs after all nodes exist, because the colours depend on each condition's
            // first child.
            m_Tree.SetColorState();
            m_Tree.EndUpdate();
        }

        /// <summary>
        /// A field and its value child, whose combo box offers the values the field can take.
        /// </summary>
        private static TreeNode FieldNode(string name, object value)
        {
            // The value's text is its ToString, so value must not be null; bool and enum text
            // matches the entries added below.
            DropDownTreeNode valueNode = new DropDownTreeNode(value.ToString());
            ComboBox choices = valueNode.ComboBox;
            if (value is bool)
                choices.Items.AddRange(new object[] { "True", "False" });
            else if (value is Enum)
                choices.Items.AddRange(Enum.GetNames(value.GetType()));
            else if (value is int)
            {
                // This gives whole numbers from 0 to 100 in steps of 5, which is 21 entries.
                for (int i = 0; i <= 100; i += 5)
                    choices.Items.Add(i.ToString());
            }
            else
            {
                choices.Items.Add("");
                choices.Items.AddRange(Currencies);
            }
            // A current value that is not on the list is appended so it stays selected; for
            // example, an int of 12 shows after 100.
            if (!choices.Items.Contains(value.ToString()))
                choices.Items.Add(value.ToString());
            choices.SelectedItem = value.ToString();

            return new TreeNode(name, new TreeNode[] { valueNode });
        }

        private static object Parse(Type type, string text)
        {
            // This mirrors FieldNode's cases, turning a value's text back into the field's type;
            // any other type stays a string.
            if (type == typeof(bool))
                return bool.Parse(text);
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(int))
                return int.Parse(text);
            return text;
        }

        private static string Value(TreeNode field)
        {
            return field.Nodes[0].Text;
        }

        /// <summary>
        /// The rule as the tree now shows it.
        /// </summary>
        private Setup_Rules ReadRule()
        {
            // ShowRule put the four general values first, in this order, so conditions start at
            // index 4.
            TreeNode root = m_Tree.Nodes[0];
            Setup_Rules general = m_Rule;
            general.Use = bool.Parse(Value(root.Nodes[0]));
            general.OrderType = (TradePosition)Parse(typeof(TradePosition), Value(root.Nodes[1]));
            general.TradeStrengthWeight = int.Parse(Value(root.Nodes[2]));
            general.Action = (TradeAction)Parse(typeof(TradeAction), Value(root.Nodes[3]));
            // The rule is boxed so that FieldInfo.SetValue writes into one object, which is
            // unboxed at the end.
            object rule = general;

            for (int i = 4; i < root.Nodes.Count; i++)
            {
                FieldInfo condition = (FieldInfo)root.Nodes[i].Tag;
                object values = condition.GetValue(rule);
                foreach (TreeNode fieldNode in root.Nodes[i].Nodes)
                {
                    FieldInfo field = (FieldInfo)fieldNode.Tag;
                    field.SetValue(values, Parse(field.FieldType, Value(fieldNode)));
                }
                // This writes values back after its fields are set, which keeps the edits when
                // GetValue returns a boxed copy of a struct.
                condition.SetValue(rule, values);
            }
            return (Setup_Rules)rule;
        }

        private void m_btnSave_Click(object sender, EventArgs e)
        {
            // An empty tree means no setup is shown, so there is nothing to save.
            if (m_Tree.Nodes.Count == 0)
                return;
            m_Setups.AddSetup(ReadRule());
            m_lblStatus.Text = "Saved " + m_Rule.SetupName + ".";
            // Relisting refreshes the active count and reselects the saved setup, which rebuilds
            // its tree.
            ShowSetups(m_Rule.SetupName);
        }

        /// <summary>
        /// An empty name is refused: it would write a file called ".xml".
        /// </summary>
        private void m_btnNew_Click(object sender, EventArgs e)
        {
            string name = m_txtName.Text.Trim();
            if (name.Length == 0)
            {
                m_lblStatus.Text = "Type a name for the new setup.";
                return;
            }
            // The name is set before AddSetup, and ShowSetups then selects the new setup by that
            // name.
            Setup_Rules rule = m_Setups.CreateBlankRule();
            rule.SetupName = name;
            m_Setups.AddSetup(rule);
            m_txtName.Text = "";
            m_lblStatus.Text = "Added " + name + ".";
            ShowSetups(name);
        }

        private void m_btnDelete_Click(object sender, EventArgs e)
        {
            if (m_Tree.Nodes.Count == 0)
                return;
            m_Setups.DeleteSetup(m_Rule);
            m_lblStatus.Text = "Deleted " + m_Rule.SetupName + ".";
            // With no pick, the first remaining setup is shown, or the tree is cleared when none
            // remain.
            ShowSetups(null);
        }

        #region Control Setup

        private ComboBox m_cmbSetups;
        private Label m_lblActive;
        private DropDownTreeView m_Tree;
        private TextBox m_txtName;
        private Button m_btnNew;
        private Button m_btnSave;
        private Button m_btnDelete;
        private Label m_lblStatus;

        /// <summary>
        /// All the buttons sit in one row at y 508, beside the name box.
        /// </summary>
        private Button NewButton(string name, string text, int x, EventHandler click)
        {
            Button button = new Button();
            button.Name = name;
            button.Location = new Point(x, 508);
            button.Size = new Size(70, 25);
            button.Text = text;
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            SuspendLayout();

            m_cmbSetups = new ComboBox();
            m_cmbSetups.Name = "m_cmbSetups";
            m_cmbSetups.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cmbSetups.Location = new Point(8, 8);
            m_cmbSetups.Size = new Size(250, 21);
            m_cmbSetups.SelectedIndexChanged += new EventHandler(m_cmbSetups_SelectedIndexChanged);
            Controls.Add(m_cmbSetups);

            m_lblActive = new Label();
            m_lblActive.Location = new Point(266, 11);
            m_lblActive.Size = new Size(200, 18);
            Controls.Add(m_lblActive);

            m_Tree = new DropDownTreeView();
            m_Tree.Name = "m_Tree";
            m_Tree.BackColor = Color.FromArgb(32, 32, 32);
            m_Tree.ForeColor = Color.Gainsboro;
            m_Tree.Location = new Point(8, 36);
            m_Tree.Size = new Size(464, 464);
            Controls.Add(m_Tree);

            m_txtName = new TextBox();
            m_txtName.Name = "m_txtName";
            m_txtName.Location = new Point(8, 510);
            m_txtName.Size = new Size(150, 20);
            Controls.Add(m_txtName);

            m_btnNew = NewButton("m_btnNew", "New", 164, new EventHandler(m_btnNew_Click));
            m_btnSave = NewButton("m_btnSave", "Save", 320, new EventHandler(m_btnSave_Click));
            m_btnDelete = NewButton("m_btnDelete", "Delete", 398, new EventHandler(m_btnDelete_Click));

            m_lblStatus = new Label();
            m_lblStatus.Name = "m_lblStatus";
            m_lblStatus.Location = new Point(8, 540);
            m_lblStatus.Size = new Size(464, 18);
            Controls.Add(m_lblStatus);

            ClientSize = new Size(480, 564);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "SetupsEditor";
            Text = "Setups";
            ResumeLayout(false);
        }

        #endregion
    }
}
