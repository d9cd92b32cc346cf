/*
 * Reads a model file into a HumanModel that is built only through the private constructor and
 * setters. FromFile checks an "HML" version header and resolves the mesh file named on the next
 * line against the model file's directory. It then reads the base position, the part count and,
 * from version 1, the scale. Parts are built in a temporary collection indexed by part number and
 * then linked into RootParts and each parent's Childs. An optional "MOV" section adds motions
 * whose frames refer to those parts by index, and four static events, raised in file order, let a
 * handler cancel so FromFile returns null.
 */
using System;
using System.IO;
using System.Text;

namespace sellarel.HumanMDL
{
	///<summary>
	///HuManMDLで扱うモデルです。
	///</summary>
	public class HumanModel
	{
		#region フィールド

		///<summary>
		///常に発生するイベントハンドラです。
		///</summary>
		private static HumanModelFromFileEventHandler mr_fromFileBegin;
		///<summary>
		///常に発生するイベントハンドラです。
		///</summary>
		private static HumanModelFromFileEventHandler mr_fromFileRokModel;
		///<summary>
		///常に発生するイベントハンドラです。
		///</summary>
		private static HumanModelFromFileEventHandler mr_fromFileParts;
		///<summary>
		///常に発生するイベントハンドラです。
		///</summary>
		private static HumanModelFromFileEventHandler mr_fromFileMoves;

		#endregion

		#region プロパティ

		///<summary>
		///ROKモデルを取得します。
		///</summary>
		///<returns>ROKモデルを返します。</returns>
		public RokModel RokModel
		{
			get
			{
				return m_rokModel;
			}
		}

		///<summary>
		///基準点座標を取得します。
		///</summary>
		///<returns>基準点座標が格納された構造体を返します。</returns>
		public PositionData Position
		{
			get
			{
				return m_position;
			}
		}

		///<summary>
		///モデルのスケール値を取得します。
		///</summary>
		///<returns>スケール値を返します。</returns>
		public float Scale
		{
			get
			{
				return m_scale;
			}
		}

		///<summary>
		///モデルの最上位部位を取得します。
		///</summary>
		///<returns>部位を返します。</returns>
		public HumanPartCollection RootParts
		{
			get
			{
				return m_rootParts;
			}
		}

		///<summary>
		///モデルの動作を取得します。
		///</summary>
		///<returns>動作を返します。</returns>
		public HumanMoveCollection Moves
		{
			get
			{
				return m_moves;
			}
		}

		#endregion

		#region フィールド

		/**<summary>ROKモデル。</summary>*/
		private RokModel m_rokModel = null;

		/**<summary>基準点座標。</summary>*/
		private PositionData m_position = PositionData.Empty;

		/**<summary>スケール値。</summary>*/
		private float m_scale = 0.0f;

		/**<summary>最上位部位。</summary>*/
		private HumanPartCollection m_rootParts = null;

		/**<summary>動作。</summary>*/
		private HumanMoveCollection m_moves = null;

		#endregion

		#region 初期化

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		private HumanModel()
		{
			//参照の空文字を避けるため。
			m_rootParts = new HumanPartCollection();
			m_moves = new HumanMoveCollection();
		}

		#endregion

		#region データ設定

		/// <summary>
		/// ROKモデルを設定します。
		/// </summary>
		/// <param name="rokModel">ROKモデルを指定。</param>
		private void SetRokModel(RokModel rokModel)
		{
			m_rokModel = rokModel;
		}

		/// <summary>
		/// 基準点座標を設定します。
		/// </summary>
		/// <param name="position">基準点座標を指定。</param>
		private void SetPosition(PositionData position)
		{
			m_position = position;
		}

		/// <summary>
		/// スケール値を設定します。
		/// </summary>
		/// <param name="scale">スケール値を指定。</param>
		private void SetScale(float scale)
		{
			m_scale = scale;
		}

		#endregion

		#region 常に発生するイベント

