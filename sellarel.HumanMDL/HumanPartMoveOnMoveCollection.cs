using System;

namespace sellarel.HumanMDL
{
	///<summary>
	///動作対象の動作別の部位動作データの一覧を表すクラスです。
	///</summary>
	public class HumanPartMoveOnMoveCollection : HumanPartMoveCollectionBase
	{
		#region 初期化

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		internal HumanPartMoveOnMoveCollection()
		{
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 部位で部位動作データを取得します。
		/// </summary>
		/// <param name="part">条件を指定。</param>
		/// <returns>部位動作データを返します。</returns>
		public HumanPartMove this[HumanPart part]
		{
			get
			{
				// The lookup goes by part name, so two parts with the same name, such as unnamed
				// placeholders, resolve to the first link.
				return this[part.Name];
			}
		}

		/// <summary>
		/// 部位名で部位動作データを取得します。
		/// </summary>
		/// <param name="partName">条件を指定。</param>
		/// <returns>部位動作データを返します。</returns>
		public HumanPartMove this[String partName]
		{
			get
			{
				int index = IndexOf(partName);
				if (index >= 0) return this[index];
				return null;
			}
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 内容の一覧に特定の項目が含まれているかどうかを検査します。
		/// </summary>
		/// <param name="part">指定した部位。</param>
		/// <returns>含まれていれば true、それ以外の場合は false。</returns>
		public Boolean Contains(HumanPart part)
		{
			return IndexOf(part) >= 0;
		}

		/// <summary>
		/// 内容の一覧に特定の項目が含まれているかどうかを検査します。
		/// </summary>
		/// <param name="partName">指定した部位の名前。</param>
		/// <returns>含まれていれば true、それ以外の場合は false。</returns>
		public Boolean Contains(String partName)
		{
			return IndexOf(partName) >= 0;
		}


		/// <summary>
		/// 内容の一覧で項目を検索します。
		/// </summary>
		/// <param name="part">検索する項目。</param>
		/// <returns>項目が見つかった場合はその位置、見つからなかった場合は値 -1。</returns>
		public int IndexOf(HumanPart part)
		{
			return IndexOf(part.Name);
		}

		/// <summary>
		/// 内容の一覧で項目を検索します。
		/// </summary>
		/// <param name="partName">検索する項目。</param>
		/// <returns>項目が見つかった場合はその位置、見つからなかった場合は値 -1。</returns>
		public int IndexOf(String partName)
		{
			int index = 0;
			foreach (HumanPartMove o in this)
			{
				// A link whose part was renamed is found only under its current name.
				if (o.BasePart.Name.Equals(partName)) return index;
				index++;
			}
			return -1;
		}

		#endregion
	}
}
