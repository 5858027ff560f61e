/*
 * Checks how CProjectData reads and writes project files, and how a control point set flags and
 * unflags its points, each against small files written to temporary paths. Reading groups points
 * by image pair and takes each point's distance from the comment line after it. Flags set on a
 * group show both in its nControlPointsToDelete and in the points' toBeRemoved. Writing copies the
 * file line for line but drops the flagged points.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace APClean
{
	public class CProjectDataTests
	{
		// writes a project file with the given lines and returns its path
		private static string WriteProject (params string[] lines)
		{
			string fileName = Path.GetTempFileName ();
			File.WriteAllLines (fileName, lines);
			return fileName;
		}
		
		[Fact]
		public void ReadGroupsPointsByImagePair ()
		{
			CProjectData data = new CProjectData ();
			// The two n0 N1 points have distances 1 and 3, giving mean 2 and stddev 1, the
			// population value rather than the sample value 1.41.
			data.Read (WriteProject ("p w3000", "# Control points:",
				"c n1 N2 x10 y20 X30 Y40 t0", "# Control Point No 0: 7.00000",
				"c n0 N1 x1 y2 X3 Y4 t0", "# Control Point No 1: 1.00000",
				"c n0 N1 x1 y2 X3 Y4 t0", "# Control Point No 2: 3.00000",
				"c n3 N0 x5 y6 X7 Y8 t0", "# Control Point No 3: 2.50000",
				"", "# end"));
			// Groups come out sorted by pair, (0,1), (0,3), (1,2), whatever the order of the
			// lines.
			Assert.Equal (3, data.controlPointsGroups.Count);
			CControlPointsSet s = (CControlPointsSet) data.controlPointsGroups[0];
			Assert.Equal (new float[] {0, 1, 2, 2, 1}, new float[] {s.image1, s.image2, s.nControlPoints, s.mean, s.stddev});
			s = (CControlPointsSet) data.controlPointsGroups[1];
			// The n3 N0 point lands in pair (0,3), because the lower image number comes first; a
			// lone point has stddev 0.
			Assert.Equal (new float[] {0, 3, 1, 2.5f, 0}, new float[] {s.image1, s.image2, s.nControlPoints, s.mean, s.stddev});
			s = (CControlPointsSet) data.controlPointsGroups[2];
			Assert.Equal (new float[] {1, 2, 1, 7, 0}, new float[] {s.image1, s.image2, s.nControlPoints, s.mean, s.stddev});
			CControlPoint p = (CControlPoint) data.controlPoints[2];
			// Swapping the images also swaps the coordinates: x5 y6 belong to image 3, so they
			// become x2 and y2.
			Assert.Equal (new int[] {0, 3, 7, 8, 5, 6}, new int[] {p.image1, p.image2, p.x1, p.y1, p.x2, p.y2});
			// a project with no control points yet reads with no pairs
			data = new CProjectData ();
			data.Read (WriteProject ("p w3000", "# Control points:", "", "# end"));
			Assert.Empty (data.controlPointsGroups);
		}
		
		[Fact]
		public void RemoveFarCPsFlagsPointsAboveMeanPlusKStddev ()
		{
			CProjectData data = new CProjectData ();
			data.Read (WriteProject ("# Control points:",
				"c n0 N1 x1 y2 X3 Y4 t0", "# Control Point No 0: 1.00000",
				"c n0 N1 x1 y2 X3 Y4 t0", "# Control Point No 1: 1.00000",
				"c n0 N1 x1 y2 X3 Y4 t0", "# Control Point No 2: 6.00000",
				"c n0 N1 x1 y2 X3 Y4 t0", "# Control Point No 3: 1.00000",
				"c n0 N1 x1 y2 X3 Y4 t0", "# Control Point No 4: 1.00000"));
			// mean 2, stddev 2
			CControlPointsSet s = (CControlPointsSet) data.controlPointsGroups[0];
			// With k 1.5 the limit is 2 + 1.5 * 2 = 5, so only the point at 6 is flagged.
			s.RemoveFarCPs (1.5f, data.controlPoints);
			Assert.Equal (1, s.nControlPointsToDelete);
			foreach (CControlPoint p in data.controlPoints)
				Assert.Equal (p.distance == 6, p.toBeRemoved);
			// a point at the limit is not above it
			s.RemoveFarCPs (2, data.controlPoints);
			// With k 2 the limit is exactly 6, and the earlier flag is gone too, so each call
			// resets the pair's flags.
			Assert.Equal (0, s.nControlPointsToDelete);
			foreach (CControlPoint p in data.controlPoints)
				Assert.False (p.toBeRemoved);
		}
		
		[Fact]
		public void RemoveAllAndNoCPsMarkAndClearOnePair ()
		{
			CProjectData data = new CProjectData ();
			data.Read (WriteProject ("# Control points:",
				"c n0 N1 x1 y2 X3 Y4 t0", "# Control Point No 0: 1.00000",
				"c n1 N2 x1 y2 X3 Y4 t0", "# Control Point No 1: 1.00000",
				"c n1 N2 x1 y2 X3 Y4 t0", "# Control Point No 2: 1.00000"));
			// Group 1 is pair (1,2), holding the last two points; the point of pair (0,1) must
			// stay unflagged.
			CControlPointsSet s = (CControlPointsSet) data.controlPointsGroups[1];
			s.RemoveAllCPs (data.controlPoints);
			Assert.Equal (2, s.nControlPointsToDelete);
			foreach (CControlPoint p in data.controlPoints)
				Assert.Equal (p.image1 == 1, p.toBeRemoved);
			// RemoveNoCPs undoes the marks, leaving the count at 0 and every point clear.
			s.RemoveNoCPs (data.controlPoints);
			Assert.Equal (0, s.nControlPointsToDelete);
			foreach (CControlPoint p in data.controlPoints)
				Assert.False (p.toBeRemoved);
		}
		
		/// <summary>
		/// Runs with and without lines after the last control point, so writing must keep the text
		/// on both sides of the points.
		/// </summary>
		[Theory]
		[InlineData (true)]
		[InlineData (false)]
		public void WriteLeavesOutOnlyFlaggedPoints (bool trailingLines)
		{
			List<string> lines = new List<string> (new string[] {"# hugin project", "p w3000", "# Control points:",
				"c n0 N1 x1 y2 X3 Y4 t0", "# Control Point No 0: 1.00000",
				"c n2 N0 x5 y6 X7 Y8 t0", "# Control Point No 1: 2.00000",
				"c n1 N2 x9 y8 X7 Y6 t0", "# Control Point No 2: 3.00000"});
			if (trailingLines)
				lines.AddRange (new string[] {"", "#hugin_optimizeReferenceImage 0"});
			CProjectData data = new CProjectData ();
			data.Read (WriteProject (lines.ToArray ()));
			((CControlPointsSet) data.controlPointsGroups[2]).RemoveAllCPs (data.controlPoints);
			string saved = Path.GetTempFileName ();
			data.Write (saved);
			// Drops that point's c line and its comment line, at indices 7 and 8. Every other line
			// must come back unchanged, including the n2 N0 order that reading swapped.
			lines.RemoveRange (7, 2);
			Assert.Equal (lines.ToArray (), File.ReadAllLines (saved));
			CProjectData reread = new CProjectData ();
			// Reading the saved file again finds only the two kept points.
			reread.Read (saved);
			Assert.Equal (2, reread.controlPoints.Count);
		}
	}
}
