/*
 * Loads a text model file into a RokModel whose points, lines, faces, colours and groups link to
 * one another. FromFile reads fixed sections, each opened by a marker line: ROKU4, POINT, LINE0,
 * FACE0, END00, then an optional PALC0. Each record loop stops at the first line that is not an
 * integer, and that line is then checked as the next marker. Objects are fetched or created
 * through ItemNew, so a record may name an Id before that object's own record is read. Static
 * events fire before each section, and a handler that sets Cancel makes FromFile return null.
 */
using System;
using System.Text;
using System.Collections;
using System.Drawing;

namespace sellarel.HumanMDL
{
	public class RokModel
	{
		private RokPointCollection m_points = null;
		private RokLineCollection m_lines = null;
		private RokFaceCollection m_faces = null;
		private RokColorCollection m_colors = null;
		private RokGroupCollection m_groups = null;

		private RokModel()
		{
			m_points = new RokPointCollection();
			m_lines = new RokLineCollection();
			m_faces = new RokFaceCollection();
			m_colors = new RokColorCollection();
			m_groups = new RokGroupCollection();
		}

		public RokPointCollection Points
		{
			get { return m_points; }
		}

		public RokLineCollection Lines
		{
			get { return m_lines; }
		}

		public RokFaceCollection Faces
		{
			get { return m_faces; }
		}

		public RokColorCollection Colors
		{
			get { return m_colors; }
		}

		public RokGroupCollection Groups
		{
			get { return m_groups; }
		}

		#region イベントの定義

		/// <summary>
		/// Static, so subscribers see every load in the process; handlers receive
		/// typeof(HumanModel) as sender.
		/// </summary>
		static RokModelFromFileEventHandler mr_eventFromFileBegin = null;
		static RokModelFromFileEventHandler mr_eventFromFilePoints = null;
		static RokModelFromFileEventHandler mr_eventFromFileLines = null;
		static RokModelFromFileEventHandler mr_eventFromFileFaces = null;
		static RokModelFromFileEventHandler mr_eventFromFileColors = null;

		public static event RokModelFromFileEventHandler FromFileBegin
		{
			add { mr_eventFromFileBegin += value; }
			remove { mr_eventFromFileBegin -= value; }
		}

		public static event RokModelFromFileEventHandler FromFilePoints
		{
			add { mr_eventFromFilePoints += value; }
			remove { mr_eventFromFilePoints -= value; }
		}

		public static event RokModelFromFileEventHandler FromFileLines
		{
			add { mr_eventFromFileLines += value; }
			remove { mr_eventFromFileLines -= value; }
		}

		public static event RokModelFromFileEventHandler FromFileFaces
		{
			add { mr_eventFromFileFaces += value; }
			remove { mr_eventFromFileFaces -= value; }
		}

		public static event RokModelFromFileEventHandler FromFileColors
		{
			add { mr_eventFromFileColors += value; }
			remove { mr_eventFromFileColors -= value; }
		}

		#endregion

