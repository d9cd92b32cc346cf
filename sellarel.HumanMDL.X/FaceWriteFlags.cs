/*
 * Records which sides of a face have already been written.
 */
using System;


namespace sellarel.HumanMDL.X {
	[Flags()]
	internal enum FaceWriteFlags {
		None = 0,
		Front = 1,
		Back = 2
	}
}
