using System;

namespace sellarel.HumanMDL
{
	///<summary>
	///HuManMDLで扱う部位です。
	///</summary>
	public class HumanPart : HumanObject
	{
		#region メソッド

		/// <summary>
		/// 親部位を内部設定します。
		/// </summary>
		/// <param name="parent">部位を指定。</param>
		internal void SetParent(HumanPart parent)
		{
			m_parent = parent;
		}

		/// <summary>
		/// 反対部位(左右)を内部設定します。
		/// </summary>
		/// <param name="opposite">部位を指定。</param>
		internal void SetOpposite(HumanPart opposite)
		{
			m_opposite = opposite;
		}

		/// <summary>
		/// 部位の座標を内部設定します。
		/// </summary>
		/// <param name="position">設定するデータを格納した構造体を指定。</param>
		internal void SetPosition(PositionData position)
		{
			m_position = position;
		}

		/// <summary>
		/// 部位の回転量を内部設定します。
		/// </summary>
		/// <param name="quaternion">設定するデータを格納した構造体を指定。</param>
		internal void SetQuaternion(QuaternionData quaternion)
		{
			m_quaternion = quaternion;
		}

		/// <summary>
		/// The lists are shared by reference, not copied, so both parts see later changes to
		/// children, groups and motion data; the code is then replaced by the one SetName assigns.
		/// </summary>
		internal void CopyFrom(HumanPart value)
		{
			Code = value.Code;
			SetName(value.Name);
			SetParent(value.Parent);
			SetOpposite(value.Opposite);
			SetPosition(value.Position);
			SetQuaternion(value.Quaternion);
			// After this the source part's list objects belong to this part as well.
			m_childs = value.Childs;
			m_baseGroups = value.BaseGroups;
			m_partMoves = value.PartMoves;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 親部位を取得します。
		/// </summary>
		/// <returns>部位を返します。親部位がない場合はnullを返します。</returns>
		public HumanPart Parent
		{
			get
			{
				return m_parent;
			}
		}

		/// <summary>
		/// 子部位一覧を取得します。
		/// </summary>
		/// <returns>一覧を返します。子部位がない場合は空の一覧を返します。</returns>
		public HumanPartCollection Childs
		{
			get
			{
				return m_childs;
			}
		}

		/// <summary>
		/// 反対部位(左右)を取得します。
		/// </summary>
		/// <returns>部位を返します。反対部位がない場合はnullを返します。</returns>
		public HumanPart Opposite
		{
			get
			{
				return m_opposite;
			}
		}

		/// <summary>
		/// 部位の座標を取得します。
		/// </summary>
		/// <returns>座標が格納された構造体を返します。</returns>
		public PositionData Position
		{
			get
			{
				return m_position;
			}
		}

		/// <summary>
		/// 部位の回転量を取得します。
		/// </summary>
		/// <returns>回転量が格納された構造体を返します。</returns>
		public QuaternionData Quaternion
		{
			get
			{
				return m_quaternion;
			}
		}

		/// <summary>
		/// 基礎グループ一覧を取得します。
		/// </summary>
		/// <returns>一覧を返します。</returns>
		public RokGroupCollection BaseGroups
		{
			get
			{
				return m_baseGroups;
			}
		}

		/// <summary>
		/// 動作対象の動作別の部位動作データを取得します。
		/// </summary>
		/// <returns>一覧を返します。</returns>
		public HumanPartMoveOnPartCollection PartMoves
		{
			get
			{
				return m_partMoves;
			}
		}

		#endregion

		#region フィールド

		/**<summary>親部位。</summary>*/
		private HumanPart m_parent = null;

		/**<summary>子部位一覧。</summary>*/
		private HumanPartCollection m_childs = null;

		/**<summary>反対部位。</summary>*/
		private HumanPart m_opposite = null;

		/**<summary>部位の座標。</summary>*/
		private PositionData m_position = PositionData.Empty;

		/**<summary>部位の回転量。</summary>*/
		private QuaternionData m_quaternion = QuaternionData.Identity;

		/**<summary>基礎グループ一覧。</summary>*/
		private RokGroupCollection m_baseGroups = null;

		/**<summary>動作対象の動作別の部位動作データ一覧。</summary>*/
		private HumanPartMoveOnPartCollection m_partMoves = null;

		#endregion

		#region 初期化

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="name">名前を指定。</param>
		internal HumanPart(String name)
			: base(name)
		{
			//参照の空文字を避けるため。
			m_childs = new HumanPartCollection();
			m_baseGroups = new RokGroupCollection();
			m_partMoves = new HumanPartMoveOnPartCollection();
		}

		#endregion
	}
}
