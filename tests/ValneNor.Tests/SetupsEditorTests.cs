/*
 * SetupsEditor tests drive the tree editor as a user would. Pick opens a value node's combo box
 * through the TreeView's protected mouse-click handler and selects a value, and the Save, New and
 * Delete buttons are clicked through Waiting. Results are checked on disk and on the Setups
 * instance shared with the editor, and a fresh Setups reread from the folder proves the save.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ValneNor.Tests
{
    public class SetupsEditorTests
    {
        /// <summary>
        /// Returns the first child with exactly this text; First throws if none matches, so the
        /// test fails at the absent node.
        /// </summary>
        static TreeNode Node(TreeNodeCollection nodes, string text)
        {
            return nodes.Cast<TreeNode>().First(n => n.Text == text);
        }

        /// <summary>
        /// Picks a value as a user does: a click on the value node opens its combo box, and the
        /// choice closes it and becomes the node's text.
        /// </summary>
        static void Pick(DropDownTreeView tree, TreeNode field, string value)
        {
            TreeNode valueNode = field.Nodes[0];
            // OnNodeMouseClick is protected on TreeView, so it is reached through reflection on
            // that base type. The value node must be a DropDownTreeNode whose combo box is used
            // right after the click.
            typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(valueNode, MouseButtons.Left, 1, 0, 0) });
            ((DropDownTreeNode)valueNode).ComboBox.SelectedItem = value;
            Assert.Equal(value, valueNode.Text);
        }

        [Fact]
        public void A_setup_saved_from_the_tree_reads_back_with_the_edited_values()
        {
            using (DataFolder data = new DataFolder())
            {
                Setups setups = new Setups();
                Setup_Rules blank = setups.CreateBlankRule();
                blank.SetupName = "Edit me";
                // The rule is added before the editor opens, so the tree shows it as root node 0.
                setups.AddSetup(blank);

                using (SetupsEditor editor = new SetupsEditor(setups))
                {
                    editor.Show();
                    DropDownTreeView tree = Waiting.Find<DropDownTreeView>(editor, "m_Tree");
                    TreeNode root = tree.Nodes[0];
                    root.ExpandAll();
                    Pick(tree, Node(root.Nodes, "OrderType"), "Short");
                    TreeNode trend = Node(root.Nodes, "Trend");
                    // A field's first child holds its value; the Trend group's first child is the
                    // "Use" field, whose own value node is picked next.
                    Assert.Equal("Use", trend.Nodes[0].Text);
                    Pick(tree, trend.Nodes[0], "True");
                    Pick(tree, Node(trend.Nodes, "Pattern"), "BullTrend");
                    Pick(tree, Node(trend.Nodes, "Strength"), "70");
                    TreeNode timing = Node(root.Nodes, "Timing_Not2");
                    Pick(tree, timing.Nodes[0], "True");
                    Pick(tree, Node(timing.Nodes, "Timing"), "P7");

                    Waiting.Click(Waiting.Find<Button>(editor, "m_btnSave"));
                    editor.Close();
                }

                Setups fresh = new Setups();
                // A new Setups instance reads from disk through RefreshData, so the asserts below
                // see what Save wrote.
                fresh.RefreshData();
                Setup_Rules rule = Assert.Single(fresh.AllSetups);
                Assert.Equal("Edit me", rule.SetupName);
                Assert.Equal(TradePosition.Short, rule.OrderType);
                Assert.True(rule.Trend.Use);
                Assert.Equal(ChartPattern.BullTrend, rule.Trend.Pattern);
                Assert.Equal(70, rule.Trend.Strength);
                Assert.True(rule.Timing_Not2.use);
                Assert.Equal(MarketTiming.P7, rule.Timing_Not2.Timing);
                // RSI was never touched and must stay unused, showing that only the picked fields
                // change.
                Assert.False(rule.RSI.Use);
            }
        }

        [Fact]
        public void New_needs_a_name_and_Delete_removes_the_setup()
        {
            using (DataFolder data = new DataFolder())
            {
                Setups setups = new Setups();
                using (SetupsEditor editor = new SetupsEditor(setups))
                {
                    editor.Show();
                    Button add = Waiting.Find<Button>(editor, "m_btnNew");

                    // With an empty name, New writes no file and adds no setup.
                    Waiting.Click(add);
                    Assert.Empty(Directory.GetFiles(data.PathOf(@"Evraria\Setups")));
                    Assert.Empty(setups.AllSetups);

                    Waiting.Find<TextBox>(editor, "m_txtName").Text = "Fresh";
                    Waiting.Click(add);
                    Assert.True(File.Exists(data.PathOf(@"Evraria\Setups\Fresh.xml")));
                    // The new setup appears at the tree root marked as active.
                    Assert.Equal("Fresh (active)", Waiting.Find<DropDownTreeView>(editor, "m_Tree").Nodes[0].Text);

                    // Delete removes the active setup's file and drops the setup from the shared
                    // Setups instance.
                    Waiting.Click(Waiting.Find<Button>(editor, "m_btnDelete"));
                    Assert.False(File.Exists(data.PathOf(@"Evraria\Setups\Fresh.xml")));
                    Assert.Empty(setups.AllSetups);
                    editor.Close();
                }
            }
        }
    }
}
