using System;
using System.Globalization;

namespace APClean
{
	/// <summary>
	/// One control point read from a pair of project file lines, ordered by image pair so that
	/// points of the same pair end up next to each other after sorting.
	/// </summary>
	public class CControlPoint : IComparable
	{
		public int		image1;
		public int		image2;
		public int		x1;
		public int		y1;
		public int		x2;
		public int		y2;
		public string	type;
		public float	distance;
		public bool		toBeRemoved;
		/// <summary>
		/// The two project file lines of the point, as they were read
		/// </summary>
		public string	line1;
		public string	line2;
		
		/// <summary>
		/// ControlPoint constructor
		/// </summary>
		/// <param name="line1">first line of Hugin project file that indicates a control point</param>
		/// <param name="line2">second line of Hugin project file that indicates a control point, that holds the distance from optimal position</param>
		public CControlPoint (string line1, string line2)
		{
			Parse (line1, line2);
			this.line1 = line1;
			this.line2 = line2;
			this.toBeRemoved = false;
		}
		
		protected bool Parse (string line1, string line2)
		{
			string[] l1Chunks=null;
			// split the line by space characters 
			l1Chunks=line1.Split(" ".ToCharArray());
			// Every field after the leading "c" carries a one-letter prefix that Remove(0,1)
			// strips before parsing; a line with fewer than eight fields throws.
			image1 = Int32.Parse (l1Chunks[1].Remove(0,1));
			image2 = Int32.Parse (l1Chunks[2].Remove(0,1));
			x1 = Int32.Parse (l1Chunks[3].Remove(0,1)); 
			y1 = Int32.Parse (l1Chunks[4].Remove(0,1)); 
			x2 = Int32.Parse (l1Chunks[5].Remove(0,1)); 
			y2 = Int32.Parse (l1Chunks[6].Remove(0,1)); 
			type = l1Chunks[7];	
			
			string[] l2Chunks=null;
			// split the line by space characters 
			l2Chunks=line2.Split(" ".ToCharArray()); 
			// The distance is written with a dot as decimal separator, so it is parsed with a
			// fixed culture rather than the user's.
			CultureInfo ci = new CultureInfo("en-US", false); 
			distance=float.Parse(l2Chunks[5], ci); 
			//sort images 
			if (image2<image1) 
			{
				int t=image1;
				image1=image2;
				image2=t;
				t=x1;
				x1=x2;
				x2=t;
				t=y1;
				y1=y2;
				y2=t;
			}
			return true;
		}
		
		/// <summary>
		/// Orders by image1, then image2; points in the same pair compare equal, so their order
		/// after sorting is not fixed.
		/// </summary>
		public int CompareTo (Object obj)
		{
			int ris;
			CControlPoint otherCP = (CControlPoint) obj;
			ris = 0;
			if (otherCP.image1>this.image1)
				ris = -1;
			if (otherCP.image1<this.image1)
				ris = 1;
			if (otherCP.image1==this.image1) 
			{
				if (otherCP.image2>this.image2)
					ris = -1;
				if (otherCP.image2<this.image2)
					ris = 1;
			}
			return ris;
		}
	}
}
