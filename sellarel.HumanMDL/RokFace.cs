/*
 * Holds a face's colour and its side lines; because Sides is sorted by Id, the sides are kept in
 * line-number order, not file order.
 */
namespace sellarel.HumanMDL
{
	public class RokFace : RokPrimitive
	{
		private RokColor mr_color = null;
		private RokLineCollection m_sides = null;

		internal RokFace(RokId id)
			: base(id)
		{
			m_sides = new RokLineCollection();
		}

		internal void SetColor(RokColor color)
		{
			mr_color = color;
		}

		public RokColor Color
		{
			get { return mr_color; }
		}

		public RokLineCollection Sides
		{
			get { return m_sides; }
		}
	}
}
