/*
 * Holds a list of indexes for one section; X and Y start at -1.
 */
using System.Collections.Generic;

namespace AldaRix.GameEngine.Data
{
	public class GMapSection
	{
		public List<int> Indexes;
		public int X = -1;
		public int Y = -1;
	}
}
