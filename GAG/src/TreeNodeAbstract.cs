/*
 * Base tree node that shows the same image whether selected or not, and carries a tooltip.
 */
using System.Windows.Forms;

namespace GAG
{
    abstract class TreeNodeAbstract : TreeNode
    {
        public TreeNodeAbstract(string name, string imageKey, string toolTip): base(name)
        {
            ImageKey = imageKey;
            SelectedImageKey = imageKey;
            ToolTipText = toolTip;
        }
    }
}
