using System;
using System.Collections.Generic;
using System.Collections;

namespace sellarel.HumanMDL
{
	/// <summary>
	/// HuManMDLの部位一覧を扱います。
	/// </summary>
	public class HumanPartCollection : HumanObjectCollection
	{
		#region 初期化

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		internal HumanPartCollection()
		{
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 部位を追加します。
		/// </summary>
		/// <param name="value">値を指定。</param>
		/// <returns>この追加によって部位一覧の末尾となった項目の位置(インデックス)を返します。</returns>
		/// <remarks>
		/// 例外を発生させないので注意してください。
		/// </remarks>
		internal int Add(HumanPart value)
		{
			return InnerList.Add(value);
		}

		/// <summary>
		/// 部位を追加します。
		/// </summary>
		/// <param name="name">該当する名前を指定。</param>
		/// <returns>追加された項目か、同じ名前を持つ項目を返します。</returns>
		internal HumanPart ItemNew(String name)
		{
			// Name lookup returns the first match, and unnamed placeholders all share the empty
			// name.
			int itemNumber = IndexOf(name);
			if (itemNumber >= 0)
			{
				return this[itemNumber];
			}

			HumanPart item = new HumanPart(name);
			Add(item);
			return item;
		}

		/// <summary>
		/// 項目を生成します。
		/// </summary>
		/// <param name="index">索引を指定。</param>
		/// <param name="name">項目の名前を指定。</param>
		/// <returns>指定した索引の項目を返します。</returns>
		/// <remarks>
		/// 部位群は必ずしも索引の順番に記載されているわけではないので、
		/// 指定した索引の項目を作れるようにしています。
		/// <para />
		/// 既に指定した索引に項目がある場合は、その項目を返します。
		/// 名前が違う場合は、その項目の内容を新しい名前の部位で置き換えます。
		/// 一覧の末尾から指定した索引までの間の項目は、名前のない項目で自動的に埋めます。
		/// </remarks>
		internal HumanPart ItemNew(int index, String name)
		{
			//指定番目がある
			if (Count > index)
			{
				//名前が違う。
				if (this[index].Name != name) this[index].CopyFrom(new HumanPart(name));//これでいい。再作成の必要はない。
				return this[index];
			}

			//隙間埋め
			while (Count < index)
			{
				Add(new HumanPart(""));
			}

			//指定番目を作る。
			HumanPart part = new HumanPart(name);
			Add(part);
			return part;
		}

		#endregion

		#region IList メンバ

		#region 添え字アクセス

		/// <summary>
		/// 名前で部位を取得します。
		/// </summary>
		public HumanPart this[String name]
		{
			get
			{
				return (HumanPart)((IHumanObjectCollection)this)[name];
			}
		}

		/// <summary>
		/// 索引で部位を取得します。
		/// </summary>
		/// <value>項目の場所を指定。</value>
		/// <returns>項目を返します。</returns>
		/// <exception cref="ArgumentOutOfRangeException">索引が範囲外です。</exception>
		public HumanPart this[int index]
		{
			get
			{
				return (HumanPart)((IList)this)[index];
			}
		}

		#endregion

		/// <summary>
		/// 部位群に特定の部位が含まれているかどうかを判断します。
		/// </summary>
		/// <param name="value">値を指定。</param>
		/// <returns>含まれる時にtrueを返します。</returns>
		public Boolean Contains(HumanPart value)
		{
			return ((IList)this).Contains(value);
		}

		/// <summary>
		/// 特定の項目の索引を取得します。
		/// </summary>
		/// <param name="value">値を指定。</param>
		/// <returns>特定の項目の場所(つまり索引)を返します。</returns>
		public int IndexOf(HumanPart value)
		{
			return ((IList)this).IndexOf(value);
		}

		#endregion
	}
}
