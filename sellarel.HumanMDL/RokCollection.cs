/*
 * Keeps Rok objects in one list sorted by ascending Id, so lookups by RokId can binary-search
 * instead of scanning. The base class inserts through an internal Add that finds the sorted slot
 * and overwrites any element with an equal Id. IndexOf, Contains and the Id indexer all use the
 * same search. Each typed subclass adds a get-or-create ItemNew and typed indexers that cast the
 * stored objects. Through IList the collection reports itself fixed-size and read-only and refuses
 * every change, so only Add can alter the sorted order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace sellarel.HumanMDL
{
	public abstract class RokObjectCollection : ReadOnlyCollectionBase, IRokObjectCollection
	{
		/// <summary>
		/// On an equal Id the old element is replaced in place and its index returned, so the count
		/// does not grow. Example with Ids 2, 5, 9 and a new 7: i=1 (5 &lt; 7) moves right, i=2 (9
		/// &gt; 7) moves left, the loop ends, and 7 is inserted at 2.
		/// </summary>
		protected internal int Add(RokObject value)
		{
			int i;
			int min;
			int max;

			min = 0;
			max = this.Count - 1;

			if (this.Count == 0)
			{
				return this.InnerList.Add(value);
			}

			do
			{
				i = (min + max) / 2;

				if (this[i].Id == value.Id)
				{
					InnerList[i] = value;

					return i;
				}
				else if (this[i].Id > value.Id)
				{
					max = i - 1;
				}
				else
				{
					// Setting i as well as min means a loop that ends after a move right leaves i
					// just past the last smaller Id, while after a move left i stays on the larger
					// Id; either way the insert lands before the first larger Id.
					min = i = i + 1;
				}
			} while (min <= max);

			this.InnerList.Insert(i, value);

			return i;
		}

		#region プロパティ

		/// <summary>
		/// Returns null rather than throwing when no element has the Id.
		/// </summary>
		protected RokObject this[RokId id]
		{
			get
			{
				int index;

				index = IndexOf(id);

				if (index >= 0)
				{
					return this[index];
				}

				return null;
			}
		}

		protected RokObject this[int index]
		{
			get { return (RokObject)((IList)this)[index]; }
		}

		#endregion

		#region メソッド

		public bool Contains(RokId id)
		{
			return IndexOf(id) >= 0;
		}

		/// <summary>
		/// Returns -1 for an empty list or a missing Id, and is correct only while InnerList stays
		/// sorted by Id.
		/// </summary>
		public int IndexOf(RokId id)
		{
			int i;
			int min;
			int max;

			min = 0;
			max = this.Count - 1;

			if (this.Count == 0)
			{
				return -1;
			}

			do
			{
				i = (min + max) / 2;

				if (this[i].Id == id)
				{
					return i;
				}
				else if (this[i].Id > id)
				{
					max = i - 1;
				}
				else
				{
					min = i + 1;
				}
			} while (min <= max);

			return -1;
		}

		protected bool Contains(RokObject value)
		{
			return Contains(value.Id);
		}

		protected int IndexOf(RokObject value)
		{
			return IndexOf(value.Id);
		}

		#endregion

		#region IRokObjectCollection メンバ

		RokObject IRokObjectCollection.this[RokId id]
		{
			get { return this[id]; }
		}

		bool IRokObjectCollection.Contains(RokId id)
		{
			return Contains(id);
		}

		int IRokObjectCollection.IndexOf(RokId id)
		{
			return IndexOf(id);
		}

		#endregion

		#region IList メンバ

		bool IList.IsFixedSize
		{
			get { return true; }
		}

		bool IList.IsReadOnly
		{
			get { return true; }
		}

		object IList.this[int index]
		{
			get { return InnerList[index]; }
			set { throw new NotSupportedException("IList が読み取り専用です。"); }
		}

		int IList.Add(object value)
		{
			throw new NotSupportedException("IList が読み取り専用です。");
		}

		void IList.Clear()
		{
			throw new NotSupportedException("IList が読み取り専用です。");
		}

		/// <summary>
		/// Unlike Contains(RokId), these compare the stored object itself through the inner
		/// ArrayList, not its Id.
		/// </summary>
		bool IList.Contains(object value)
		{
			return InnerList.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return InnerList.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			throw new NotSupportedException("IList が読み取り専用です。");
		}

		void IList.Remove(object value)
		{
			throw new NotSupportedException("IList が読み取り専用です。");
		}

		void IList.RemoveAt(int index)
		{
			throw new NotSupportedException("IList が読み取り専用です。");
		}

		#endregion
	}

	public class RokColorCollection : RokObjectCollection
	{
		internal RokColorCollection()
		{
		}

		internal int Add(RokColor value)
		{
			return base.Add(value);
		}

		/// <summary>
		/// Returns the colour already stored under id, or creates one with that Id, inserts it in
		/// sorted place and returns it, so repeated calls with one id give the same object.
		/// </summary>
		internal RokColor ItemNew(RokId id)
		{
			int index;
			RokColor color;

			index = IndexOf(id);

			if (index >= 0)
			{
				return this[index];
			}

			color = new RokColor(id);
			Add(color);

			return color;
		}

		public new RokColor this[RokId id]
		{
			get { return (RokColor)base[id]; }
		}

		public new RokColor this[int index]
		{
			get { return (RokColor)base[index]; }
		}

		public bool Contains(RokColor value)
		{
			return base.Contains(value);
		}

		public int IndexOf(RokColor value)
		{
			return base.IndexOf(value);
		}
	}

	public class RokFaceCollection : RokObjectCollection
	{
		internal RokFaceCollection()
		{
		}

		internal int Add(RokFace value)
		{
			return base.Add(value);
		}

		/// <summary>
		/// Same get-or-create pattern, for faces.
		/// </summary>
		internal RokFace ItemNew(RokId id)
		{
			int index;
			RokFace face;

			index = IndexOf(id);

			if (index >= 0)
			{
				return this[index];
			}

			face = new RokFace(id);
			Add(face);

			return face;
		}

		public new RokFace this[RokId id]
		{
			get { return (RokFace)base[id]; }
		}

		public new RokFace this[int index]
		{
			get { return (RokFace)base[index]; }
		}

		public bool Contains(RokFace value)
		{
			return base.Contains(value);
		}

		public int IndexOf(RokFace value)
		{
			return base.IndexOf(value);
		}
	}

	public class RokGroupCollection : RokObjectCollection
	{
		internal RokGroupCollection()
		{
		}

		internal int Add(RokGroup value)
		{
			return base.Add(value);
		}

		/// <summary>
		/// Same pattern for groups; a group is created the first time any point or line names its
		/// Id.
		/// </summary>
		internal RokGroup ItemNew(RokId id)
		{
			int index;
			RokGroup group;

			index = IndexOf(id);

			if (index >= 0)
			{
				return this[index];
			}

			group = new RokGroup(id);
			Add(group);

			return group;
		}

		public new RokGroup this[RokId id]
		{
			get { return (RokGroup)base[id]; }
		}

		public new RokGroup this[int index]
		{
			get { return (RokGroup)base[index]; }
		}

		public bool Contains(RokGroup value)
		{
			return base.Contains(value);
		}

		public int IndexOf(RokGroup value)
		{
			return base.IndexOf(value);
		}
	}

	public class RokLineCollection : RokObjectCollection
	{
		internal RokLineCollection()
		{
		}

		internal int Add(RokLine value)
		{
			return base.Add(value);
		}

		internal RokLine ItemNew(RokId id)
		{
			int index;
			RokLine line;

			index = IndexOf(id);

			if (index >= 0)
			{
				return this[index];
			}

			line = new RokLine(id);
			Add(line);

			return line;
		}

		public new RokLine this[RokId id]
		{
			get { return (RokLine)base[id]; }
		}

		public new RokLine this[int index]
		{
			get { return (RokLine)base[index]; }
		}

		public bool Contains(RokLine value)
		{
			return base.Contains(value);
		}

		public int IndexOf(RokLine value)
		{
			return base.IndexOf(value);
		}
	}

	public class RokPointCollection : RokObjectCollection
	{
		internal RokPointCollection()
		{
		}

		internal int Add(RokPoint value)
		{
			return base.Add(value);
		}

		/// <summary>
		/// Same pattern for points; a point may be created early when another point names it as its
		/// opposite.
		/// </summary>
		internal RokPoint ItemNew(RokId id)
		{
			int index;
			RokPoint point;

			index = IndexOf(id);

			if (index >= 0)
			{
				return this[index];
			}

			point = new RokPoint(id);
			Add(point);

			return point;
		}

		public new RokPoint this[RokId id]
		{
			get { return (RokPoint)base[id]; }
		}

		public new RokPoint this[int index]
		{
			get { return (RokPoint)base[index]; }
		}

		public bool Contains(RokPoint value)
		{
			return base.Contains(value);
		}

		public int IndexOf(RokPoint value)
		{
			return base.IndexOf(value);
		}
	}
}
