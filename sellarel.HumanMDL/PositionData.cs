namespace sellarel.HumanMDL
{
	/// <summary>
	/// 座標を扱います。
	/// </summary>
	public struct PositionData
	{
		#region フィールド

		private float m_x;
		private float m_y;
		private float m_z;

		#endregion

		#region 初期化

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="x">X座標を指定。</param>
		/// <param name="y">Y座標を指定。</param>
		/// <param name="z">Z座標を指定。</param>
		public PositionData(float x, float y, float z)
		{
			// Components are stored as given with no range or finite check.
			m_x = x;
			m_y = y;
			m_z = z;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// X成分を取得/設定します。
		/// </summary>
		public float X
		{
			get
			{
				return m_x;
			}
			set
			{
				m_x = value;
			}
		}

		/// <summary>
		/// Y成分を取得/設定します。
		/// </summary>
		public float Y
		{
			get
			{
				return m_y;
			}
			set
			{
				m_y = value;
			}
		}

		/// <summary>
		/// Z成分を取得/設定します。
		/// </summary>
		public float Z
		{
			get
			{
				return m_z;
			}
			set
			{
				m_z = value;
			}
		}

		/// <summary>
		/// すべての成分が0の座標を取得します。
		/// </summary>
		public static PositionData Empty
		{
			// A new zero value on every call; it also stands for "no offset" on child-part frames.
			get
			{
				return new PositionData(0, 0, 0);
			}
		}

		#endregion
	}
}
