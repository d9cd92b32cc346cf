using System;

namespace sellarel.HumanMDL
{
	///<summary>
	///HuManMDLで扱う動作です。
	///</summary>
	public class HumanMove : HumanObject
	{
		#region メソッド

		/// <summary>
		/// ループさせるかどうか内部設定します。
		/// </summary>
		/// <param name="wave">フラグを指定。</param>
		internal void SetWave(bool wave)
		{
			m_wave = wave;
		}

		/// <summary>
		/// 動作時間を内部設定します。
		/// </summary>
		/// <param name="period">動作時間(ミリ秒)を指定。</param>
		internal void SetPeriod(float period)
		{
			m_period = period;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// ループさせるかどうかを取得します。
		/// </summary>
		public bool Wave
		{
			get
			{
				return m_wave;
			}
		}

		/// <summary>
		/// 動作時間を取得します。
		/// </summary>
		/// <returns>動作時間(ミリ秒)を返します。</returns>
		public float Period
		{
			get
			{
				return m_period;
			}
		}

		/// <summary>
		/// 動作対象の部位動作データ一覧を取得します。
		/// </summary>
		/// <returns>一覧を返します。</returns>
		public HumanPartMoveOnMoveCollection PartMoves
		{
			get
			{
				return m_partMoves;
			}
		}

		#endregion

		#region フィールド

		/// <summary>
		/// ループさせるかどうかです。
		/// </summary>
		private bool m_wave = false;

		/// <summary>
		/// 動作時間(ミリ秒)です。
		/// </summary>
		private float m_period = 0.0f;

		/// <summary>
		/// 動作対象の部位動作データ一覧です。
		/// </summary>
		private HumanPartMoveOnMoveCollection m_partMoves = null;

		#endregion

		#region 初期化

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="name">名前を指定。</param>
		internal HumanMove(String name)
			: base(name)
		{
			//参照の空文字を避けるため。
			m_partMoves = new HumanPartMoveOnMoveCollection();
		}

		#endregion
	}
}
