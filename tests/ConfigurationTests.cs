/*
 * Checks the two ways of loading a configuration: Configuration.FromFile throws a FormatException
 * when timespersecond is not a number, while FromFileIfValid gives the defaults (1000 per second,
 * MustBothFace false) for both a broken file and a missing one.
 */
using System;
using System.IO;
using sellarel.P3DtoXConfig;
using Xunit;

namespace P3DtoX.Tests
{
	public class ConfigurationTests
	{
		[Fact]
		public void MissingOrBrokenFileGivesDefaults()
		{
			string folder = Path.GetDirectoryName(Sample.Copy("sample.p3d"));
			string broken = Path.Combine(folder, "broken.config");
			File.WriteAllText(broken, "<configuration><application><xconvert><timespersecond>many</timespersecond></xconvert></application></configuration>");

			Assert.Throws<FormatException>(() => Configuration.FromFile(broken));
			foreach (string path in new[] { broken, Path.Combine(folder, "missing.config") })
			{
				Configuration config = Configuration.FromFileIfValid(path);
				Assert.Equal(1000, config.ConvertConfig.TimesPerSecond);
				Assert.False(config.ConvertConfig.MustBothFace);
			}
		}
	}
}
