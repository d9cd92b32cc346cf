/*
 * Stores a point's coordinates, an optional opposite point and the lines that end at it.
 */
namespace sellarel.HumanMDL
{
	public class RokPoint : RokPrimitive
	{
		/// <summary>
		/// Null when the file gives 0 as the opposite id.
		/// </summary>
		private RokPoint mr_opposite = null;
		private float m_x = 0;
		private float m_y = 0;
		private float m_z = 0;
		/// <summary>
		/// Filled by the line loader with each line whose begin or end is this point.
		/// </summary>
		private RokLineCollection m_usedLines = null;

		internal RokPoint(RokId id)
			: base(id)
		{
			m_usedLines = new RokLineCollection();
		}

		internal void SetOpposite(RokPoint opposite)
		{
			mr_opposite = opposite;
		}

		internal void SetX(float x)
		{
			m_x = x;
		}

		internal void SetY(float y)
		{
			m_y = y;
		}

		internal void SetZ(float z)
		{
			m_z = z;
		}

		public RokPoint Opposite
		{
			get { return mr_opposite; }
		}

		public float X
		{
			get { return m_x; }
		}

		public float Y
		{
			get { return m_y; }
		}

		public float Z
		{
			get { return m_z; }
		}

		public RokLineCollection UsedLines
		{
			get { return m_usedLines; }
		}
	}
}
