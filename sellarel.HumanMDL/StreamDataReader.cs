/*
 * Extends StreamReader with helpers that read one line and turn it into a trimmed string, an
 * integer, a float or a split list, plus a line skipper. The model loader reads its whole record
 * layout through these helpers.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;

namespace sellarel.HumanMDL
{
	internal class StreamDataReader : StreamReader
	{
		/// <summary>
		/// The constructors only forward to the matching StreamReader constructors.
		/// </summary>
		public StreamDataReader(Stream stream)
			: base(stream)
		{
		}

		public StreamDataReader(string path)
			: base(path)
		{
		}

		public StreamDataReader(Stream stream, bool detectEncodingFromByteOrderMarks)
			: base(stream, detectEncodingFromByteOrderMarks)
		{
		}

		public StreamDataReader(Stream stream, Encoding encoding)
			: base(stream, encoding)
		{
		}

		public StreamDataReader(string path, bool detectEncodingFromByteOrderMarks)
			: base(path, detectEncodingFromByteOrderMarks)
		{
		}

		public StreamDataReader(string path, Encoding encoding)
			: base(path, encoding)
		{
		}

		public StreamDataReader(Stream stream, Encoding encoding, bool detectEncodingFromByteOrderMarks)
			: base(stream, encoding, detectEncodingFromByteOrderMarks)
		{
		}

		public StreamDataReader(string path, Encoding encoding, bool detectEncodingFromByteOrderMarks)
			: base(path, encoding, detectEncodingFromByteOrderMarks)
		{
		}

		public StreamDataReader(Stream stream, Encoding encoding, bool detectEncodingFromByteOrderMarks, int bufferSize)
			: base(stream, encoding, detectEncodingFromByteOrderMarks, bufferSize)
		{
		}

		public StreamDataReader(string path, Encoding encoding, bool detectEncodingFromByteOrderMarks, int bufferSize)
			: base(path, encoding, detectEncodingFromByteOrderMarks, bufferSize)
		{
		}

		public string ReadLineData()
		{
			// Trimmed so that marker comparisons ignore surrounding whitespace. At end of stream
			// ReadLine returns null, which reads as an empty line.
			return (ReadLine() ?? "").Trim();
		}

		public int ReadLineInt32()
		{
			// The line is not trimmed first, but int.Parse accepts surrounding whitespace and uses
			// the current culture. At end of stream ReadLine gives null and int.Parse throws
			// ArgumentNullException.
			return int.Parse(ReadLine());
		}

		public float ReadLineSingle()
		{
			// Invariant culture keeps '.' as the decimal separator whatever the machine's locale.
			return float.Parse(ReadLine(), CultureInfo.InvariantCulture);
		}

		public string[] ReadLineDataList(params char[] separator)
		{
			// With no separators given, String.Split splits on whitespace.
			return ReadLineData().Split(separator);
		}

		public int[] ReadLineInt32List(params char[] separator)
		{
			string[] datas;
			int[] ints;

			datas = ReadLineDataList(separator);
			ints = new int[datas.Length];

			for (int i = 0; i < ints.Length; i++)
			{
				// Throws FormatException on the first field that is not an integer, including an
				// empty field from doubled separators.
				ints[i] = int.Parse(datas[i]);
			}

			return ints;
		}

		public float[] ReadLineSingleList(params char[] separator)
		{
			string[] datas;
			float[] floats;

			datas = ReadLineDataList(separator);
			floats = new float[datas.Length];

			for (int i = 0; i < floats.Length; i++)
			{
				floats[i] = float.Parse(datas[i], CultureInfo.InvariantCulture);
			}

			return floats;
		}

		/// <summary>
		/// Each field becomes an int if it parses, else a float, else the raw string, so "3", "1.5"
		/// and "ab" give 3, 1.5f and "ab".
		/// </summary>
		public object[] ReadLineObjectList(params char[] separator)
		{
			string[] datas;
			object[] objects;

			datas = ReadLineDataList(separator);
			objects = new object[datas.Length];

			for (int i = 0; i < objects.Length; i++)
			{
				try
				{
					objects[i] = int.Parse(datas[i]);
				}
				catch
				{
					try
					{
						objects[i] = float.Parse(datas[i], CultureInfo.InvariantCulture);
					}
					catch
					{
						objects[i] = datas[i];
					}
				}
			}

			return objects;
		}

		/// <summary>
		/// Past the end of the stream ReadLine returns null, so extra skips do nothing rather than
		/// throw.
		/// </summary>
		public void SkipLines(int count)
		{
			for (int i = 0; i < count; i++)
			{
				ReadLine();
			}
		}
	}
}
