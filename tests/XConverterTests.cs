using System;
using System.IO;
using System.Linq;
using sellarel.HumanMDL;
using sellarel.HumanMDL.X;
using sellarel.P3DtoXConfig;
using Xunit;

namespace P3DtoX.Tests
{
	public class XConverterTests
	{
		/// <summary>
		/// Loads, reads the settings and converts as P3DtoX does; returns the .x file's text with \n line ends.
		/// </summary>
		private static string Convert(string modelPath, int timesPerSecond, bool mustBothFace)
		{
			Configuration saved = new Configuration();
			saved.ConvertConfig.TimesPerSecond = timesPerSecond;
			saved.ConvertConfig.MustBothFace = mustBothFace;
			string configPath = Path.Combine(Path.GetDirectoryName(modelPath), "P3DtoX.config");
			saved.Save(configPath);

			XConverter.Convert(modelPath + ".x", HumanModel.FromFile(modelPath), Configuration.FromFileIfValid(configPath).ConvertConfig);
			return File.ReadAllText(modelPath + ".x").Replace("\r\n", "\n");
		}

		/// <summary>
		/// The face lines of the cube, the first mesh: its 8 points come first, then the face count.
		/// </summary>
		private static int[][] CubeFaces(string x)
		{
			string[] lines = x.Split('\n').Select(line => line.Trim()).ToArray();
			int mesh = Array.IndexOf(lines, "Mesh");
			int count = int.Parse(lines[mesh + 11].TrimEnd(';'));
			return lines.Skip(mesh + 12).Take(count)
				.Select(line => line.Split(';')[1].Split(',').Select(int.Parse).ToArray()).ToArray();
		}

		[Fact]
		public void ModelConvertsWithTheSavedSettings()
		{
			string x = Convert(Sample.Copy("sample.p3d"), 500, false);
			Assert.Contains("Material mtr0001", x);
			Assert.Contains("Frame Frm0000 // Body", x);
			Assert.Contains("Frame Frm0001 // Head", x);
			Assert.Equal(6, CubeFaces(x).Length);
			// The quad is open, so its one face is written on both sides.
			Assert.Contains("2;\n\t\t\t\t4;0,1,2,3;,\n\t\t\t\t4;0,3,2,1;;", x);
			// Two frames that loop over 2 seconds at 500 a second: keys at 0, 500 and 1000.
			Assert.Contains("AnimationSet Anm0000 // Walk", x);
			Assert.Contains("500;4;0.707100,0.000000,0.707100,0.000000;;,", x);
			Assert.Contains("1000;3;0.000000,0.000000,0.000000;;;", x);

			// A culture that writes ',' decimals changes nothing in the file.
			Assert.Equal(x, Sample.InCulture("de-DE", () => Convert(Sample.Copy("sample.p3d"), 500, false)));
		}

		[Fact]
		public void BothFacesWritesTheBackOfEveryFace()
		{
			int[][] faces = CubeFaces(Convert(Sample.Copy("sample.p3d"), 1000, true));
			Assert.Equal(12, faces.Length);
			for (int i = 0; i < faces.Length; i += 2)
			{
				int[] front = faces[i];
				Assert.Equal(new[] { front[0] }.Concat(front.Skip(1).Reverse()), faces[i + 1]);
			}
		}

		[Fact]
		public void OneFramePoseKeysAtTimeZero()
		{
			string pose = "MOV1\r\nPose\r\n1\r\n1\r\nFALSE\r\n1\r\n0 0 0\r\n1 0 0 0\r\n";
			string x = Convert(Sample.Copy("sample.p3d", t => Sample.WithoutMotions(t) + pose), 1000, false);
			Assert.Contains("1;\n\t\t\t0;4;1.000000,0.000000,0.000000,0.000000;;;", x);
			Assert.Contains("1;\n\t\t\t0;3;0.000000,0.000000,0.000000;;;", x);
		}
	}
}
