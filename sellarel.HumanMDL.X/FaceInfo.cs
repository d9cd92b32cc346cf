/*
 * Orders a face's sides into a closed walk where each point starts the line at the same index, and
 * holds flags for which sides of the face have been written.
 */
using System;

namespace sellarel.HumanMDL.X {
    internal class FaceInfo {
		private RokFace m_baseFace = null;
		private RokPoint[] m_orderlyPoints = null;
		private RokLine[] m_orderlyLines = null;
		private FaceWriteFlags m_writeFlags = FaceWriteFlags.None;


		public FaceInfo(RokFace baseFace) {
			m_baseFace = baseFace;
			m_orderlyPoints = new RokPoint[baseFace.Sides.Count];
			m_orderlyLines = new RokLine[baseFace.Sides.Count];

			int i = 0;
			// Sides must be non-empty; side 0 and its Begin point seed the walk.
			RokPoint point = baseFace.Sides[0].Begin; 
			RokLine line = baseFace.Sides[0];  // 前面の Line
			do {
				m_orderlyPoints[i] = point;
				m_orderlyLines[i] = line;
				point = m_orderlyLines[i].Begin == point ? m_orderlyLines[i].End : m_orderlyLines[i].Begin;
				// The first other side touching the new point comes next, e.g. sides A–B, C–D,
				// B–C, D–A give points A, B, C, D.
				foreach (RokLine wantLine in baseFace.Sides) {
					if (wantLine != line) {
						if (wantLine.Begin == point || wantLine.End == point) {
							line = wantLine;
							break;
						}
					}
				}
				i++;
			} while (i < baseFace.Sides.Count);
		}


		public RokFace BaseFace {
			get { return m_baseFace; }
		}

		public RokPoint[] OrderlyPoints {
			get { return m_orderlyPoints; }
		}

		public RokLine[] OrderlyLines {
			get { return m_orderlyLines; }
		}

		public FaceWriteFlags WriteFlags {
			get { return m_writeFlags; }
			set { m_writeFlags = value; }
		}
	}
}
