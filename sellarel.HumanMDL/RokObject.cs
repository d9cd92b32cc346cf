namespace sellarel.HumanMDL
{
	/// <summary>
	/// ROKモデルの要素を表す抽象クラスです。
	/// </summary>
	public abstract class RokObject
	{
		#region プロパティ

		/// <summary>
		/// 識別子を取得します。
		/// </summary>
		public RokId Id
		{
			get
			{
				return m_id;
			}
		}

		#endregion

		#region フィールド

		/// <summary>
		/// 識別子です。
		/// </summary>
		private RokId m_id;

		#endregion

		#region 初期化

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="id">識別子を指定。</param>
		protected RokObject(RokId id)
		{
			// The id is fixed once set; there is no setter.
			this.m_id = id;
		}

		#endregion

		#region メソッドのオーバーライド


		/// <summary>
		/// このインスタンスのハッシュ値を計算します。
		/// </summary>
		/// <returns>ハッシュ値を返します。</returns>
		public override int GetHashCode()
		{
			// Objects with equal ids hash equally; equality itself is not overridden here.
			return Id.Value;
		}

		#endregion
	}
}
