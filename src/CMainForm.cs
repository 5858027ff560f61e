using System;
using System.IO;
using System.Windows.Forms;

namespace APClean
{
	/// <summary>
	/// Main window: opens a project and lists its image pairs with their control point statistics.
	/// </summary>
	public class CMainForm : Form
	{
		private const string fileFilter = "Project files (*.pto)|*.pto|All files (*.*)|*.*";
		private CProjectData project;
		private ListView list;
		
		/// <summary>
		/// Builds the window's controls
		/// </summary>
		public CMainForm ()
		{
			FlowLayoutPanel bar = new FlowLayoutPanel ();
			bar.Dock = DockStyle.Top;
			bar.AutoSize = true;
			Button open = new Button ();
			open.Text = "Open...";
			open.Click += new EventHandler (this.OpenClick);
			bar.Controls.Add (open);
			this.list = new ListView ();
			this.list.Dock = DockStyle.Fill;
			this.list.View = View.Details;
			this.list.FullRowSelect = true;
			this.list.MultiSelect = true;
			foreach (string column in new string[] {"Image 1", "Image 2", "Points", "Mean", "Std dev", "To delete"})
				this.list.Columns.Add (column, 80, HorizontalAlignment.Right);
			this.Controls.Add (this.list);
			this.Controls.Add (bar);
			this.Text = "APClean";
			this.Width = 560;
		}
		
		[STAThread]
		static void Main ()
		{
			Application.Run (new CMainForm ());
		}
		
		protected override void OnLoad (EventArgs e)
		{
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
			this.project = data;
			this.Text = Path.GetFileName (dialog.FileName) + " - APClean";
			this.list.Items.Clear ();
			foreach (CControlPointsSet s in this.project.controlPointsGroups)
				this.list.Items.Add (new ListViewItem (new string[] {s.image1.ToString (), s.image2.ToString (), s.nControlPoints.ToString (), s.mean.ToString ("F2"), s.stddev.ToString ("F2"), s.nControlPointsToDelete.ToString ()}));
		}
	}
}
