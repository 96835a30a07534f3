// Stand-in for ExpTreeLib (the folder tree of the photo explorer), written from how src/ calls it.
// A tree of the file system's folders from the user's home folder, filled in as nodes are expanded.
using System;
using System.IO;
using System.Windows.Forms;
namespace ExpTreeLib
{
	// a folder shown in the tree
	public class CShItem
	{
		private string mPath;

		public CShItem(string path)
		{
			mPath = path;
		}

		public string Path
		{
			get { return mPath; }
		}
	}

	public class ExpTree : UserControl
	{
		public enum StartDir { Desktop }

		public delegate void StartUpDirectoryChangedEventHandler(StartDir newVal);
		public delegate void ExpTreeNodeSelectedEventHandler(string SelPath, CShItem Item);

		public event StartUpDirectoryChangedEventHandler StartUpDirectoryChanged;
		public event ExpTreeNodeSelectedEventHandler ExpTreeNodeSelected;

		private TreeView mTree;

		public ExpTree()
		{
			mTree = new TreeView();
			mTree.Dock = DockStyle.Fill;
			mTree.HideSelection = false;
			mTree.BeforeExpand += new TreeViewCancelEventHandler(OnBeforeExpand);
			mTree.AfterSelect += new TreeViewEventHandler(OnAfterSelect);
			Controls.Add(mTree);
			StartUpDirectory = StartDir.Desktop;
		}

		public StartDir StartUpDirectory
		{
			set
			{
				// the home folder, which holds the desktop and pictures folders as the shell's desktop does
				string root = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
				mTree.Nodes.Clear();
				TreeNode node = NewNode(new DirectoryInfo(root));
				node.Text = root;
				mTree.Nodes.Add(node);
				node.Expand();
				if (StartUpDirectoryChanged != null)
				{
					StartUpDirectoryChanged(value);
				}
			}
		}

		// opens the tree down to the folder, expands and selects it; false when it is not under the root
		public bool ExpandANode(string path)
		{
			string target = System.IO.Path.GetFullPath(path).TrimEnd(System.IO.Path.DirectorySeparatorChar);
			TreeNode node = mTree.Nodes[0];
			string current = ((CShItem)node.Tag).Path.TrimEnd(System.IO.Path.DirectorySeparatorChar);
			if (target != current && !target.StartsWith(current + System.IO.Path.DirectorySeparatorChar))
			{
				return false;
			}
			foreach (string name in target.Substring(current.Length).Split(new char[] { System.IO.Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
			{
				node.Expand();
				TreeNode next = null;
				foreach (TreeNode child in node.Nodes)
				{
					if (child.Text == name)
					{
						next = child;
					}
				}
				if (next == null)
				{
					return false;
				}
				node = next;
			}
			node.Expand();
			mTree.SelectedNode = node;
			node.EnsureVisible();
			return true;
		}

		private TreeNode NewNode(DirectoryInfo dir)
		{
			TreeNode node = new TreeNode(dir.Name);
			node.Tag = new CShItem(dir.FullName);
			// a placeholder child until the node is first expanded
			if (SubFolders(dir).Length > 0)
			{
				node.Nodes.Add(new TreeNode());
			}
			return node;
		}

		// the folders within, without hidden ones; none when it cannot be read
		private DirectoryInfo[] SubFolders(DirectoryInfo dir)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			try
			{
				foreach (DirectoryInfo sub in dir.GetDirectories())
				{
					if ((sub.Attributes & FileAttributes.Hidden) == 0)
					{
						list.Add(sub);
					}
				}
			}
			catch (Exception)
			{
			}
			list.Sort(new FolderComparer());
			return (DirectoryInfo[])list.ToArray(typeof(DirectoryInfo));
		}

		private class FolderComparer : System.Collections.IComparer
		{
			public int Compare(object x, object y)
			{
				return string.Compare(((DirectoryInfo)x).Name, ((DirectoryInfo)y).Name, StringComparison.CurrentCultureIgnoreCase);
			}
		}

		private void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
			{
				e.Node.Nodes.Clear();
				foreach (DirectoryInfo sub in SubFolders(new DirectoryInfo(((CShItem)e.Node.Tag).Path)))
				{
					e.Node.Nodes.Add(NewNode(sub));
				}
			}
		}

		private void OnAfterSelect(object sender, TreeViewEventArgs e)
		{
			if (ExpTreeNodeSelected != null)
			{
				CShItem item = (CShItem)e.Node.Tag;
				ExpTreeNodeSelected(item.Path, item);
			}
		}
	}
}
