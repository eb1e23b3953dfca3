/*
 * Drives BatchForm through reflection on its private fields and handlers. The tests write small
 * PDB files into a fresh temporary folder, tick output boxes, run the batch job on the test thread
 * or start it in the background, and check the written files, buttons and labels. The crystal is
 * built so that its pair counts, polygons, layers and angles can be worked out by hand.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Water_Polygon_Finder;
using Xunit;

namespace Tests
{
    public class BatchRunTests
    {
        /// <summary>The folder of Program.exe and its Symm files, which Program hands on as Application.StartupPath.</summary>
        static string MainDir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The field must exist under this exact name. Otherwise GetField returns null and the call
        /// throws.
        /// </summary>
        static T Get<T>(BatchForm form, string name)
        {
            return (T)typeof(BatchForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Calls a private event handler as a click would, with a null sender.
        /// </summary>
        static void Click(BatchForm form, string handler)
        {
            typeof(BatchForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// A square of waters next to one protein N and a triangle of waters away from it, in
        /// P 1 21 1 (20 Å cell): each water has one copy by the screw axis in cell 0 to 1.
        /// </summary>
        static string[] Crystal = { Pdb.Cryst(20, "P 1 21 1"), Pdb.Atom(" N  ", "N", 5, 5, 8),
            Pdb.Water(1, 5, 5, 5), Pdb.Water(2, 7.8, 5, 5), Pdb.Water(3, 7.8, 7.8, 5), Pdb.Water(4, 5, 7.8, 5),
            Pdb.Water(5, 2, 12, 2), Pdb.Water(6, 4.8, 12, 2), Pdb.Water(7, 3.4, 14.4, 2) };

        /// <summary>
        /// Calling backgroundWorker_RunJob directly with a null sender runs the whole batch on the
        /// test thread. The DoWorkEventArgs argument is the path of the main output file.
        /// </summary>
        static string Run(bool skipPolygons, out string dir)
        {
            dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            BatchForm form = new BatchForm(MainDir, "3.5", "0", "1", 3.5, 8, false);
            ListBox files = Get<ListBox>(form, "listBoxFiles");
            files.Items.Add(Pdb.Write(dir, "good.pdb", Crystal));
            // This file has a nitrogen and one water but no CRYST1 record, so it must fail while
            // good.pdb still produces its outputs.
            files.Items.Add(Pdb.Write(dir, "bad.pdb", Crystal[1], Crystal[2]));
            foreach (string box in new[] { "checkBoxTextWater", "checkBoxTextPair", "checkBoxTextPolygon", "checkBoxPDBWater", "checkBoxPDBPair",
                "checkBoxPDBPolygon", "checkBoxTextPolygonV", "checkBoxHistogram", "checkBoxDPJumps" })
                Get<CheckBox>(form, box).Checked = true;
            // Ticking the skip box must clear and disable the three polygon options, even though
            // they were ticked just before.
            Get<CheckBox>(form, "checkBoxSkipPolygon").Checked = skipPolygons;
            if (skipPolygons)
                foreach (string box in new[] { "checkBoxTextPolygon", "checkBoxPDBPolygon", "checkBoxTextPolygonV" })
                    Assert.False(Get<CheckBox>(form, box).Checked || Get<CheckBox>(form, box).Enabled);

            string output = Path.Combine(dir, "run.txt");
            typeof(BatchForm).GetMethod("backgroundWorker_RunJob", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { null, new DoWorkEventArgs(output) });
            return output;
        }

        static string Read(string dir, string name)
        {
            return File.ReadAllText(Path.Combine(dir, name));
        }

        [Fact]
        public void BatchRunWritesEachTickedOutput()
        {
            string dir;
            string output = Run(false, out dir);

            // The CRYST1 check in PDBParser produces this message for bad.pdb.
            Assert.StartsWith("*** Error processing " + Path.Combine(dir, "bad.pdb") + " : No CRYST1", File.ReadAllText(output));
            // Seven waters are read, and two operators each give one copy inside cell 0-1, which
            // makes 14. The nitrogen puts A1 in layer 1, A2 and A4 in layer 2 and A3 in layer 3,
            // so there are 3 layers.
            Assert.Equal("Name\tSpace Group\tWaters\tGenerated Waters\tLayers\t\r\ngood\tP 1 21 1\t7\t14\t3\t\r\n", Read(dir, "run_SummaryWaters.txt"));
            // Each copy has 4 square edges of 2.8 Å and triangle sides of 2.8, 2.778 and 2.778 Å.
            // That is 7 pairs summing 19.557, so 14 pairs average 2.794.
            Assert.Equal("Name\tPairs\tAverage Distance\t\r\ngood\t14\t2.794\t\r\n", Read(dir, "run_SummaryPairs.txt"));
            // Each copy gives one triangle and one square. The square's diagonal of 3.96 Å is over
            // 3.5, so the square has no shortcut.
            Assert.Equal("Name\tPolygons\tPolygon 3\tPolygon 4\tPolygon 5\tPolygon 6\tPolygon 7\tPolygon 8\t\r\ngood\t4\t2\t2\t0\t0\t0\t0\t\r\n", Read(dir, "run_SummaryPolygons.txt"));

            // The shift 1, -1, 1 brings the second operator's copy of water 5 back into the cell
            // at (18, 2, 18) Å, which is still in layer 0.
            Assert.Contains("A5_2_1_-1_1\t18.000\t2.000\t18.000\t0\t", Read(dir, "good_WaterList.txt"));
            // Layer 2 holds A2 and A4 in both copies.
            Assert.Contains("2\t4\t\r\n", Read(dir, "good_WaterLayerList.txt"));
            Assert.Contains("A1_1_0_0_0\tA2_1_0_0_0\t2.800\t1-2\t", Read(dir, "good_DistantPairs.txt"));
            Assert.Contains("4\t0\t1-2-3\tA1_1_0_0_0\tA2_1_0_0_0\tA3_1_0_0_0\tA4_1_0_0_0\t", Read(dir, "good_PolygonList.txt"));
            Assert.Contains("4\t0\tA1_1_0_0_0\t2.8\t90\r\n", Read(dir, "good_PolygonVList.txt"));
            Assert.Contains("HETATM    2  O   HOH     2       7.800   5.000   5.000  1.00  2.00           O", Read(dir, "good_Water.pdb"));
            Assert.Contains("CONECT    1    2", Read(dir, "good_DistantPairs.pdb"));
            Assert.Contains("CONECT   10    7", Read(dir, "good_Polygons.pdb"));
            // Both copies have the layer 1-2 pairs A1–A2 and A1–A4, each 2.8 Å, which gives four
            // lines.
            Assert.Equal("Distance\r\n2.8\r\n2.8\r\n2.8\r\n2.8\r\n", Read(dir, "run_PairsHistogramLayer1-2.txt"));
            Assert.Equal(Read(dir, "good_PolygonHistogramLayer0Polygon3Angles.txt"), Read(dir, "run_HistogramLayer0Polygon3Angles.txt"));
            // The two triangles have 3 edges each, and each edge is counted once. Subtracting 2
            // removes the header and the empty piece after the last line break.
            Assert.Equal(6, Read(dir, "good_PolygonHistogramLayer0Polygon3Distances.txt").Split('\n').Length - 2);
            // A1 in each copy has two partners 90° apart, which gives two angles.
            Assert.Equal("Angle\r\n90\r\n90\r\n", Read(dir, "run_DistantPairJumperLayer1Angle2.txt"));
            // All 14 waters have exactly two partners, so there are 28 jump lengths.
            Assert.Equal(28, Read(dir, "good_DistantPairJumperDistance2.txt").Split('\n').Length - 2);
        }

        [Fact]
        public void SkippingPolygonsLocksTheirOptionsAndWritesNoPolygonSummary()
        {
            string dir;
            Run(true, out dir);
            Assert.True(File.Exists(Path.Combine(dir, "run_SummaryPairs.txt")));
            Assert.False(File.Exists(Path.Combine(dir, "run_SummaryPolygons.txt")));
            Assert.False(File.Exists(Path.Combine(dir, "good_PolygonList.txt")));
        }

        [Fact]
        public void RunThatFailsShowsItsErrorAndGivesBackStart()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            BatchForm form = new BatchForm(MainDir, "3.5", "0", "1", 3.5, 8, false);
            Get<ListBox>(form, "listBoxFiles").Items.Add(Pdb.Write(dir, "good.pdb", Crystal));
            Get<CheckBox>(form, "checkBoxDPJumps").Checked = true;

            // The jump histograms go beside an output file whose folder is gone.
            typeof(BatchForm).GetMethod("StartRun", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { Path.Combine(dir, "gone", "run.txt") });
            // This polls for up to 10 s, pumping messages so that the worker's completion reaches
            // the form.
            for (int wait = 0; wait < 100 && Get<Button>(form, "buttonStart").Text != "Start"; wait++)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
            Assert.Equal("Start", Get<Button>(form, "buttonStart").Text);
            Assert.StartsWith("Progress : Error - ", Get<Label>(form, "labelProgress").Text);
        }

        [Fact]
        public void RemoveAndClearEditTheFileList()
        {
            BatchForm form = new BatchForm(MainDir, "3.5", "0", "1", 3.5, 8, false);
            ListBox files = Get<ListBox>(form, "listBoxFiles");
            files.Items.AddRange(new object[] { "a.pdb", "b.pdb", "c.pdb" });
            // Removing items 0 and 2 together must leave only b.pdb, so the removal must not be
            // thrown off by the indices shifting.
            files.SetSelected(0, true);
            files.SetSelected(2, true);
            Click(form, "bRemove_Click");
            Assert.Equal(new object[] { "b.pdb" }, files.Items.Cast<object>());
            Assert.Equal("File List : 1 files", Get<Label>(form, "labelFileList").Text);

            Click(form, "bClear_Click");
            Assert.Empty(files.Items);
            Assert.Equal("File List : ", Get<Label>(form, "labelFileList").Text);
        }
    }
}
