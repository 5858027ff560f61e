/*
 * Summarizes one run of control points that share an image pair, given as an inclusive index range
 * into a sorted list, and marks the points in that range for removal. The constructor computes the
 * mean and standard deviation of their distances, and the Remove methods set each point's flag and
 * the count. The same unreordered list must be passed to every call.
 */
using System;
using System.Collections;

namespace APClean
{
	public class CControlPointsSet
	{
		public int image1; 
		public int image2;
		public int nControlPoints;
		public int nControlPointsToDelete;
		public float mean;
		public float stddev;
		private int first;
		private int last;
		
		public CControlPointsSet (int first, int last, ArrayList controlPoints)
		{
			this.first = first;
			this.last = last;
			this.image1 = ((CControlPoint)controlPoints[first]).image1;
			this.image2 = ((CControlPoint)controlPoints[first]).image2;
			this.nControlPoints = last-first+1;
			this.nControlPointsToDelete = 0;
			this.mean = 0;
			for (int i=first; i<=last; i++)
			{
				this.mean += ((CControlPoint)controlPoints[i]).distance;
			}
			this.mean /= this.nControlPoints;
			this.stddev = 0;
			for (int i=first; i<=last; i++)
			{
				this.stddev += (float)Math.Pow( ((CControlPoint)controlPoints[i]).distance-this.mean, 2);
			}
			// Divides by the count rather than count minus one, so a single point gives a
			// deviation of 0.
			this.stddev /= this.nControlPoints;
			this.stddev = (float)Math.Sqrt( this.stddev );
		}
		
		public void RemoveFarCPs (float maxRelDist, ArrayList controlPoints)
		{
			// With mean 2, stddev 1 and maxRelDist 1.5, points above 3.5 are flagged, and a point
			// at exactly 3.5 is kept.
			float maxX = this.mean+maxRelDist*this.stddev;
			this.nControlPointsToDelete = 0;
			for (int i=first; i<=last; i++)
			{
				if ( ((CControlPoint)controlPoints[i]).distance>maxX )
				{
					((CControlPoint)controlPoints[i]).toBeRemoved = true;
					this.nControlPointsToDelete++;
				}
				else
					((CControlPoint)controlPoints[i]).toBeRemoved = false;
			}
		}
	
		public void RemoveAllCPs (ArrayList controlPoints)
		{
			this.nControlPointsToDelete = 0;
			for (int i=first; i<=last; i++)
			{
				((CControlPoint)controlPoints[i]).toBeRemoved = true;
				this.nControlPointsToDelete++;
			}
		}
	
		public void RemoveNoCPs (ArrayList controlPoints)
		{
			this.nControlPointsToDelete = 0;
			for (int i=first; i<=last; i++)
				((CControlPoint)controlPoints[i]).toBeRemoved = false;
		}
	}
}
