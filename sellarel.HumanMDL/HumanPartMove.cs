namespace sellarel.HumanMDL
{
	///<summary>
	///部位動作データを扱います。
	///</summary>
	///<remarks>
	///HuManMDLが扱う動作データは、動作と、その動作の部位動作データによって成り立ちます。
	///部位動作データとは、一つの部位において、その動作によって起こる
	///個々のフレームのデータです。
	///</remarks>
	public class HumanPartMove
	{
		#region メソッド

		/// <summary>
		/// 部位を内部設定します。
		/// </summary>
		/// <param name="value">部位を指定。</param>
		internal void SetBasePart(HumanPart value)
		{
			mr_basePart = value;
		}

		/// <summary>
		/// 動作を内部設定します。
		/// </summary>
		/// <param name="value">動作を指定。</param>
		internal void SetBaseMove(HumanMove value)
		{
			mr_baseMove = value;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 部位を取得します。
		/// </summary>
		/// <returns>部位を返します。</returns>
		public HumanPart BasePart
		{
			get
			{
				return mr_basePart;
			}
		}

		/// <summary>
		/// 動作を取得します。
		/// </summary>
		/// <returns>動作を返します。</returns>
		public HumanMove BaseMove
		{
			get
			{
				return mr_baseMove;
			}
		}

		/// <summary>
		/// フレームデータを取得します。
		/// </summary>
		/// <returns>一覧を返します。</returns>
		public PartMoveFrameDataCollection Frames
		{
			get
			{
				return m_frames;
			}
		}

		#endregion

		#region フィールド

		/// <summary>
		/// この動作を持つ部位へのハンドルです。
		/// </summary>
		private HumanPart mr_basePart = null;

		/// <summary>
		/// この動作へのハンドルです。
		/// </summary>
		private HumanMove mr_baseMove = null;

		/// <summary>
		/// フレームデータの一覧です。
		/// </summary>
		private PartMoveFrameDataCollection m_frames = null;

		#endregion

		#region 初期化

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="basePart">部位へのハンドルを指定。</param>
		/// <param name="baseMove">動作へのハンドルを指定。</param>
		internal HumanPartMove(HumanPart basePart, HumanMove baseMove)
		{
			// Each link keeps both ends so it can be found from the part side and from the motion
			// side.
			SetBasePart(basePart);
			SetBaseMove(baseMove);

			//参照の空文字を避けるため。
			m_frames = new PartMoveFrameDataCollection();
		}

		#endregion
	}
}
