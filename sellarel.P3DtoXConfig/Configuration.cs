/*
 * Reads and writes the X-format conversion settings as XML under
 * /configuration/application/xconvert. FromFile starts from defaults and overwrites only the
 * settings whose elements exist. FromFileIfValid falls back to defaults on any failure. Save fills
 * a fixed template, so only the sample rate and both-face flag are written.
 */
using System;
using System.Xml;
using sellarel.HumanMDL.X;

namespace sellarel.P3DtoXConfig
{
	/// <summary>
	/// P3DtoX設定クラス。
	/// P3DtoXで共通の設定を格納する。
	/// </summary>
	public class Configuration
	{
		/// <summary>
		/// 変換設定。
		/// </summary>
		private XConvertConfig m_convConfig = new XConvertConfig();


		/// <summary>
		/// 初期化。
		/// </summary>
		public Configuration()
		{
		}


		/// <summary>
		/// Xフォーマット変換設定。
		/// </summary>
		public XConvertConfig ConvertConfig
		{
			get { return m_convConfig; }
			// Null becomes a default instance, so ConvertConfig is never null, which FromFile and
			// Save rely on.
			set { m_convConfig = (value == null) ? new XConvertConfig() : value; }
		}


		/// <summary>
		/// ファイルからP3DtoX設定オブジェクトを生成する。
		/// </summary>
		/// <param name="configPath">設定を読み込む設定ファイルのパス</param>
		/// <returns>ファイルから生成したP3DtoX設定</returns>
		public static Configuration FromFile(string configPath)
		{
			// 指定されたファイルを読み込み、オブジェクトを構築
			var result = new Configuration();
			var xDoc = new XmlDocument();
			// With no resolver, Load does not fetch external DTDs or entities.
			xDoc.XmlResolver = null;
			xDoc.Load(configPath);

			const string baseXPath = "/configuration/application/xconvert";
			var nodeBase = xDoc.SelectSingleNode(baseXPath);
			if (nodeBase == null)
			{
				// A missing xconvert element is an error, whereas missing child elements just keep
				// their defaults.
				throw new ArgumentException("設定ファイルの構造が不正です。", "configPath");
			}

			XmlNode node;

			// 1秒あたりのサンプリング回数
			node = nodeBase.SelectSingleNode("timespersecond");
			if (node != null)
			{
				// int.Parse throws on text such as "abc" or on overflow.
				result.ConvertConfig.TimesPerSecond = int.Parse(node.InnerText);
			}

			// 両面ポリゴンにするか否か
			node = nodeBase.SelectSingleNode("mustbothface");
			if (node != null)
			{
				result.ConvertConfig.MustBothFace = Boolean.Parse(node.InnerText);
			}

			return result;
		}


		/// <summary>
		/// ファイルからP3DtoX設定オブジェクトを生成する。
		/// 失敗しても例外を報告せず、既定値を返す。
		/// </summary>
		/// <param name="configPath">設定を読み込む設定ファイルのパス</param>
		/// <returns>ファイルから生成したP3DtoX設定</returns>
		public static Configuration FromFileIfValid(string configPath)
		{
			try
			{
				// Any exception, including a missing file, yields full defaults rather than
				// partially read values.
				return FromFile(configPath);
			}
			catch { }

			// 生成に失敗したので既定値を返す
			return new Configuration();
		}


		/// <summary>
		/// P3DtoX設定をXMLファイルに保存。
		/// </summary>
		/// <param name="configPath">保存先のXMLパス</param>
		public void Save(string configPath)
		{
			// 最低限の構造を持ったXMLファイルを作成
			var xDoc = new XmlDocument();

			// The template ensures both elements exist, so the lookups below never return null;
			// its values are overwritten.
			xDoc.LoadXml(@"
				<configuration>
					<application>
						<xconvert>
							<timespersecond>1000</timespersecond>
							<mustbothface>False</mustbothface>
						</xconvert>
					</application>
				</configuration>");

			const string baseXPath = "/configuration/application/xconvert";
			var nodeBase = xDoc.SelectSingleNode(baseXPath);

			// 設定値を各タグに設定
			nodeBase.SelectSingleNode("timespersecond").InnerText = ConvertConfig.TimesPerSecond.ToString();
			// bool.ToString writes "True" or "False", which Boolean.Parse reads back.
			nodeBase.SelectSingleNode("mustbothface").InnerText = ConvertConfig.MustBothFace.ToString();

			// XMLファイルを保存
			xDoc.Save(configPath);
		}
	}
}
