using System;
using System.Text.RegularExpressions;

namespace sellarel.HumanMDL
{
	///<summary>
	///HuManMDLのオブジェクトです。
	///</summary>
	public class HumanObject
	{
		#region メソッド

		/// <summary>
		/// 名称を内部設定します。
		/// </summary>
		/// <param name="name">名称を指定。</param>
		/// <remarks>
		/// 名称を設定するたびに新しいコードを割り当てます。
		/// </remarks>
		internal void SetName(String name)
		{
			// Null becomes empty so name comparisons in the collections do not fail on a null
			// name.
			m_name = (name == null) ? "" : name;
			// The counter is static and shared by every object, so codes are unique only within
			// one process run, and each rename takes a new number.
			Code = "OBJ" + (ms_count++).ToString("D4");
		}

		#endregion

		#region プロパティ

		///<summary>
		///名称を取得します。
		///</summary>
		///<returns>名称を返します。</returns>
		public String Name
		{
			get
			{
				return m_name;
			}
		}

		///<summary>
		///コードを取得します。
		///</summary>
		///<value>コードを指定。</value>
		///<returns>コードを返します。</returns>
		///<remarks>
		///名称を設定すると、コードは新しい値に割り当て直されます。
		///</remarks>
		///<exception cref="ArgumentException">半角英数字以外のコードです。</exception>
		public String Code
		{
			get
			{
				return m_code;
			}
			set
			{
				//エラー処理
				if (!ms_hankaku.IsMatch(value))
				{
					throw new ArgumentException("コードは1文字以上の半角英数字にする必要があります。", "value");
				}


				//値の設定
				m_code = value;
			}
		}

		#endregion

		#region フィールド

		/**<summary>名称。</summary>*/
		private String m_name = "";

		/**<summary>コード。</summary>*/
		private String m_code = "";


		/**<summary>半角の英字、数字のみかを判定する正規表現。</summary>*/
		static Regex ms_hankaku = new Regex(@"^[a-zA-Z0-9]+$");

		/**<summary>総個体数。</summary>*/
		private static int ms_count = 0;

		#endregion

		#region 初期化

		/// <summary>
		/// Derived types pass the name here so every object gets a code at construction.
		/// </summary>
		protected HumanObject(String name)
		{
			SetName(name);
		}

		#endregion
	}
}
