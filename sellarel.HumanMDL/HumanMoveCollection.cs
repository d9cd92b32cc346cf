using System;
using System.Collections.Generic;
using System.Collections;

namespace sellarel.HumanMDL
{
	/// <summary>
	/// HuManMDLの動作一覧を扱います。
	/// </summary>
	public class HumanMoveCollection : HumanObjectCollection
	{
		#region 初期化

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		internal HumanMoveCollection()
		{
		}

		#endregion

		#region メソッド

		#region 項目追加

		/// <summary>
		/// 動作を追加します。
		/// </summary>
		/// <param name="value">値を指定。</param>
		/// <returns>この追加によって動作一覧の末尾となった項目の位置(インデックス)を返します。</returns>
		/// <remarks>
		/// 例外を発生させないので注意してください。
		/// </remarks>
		internal int Add(HumanMove value)
		{
			return InnerList.Add(value);
		}

		/// <summary>
		/// 新しい動作を追加します。
		/// </summary>
		/// <param name="name">名前を指定。</param>
		/// <returns>追加された項目か、同じ名前を持つ項目を返します。</returns>
		/// <remarks>
		/// 設定と同時に項目を追加しますが、同じ名前を持つ項目が一覧に
		/// 含まれてるならば、その項目を取得して返します。
		/// <para />
		/// 例外を発生させないので注意してください。
		/// </remarks>
		internal HumanMove ItemNew(String name)
		{
			// Names are unique keys here: asking for an existing name returns that motion instead
			// of adding a second one.
			int itemNumber = IndexOf(name);
			if (itemNumber >= 0)
			{
				return this[itemNumber];
			}

			HumanMove item = new HumanMove(name);
			Add(item);
			return item;
		}

		#endregion

		#region IList メンバ

		#region 添え字アクセス

		/// <summary>
		/// 名前で動作を取得します。
		/// </summary>
		public HumanMove this[String name]
		{
			get
			{
				return (HumanMove)((IHumanObjectCollection)this)[name];
			}
		}

		/// <summary>
		/// 索引で動作を取得します。
		/// </summary>
		/// <value>項目の場所を指定。</value>
		/// <returns>項目を返します。</returns>
		/// <exception cref="ArgumentOutOfRangeException">索引が範囲外です。</exception>
		public HumanMove this[int index]
		{
			get
			{
				// An out-of-range index throws from the inner list.
				return (HumanMove)((IList)this)[index];
			}
		}

		#endregion

		/// <summary>
		/// 動作が一覧に含まれるかどうかを判断します。
		/// </summary>
		/// <param name="value">値を指定。</param>
		/// <returns>含まれるならtrueを返します。</returns>
		public Boolean Contains(HumanMove value)
		{
			return ((IList)this).Contains(value);
		}

		/// <summary>
		/// 動作一覧に含まれる項目のインデックスを取得します。
		/// </summary>
		/// <param name="value">値を指定。</param>
		/// <returns>含まれる動作番号を返します。</returns>
		public int IndexOf(HumanMove value)
		{
			return ((IList)this).IndexOf(value);
		}

		#endregion

		#endregion
	}
}
