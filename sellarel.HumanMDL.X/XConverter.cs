/*
 * Writes a human model as a DirectX text X file: one material per model color, a frame tree
 * mirroring the part tree with one mesh per group, and one animation set per move. Convert drives
 * a single XStreamWriter. WriteParts recurses over parts, and WriteGroup picks a face strategy. In
 * each strategy WriteMeshPoints opens a Mesh block that WriteMeshFaces later closes, so the two
 * must run in that order. Model positions pass through ToVector3 and rotations through
 * ToQuaternion, so geometry and animation share one axis layout.
 */
using System;
using System.Drawing;
using System.Collections;
using Microsoft.DirectX;


namespace sellarel.HumanMDL.X {
	/// <summary>
	/// 各人型モデルを X ファイルに変換します。
	/// </summary>
	public sealed partial class XConverter {
		/// <summary>
		/// 指定した人型モデルを変換します。
		/// </summary>
		/// <param name="path">出力先ファイルのパス。</param>
		/// <param name="model">出力元となる人型モデル。</param>
		/// <param name="config">X ファイル出力における定数情報を含む値。</param>
		/// <exception cref="ArgumentNullException">path 値または model 値が null です。</exception>
		/// <exception cref="ArgumentException">入力元 Primitive に矛盾がありました。</exception>
		public static void Convert(string path, HumanModel model, XConvertConfig config) {
			XStreamWriter writer = null;

			if (path == null) {
				throw new ArgumentNullException("path");
			} else if (model == null) {
				throw new ArgumentNullException("model");
			}

			try {
				// ストリームを作成
				writer = new XStreamWriter(path);

				// ヘッダーを追加
				writer.WriteXHeader();

				// カラー情報を追加
				RokColorCollection colors = model.RokModel.Colors;
				int colorDivide;
				// Each color becomes material mtrNNNN by its index, e.g. index 7 gives mtr0007;
				// MeshMaterialList refers to these in the same order.
				for (colorDivide = 0; colorDivide < colors.Count; colorDivide++) {
					writer.WriteLine();
					writer.WriteLine("Material mtr{0:D4}", colorDivide);
					writer.WriteLine("{");
					// Per the X Material template: face color with alpha, power 0, black specular,
					// and the dark shade as emissive.
					writer.WriteColor(colors[colorDivide].Light, true, true);
					writer.WriteLine("{0:F6};", 0f);
					writer.WriteColor(Color.Black, false, true);
					writer.WriteColor(colors[colorDivide].Dark, false, true);
					writer.WriteLine("}");
				}

				// Frame 情報を追加
				writer.WriteLine();
				writer.WriteLine("Frame");
				writer.WriteLine("{");
				writer.WriteLine("FrameTransformMatrix");
				writer.WriteLine("{");
				writer.WriteMatrix(Matrix.Identity, true);
				writer.WriteLine("}");
				// 基本部位を追加
				WriteParts(writer, model, model.RootParts, config);
				writer.WriteLine("}");

				// AnimationSet 情報を追加
				foreach (HumanMove move in model.Moves) {
					writer.WriteLine();
					writer.WriteLine("AnimationSet " + move.Code + " // " + move.Name);
					writer.WriteLine("{");

					// Move 情報を追加
					bool first = true;
					foreach (HumanPartMove partMove in move.PartMoves) {
						int frameNum = partMove.Frames.Count;
						// A waving move gets one extra key repeating frame 0 at the end of the
						// period, so the loop ends on its starting pose.
						if (move.Wave) {
							frameNum++;
						}
						// Period times units per second, e.g. 2.5 at 1000 gives 2500.
						float frameTimes = move.Period * config.TimesPerSecond;
						// Keys are spaced evenly across the period, e.g. 3 frames with Wave over 2
						// s at 1000 gives 4 keys spaced 666.67 units apart, so the last lands at
						// 2000. A single key (one frame, no Wave) stays at time 0.
						float frameSpan = (frameNum > 1 ? frameTimes / (frameNum - 1) : 0);
						if (!first) {
							writer.WriteLine();
						}
						first = false;

						writer.WriteLine("Animation");
						writer.WriteLine("{");
						writer.WriteLine("AnimationKey");
						writer.WriteLine("{");
						// Key type 0 is rotation in the X AnimationKey template; the second key
						// block uses type 2, position.
						writer.WriteLine("0;");
						writer.WriteLine(frameNum + ";");

						// A zero quaternion has a dot product of 0 with anything, so the first key
						// is never flipped.
						Quaternion before = Quaternion.Zero;
						PartMoveFrameData frameData;
						for (int divide = 0; divide < partMove.Frames.Count; divide++) {
							frameData = partMove.Frames[divide];
							Quaternion current = ToQuaternion(frameData.Quaternion);
							// q and -q are the same rotation; flipping on a negative dot with the
							// previous key keeps neighbouring keys in one hemisphere, so
							// interpolation takes the shorter arc.
							if (current.W * before.W + current.X * before.X + current.Y * before.Y + current.Z * before.Z < 0) {
								current.W = -current.W;
								current.X = -current.X;
								current.Y = -current.Y;
								current.Z = -current.Z;
							}
							before = current;
							// The final key ends ';;;' and the others ';;,'; with Wave no regular
							// key is final. Times truncate, e.g. span 666.67 at index 2 writes
							// 1333.
							writer.WriteLine("{0};4;{1:F6},{2:F6},{3:F6},{4:F6};;" + (divide + 1 >= frameNum ? ";" : ","),
								(int)(frameSpan * divide), current.W, current.X, current.Y, current.Z);
						}
						if (move.Wave) {
							frameData = partMove.Frames[0];
							// The repeated frame 0 is aligned against the last regular key, the
							// one it interpolates from.
							Quaternion current = ToQuaternion(frameData.Quaternion);
							if (current.W * before.W + current.X * before.X + current.Y * before.Y + current.Z * before.Z < 0) {
								current.W = -current.W;
								current.X = -current.X;
								current.Y = -current.Y;
								current.Z = -current.Z;
							}
							writer.WriteLine("{0};4;{1:F6},{2:F6},{3:F6},{4:F6};;;",
								(int)frameTimes, current.W, current.X, current.Y, current.Z);
						}

						writer.WriteLine("}");
						writer.WriteLine();
						writer.WriteLine("AnimationKey");
						writer.WriteLine("{");
						writer.WriteLine("2;");
						writer.WriteLine(frameNum + ";");

						// Keys replace the part's FrameTransformMatrix, so positions start from
						// the same parent-relative offset that WriteParts writes, plus the frame's
						// own position.
						Vector3 move0 = ToVector3(partMove.BasePart.Position);
						if (partMove.BasePart.Parent != null) {
							move0 -= ToVector3(partMove.BasePart.Parent.Position);
						}
						for (int divide = 0; divide < partMove.Frames.Count; divide++) {
							frameData = partMove.Frames[divide];
							Vector3 position = move0 + ToVector3(frameData.Position);
							writer.WriteLine("{0};3;{1:F6},{2:F6},{3:F6};;" + (divide + 1 >= frameNum ? ";" : ","),
								(int)(frameSpan * divide), position.X, position.Y, position.Z);
						}
						if (move.Wave) {
							frameData = partMove.Frames[0];
							Vector3 position = move0 + ToVector3(frameData.Position);
							writer.WriteLine("{0};3;{1:F6},{2:F6},{3:F6};;;",
								(int)frameTimes, position.X, position.Y, position.Z);
						}

						writer.WriteLine("}");
						writer.WriteLine();
						writer.WriteLine("{ " + partMove.BasePart.Code + " }");
						writer.WriteLine("}");
					}

					writer.WriteLine("}");
				}
			} finally {
				if (writer != null) {
					// Runs even when writing throws, so the file handle is released.
					writer.Close();
				}
			}
		}
		/// <summary>
		/// 指定した人型モデルを変換します。
		/// </summary>
		/// <param name="path">出力先ファイルのパス。</param>
		/// <param name="model">出力元となる人型モデル。</param>
		/// <exception cref="ArgumentNullException">path 値または model 値が null です。</exception>
		/// <exception cref="ArgumentException">入力元 Primitive に矛盾がありました。</exception>
		public static void Convert(string path, HumanModel model) {
			Convert(path, model, new XConvertConfig());
		}


