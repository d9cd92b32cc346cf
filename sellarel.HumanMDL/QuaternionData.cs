namespace sellarel.HumanMDL
{
	/// <summary>
	/// 回転を扱います。
	/// </summary>
	public struct QuaternionData
	{
		#region フィールド

		private float m_w;
		private float m_x;
		private float m_y;
		private float m_z;

		#endregion

		#region 初期化

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="w">W成分を指定。</param>
		/// <param name="x">X成分を指定。</param>
		/// <param name="y">Y成分を指定。</param>
		/// <param name="z">Z成分を指定。</param>
		public QuaternionData(float w, float x, float y, float z)
		{
			// The order is w first, matching the file lines read as w, x, y, z.
			m_w = w;
			m_x = x;
			m_y = y;
			m_z = z;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// W成分を取得/設定します。
		/// </summary>
		public float W
		{
			get
			{
				return m_w;
			}
			set
			{
				m_w = value;
			}
		}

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
		/// 回転のない単位値を取得します。
		/// </summary>
		public static QuaternionData Identity
		{
			get
			{
				// W = 1 with zero vector part is the no-rotation value used as the part default.
				return new QuaternionData(1, 0, 0, 0);
			}
		}

		/// <summary>
		/// すべての成分が0の値を取得します。
		/// </summary>
		public static QuaternionData Zero
		{
			get
			{
				// Not a valid rotation; it is only an all-zero value.
				return new QuaternionData(0, 0, 0, 0);
			}
		}

		#endregion
	}
}
