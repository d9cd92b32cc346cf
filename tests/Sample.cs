using System;
using System.Globalization;
using System.IO;
using Xunit;

// FromFile raises static events and changes the working directory for a while, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace P3DtoX.Tests
{
	/// <summary>
	/// The shipped model (two parts, a cube group, a quad group, a palette, one looping motion) in a folder of its own.
	/// </summary>
	internal static class Sample
	{
		/// <summary>
		/// Copies sample.p3d and sample.rok into a new folder, rewrites the named one with edit, and returns its path.
		/// </summary>
		public static string Copy(string name, Func<string, string> edit = null)
		{
			string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			foreach (string file in Directory.GetFiles(data))
			{
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
			}
			string path = Path.Combine(folder, name);
			if (edit != null)
			{
				File.WriteAllText(path, edit(File.ReadAllText(path)));
			}
			return path;
		}

		/// <summary>
		/// The model's text up to and with HML_END, where the motions would start.
		/// </summary>
		public static string WithoutMotions(string text)
		{
			return text.Substring(0, text.IndexOf("MOV1"));
		}

		/// <summary>
		/// Runs action under the named culture and puts the current one back.
		/// </summary>
		public static T InCulture<T>(string name, Func<T> action)
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo(name);
			try
			{
				return action();
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}
	}
}