		public static Vector3 ToVector3(RokPoint value) {
			// Remaps the point into PositionData order first, so points and frame positions share
			// the one conversion below.
			return ToVector3(new PositionData(-value.Z, value.X, -value.Y));
		}

		public static Vector3 ToVector3(PositionData value) {
			// e.g. (1, 2, 3) becomes (2, 3, -1).
			return new Vector3(value.Y, value.Z, -value.X);
		}

		public static Quaternion ToQuaternion(QuaternionData value) {
			// The vector part gets the same swap as ToVector3(PositionData), so rotations agree
			// with positions; W is kept.
			return new Quaternion(value.Y, value.Z, -value.X, value.W);
		}

		/// <summary>
		/// Depth-first: each part's frame holds its meshes and then its child frames before
		/// closing, so the X frame nesting mirrors the part tree.
		/// </summary>
		private static void WriteParts(XStreamWriter writer, HumanModel model, HumanPartCollection parts, XConvertConfig config) {
			foreach (HumanPart part in parts) {
				Vector3 position = ToVector3(part.Position);
				// Translation is position minus parent position, e.g. (0, 10, 0) under (0, 8, 0)
				// gives (0, 2, 0); root parts subtract zero.
				Vector3 parentPosition = (part.Parent == null ? Vector3.Empty : ToVector3(part.Parent.Position));
				writer.WriteLine();
				writer.WriteLine("Frame " + part.Code + " // " + part.Name);
				writer.WriteLine("{");

				// Frame PositionMatrix
				writer.WriteLine("FrameTransformMatrix");
				writer.WriteLine("{");
				writer.WriteMatrix(Matrix.Translation(position - parentPosition), true);
				writer.WriteLine("}");

				// Group
				foreach (RokGroup group in part.BaseGroups) {
					// Vertices are written relative to this part's position, the origin of this
					// frame.
					WriteGroup(writer, model, position, group, config);
				}

				// Child Parts
				WriteParts(writer, model, part.Childs, config);
				writer.WriteLine("}");
			}
		}

