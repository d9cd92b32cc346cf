/*
 * Collects the points, lines and faces sharing one group Id; the loader adds each member here when
 * it reads that member's group.
 */
namespace sellarel.HumanMDL
{
	public class RokGroup : RokObject
	{
		private RokPointCollection m_points = null;
		private RokLineCollection m_lines = null;
		private RokFaceCollection m_faces = null;

		internal RokGroup(RokId id)
			: base(id)
		{
			m_points = new RokPointCollection();
			m_lines = new RokLineCollection();
			m_faces = new RokFaceCollection();
		}

		public RokPointCollection Points
		{
			get { return m_points; }
		}

		public RokLineCollection Lines
		{
			get { return m_lines; }
		}

		public RokFaceCollection Faces
		{
			get { return m_faces; }
		}
	}
}