		/// <summary>
		/// ファイルからの生成開始時に発生します。
		/// </summary>
		public static event HumanModelFromFileEventHandler FromFileBegin
		{
			// Synchronized on a static accessor locks on the HumanModel type, so concurrent
			// subscriptions to these shared static delegates do not overwrite one another.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mr_fromFileBegin += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mr_fromFileBegin -= value;
			}
		}

		/// <summary>
		/// モデル名記述行の読み込み時に発生します。
		/// </summary>
		public static event HumanModelFromFileEventHandler FromFileRokModel
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mr_fromFileRokModel += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mr_fromFileRokModel -= value;
			}
		}

		/// <summary>
		/// 部位記述行の読み込み時に発生します。
		/// </summary>
		public static event HumanModelFromFileEventHandler FromFileParts
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mr_fromFileParts += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mr_fromFileParts -= value;
			}
		}

		/// <summary>
		/// 動作記述行の読み込み時に発生します。
		/// </summary>
		public static event HumanModelFromFileEventHandler FromFileMoves
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				mr_fromFileMoves += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				mr_fromFileMoves -= value;
			}
		}

		#endregion

		#region データ生成

		/// <summary>
		/// ファイルからデータを作ります。
		/// </summary>
		/// <param name="path">ファイルパスを指定。</param>
		/// <returns>作成されたデータを返します。</returns>
		/// <exception cref="ArgumentException">
		/// HuManMDLのデータではありません。
		/// または、データの終わりが示されていません。
		/// </exception>
		public static HumanModel FromFile(string path)
		{
			#region データ

			//作成データ。
			HumanModel result = null;

			//ストリーム。
			StreamDataReader reader = null;

			//データ行。
			string row = "";

			//仮部位一覧。
			HumanPartCollection tmpParts = new HumanPartCollection();

			#endregion

			// The finally block closes the reader on a normal return, on a cancel return of null,
			// and when a read or parse throws.
			try
			{
				//イベント通知
				HumanModelFromFileEventArgs e = new HumanModelFromFileEventArgs(path);

				//ストリーム。
				reader = new StreamDataReader(path, Encoding.Default);

				//初期化。
				result = new HumanModel();


				//開始時
				{
					//イベント通知
					if (mr_fromFileBegin != null)
					{
						// The events are static, so the sender is the type itself; the same args
						// object e is passed at every stage.
						mr_fromFileBegin(typeof(HumanModel), e);
						// Cancelling returns null even though result already exists, so the caller
						// never receives a partial model.
						if (e.Cancel) return null;
					}
				}


				//HuManMDL専用ヘッダ。
				row = reader.ReadLineData();
				int version = -1;
				// For a header such as "HML2" the suffix parses as version 2; a suffix that fails
				// with FormatException leaves version at -1, and any negative value is rejected
				// below.
				if (row.StartsWith("HML"))
				{
					try { version = Convert.ToInt32(row.Substring(3), 10); }
					catch (FormatException) { }
				}
				if (version < 0) throw new ArgumentException("HuManMDLのモデルデータではありません。", "stream");


				//ROKモデルファイル名。
				string rokFile = reader.ReadLineData();
				// The mesh file name is relative to the model file, so the working directory is
				// switched only while the path is resolved and then restored, also when resolving
				// throws.
				string currentDirectory = Directory.GetCurrentDirectory();
				Directory.SetCurrentDirectory(new FileInfo(path).DirectoryName);
				try { rokFile = new FileInfo(rokFile).FullName; }//相対パスから絶対パスへ
				finally { Directory.SetCurrentDirectory(currentDirectory); }


				//ROKモデル。
				{
					//イベント通知
					if (mr_fromFileRokModel != null)
					{
						mr_fromFileRokModel(typeof(HumanModel), e);
						if (e.Cancel) return null;
					}
				}
				// The mesh is loaded before any part record because base groups are looked up in
				// its Groups by number.
				result.SetRokModel(RokModel.FromFile(rokFile));
				// A null mesh ends loading with null rather than an exception.
				if (result.RokModel == null) return null;


				//基準座標。
				reader.SkipLines(1);
				// One line is skipped before the base position, and the first three numbers are
				// used as X, Y and Z.
				float[] values = reader.ReadLineSingleList();
				result.SetPosition(new PositionData(values[0], values[1], values[2]));

				//部位群データ数。
				int partsCount = reader.ReadLineInt32();

				//スケール。
				float scale = 1.0f;
				// Version 0 files have no scale line, so the following read takes the marker row
				// directly.
				if (version >= 1)
				{
					scale = reader.ReadLineSingle();
				}
				result.SetScale(scale);



				//データ行。
				row = reader.ReadLineData();


				//部位データは、部位群データ数のとおりあるものとする。
				//部位データは省略できないし省略してはならない。
				//部位データがない不正なファイルはありえないので、上限を定めない。
				if (partsCount > 0)
				{
					//現在のバージョンにない分を足しておいて、
					//その次から部位データとする。
					if (version <= 2) SetDefaultParts(tmpParts);


					//部位データ。
					if (row == "PARTS")
					{
						//開始時
						{
							//イベント通知
							if (mr_fromFileParts != null)
							{
								mr_fromFileParts(typeof(HumanModel), e);
								if (e.Cancel) return null;
							}
						}

						// Each record is a part number, a base-group number list, a discarded
						// line, a position, a rotation as W X Y Z, and a mixed line holding the
						// parent number, the opposite number and, from version 3, the name. A line
						// that is not an integer stops the loop and stays in row for the
						// end-marker check. partsCount only decides whether this block runs.
						while (reader.Peek() != -1)
						{
							//部位番号。
							int partsNumber = 0;
							row = reader.ReadLineData();
							try { partsNumber = Convert.ToInt32(row); }
							catch (FormatException) { break; }

							//べ―スグループ番号群。
							int[] baseGroups = reader.ReadLineInt32List();

							//次のデータは読まないので、捨てる。
							reader.ReadLineData();

							//座標。
							values = reader.ReadLineSingleList();
							//回転量。
							float[] values2 = reader.ReadLineSingleList();
							//親/反対部位番号群(雑データ)。
							object[] values3 = reader.ReadLineObjectList();
							// Negative parent or opposite numbers mean none. From version 3,
							// ItemNew creates or renames the slot for partsNumber; older files
							// look the slot up among the 16 defaults, so their numbers lie in 0 to
							// 15.
							int parentNumber = (int)values3[0];
							// A parent or opposite numbered at or beyond Count gets an unnamed
							// placeholder, and any gap is filled. For example, a parent of 5 with
							// Count 3 creates slots 3, 4 and 5. The later record for that number
							// fills the same object in place, so earlier references stay valid.
							int oppositeNumber = (int)values3[1];

							//新・部位データ。新バージョンでは、名前がファイルに記載される。
							HumanPart newPart = version >= 3 ? tmpParts.ItemNew(partsNumber, values3[2].ToString()) : tmpParts[partsNumber];


							//べ―スグループ追加。
							foreach (int baseGroupNumber in baseGroups)
							{
								// Negative group numbers are skipped, and a number with no
								// matching group in the mesh yields null and is ignored.
								if (baseGroupNumber >= 0)
								{
									RokGroup baseGroup = result.RokModel.Groups[new RokId(baseGroupNumber)];
									if (baseGroup != null) newPart.BaseGroups.Add(baseGroup);
								}
							}

							//座標。
							newPart.SetPosition(new PositionData(values[0], values[1], values[2]));
							//回転量。
							newPart.SetQuaternion(new QuaternionData(values2[0], values2[1], values2[2], values2[3]));

							//親部位。
							if (parentNumber >= 0)
							{
								//必ず上位番号から下位番号の順になっているとは限らない。
								newPart.SetParent(tmpParts.Count > parentNumber ? tmpParts[parentNumber] : tmpParts.ItemNew(parentNumber, ""));
							}

							//反対部位。
							if (oppositeNumber >= 0)
							{
								//必ず上位番号から下位番号の順になっているとは限らない。
								newPart.SetOpposite(tmpParts.Count > oppositeNumber ? tmpParts[oppositeNumber] : tmpParts.ItemNew(oppositeNumber, ""));
							}
						}
					}

					//新・部位データ作成。
					int index = 0;
					// This runs only after every record is read, so forward references already
					// point at the final objects. Codes follow the position in tmpParts, including
					// placeholders: index 12 becomes "Frm0012". Parts without a parent become
					// roots, and the rest are added to their parent's Childs.
					foreach (HumanPart part in tmpParts)
					{
						part.Code = "Frm" + (index++).ToString("D4");

						if (part.Parent == null) result.RootParts.Add(part);
						else part.Parent.Childs.Add(part);
					}
				}

				//終了行を確認。
				if (row != "HML_END") throw new ArgumentException("データの終わりが示されていません。", "stream");



				//データ行。
				row = reader.ReadLineData();

				//動作データがなければ、ここで終わり。
				if (!row.StartsWith("MOV")) return result;


				//HuManMDL専用ヘッダ。
				version = -1;
				// A file with no line after the end marker, or with any line not starting with
				// "MOV", has already returned without motions. Here "MOV1" parses as 1, and only
				// values of 0 or more pass.
				try { version = Convert.ToInt32(row.Substring(3), 10); }
				catch (FormatException) { }
				if (version < 0) throw new ArgumentException("HuManMDLの動作データではありません。", "stream");


				//開始時
				{
					//イベント通知
					if (mr_fromFileMoves != null)
					{
						mr_fromFileMoves(typeof(HumanModel), e);
						if (e.Cancel) return null;
					}
				}



				//動作データ。
				int code = 0;

				// A motion is a name, a part count, a frame count, a loop flag (only "TRUE"
				// loops), and the period; then each frame has one position line followed by one
				// rotation line per part. For example, 2 parts and 3 frames read 3 position lines
				// and 6 rotation lines.
				while (reader.Peek() != -1)
				{
					//動作名。
					row = reader.ReadLineData();
					if (row == "MOV_END") break;

					//動作データ。
					HumanMove move = result.Moves.ItemNew(row);
					// Motions are coded in file order as "Anm0000", "Anm0001" and so on, replacing
					// the code HumanObject assigned on construction.
					move.Code = "Anm" + (code++).ToString("D4");
					//部位データ数。
					int partsCount2 = reader.ReadLineInt32();
					//フレーム数。
					int framesCount = reader.ReadLineInt32();
					//ループするかどうか。
					move.SetWave(reader.ReadLineData() == "TRUE");
					//動作時間。
					move.SetPeriod(reader.ReadLineSingle());


					//動作データ。
					for (int frameIndex = 0; frameIndex < framesCount; frameIndex++)
					{
						//座標。
						float[] values5 = reader.ReadLineSingleList();
						// The frame position goes only to parts without a parent; every other part
						// gets the zero position.
						PositionData position = new PositionData(values5[0], values5[1], values5[2]);

						//動作対象。
						for (int partsIndex = 0; partsIndex < partsCount2; partsIndex++)
						{
							// Rotation lines map to parts by index, so the first partsCount2 parts
							// of tmpParts are animated in order. An index past Count throws
							// ArgumentOutOfRangeException.
							HumanPart part = tmpParts[partsIndex];
							HumanPartMove partMove = null;

							// Frame 0 creates the HumanPartMove and registers it on both the part
							// and the motion. Later frames find it through part.PartMoves[move],
							// which matches by motion name.
							if (frameIndex == 0)
							{
								//新・部位動作データ。
								partMove = new HumanPartMove(part, move);
								part.PartMoves.Add(partMove);
								move.PartMoves.Add(partMove);
							}
							else
							{
								//既存の部位動作データ。
								partMove = part.PartMoves[move];
							}


							//回転量。
							float[] values2 = reader.ReadLineSingleList();
							//フレームデータ。
							PartMoveFrameData frame = new PartMoveFrameData(part.Parent == null ? position : PositionData.Empty,
								new QuaternionData(values2[0], values2[1], values2[2], values2[3]));
							//フレームデータ追加。
							partMove.Frames.Add(frame);
						}
					}
				}
			}
			finally
			{
				//ストリームを閉じる。
				if (reader != null) reader.Close();
			}

			return result;
		}

		/// <summary>
		/// 既定・部位一覧を設定します。
		/// </summary>
		/// <param name="parts">部位一覧を指定。</param>
		/// <remarks>
		/// HMLバージョン3から、ファイルに部位名称が記載されます。
		/// それより前のバージョンのファイルでは、この既定の部位一覧を使います。
		/// </remarks>
		private static void SetDefaultParts(HumanPartCollection parts)
		{
			// Builds parts 0 to 15, with part 0 the only one without a parent, and links each
			// left/right pair as opposites. ItemNew by index returns the existing part of that
			// name, or creates it when the index equals Count. At 565 Count is 5, so part 5 is
			// created early, and the call at 567 returns that same object.
			HumanPart part = null;

			part = parts.ItemNew(0, "腰");
			part.SetParent(null);
			part.SetOpposite(null);

			part = parts.ItemNew(1, "胸");
			part.SetParent(parts.ItemNew(0, "腰"));
			part.SetOpposite(null);

			part = parts.ItemNew(2, "頭");
			part.SetParent(parts.ItemNew(1, "胸"));
			part.SetOpposite(null);

			part = parts.ItemNew(3, "尻");
			part.SetParent(parts.ItemNew(0, "腰"));
			part.SetOpposite(null);

			part = parts.ItemNew(4, "左上腕");
			part.SetParent(parts.ItemNew(1, "胸"));
			part.SetOpposite(parts.ItemNew(5, "右上腕"));

			part = parts.ItemNew(5, "右上腕");
			part.SetParent(parts.ItemNew(1, "胸"));
			part.SetOpposite(parts.ItemNew(4, "左上腕"));

			part = parts.ItemNew(6, "左肘");
			part.SetParent(parts.ItemNew(4, "左上腕"));
			part.SetOpposite(parts.ItemNew(7, "右肘"));

			part = parts.ItemNew(7, "右肘");
			part.SetParent(parts.ItemNew(5, "右上腕"));
			part.SetOpposite(parts.ItemNew(6, "左肘"));

			part = parts.ItemNew(8, "左手");
			part.SetParent(parts.ItemNew(6, "左肘"));
			part.SetOpposite(parts.ItemNew(9, "右手"));

			part = parts.ItemNew(9, "右手");
			part.SetParent(parts.ItemNew(7, "右肘"));
			part.SetOpposite(parts.ItemNew(8, "左手"));

			part = parts.ItemNew(10, "左もも");
			part.SetParent(parts.ItemNew(3, "尻"));
			part.SetOpposite(parts.ItemNew(11, "右もも"));

			part = parts.ItemNew(11, "右もも");
			part.SetParent(parts.ItemNew(3, "尻"));
			part.SetOpposite(parts.ItemNew(10, "左もも"));

			part = parts.ItemNew(12, "左すね");
			part.SetParent(parts.ItemNew(10, "左もも"));
			part.SetOpposite(parts.ItemNew(13, "右すね"));

			part = parts.ItemNew(13, "右すね");
			part.SetParent(parts.ItemNew(11, "右もも"));
			part.SetOpposite(parts.ItemNew(12, "左すね"));

			part = parts.ItemNew(14, "左足");
			part.SetParent(parts.ItemNew(12, "左すね"));
			part.SetOpposite(parts.ItemNew(15, "右足"));

			part = parts.ItemNew(15, "右足");
			part.SetParent(parts.ItemNew(13, "右すね"));
			part.SetOpposite(parts.ItemNew(14, "左足"));
		}

		#endregion
	}
}