		private static void WriteGroup(XStreamWriter writer, HumanModel model, Vector3 framePosition, RokGroup group, XConvertConfig config) {
			// MustBothFace writes each face twice with no orientation search; otherwise sides are
			// chosen by walking across shared edges.
			if (config.MustBothFace) {
				WriteGroupMustBothFace(writer, group, framePosition, model);
			} else {
				WriteGroupMinimumFace(writer, group, framePosition, model);
			}
		}

		/// <summary>
		/// Repeats: gather points of unwritten faces, pick the lowest start point, then its line
		/// and face, and flood out with CreateFaceDataList until nothing qualifies.
		/// </summary>
		private static void WriteGroupMinimumFace(XStreamWriter writer, RokGroup group, Vector3 framePosition, HumanModel model) {
			WriteMeshPoints(writer, group, framePosition);

			// Face 情報（作業エリア準備）
			ArrayList faceDataList = new ArrayList(group.Faces.Count * 2);
			// FaceInfo indices match group.Faces, so IndexOf on a face finds its info and flags.
			FaceInfo[] finfos = new FaceInfo[group.Faces.Count];
			for (int divide = 0; divide < finfos.Length; divide++) {
				finfos[divide] = new FaceInfo(group.Faces[divide]);
			}

			// Face 情報を作る
			// いずれかの辺を共有しない面は存在しない前提で作る
			while (true) {
				ArrayList pots = new ArrayList();
				foreach (FaceInfo finfo in finfos) {
					if (finfo.WriteFlags == FaceWriteFlags.None) {
						// まだデータにしていない場合

						int divide = 0;
						for (divide = 0; divide < finfo.OrderlyLines.Length; divide++) {
							// A face qualifies only if it has a side used by at most two faces;
							// faces whose every side has three or more users are never gathered.
							if (finfo.OrderlyLines[divide].UsedFaces.Count <= 2) {
								// 線の使用数が２以下の場合
								break;
							}
						}
						if (divide < finfo.OrderlyLines.Length) {
							foreach (RokPoint point in finfo.OrderlyPoints) {
								if (!pots.Contains(point)) {
									pots.Add(point);
								}
							}
						}
					}
				}
				if (pots.Count <= 0) {
					// 処理する面が存在しない場合
					break;
				}


				// 開始点、開始線、開始面を特定する
				// ---- 開始点：Z 値が最小の点
				RokPoint beginPot = null;
				{
					float beginPotZ = float.MaxValue;
					foreach (RokPoint pot in pots) {
						Vector3 potPosition = ToVector3(pot);
						// The lowest converted Z wins, the earliest on ties; points without lines
						// are skipped.
						if (pot.UsedLines.Count >= 1 && potPosition.Z < beginPotZ) {
							beginPot = pot;
							beginPotZ = potPosition.Z;
						}
					}

					// ---- 開始線：開始点の周りで一番下方向の線（Z 値が小さい方の線）
					RokLine beginLine = null;
					{
						float beginLineZ = float.MaxValue;
						foreach (RokLine line in beginPot.UsedLines) {
							if (line.Group == group) {
								// Lines are ranked by their far endpoint, so the line to the
								// lowest neighbour wins.
								RokPoint targetPot = (line.Begin == beginPot ? line.End : line.Begin);
								Vector3 targetPosition = ToVector3(targetPot);
								if (line.UsedFaces.Count >= 1 && targetPosition.Z < beginLineZ) {
									beginLine = line;
									beginLineZ = targetPosition.Z;
								}
							}
						}

						// ---- 開始面：開始線に面する面のうち面法線 Z 値の絶対値が大きい方
						RokFace beginFace = null;
						{
							float beginFaceNormalZ = 0;
							foreach (RokFace face in beginLine.UsedFaces) {
								if (face.Group == group) {
									FaceInfo finfo = finfos[group.Faces.IndexOf(face)];
									Vector3 normal = ComputeFaceNormal(finfo.OrderlyPoints);
									// With >= later faces win ties, and the first group face on
									// the line always beats the initial 0.
									if (Math.Abs(normal.Z) >= Math.Abs(beginFaceNormalZ)) {
										// Math.Abs を使って横（絶対値で z 値が最大）の法線の面を優先する
										beginFace = finfo.BaseFace;
										// The winner's Z sign sets the start winding: zero or
										// below starts front, above zero starts back, and the
										// start is always positive.
										beginFaceNormalZ = normal.Z;
									}
								}
							}

							// 再帰呼び出しさせて面を構築させる
							CreateFaceDataList(faceDataList, group, finfos, beginFace, (beginFaceNormalZ <= 0), true, null);
						}
					}
				}
			}


			WriteMeshFaces(writer, group, faceDataList, model);
		}

