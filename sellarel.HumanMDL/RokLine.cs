/*
 * Links a begin and an end point and records the faces that use the line as a side; the model
 * loader sets both while reading lines and faces.
 */
namespace sellarel.HumanMDL
{
	public class RokLine : RokPrimitive
	{
		private RokPoint mr_begin = null;
		private RokPoint mr_end = null;
		private RokFaceCollection m_usedFaces = null;

		internal RokLine(RokId id)
			: base(id)
		{
			m_usedFaces = new RokFaceCollection();
		}

		internal void SetBegin(RokPoint begin)
		{
			mr_begin = begin;
		}

		internal void SetEnd(RokPoint end)
		{
			mr_end = end;
		}

		public RokPoint Begin
		{
			get { return mr_begin; }
		}

		public RokPoint End
		{
			get { return mr_end; }
		}

		public RokFaceCollection UsedFaces
		{
			get { return m_usedFaces; }
		}
	}
}
