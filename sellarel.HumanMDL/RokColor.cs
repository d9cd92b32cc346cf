using System.Drawing;

namespace sellarel.HumanMDL
{
	/// <summary>
	/// グループの色を表すクラスです。
	/// </summary>
	public class RokColor : RokObject
	{
		#region フィールド

		/// <summary>
		/// 明るい方の面の色です。
		/// </summary>
		private Color m_light;
		/// <summary>
		/// 暗い方の面の色です。
		/// </summary>
		private Color m_dark;

		#endregion

		#region 初期化

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="id">識別子を指定。</param>
		internal RokColor(RokId id)
			: base(id)
		{
		}

		#endregion

		#region 設定

		/// <summary>
		/// 明るい方の面の色を内部設定します。
		/// </summary>
		/// <param name="light">設定する色を指定。</param>
		internal void SetLight(Color light)
		{
			m_light = light;
		}

		/// <summary>
		/// 暗い方の面の色を内部設定します。
		/// </summary>
		/// <param name="dark">設定する色を指定。</param>
		internal void SetDark(Color dark)
		{
			m_dark = dark;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 明るい方の面の色を取得します。
		/// </summary>
		public Color Light
		{
			get
			{
				return m_light;
			}
		}
		/// <summary>
		/// 暗い方の面の色を取得します。
		/// </summary>
		public Color Dark
		{
			get
			{
				return m_dark;
			}
		}

		#endregion
	}
}