		private static void WriteGroupMustBothFace(XStreamWriter writer, RokGroup group, Vector3 framePosition, HumanModel model) {
			WriteMeshPoints(writer, group, framePosition);

			// Every face is written front and back, and each side keeps its own normals.
			ArrayList faceDataList = new ArrayList(group.Faces.Count * 2);
			// Front winding is written as positive and reversed winding as negative, so the list
			// holds twice the face count.
			foreach (RokFace face in group.Faces) {
				FaceInfo finfo = new FaceInfo(face);
				faceDataList.Add(CreateFaceData(group, finfo, true, true));
				faceDataList.Add(CreateFaceData(group, finfo, false, false));
			}

			WriteMeshFaces(writer, group, faceDataList, model);
		}

		private static void WriteMeshPoints(XStreamWriter writer, RokGroup group, Vector3 framePosition) {
			writer.WriteLine();
			writer.WriteLine("Mesh");
			writer.WriteLine("{");

			// Point 情報
			writer.WriteLine("{0};", group.Points.Count);
			for (int divide = 0; divide < group.Points.Count; divide++) {
				Vector3 point = ToVector3(group.Points[divide]) - framePosition;
				writer.WriteVector3(point, divide + 1 >= group.Points.Count);
			}
		}

		private static void WriteMeshFaces(XStreamWriter writer, RokGroup group, ArrayList faceDataList, HumanModel model) {
			// 法線リストを作りつつ再記入
			// ---- 法線リストのインデックスを 2 で割った値が Vertex 上のインデックスその物
			// ---- 偶数が表側面（法線方向）、奇数が裏側面
			ArrayList[] faceNormalLists = new ArrayList[group.Points.Count * 2];
			// Faces keep list order, and the normals and materials below follow the same order.
			writer.WriteLine("{0};", faceDataList.Count);
			for (int faceDivide = 0; faceDivide < faceDataList.Count; faceDivide++) {
				FaceData faceData = (FaceData)faceDataList[faceDivide];
				writer.WriteIndices(faceData.Indices, faceDivide + 1 >= faceDataList.Count);

				// 面データを法線リストに記録（法線を求める都合上、この段階では法線変換しない）
				for (int divide = 0; divide < faceData.Indices.Length; divide++) {
					// e.g. vertex 5 collects positive-face normals in slot 10 and negative-face
					// normals in slot 11.
					int divideIndex = faceData.Indices[divide] * 2;
					if (!faceData.Positive) {
						divideIndex++;
					}
					// The normal is taken at this corner in the written winding, so a reversed
					// face contributes the opposite direction.
					Vector3 normal = ComputeFaceNormal(faceData.Points, divide);
					ArrayList faceNormalList = faceNormalLists[divideIndex];
					if (faceNormalList == null) {
						faceNormalList = new ArrayList();
						faceNormalLists[divideIndex] = faceNormalList;
					}
					faceNormalList.Add(normal);
				}
			}


			// 法線データと面法線インデックスを書き込み
			ArrayList normalList = new ArrayList(group.Points.Count * 2);
			// Maps a used slot to its entry in normalList; slots no face touched are never looked
			// up.
			int[] normalIndices = new int[group.Points.Count * 2];
			for (int divide = 0; divide < faceNormalLists.Length; divide++) {
				if (faceNormalLists[divide] != null) {
					normalIndices[divide] = normalList.Count;
					Vector3 normalSum = Vector3.Empty;
					foreach (Vector3 normal in faceNormalLists[divide]) {
						normalSum += normal;
					}
					// Averages by normalising the sum, e.g. (0,0,1) and (1,0,0) give about (0.707,
					// 0, 0.707).
					normalList.Add(Vector3.Normalize(normalSum));
				}
			}

			// 面法線情報を書く
			writer.WriteLine();
			writer.WriteLine("MeshNormals");
			writer.WriteLine("{");
			writer.WriteLine("{0};", normalList.Count);
			for (int divide = 0; divide < normalList.Count; divide++) {
				writer.WriteVector3((Vector3)normalList[divide], divide + 1 >= normalList.Count);
			}
			writer.WriteLine("{0};", faceDataList.Count);
			for (int faceDivide = 0; faceDivide < faceDataList.Count; faceDivide++) {
				FaceData faceData = (FaceData)faceDataList[faceDivide];
				int[] normalDivides = new int[faceData.Indices.Length];
				for (int normalDivide = 0; normalDivide < normalDivides.Length; normalDivide++) {
					int divideIndex = faceData.Indices[normalDivide] * 2;
					if (!faceData.Positive) {
						divideIndex++;
					}
					// Uses the same slot rule, so each corner gets its vertex's averaged normal
					// for that side.
					normalDivides[normalDivide] = normalIndices[divideIndex];
				}
				writer.WriteIndices(normalDivides, faceDivide + 1 >= faceDataList.Count);
			}
			writer.WriteLine("}");

			// マテリアル情報を作って書く
			writer.WriteLine();
			writer.WriteLine("MeshMaterialList");
			writer.WriteLine("{");
			writer.WriteLine("{0};", model.RokModel.Colors.Count);
			writer.WriteLine("{0};", faceDataList.Count);
			for (int divide = 0; divide < faceDataList.Count; divide++) {
				// Color IndexOf gives the same index used for the mtr names.
				int colorIndex = model.RokModel.Colors.IndexOf(((FaceData)faceDataList[divide]).Face.Color);
				writer.WriteLine("{0}" + (divide + 1 >= faceDataList.Count ? ";" : ","), colorIndex);
			}

			writer.WriteLine();
			for (int divide = 0; divide < model.RokModel.Colors.Count; divide++) {
				// References follow color order, so a face's color index selects the matching
				// material.
				writer.WriteLine("{ mtr" + divide.ToString("D4") + " }");
			}
			// These braces close MeshMaterialList and the Mesh opened in WriteMeshPoints.
			writer.WriteLine("}");
			writer.WriteLine("}");
		}

