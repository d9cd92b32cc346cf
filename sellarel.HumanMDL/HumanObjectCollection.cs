/*
 * Read-only list of named HumanObjects for derived collections, which add items straight to
 * InnerList. Every IList method that would change the list throws NotSupportedException, and name
 * lookups scan the list in order.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace sellarel.HumanMDL
{
	///<summary>
	///HuManMDLのオブジェクト一覧です。
	///</summary>
	///<remarks>
	///このクラスは基本クラスです。
	///</remarks>
	public class HumanObjectCollection : ReadOnlyCollectionBase, IHumanObjectCollection, IList
	{
		#region IList

		/// <summary>
		/// 項目がオブジェクト一覧に含まれるかどうかを判断します。
		/// </summary>
		/// <param name="name">名前を指定。</param>
		/// <returns>含まれるならtrueを返します。</returns>
		public Boolean Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		/// <summary>
		/// オブジェクト一覧に含まれる項目のインデックスを取得します。
		/// </summary>
		/// <param name="name">名前を指定。</param>
		/// <returns>索引を返します。</returns>
		public int IndexOf(string name)
		{
			// A linear scan with case-sensitive ordinal comparison: with duplicate names the first
			// match wins, and no match gives -1. Names are never null because SetName stores an
			// empty string for null.
			int index = 0;
			foreach (HumanObject o in this)
			{
				if (o.Name.Equals(name)) return index;
				index++;
			}
			return -1;
		}

		#endregion

		#region インスタンス生成

		protected HumanObjectCollection()
			: base()
		{
		}

		#endregion

		#region IHumanObjectCollection メンバ

		HumanObject IHumanObjectCollection.this[String name]
		{
			get
			{
				int index = IndexOf(name);
				// A missing name returns null rather than throwing, so the typed name indexers of
				// derived collections return null too.
				if (index >= 0) return (HumanObject)InnerList[index];
				return null;
			}
		}

		bool IHumanObjectCollection.Contains(String name)
		{
			return Contains(name);
		}

		int IHumanObjectCollection.IndexOf(String name)
		{
			return IndexOf(name);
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
			get
			{
				// An index outside 0 to Count-1 throws ArgumentOutOfRangeException from InnerList.
				return InnerList[index];
			}
			set
			{
				throw new NotSupportedException("IList が読み取り専用です。");
			}
		}

		int IList.Add(object value)
		{
			throw new NotSupportedException("IList が読み取り専用です。");
		}

		void IList.Clear()
		{
			throw new NotSupportedException("IList が読み取り専用です。");
		}

		bool IList.Contains(object value)
		{
			// Uses each item's Equals; HumanObject does not override it, so this matches the same
			// instance only.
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
}
