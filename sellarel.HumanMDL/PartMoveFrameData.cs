/*
 * Value type holding one frame's position and rotation for a part in a motion; FromFile gives
 * parts that have a parent the zero position.
 */
namespace sellarel.HumanMDL
{
	///<summary>
	///フレームデータを扱います。
	///</summary>
	public struct PartMoveFrameData
	{
		#region フィールド

		/// <summary>
		/// As a struct, a frame copied from a collection into a variable is a copy, so setting
		/// Position on it leaves the stored frame unchanged.
		/// </summary>
		private PositionData m_position;
		private QuaternionData m_quaternion;

		#endregion

		#region 初期化

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="position">フレームデータの座標を指定。</param>
		/// <param name="quaternion">フレームデータの回転量を指定。</param>
		public PartMoveFrameData(PositionData position, QuaternionData quaternion)
		{
			m_position = position;
			m_quaternion = quaternion;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// フレームデータの座標を取得/設定します。
		/// </summary>
		public PositionData Position
		{
			get
			{
				return m_position;
			}
			set
			{
				m_position = value;
			}
		}

		/// <summary>
		/// フレームデータの回転量を取得/設定します。
		/// </summary>
		public QuaternionData Quaternion
		{
			get
			{
				return m_quaternion;
			}
			set
			{
				m_quaternion = value;
			}
		}

		#endregion
	}
}