		/// <summary>
		/// Throws ArgumentException when a required marker is missing; parse errors from the reader
		/// pass through unchanged.
		/// </summary>
		public static RokModel FromFile(string path)
		{
			RokModel model;
			StreamDataReader sr;
			RokModelFromFileEventArgs e;

			model = null;
			sr = null;
			e = new RokModelFromFileEventArgs(path);

			string data;
			int id;

			try
			{
				sr = new StreamDataReader(path, Encoding.Default);

				#region ヘッダーを確認する

				if (mr_eventFromFileBegin != null)
				{
					mr_eventFromFileBegin(typeof(HumanModel), e);

					if (e.Cancel)
					{
						return null;
					}
				}

				data = sr.ReadLineData();

				if (data != "ROKU4")
				{
					throw new ArgumentException("Free版六角大王形式データではありません。", "stream");
				}

				// The fourteen lines after the header marker are skipped without being read into
				// the model.
				sr.SkipLines(14);

				#endregion

				#region 点データを読み込む

				data = sr.ReadLineData();

				if (data != "POINT")
				{
					throw new ArgumentException("点データがありません。", "stream");
				}

				if (mr_eventFromFilePoints != null)
				{
					mr_eventFromFilePoints(typeof(HumanModel), e);

					if (e.Cancel)
					{
						return null;
					}
				}

				model = new RokModel();

				RokPoint point;
				RokGroup group;

				// Point record: id, group id, two skipped lines, opposite point id, then X, Y and
				// Z.
				while (sr.Peek() != -1)
				{
					data = sr.ReadLineData();

					try
					{
						id = Convert.ToInt32(data);
					}
					catch (FormatException)
					{
						#region 無視する
						#endregion

						break;
					}

					#region 点の情報を読み込む

					point = model.Points.ItemNew(id);

					id = sr.ReadLineInt32();

					// A negative group id means the point belongs to no group.
					if (id >= 0)
					{
						group = model.Groups.ItemNew(id);

						point.SetGroup(group);
						group.Points.Add(point);
					}

					sr.SkipLines(2);

					id = sr.ReadLineInt32();

					// An opposite id of 0 means none; otherwise ItemNew may create that point
					// ahead of its own record, which later fills in its values.
					point.SetOpposite(id == 0 ? null : model.Points.ItemNew(id));
					point.SetX(sr.ReadLineSingle());
					point.SetY(sr.ReadLineSingle());
					point.SetZ(sr.ReadLineSingle());

					#endregion
				}

				#endregion

				#region 線データを読み込む

				// If the stream ran out inside the point loop, data still holds the last id rather
				// than a marker, so this check throws.
				if (data != "LINE0")
				{
					throw new ArgumentException("線データがありません。", "stream");
				}

				if (mr_eventFromFileLines != null)
				{
					mr_eventFromFileLines(typeof(HumanModel), e);

					if (e.Cancel)
					{
						return null;
					}
				}

				// Lines carry no id in the file, so they are numbered 1, 2, 3 in reading order,
				// and faces refer to them by these numbers.
				int lineId = 1;
				RokLine line;
				RokGroup lineGroup;

				while (sr.Peek() != -1)
				{
					data = sr.ReadLineData();

					try
					{
						id = Convert.ToInt32(data);
					}
					catch (FormatException)
					{
						#region 無視する
						#endregion

						break;
					}

					#region 線の情報を読み込む

					line = model.Lines.ItemNew(lineId++);

					// Endpoints are looked up, not created, so they must name points read in the
					// point section.
					line.SetBegin(model.Points[new RokId(id)]);
					line.Begin.UsedLines.Add(line);

					line.SetEnd(model.Points[new RokId(sr.ReadLineInt32())]);
					line.End.UsedLines.Add(line);

					id = sr.ReadLineInt32();

					if (id >= 0)
					{
						lineGroup = model.Groups.ItemNew(id);

						line.SetGroup(lineGroup);
						lineGroup.Lines.Add(line);
					}

					sr.SkipLines(1);

					#endregion
				}

				#endregion

				#region 面データを読み込む

				if (data != "FACE0")
				{
					throw new ArgumentException("面データがありません。", "stream");
				}

				if (mr_eventFromFileFaces != null)
				{
					mr_eventFromFileFaces(typeof(HumanModel), e);

					if (e.Cancel)
					{
						return null;
					}
				}

				int faceLineLength;
				RokFace face;
				int faceColor;
				int faceLine;
				RokLine roundLine;
				RokGroup faceGroup;

				// Face record: number of sides, colour index, face id, then one line number per
				// side.
				while (sr.Peek() != -1)
				{
					faceLineLength = 0;
					data = sr.ReadLineData();

					try
					{
						faceLineLength = Convert.ToInt32(data);
					}
					catch (FormatException)
					{
						#region 無視する
						#endregion

						break;
					}

					#region 面の情報を読み込む

					faceColor = sr.ReadLineInt32();
					face = model.Faces.ItemNew(sr.ReadLineInt32());
					// The colour is created by index if needed; its RGB values come from the later
					// palette section.
					face.SetColor(model.Colors.ItemNew(faceColor));

					for (faceLine = 0; faceLine < faceLineLength; faceLine++)
					{
						roundLine = model.Lines[new RokId(sr.ReadLineInt32())];
						face.Sides.Add(roundLine);
						roundLine.UsedFaces.Add(face);
					}

					faceGroup = DecisionGroup(face.Sides);

					if (faceGroup != null)
					{
						face.SetGroup(faceGroup);
						faceGroup.Faces.Add(face);
					}

					#endregion
				}

				#endregion

				#region データの終わりを確認する

				if (data != "END00")
				{
					throw new ArgumentException("データの終わりが示されていません。", "stream");
				}

				#endregion

				#region カラーデータを読み込む

				data = sr.ReadLineData();

				// A file without a palette still yields a model, but its colours are only those
				// created by faces, and no RGB is read for them.
				if (data != "PALC0")
				{
					#region "PALC0"でない場合

					return model;

					#endregion
				}

				if (mr_eventFromFileColors != null)
				{
					mr_eventFromFileColors(typeof(HumanModel), e);

					if (e.Cancel)
					{
						return null;
					}
				}

				int colorLength = sr.ReadLineInt32();

				sr.SkipLines(1);

				int colorIndex;
				RokColor color;
				int r;
				int g;
				int b;

				// Palette entries are indexed from 0 to match face colour indices; each entry is
				// light RGB, dark RGB, then one skipped line. Color.FromArgb throws
				// ArgumentException for a component outside 0 to 255.
				for (colorIndex = 0; colorIndex < colorLength; colorIndex++)
				{
					color = model.Colors.ItemNew(colorIndex);

					r = sr.ReadLineInt32();
					g = sr.ReadLineInt32();
					b = sr.ReadLineInt32();

					color.SetLight(Color.FromArgb(r, g, b));

					r = sr.ReadLineInt32();
					g = sr.ReadLineInt32();
					b = sr.ReadLineInt32();

					color.SetDark(Color.FromArgb(r, g, b));
					sr.SkipLines(1);
				}

				#endregion
			}
			finally
			{
				#region 終了する

				// Runs on return, cancel and exception alike, so the file is always closed.
				if (sr != null)
				{
					sr.Close();
				}

				#endregion
			}

			return model;
		}

