/*
 * Read-only list of HumanPartMove entries shared by the per-motion and per-part collections.
 * Entries are added only through the internal Add, and each IList mutator throws
 * NotSupportedException. FromFile adds each entry to both the part's and the motion's collection,
 * so the two lists hold the same objects.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace sellarel.HumanMDL
{
	///<summary>
	///部位動作データの一覧を表すクラスです。
	///</summary>
	///<remarks>
	///このクラスは抽象クラスです。
	///</remarks>
	public abstract class HumanPartMoveCollectionBase : ReadOnlyCollectionBase, IList
	{
		#region メソッド

		/// <summary>
		/// データを追加します。
		/// </summary>
		/// <param name="value">値を指定。</param>
		/// <returns>この追加によってデータ一覧の末尾となったデータの位置(インデックス)を返します。</returns>
		internal int Add(HumanPartMove value)
		{
			// There is no null or duplicate check; returns the new item's index, for example 0 for
			// the first Add.
			return InnerList.Add(value);
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 添え字指定子を取得します。
		/// </summary>
		/// <value>部位動作データの場所を指定。</value>
		/// <returns>部位動作データを返します。</returns>
		/// <exception cref="ArgumentOutOfRangeException">索引が範囲外です。</exception>
		public HumanPartMove this[int index]
		{
			get
			{
				// The stored object is cast without a check; an out-of-range index throws
				// ArgumentOutOfRangeException from InnerList.
				return (HumanPartMove)((IList)this)[index];
			}
		}

		#endregion

		#region IList メンバ

		/// <summary>
		/// 値が一覧に含まれるかどうかを判断します。
		/// </summary>
		/// <param name="value">値を指定。</param>
		/// <returns>含まれるならtrueを返します。</returns>
		public Boolean Contains(HumanPartMove value)
		{
			// HumanPartMove does not override Equals, so this finds the same instance only, not an
			// equal one.
			return ((IList)this).Contains(value);
		}

		/// <summary>
		/// 一覧に含まれる値のインデックスを取得します。
		/// </summary>
		/// <param name="value">値を指定。</param>
		/// <returns>含まれる場所(つまり索引)を返します。</returns>
		public int IndexOf(HumanPartMove value)
		{
			return ((IList)this).IndexOf(value);
		}

		/// <summary>
		/// These flags describe the public IList view; the list grows only through the internal
		/// Add.
		/// </summary>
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
