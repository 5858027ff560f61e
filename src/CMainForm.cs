/*
 * Lets a user load a project file, review its control points grouped by image pair, flag points
 * and save a copy without the flagged ones. Opening reads into a fresh CProjectData. Only if that
 * read succeeds does it replace the shown project, enable the tool bar and refill the list with
 * one row per group, in group order. The flag buttons change the groups' flags, then ShowToDelete
 * refreshes the last column by row index, so list rows and controlPointsGroups must stay in the
 * same order.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace APClean
{
	/// <summary>
	/// Main window: opens a project, lists its image pairs with their control point statistics, flags
	/// control points and saves the project without the flagged ones.
	/// </summary>
	public class CMainForm : Form
	{
		/// <summary>
		/// Shared by the open and save dialogs, so both offer the same file types.
		/// </summary>
		private const string fileFilter = "Project files (*.pto)|*.pto|All files (*.*)|*.*";
		private CProjectData project;
		private ListView list;
		private FlowLayoutPanel tools;
		/// <summary>
		/// Multiplier of the standard deviation handed to RemoveFarCPs; it starts at 2 and steps by
		/// 0.1.
		/// </summary>
		private NumericUpDown maxRelDist;
		
		/// <summary>
		/// Builds the window's controls
		/// </summary>
		public CMainForm ()
		{
			FlowLayoutPanel bar = new FlowLayoutPanel ();
			bar.Dock = DockStyle.Top;
			bar.AutoSize = true;
			AddButton (bar, "Open...", new EventHandler (this.OpenClick));
			// the flag and save controls work on the open project
			this.tools = new FlowLayoutPanel ();
			this.tools.AutoSize = true;
			// Disabled until a project opens, so the flag and save handlers never run while
			// project is still null.
			this.tools.Enabled = false;
			bar.Controls.Add (this.tools);
			this.maxRelDist = new NumericUpDown ();
			this.maxRelDist.DecimalPlaces = 1;
			this.maxRelDist.Increment = 0.1M;
			this.maxRelDist.Value = 2;
			this.tools.Controls.Add (this.maxRelDist);
			AddButton (this.tools, "Flag far points", new EventHandler (this.FarClick));
			AddButton (this.tools, "Flag all of pair", new EventHandler (this.AllClick));
			AddButton (this.tools, "Flag none of pair", new EventHandler (this.NoneClick));
			AddButton (this.tools, "Save...", new EventHandler (this.SaveClick));
			this.list = new ListView ();
			this.list.Dock = DockStyle.Fill;
			this.list.View = View.Details;
			this.list.FullRowSelect = true;
			this.list.MultiSelect = true;
			// These six columns match the six strings each row gets in OpenClick; index 5 is the
			// one ShowToDelete rewrites.
			foreach (string column in new string[] {"Image 1", "Image 2", "Points", "Mean", "Std dev", "To delete"})
				this.list.Columns.Add (column, 80, HorizontalAlignment.Right);
			this.Controls.Add (this.list);
			this.Controls.Add (bar);
			this.Text = "APClean";
			this.Width = 640;
		}
		
		private static void AddButton (Control parent, string text, EventHandler click)
		{
			Button button = new Button ();
			button.Text = text;
			button.AutoSize = true;
			button.Click += click;
			parent.Controls.Add (button);
		}
		
		/// <summary>
		/// Windows Forms and its file dialogs need a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main ()
		{
			Application.Run (new CMainForm ());
		}
		
		protected override void OnLoad (EventArgs e)
		{
			// Runs before base.OnLoad raises Load, after the constructor has built every control.
			CXPStyles.ImpostaControlliXPVisualStyle (this);
			base.OnLoad (e);
		}
		
		private void OpenClick (object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog ();
			dialog.Filter = fileFilter;
			if (dialog.ShowDialog (this) != DialogResult.OK)
				return;
			CProjectData data = new CProjectData ();
			try
			{
				data.Read (dialog.FileName);
			}
			catch (Exception ex)
			{
				// the window keeps the project it showed before
				MessageBox.Show (this, ex.Message, "APClean", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Reached only when Read did not throw, so a file that failed to read never replaces
			// the shown project.
			this.project = data;
			this.tools.Enabled = true;
			this.Text = Path.GetFileName (dialog.FileName) + " - APClean";
			// Rows are rebuilt in controlPointsGroups order; the handlers below treat a row index
			// as the index of the group behind it.
			this.list.Items.Clear ();
			foreach (CControlPointsSet s in this.project.controlPointsGroups)
				this.list.Items.Add (new ListViewItem (new string[] {s.image1.ToString (), s.image2.ToString (), s.nControlPoints.ToString (), s.mean.ToString ("F2"), s.stddev.ToString ("F2"), s.nControlPointsToDelete.ToString ()}));
		}
		
		private void FarClick (object sender, EventArgs e)
		{
			foreach (CControlPointsSet s in this.project.controlPointsGroups)
				s.RemoveFarCPs ((float) this.maxRelDist.Value, this.project.controlPoints);
			this.ShowToDelete ();
		}
		
		private void AllClick (object sender, EventArgs e)
		{
			// Only selected rows change; each selected row index is used directly as a group
			// index.
			foreach (int i in this.list.SelectedIndices)
				((CControlPointsSet) this.project.controlPointsGroups[i]).RemoveAllCPs (this.project.controlPoints);
			this.ShowToDelete ();
		}
		
		private void NoneClick (object sender, EventArgs e)
		{
			foreach (int i in this.list.SelectedIndices)
				((CControlPointsSet) this.project.controlPointsGroups[i]).RemoveNoCPs (this.project.controlPoints);
			this.ShowToDelete ();
		}
		
		private void ShowToDelete ()
		{
			// Rewrites only the to-delete column of each row, reading the count back from the
			// group at the same index.
			for (int i = 0; i < this.list.Items.Count; i++)
				this.list.Items[i].SubItems[5].Text = ((CControlPointsSet) this.project.controlPointsGroups[i]).nControlPointsToDelete.ToString ();
		}
		
		private void SaveClick (object sender, EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog ();
			dialog.Filter = fileFilter;
			// Cancelling writes nothing; the tests show the saved file leaves out the flagged
			// points.
			if (dialog.ShowDialog (this) == DialogResult.OK)
				this.project.Write (dialog.FileName);
		}
	}
}
