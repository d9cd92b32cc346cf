/*
 * Writes DirectX X text, indenting each line by its brace depth and formatting numbers with the
 * invariant culture. Lines written through the WriteLine overrides have their depth adjusted from
 * their own braces, so callers only emit matching '{' and '}' lines. The helpers write X data
 * items ending in ';' or ',' as each array needs.
 */
using System;
using System.IO;
using System.Drawing;
using System.Globalization;
using Microsoft.DirectX;


namespace sellarel.HumanMDL.X {
	internal class XStreamWriter : StreamWriter {
		private int m_indent = 0;


		public XStreamWriter(string path) : base(path) {
		}


		public int Indent {
			get { return m_indent; }
		}

		public string IndentString {
			get {
				string val = "";
				for (int divide = 0; divide < this.Indent; divide++) {
					val += "\t";
				}
				return val;
			}
		}

		/// <summary>
		/// Values are separated by ',' and ';', so every number is formatted with '.' decimals,
		/// whatever the culture.
		/// </summary>
		public override IFormatProvider FormatProvider {
			get { return CultureInfo.InvariantCulture; }
		}


		/// <summary>
		/// A '}' with no '{' before it dedents before writing, and a '{' with no '}' after it
		/// indents afterwards, so '{ mtr0000 }' leaves the depth unchanged.
		/// </summary>
		public override void WriteLine(string value) {
			int begin = value.IndexOf('{');
			int end = value.IndexOf('}');
			if (end >= 0) {
				if (begin < 0 || begin > end) {
					m_indent--;
				}
			}

			base.WriteLine(this.IndentString + value);

			if (begin >= 0) {
				if (end < 0 || end < begin) {
					m_indent++;
				}
			}
		}

		public override void WriteLine(string format, params Object[] arg) {
			// Formats with the invariant provider, then passes through the indenting overload.
			this.WriteLine(string.Format(this.FormatProvider, format, arg));
		}


		public void WriteXHeader() {
			// Standard X header: format version 0303, text encoding, 32-bit floats.
			this.WriteLine("xof 0303txt 0032");
		}

		public void WriteMatrix(Matrix value, bool dataEnd) {
			this.WriteLine("{0:F6},{1:F6},{2:F6},{3:F6},", value.M11, value.M12, value.M13, value.M14);
			this.WriteLine("{0:F6},{1:F6},{2:F6},{3:F6},", value.M21, value.M22, value.M23, value.M24);
			this.WriteLine("{0:F6},{1:F6},{2:F6},{3:F6},", value.M31, value.M32, value.M33, value.M34);
			this.WriteLine("{0:F6},{1:F6},{2:F6},{3:F6};" + (dataEnd ? ";" : ","),
				value.M41, value.M42, value.M43, value.M44);
		}

		public void WriteVector3(Vector3 value, bool dataEnd) {
			this.WriteLine("{0:F6};{1:F6};{2:F6};" + (dataEnd ? ";" : ","),
				value.X,
				value.Y,
				value.Z);
		}

		public void WriteColor(Color value, bool writeAlpha, bool dataEnd) {
			Vector4 color = ColorToVector4(value);
			if (writeAlpha) {
				this.WriteLine("{0:F6};{1:F6};{2:F6};{3:F6};" + (dataEnd ? ";" : ","),
					color.X, color.Y, color.Z, color.W);
			} else {
				this.WriteLine("{0:F6};{1:F6};{2:F6};" + (dataEnd ? ";" : ","),
					color.X, color.Y, color.Z);
			}
		}

		public void WriteIndices(int[] value, bool dataEnd) {
			string[] temp = new string[value.Length];
			for (int divide = 0; divide < value.Length; divide++) {
				temp[divide] = value[divide].ToString();
			}
			// e.g. [0, 1, 2] writes '3;0,1,2;,', or '3;0,1,2;;' when dataEnd is set.
			this.WriteLine(value.Length + ";" + string.Join(",", temp) + ";" + (dataEnd ? ";" : ","));
		}


		private static Vector4 ColorToVector4(Color value) {
			// Scales each 0–255 channel to 0–1, e.g. 128 becomes about 0.501961.
			return new Vector4(
				(float)value.R / 255,
				(float)value.G / 255,
				(float)value.B / 255,
				(float)value.A / 255);
		}
	}
}