		#region プライベートメソッド

		/// <summary>
		/// Counts the side lines in each group and keeps the first group to reach the highest
		/// count. Example: side groups A, B, B, A give A=1, then B=2 takes the lead, and A's second
		/// hit only ties, so B is returned. Returns null when no side has a group.
		/// </summary>
		private static RokGroup DecisionGroup(RokLineCollection lines)
		{
			Hashtable groups;
			int maxCount;
			RokGroup maxGroup;

			groups = new Hashtable();
			maxCount = 0;
			maxGroup = null;

			RokGroup group;

			foreach (RokLine line in lines)
			{
				group = line.Group;

				if (group != null)
				{
					if (groups.Contains(group))
					{
						groups[group] = (int)groups[group] + 1;
					}
					else
					{
						groups[group] = 1;
					}

					if ((int)groups[group] > maxCount)
					{
						maxCount = (int)groups[group];
						maxGroup = group;
					}
				}
			}

			return maxGroup;
		}

		#endregion
	}

	/// <summary>
	/// One instance is shared by every event of a FromFile call, so setting Cancel stops loading at
	/// the next check.
	/// </summary>
	public class RokModelFromFileEventArgs : EventArgs
	{
		private string m_filePath = "";
		private bool m_cancel = false;

		public RokModelFromFileEventArgs(string filePath)
		{
			m_filePath = filePath;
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
