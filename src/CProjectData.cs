using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Text;

namespace APClean
{
	public class CProjectData
	{
		public StringCollection firstLines;
		public ArrayList controlPoints;
		public ArrayList controlPointsGroups;
		public StringCollection lastLines;
		
		/// <summary>
		/// CProjectData class contructor
		/// </summary>
		public CProjectData ()
		{
			this.firstLines = new StringCollection ();
			this.lastLines = new StringCollection ();
			this.controlPoints = new ArrayList ();
			this.controlPointsGroups = new ArrayList ();
		}
		
		
		/// <summary>
		/// Reads an Hugin project file (*.pto) and loads it in a CProjectData data structure
		/// </summary>
		/// <param name="fileName">Hugin project file path and name</param>
		public void Read (string fileName)
		{
			string line1="";
			string line2;
			int end;
			int begin;
			int image1;
			int image2;
			int i;
			// Encoding.Default is the system ANSI code page, so the file is read with the same
			// encoding it is expected to be written in.
			StreamReader sr = new StreamReader (fileName, Encoding.Default);
			try
			{
				// search begin of control points list
				while (sr.Peek () > -1)
				{
					line1 = sr.ReadLine ();
					this.firstLines.Add (line1);
					if (line1 == "# Control points:")
						break;
				}
				// Control points occupy two lines each, starting with "c n"; the first line that
				// does not start that way ends the block.
				while (sr.Peek () > -1)
				{
					// reads control points lines and adds to the ArrayList control points
					line1 = sr.ReadLine ();
					if (line1.StartsWith ("c n"))
					{
						line2=sr.ReadLine();
						this.controlPoints.Add (new CControlPoint (line1, line2));
					}
					else
					{
						// The line that ended the block is not a control point, so it is kept as the first
						// of the trailing lines.
						this.lastLines.Add (line1);
						break;
					}
				}
				// Sorting places each image pair in one contiguous run, which the grouping loop
				// below depends on.
				this.controlPoints.Sort ();
				while (sr.Peek () > -1)
				{
					// reads last lines in the project file and adds to stringArray lastLines
					line1 = sr.ReadLine ();
					this.lastLines.Add (line1);
				}
				
				begin = 0;
				end = 0;
				// A project with no control points yet has no pairs to group.
				if (this.controlPoints.Count == 0)
					return;
				image1 = ((CControlPoint)this.controlPoints[begin]).image1;
				image2 = ((CControlPoint)this.controlPoints[begin]).image2;
				for (i=0; i < this.controlPoints.Count; i++)
				{
					if ( ((CControlPoint)this.controlPoints[i]).image1 != image1 ||
						 ((CControlPoint)this.controlPoints[i]).image2 != image2 )
					{
						// change set of points
						end = i-1;
						controlPointsGroups.Add (new CControlPointsSet (begin, end, this.controlPoints));
						begin = i;
						image1 = ((CControlPoint)this.controlPoints[i]).image1;
						image2 = ((CControlPoint)this.controlPoints[i]).image2;
					}
				}
				// The last run has no following pair change to close it, so it is added after the
				// loop.
				end = i-1;
				controlPointsGroups.Add (new CControlPointsSet (begin, end, this.controlPoints));
			} 
			finally
			{
				sr.Close ();
			}
		}
		
		/// <summary>
		/// Writes the project to an Hugin project file (*.pto), leaving out the control points to be removed
		/// </summary>
		/// <param name="fileName">Hugin project file path and name</param>
		public void Write (string fileName)
		{
			StreamWriter sw = new StreamWriter (fileName, false, Encoding.Default);
			try
			{
				foreach (string line in this.firstLines)
					sw.WriteLine (line);
				foreach (CControlPoint cp in this.controlPoints)
				{
					if (!cp.toBeRemoved)
					{
						sw.WriteLine (cp.line1);
						sw.WriteLine (cp.line2);
					}
				}
				foreach (string line in this.lastLines)
					sw.WriteLine (line);
			}
			finally
			{
				sw.Close ();
			}
		}
	}
}