		/// <summary>
		/// Corners 0, 1, 2 form the first triangle and 2, 3, 0 the second; points past index 3 are
		/// ignored.
		/// </summary>
		private static Vector3 ComputeFaceNormal(Vector3[] points, int index) {
			if (points.Length <= 2) {
				// 点が足りない場合は計算不可能
				throw new ArgumentException("面法線の計算には頂点が 3 つ以上必要です。", "points");
			} else if (index >= points.Length) {
				throw new ArgumentOutOfRangeException("index", index, "頂点インデックス値が不正です。");
			}

			// 頂点 [0] 頂点 [1] 頂点 [2] の面（三角）の方向を求める
			Vector3 normal1 = points[1] - points[0];
			Vector3 normal2 = points[2] - points[1];
			// e.g. (0,0,0), (1,0,0), (1,1,0) gives (0,0,1).
			Vector3 normalX = Vector3.Normalize(Vector3.Cross(normal1, normal2));

			// [3] 以降の点がなければ [0] [1] [2] の法線を返すのみ
			if (points.Length == 3 || index == 1) {
				// Corner 1 lies only on the first triangle, so it gets this normal even for quads.
				return normalX;
			}

			// 頂点 [2] 頂点 [3] 頂点 [0] の面（三角）の方向を求める
			// 点の設定順は [0], [1], [2] で左周りの前提
			Vector3 normal3 = points[3] - points[2];
			Vector3 normal4 = points[0] - points[3];
			Vector3 normalY = Vector3.Normalize(Vector3.Cross(normal3, normal4));
			if (index == 3) {
				// Corner 3 lies only on the second triangle; corners 0 and 2, and any other index,
				// get the normalised sum of both normals.
				return normalY;
			}

			// ワクの辺が極端に曲がっている（反射している）場合は失敗の可能性がある
			return Vector3.Normalize(normalX + normalY);
		}

