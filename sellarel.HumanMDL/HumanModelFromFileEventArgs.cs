/*
 * Carries the model file path to each of FromFile's static events, with a Cancel flag that a
 * handler sets to make FromFile return null at that stage.
 */
using System;

namespace sellarel.HumanMDL
{
	///<summary>
	///<see cref="HumanModel.FromFile"/>メソッドのイベントデータを扱います。
	///</summary>
	public class HumanModelFromFileEventArgs : EventArgs
	{
		#region フィールド

		private String m_filePath = "";

		/**<summary>処理をキャンセルするならtrue。</summary>*/
		private bool m_cancel = false;

		#endregion

		#region 初期化

		public HumanModelFromFileEventArgs(String filePath)
		{
			m_filePath = filePath;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// メソッドで使われているファイルのパスを取得します。
		/// </summary>
		public String FilePath
		{
			get
			{
				return m_filePath;
			}
		}

		/// <summary>
		/// 処理をキャンセルするかどうかを設定/取得します。
		/// </summary>
		public bool Cancel
		{
			// FromFile never sets it; only handlers change it.
			set
			{
				m_cancel = value;
			}
			get
			{
				return m_cancel;
			}
		}

		#endregion
	}
}
