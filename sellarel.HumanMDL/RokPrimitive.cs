/*
 * Gives points, lines and faces an optional group link, which stays null until the loader assigns
 * one.
 */
namespace sellarel.HumanMDL
{
	public abstract class RokPrimitive : RokObject
	{
		private RokGroup mr_group = null;

		protected RokPrimitive(RokId id)
			: base(id)
		{
		}

		internal void SetGroup(RokGroup group)
		{
			mr_group = group;
		}

		public RokGroup Group
		{
			get { return mr_group; }
		}
	}
}
