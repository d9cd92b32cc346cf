namespace sellarel.HumanMDL
{
	public class RokColor : RokObject
	{
		private System.Drawing.Color m_light;
		private System.Drawing.Color m_dark;

		internal RokColor(RokId id)
			: base(id)
		{
			// Empty until the palette section sets it; files with no palette leave both values
			// Empty.
			m_light = System.Drawing.Color.Empty;
			m_dark = System.Drawing.Color.Empty;
		}

		internal void SetLight(System.Drawing.Color light)
		{
			m_light = light;
		}

		internal void SetDark(System.Drawing.Color dark)
		{
			m_dark = dark;
		}

		public System.Drawing.Color Light
		{
			get { return m_light; }
		}

		public System.Drawing.Color Dark
		{
			get { return m_dark; }
		}
	}
}