		private static Vector3 ComputeFaceNormal(Vector3[] points) {
			return ComputeFaceNormal(points, 0);
		}

		private static Vector3 ComputeFaceNormal(RokPoint[] points, int index) {
			Vector3[] vectors = new Vector3[points.Length];
			for (int divide = 0; divide < vectors.Length; divide++) {
				vectors[divide] = ToVector3(points[divide]);
			}
			return ComputeFaceNormal(vectors, index);
		}

		private static Vector3 ComputeFaceNormal(RokPoint[] points) {
			return ComputeFaceNormal(points, 0);
		}


		/// <summary>
		/// One written face side: its face, its points in written winding, their group.Points
		/// indices, and whether its normals go to the positive or negative slot.
		/// </summary>
		private struct FaceData {
			public RokFace Face;
			public RokPoint[] Points;
			public int[] Indices;
			public bool Positive;
		}

		private static FaceData CreateFaceData(RokGroup group, FaceInfo finfo, bool front, bool positive) {
			// FaceData を作る
			ArrayList points = new ArrayList(finfo.OrderlyPoints);
			if (!front) {
				// Reversing all but the first point flips the winding and keeps the start, e.g. A,
				// B, C, D becomes A, D, C, B.
				points.Reverse(1, points.Count - 1);
			}
			RokPoint[] pointArray = (RokPoint[])points.ToArray(typeof(RokPoint));
			int[] pointIndices = new int[pointArray.Length];
			for (int divide = 0; divide < pointIndices.Length; divide++) {
				pointIndices[divide] = group.Points.IndexOf(pointArray[divide]);
			}
			FaceData faceData = new FaceData();
			{
				faceData.Face = finfo.BaseFace;
				faceData.Points = pointArray;
				faceData.Indices = pointIndices;
				faceData.Positive = positive;
			}
			return faceData;
		}

