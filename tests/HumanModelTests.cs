/*
 * Loads sample human models (.p3d) and meshes (.rok) through HumanModel.FromFile and
 * RokModel.FromFile and checks the results. Sample.Copy writes a fresh copy of a sample, and an
 * optional text edit changes that copy before it is loaded, so one sample covers many cases. The
 * cases are file versions, a bad header or end marker, cancelling through the static load events,
 * sections that may be left out, and how faces and lines are grouped. The handlers are removed in
 * finally blocks because the events are static.
 */
using System;
using System.Drawing;
using sellarel.HumanMDL;
using Xunit;

namespace P3DtoX.Tests
{
	public class HumanModelTests
	{
		[Fact]
		public void VersionsDecideScaleLineAndPartNames()
		{
			HumanModel model = HumanModel.FromFile(Sample.Copy("sample.p3d"));
			HumanPart body = model.RootParts[0];
			Assert.Equal(new[] { "Body", "Head" }, new[] { body.Name, body.Childs[0].Name });
			Assert.Equal("Frm0001", body.Childs[0].Code);
			HumanMove walk = model.Moves["Walk"];
			Assert.True(walk.Wave);
			Assert.Equal(2, walk.Period);
			// Walk's frame 1 moves the body to Z 1 while the head stays at 0, which shows that
			// each part keeps its own frames for the same move.
			Assert.Equal(1, body.PartMoves[walk].Frames[1].Position.Z);
			Assert.Equal(0, body.Childs[0].PartMoves[walk].Frames[1].Position.Z);

			// The file's '.' decimals read the same where the culture writes ',' decimals.
			model = Sample.InCulture("de-DE", () => HumanModel.FromFile(Sample.Copy("sample.p3d")));
			// This compares floats exactly, so under de-DE the text "0.7071" must parse to the
			// very same float as under a '.' culture.
			Assert.Equal(0.7071f, model.RootParts[0].PartMoves[model.Moves["Walk"]].Frames[1].Quaternion.W);

			// Version 2 and below take the 16 default parts and ignore the names in the file.
			model = HumanModel.FromFile(Sample.Copy("sample.p3d", t => t.Replace("HML3", "HML2")));
			Assert.Equal("腰", model.RootParts[0].Name);
			Assert.Equal(16, CountParts(model.RootParts));
			Assert.Equal(-3, model.RootParts[0].Childs[0].Position.X);

			// Version 0 has no scale line.
			model = HumanModel.FromFile(Sample.Copy("sample.p3d", t => t.Replace("HML3", "HML0").Replace("2\r\n1\r\nPARTS", "2\r\nPARTS")));
			Assert.Equal(1, model.Scale);
			Assert.Equal(16, CountParts(model.RootParts));
		}

		[Fact]
		public void WrongHeaderOrMissingEndThrows()
		{
			Assert.Throws<ArgumentException>(() => HumanModel.FromFile(Sample.Copy("sample.p3d", t => t.Replace("HML3", "HMX3"))));
			Assert.Throws<ArgumentException>(() => HumanModel.FromFile(Sample.Copy("sample.p3d", t => t.Replace("HML_END", "HML_EMD"))));
		}

		[Fact]
		public void CancelInAnyStageReturnsNull()
		{
			// FromFileParts is static, so the handler would cancel every later load in the process
			// if the finally block did not remove it.
			HumanModelFromFileEventHandler parts = (sender, e) => e.Cancel = true;
			HumanModel.FromFileParts += parts;
			try
			{
				Assert.Null(HumanModel.FromFile(Sample.Copy("sample.p3d")));
			}
			finally
			{
				HumanModel.FromFileParts -= parts;
			}

			// A mesh stage that cancels ends the model's load as well.
			RokModelFromFileEventHandler faces = (sender, e) => e.Cancel = true;
			RokModel.FromFileFaces += faces;
			try
			{
				Assert.Null(HumanModel.FromFile(Sample.Copy("sample.p3d")));
			}
			finally
			{
				RokModel.FromFileFaces -= faces;
			}
		}

		[Fact]
		public void MotionsAndPaletteAreOptional()
		{
			// Sample.WithoutMotions edits the text so that the model still has both parts but no
			// moves.
			HumanModel model = HumanModel.FromFile(Sample.Copy("sample.p3d", Sample.WithoutMotions));
			Assert.Equal(2, CountParts(model.RootParts));
			Assert.Empty(model.Moves);

			// Cutting the text just before "PALC0" drops the palette and everything after it. All
			// 7 faces still load, and colour 1 keeps an empty Light.
			RokModel mesh = RokModel.FromFile(Sample.Copy("sample.rok", t => t.Substring(0, t.IndexOf("PALC0"))));
			Assert.Equal(7, mesh.Faces.Count);
			Assert.Equal(Color.Empty, mesh.Colors[1].Light);
		}

		[Fact]
		public void MeshReadsSectionsAndGroupsFacesByMostSides()
		{
			RokModel mesh = RokModel.FromFile(Sample.Copy("sample.rok"));
			Assert.Equal(12, mesh.Points.Count);
			Assert.Equal(16, mesh.Lines.Count);
			Assert.Equal(Color.FromArgb(40, 40, 200), mesh.Colors[1].Light);
			// Three of the quad's four sides lie in group 2, one in group 1.
			Assert.Equal(1, mesh.Lines[new RokId(16)].Group.Id.Value);
			Assert.Equal(2, mesh.Faces[new RokId(7)].Group.Id.Value);

			// A misspelt POINT section name is rejected with an ArgumentException, just as a bad
			// .p3d header is.
			Assert.Throws<ArgumentException>(() => RokModel.FromFile(Sample.Copy("sample.rok", t => t.Replace("POINT", "PIONT"))));
		}

		/// <summary>
		/// Counts parts at every depth by adding each part's children, one level at a time. For the
		/// sample, Body (1) plus its child Head (1) gives 2.
		/// </summary>
		private static int CountParts(HumanPartCollection parts)
		{
			int count = parts.Count;
			foreach (HumanPart part in parts)
			{
				count += CountParts(part.Childs);
			}
			return count;
		}
	}
}
