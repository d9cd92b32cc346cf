using System;

namespace sellarel.HumanMDL
{
	///<summary>
	///動作対象の部位別の部位動作データの一覧を表すクラスです。
	///</summary>
	public class HumanPartMoveOnPartCollection : HumanPartMoveCollectionBase
	{
		#region 初期化

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		internal HumanPartMoveOnPartCollection()
		{
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 動作で部位動作データを取得します。
		/// </summary>
		/// <param name="move">条件を指定。</param>
		/// <returns>部位動作データを返します。</returns>
		public HumanPartMove this[HumanMove move]
		{
			get
			{
				// The lookup goes by motion name; motions sharing a name resolve to the first
				// link.
				return this[move.Name];
			}
		}

		/// <summary>
		/// 動作名で部位動作データを取得します。
		/// </summary>
		/// <param name="moveName">条件を指定。</param>
		/// <returns>部位動作データを返します。</returns>
		public HumanPartMove this[String moveName]
		{
			get
			{
				int index = IndexOf(moveName);
				if (index >= 0) return this[index];
				return null;
			}
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 内容の一覧に特定の項目が含まれているかどうかを検査します。
		/// </summary>
		/// <param name="move">指定した動作。</param>
		/// <returns>含まれていれば true、それ以外の場合は false。</returns>
		public Boolean Contains(HumanMove move)
		{
			return IndexOf(move) >= 0;
		}

		/// <summary>
		/// 内容の一覧に特定の項目が含まれているかどうかを検査します。
		/// </summary>
		/// <param name="moveName">指定した動作の名前。</param>
		/// <returns>含まれていれば true、それ以外の場合は false。</returns>
		public Boolean Contains(String moveName)
		{
			return IndexOf(moveName) >= 0;
		}


		/// <summary>
		/// 内容の一覧で項目を検索します。
		/// </summary>
		/// <param name="move">検索する項目。</param>
		/// <returns>項目が見つかった場合はその位置、見つからなかった場合は値 -1。</returns>
		public int IndexOf(HumanMove move)
		{
			return IndexOf(move.Name);
		}

		/// <summary>
		/// 内容の一覧で項目を検索します。
		/// </summary>
		/// <param name="moveName">検索する項目。</param>
		/// <returns>項目が見つかった場合はその位置、見つからなかった場合は値 -1。</returns>
		public int IndexOf(String moveName)
		{
			int index = 0;
			foreach (HumanPartMove o in this)
			{
				// Exact, case-sensitive comparison of motion names.
				if (o.BaseMove.Name.Equals(moveName)) return index;
				index++;
			}
			return -1;
		}

		#endregion
	}
}