		/// <summary>
		/// Writes one side of a face, then recurses across every edge except baseLine, the edge it
		/// came through, onto the neighbouring face side that continues the same orientation.
		/// </summary>
		private static void CreateFaceDataList(ArrayList faceDataList, RokGroup group, FaceInfo[] finfos, RokFace face,
				bool front, bool positive, RokLine baseLine) {
			int index = group.Faces.IndexOf(face);
			FaceInfo finfo = finfos[index];
			FaceWriteFlags anotherFlag = (front ? FaceWriteFlags.Front : FaceWriteFlags.Back);
			// A written side stops the recursion, which ends the walk on cycles; the face's other
			// side may still be written later.
			if ((finfo.WriteFlags & anotherFlag) != 0) {
				// 書き込み済みの場合
				return;
			}


			FaceData faceData = CreateFaceData(group, finfo, front, positive);
			faceDataList.Add(faceData);
			finfo.WriteFlags |= anotherFlag;

			// 書いた面のつながる面を検索して展開する
			foreach (RokLine side in face.Sides) {
				if (!ReferenceEquals(side, baseLine)) {
					// 線を表す配列での線のインデックスを検索する
					int lineIndex = 0;
					for (lineIndex = 0; lineIndex < finfo.OrderlyLines.Length; lineIndex++) {
						if (finfo.OrderlyLines[lineIndex] == side) {
							break;
						}
					}

					// 面を表す配列で、線を表す最初の点のインデックスを検索する
					RokPoint baseSidePoint = finfo.OrderlyPoints[lineIndex];
					// baseSidePoint becomes the end of this side that the written winding reaches
					// second. OrderlyPoints[lineIndex] starts the side, so the front takes the
					// other end, while the reversed back winding reaches that start second.
					if (front) {
						// 表面の場合は線のもう一方の点になる
						baseSidePoint = (side.Begin == baseSidePoint ? side.End : side.Begin);
					}
					int baseSidePointIndex = 0; 
					for (baseSidePointIndex = 0; baseSidePointIndex < faceData.Points.Length; baseSidePointIndex++) {
						if (faceData.Points[baseSidePointIndex] == baseSidePoint) {
							break;
						}
					}

					// 書いた面の法線を計算
					Vector3 baseFaceNormal = ComputeFaceNormal(faceData.Points, baseSidePointIndex);

					// 次に表面として書く面の候補を集める
					ArrayList candidateFaceList = new ArrayList();
					// The neighbour count decides the next step. None means an open edge, so the
					// walk turns onto this face's other side with positive flipped. One is
					// followed keeping positive. Several are scored below.
					ArrayList candidateFaceNormalList = new ArrayList();
					ArrayList candidateFaceFrontList = new ArrayList();
					foreach (RokFace refFace in side.UsedFaces) {
						if (!ReferenceEquals(refFace, face)) {
							int refFaceIndex = group.Faces.IndexOf(refFace);
							if (refFaceIndex >= 0) {
								// 線（side）を共有するグループの面のみ
								FaceInfo candidateFinfo = finfos[refFaceIndex];

								// 候補の面を表す配列での線のインデックスを検索する
								int candidateLineIndex = 0;
								for (candidateLineIndex = 0; candidateLineIndex < candidateFinfo.OrderlyLines.Length; candidateLineIndex++) {
									if (candidateFinfo.OrderlyLines[candidateLineIndex] == side) {
										break;
									}
								}
								// A consistently wound neighbour crosses the shared edge the
								// opposite way, so it is taken front when its own walk starts this
								// side at baseSidePoint.
								bool candidateFront = (candidateFinfo.OrderlyPoints[candidateLineIndex] == baseSidePoint);

								// 候補の面の法線を求める
								ArrayList candidatePoints = new ArrayList(candidateFinfo.OrderlyPoints);
								if (!candidateFront) {
									candidatePoints.Reverse(1, candidatePoints.Count - 1);
								}
								Vector3 candidateFaceNormal = ComputeFaceNormal((RokPoint[])candidatePoints.ToArray(typeof(RokPoint)),
									candidatePoints.IndexOf(baseSidePoint));

								// リストに追加
								candidateFaceList.Add(candidateFinfo.BaseFace);
								candidateFaceNormalList.Add(candidateFaceNormal);
								candidateFaceFrontList.Add(candidateFront);
							}
						}
					}

					// 再帰呼び出し
					if (candidateFaceList.Count <= 0) {
						// 線を共有する他の面がない場合
						// 同じ面の反対側を作るために再帰呼び出し
						CreateFaceDataList(faceDataList, group, finfos, face, !front, !positive, side);
					} else if (candidateFaceList.Count == 1) {
						// 線を共有する面がひとつだけの場合
						// 前回の設定を引き継いで作る
						CreateFaceDataList(faceDataList, group, finfos, (RokFace)candidateFaceList[0], (bool)candidateFaceFrontList[0], positive, side);
					} else {
						// 線（左回り）の次に来る点
						int baseSidePointPrev = baseSidePointIndex + 1;
						if (baseSidePointPrev >= faceData.Points.Length) {
							baseSidePointPrev = 0;
						}
						// Unit direction from baseSidePoint to the next written point, leaving the
						// shared edge into the written face.
						Vector3 baseSidePointNormal = Vector3.Normalize(ToVector3(faceData.Points[baseSidePointPrev]) - ToVector3(baseSidePoint));

						// 候補面が複数ある場合は、最も適した向きの候補面を検索する
						RokFace candidateFaceErry = null;
						bool candidateFaceErryFront = false;
						float candidateDotErry = float.MinValue;
						for (int candidateIndex = 0; candidateIndex < candidateFaceList.Count; candidateIndex++) {
							float dotNormalWant = Vector3.Dot((Vector3)candidateFaceNormalList[candidateIndex], baseFaceNormal);
							// A normal pointing against that direction scores its dot with the
							// written normal, from -1 to 1. Any other scores 2 minus that dot,
							// from 1 to 3, so it always wins. E.g. dots 0.9 and -0.2 score 0.9,
							// while dots -0.5 and 0.3 score 2.5.
							float dotNormalPrev = Vector3.Dot((Vector3)candidateFaceNormalList[candidateIndex], baseSidePointNormal);
							// 法線の向き
							// 期待出来る向きとそうでないケースを値の大小で表す
							float dotFaceOwari = (dotNormalPrev < 0 ? dotNormalWant : (-(dotNormalWant - 2)));
							if (dotFaceOwari > candidateDotErry) {
								candidateFaceErry = (RokFace)candidateFaceList[candidateIndex];
								candidateFaceErryFront = (bool)candidateFaceFrontList[candidateIndex];
								candidateDotErry = dotFaceOwari;
							}
						}

						// 再帰呼び出し
						CreateFaceDataList(faceDataList, group, finfos, candidateFaceErry, candidateFaceErryFront, positive, side);
					}
				}
			}
		}
	}
}
