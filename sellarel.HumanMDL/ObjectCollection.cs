/*
 * Extends IList with lookups of HumanObject items by name and of RokObject items by RokId, each
 * returning the item, a presence flag or an index.
 */
using System.Collections;
using System.Collections.Generic;

namespace sellarel.HumanMDL
{
	public interface IHumanObjectCollection : IList
	{
		HumanObject this[string name]
		{
			get;
		}

		bool Contains(string name);

		int IndexOf(string name);
	}

	public interface IRokObjectCollection : IList
    {
		RokObject this[RokId id]
		{
			get;
		}

		bool Contains(RokId id);

		int IndexOf(RokId id);
    }
}
