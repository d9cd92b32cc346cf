using System;

namespace sellarel.HumanMDL
{
	/// <summary>
	/// Cancel starts false; a handler sets it to ask the load to stop.
	/// </summary>
	public class HumanModelFromFileEventArgs : EventArgs
	{
		private string m_filePath;
		private bool m_cancel;

		public HumanModelFromFileEventArgs(string filePath)
		{
			m_filePath = filePath;
			m_cancel = false;
		}

		public string FilePath
		{
			get { return m_filePath; }
		}

		public bool Cancel
		{
			get { return m_cancel; }
			set { m_cancel = value; }
		}
	}
}
