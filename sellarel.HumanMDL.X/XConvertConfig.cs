using System;

namespace sellarel.HumanMDL.X {
	/// <summary>
	/// Defines the contants for <see cref="XConverter"/> class.
	/// </summary>
	public class XConvertConfig {
		/// <summary>
		/// Default of 1000 makes each key time in milliseconds.
		/// </summary>
		private int m_timesPerSecond = 1000;
		private bool m_mustBothFace = false;


		/// <summary>
		/// Initialize a new instance of <see cref="XConvertConfig"/> class with default value.
		/// </summary>
		public XConvertConfig() {
		}


		/// <summary>
		/// Indicates the number of time units per second in resulted X file.
		/// This value must be positive.
		/// Default value is 1000.
		/// </summary>
		public int TimesPerSecond {
			get { return m_timesPerSecond; }
			set {
				// Zero is rejected as well, since it would put every animation key at time 0.
				if (value <= 0) {
					throw new ArgumentOutOfRangeException("value", value, "TimesPerSecond には 0 以下の値を設定出来ません。");
				}
				m_timesPerSecond = value;
			}
		}

		/// <summary>
		/// Determines which method is used to write the faces of each group.
		/// Default value is False.
		/// </summary>
		public bool MustBothFace {
			// True writes both sides of every face of each group; false writes the fewest faces
			// that the walk over shared edges reaches.
			get { return m_mustBothFace; }
			set { m_mustBothFace = value; }
		}
	}
}
