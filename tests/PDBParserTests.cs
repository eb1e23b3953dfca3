/*
 * Tests the PDB reader by writing small PDB files to the temp folder and building PDBParser
 * objects from them. The Pdb helper formats CRYST1, HETATM and ATOM lines in fixed columns, and
 * every test loads the same "Symm files" folder. The tests check symmetry copies and their keys,
 * errors for a missing cell or space group, water layers grown out from protein atoms, and the
 * parsing of fractions.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using PDB_Parser;
using Xunit;

namespace Tests
{
    /// <summary>Writes small PDB files in the fixed PDB columns.</summary>
    static class Pdb
    {
        /// <summary>
        /// Folder of symmetry files next to the test binaries; every parser in both test files
        /// reads its space groups from here.
        /// </summary>
        public static readonly string SymmDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Symm files");

        /// <summary>
        /// Cubic cell with edge a on all three axes and 90° angles, for example "   20.000" three
        /// times for a = 20; the space group is left-justified in 11 columns.
        /// </summary>
        public static string Cryst(double a, string spaceGroup)
        {
            return string.Format(CultureInfo.InvariantCulture, "CRYST1{0,9:0.000}{0,9:0.000}{0,9:0.000}{1,7:0.00}{1,7:0.00}{1,7:0.00} {2,-11}   1", a, 90.0, spaceGroup);
        }

        /// <summary>
        /// The residue number is written both as the serial and as the residue sequence number on
        /// chain A, and altLoc fills the single alternate-location column.
        /// </summary>
        public static string Water(int residue, double x, double y, double z, string altLoc = " ")
        {
            return string.Format(CultureInfo.InvariantCulture, "HETATM{0,5}  O  {1}HOH A{0,4}    {2,8:0.000}{3,8:0.000}{4,8:0.000}  1.00 20.00           O", residue, altLoc, x, y, z);
        }

        /// <summary>
        /// The name is left-justified in four columns, so callers pass the leading space
        /// themselves, as in " CB "; the element is right-justified in two.
        /// </summary>
        public static string Atom(string name, string element, double x, double y, double z)
        {
            return string.Format(CultureInfo.InvariantCulture, "ATOM      1 {0,-4} ALA A   1    {1,8:0.000}{2,8:0.000}{3,8:0.000}  1.00 20.00          {4,2}", name, x, y, z, element);
        }

        /// <summary>
        /// File.WriteAllLines overwrites an existing file, so fixed names such as "nocell.pdb" are
        /// simply rewritten on each run.
        /// </summary>
        public static string Write(string dir, string name, params string[] lines)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>Waters (and atoms) in a 100 Å P 1 cell, so each one is its only copy.</summary>
        public static PDBParser P1(double layerDistance, bool exclude, bool doLayers, params string[] records)
        {
            // A GUID file name keeps concurrent tests from writing the same file.
            string file = Write(Path.GetTempPath(), Guid.NewGuid() + ".pdb", new[] { Cryst(100, "P 1") }.Concat(records).ToArray());
            return new PDBParser(file, SymmDir, 0, 1, 0, 1, 0, 1, layerDistance, exclude, null, null, doLayers);
        }
    }

    public class PDBParserTests
    {
        /// <summary>
        /// Compares x, y and z, each rounded to 3 decimal places.
        /// </summary>
        static void Near(double[] expected, double[] actual)
        {
            for (int r = 0; r < 3; r++)
                Assert.Equal(expected[r], actual[r], 3);
        }

        [Fact]
        public void SymmetryCopiesFillTheChosenCells()
        {
            string file = Pdb.Write(Path.GetTempPath(), Guid.NewGuid() + ".pdb", Pdb.Cryst(20, "P 1 21 1"), Pdb.Water(301, 2, 2, 2), Pdb.Water(302, 9, 9, 9, "B"));

            PDBParser one = new PDBParser(file, Pdb.SymmDir, 0, 1, 0, 1, 0, 1, 3.5, false, null, null, true);
            // Water 302 has alternate location B and yields no key, and the cell range 0 to 1 on
            // each axis keeps one cell, so only two copies remain.
            Assert.Equal(new[] { "A301_1_0_0_0", "A301_2_1_0_1" }, one.Data.Keys.ToArray());
            Near(new double[] { 2, 2, 2 }, one.Data["A301_1_0_0_0"]);
            // Operator 2 sends (2, 2, 2) to (-2, 12, -2), and the shift of 1 cell in x and z (20 Å
            // each) brings it to (18, 12, 18).
            Near(new double[] { 18, 12, 18 }, one.Data["A301_2_1_0_1"]);
            Assert.Equal(new[] { "P 1 21 1", "1", "2", "0" }, one.OutputSummary()[1]);

            PDBParser eight = new PDBParser(file, Pdb.SymmDir, -1, 1, -1, 1, -1, 1, 3.5, false, null, null, true);
            // Ranges -1 to 1 cover two cells per axis, so there are 2 × 2 × 2 cells and 2
            // operators, giving 16 copies.
            Assert.Equal(16, eight.Data.Count);
            Near(new double[] { -18, -18, 2 }, eight.Data["A301_1_-1_-1_0"]);
            Near(new double[] { -2, -8, -2 }, eight.Data["A301_2_0_-1_0"]);
        }

        [Fact]
        public void MissingCrystOrSymmetryFileThrows()
        {
            Assert.Throws<Exception>(() => new PDBParser(Pdb.Write(Path.GetTempPath(), "nocell.pdb", Pdb.Water(1, 1, 1, 1)), Pdb.SymmDir, 0, 1, 0, 1, 0, 1, 3.5, false, null, null, true));
            // The "P -1" cell has no matching file in SymmDir here, and the error message names
            // the space group.
            Exception ex = Assert.Throws<Exception>(() => new PDBParser(Pdb.Write(Path.GetTempPath(), "pbar1.pdb", Pdb.Cryst(20, "P -1"), Pdb.Water(1, 1, 1, 1)), Pdb.SymmDir, 0, 1, 0, 1, 0, 1, 3.5, false, null, null, true));
            Assert.Contains("P -1", ex.Message);
        }

        [Fact]
        public void LayersGrowOutFromTheProtein()
        {
            // Water 1 is 3 Å from CB, and water 5 is 3 Å from N; waters 2 and 3 lie 3.5 Å from
            // those, and water 4 is far from everything.
            string[] records = { Pdb.Atom(" CB ", "C", 10, 10, 10), Pdb.Atom(" N  ", "N", 10, 10, 26), Pdb.Water(1, 10, 10, 13),
                Pdb.Water(2, 10, 10, 16.5), Pdb.Water(3, 10, 10, 20), Pdb.Water(4, 50, 50, 50), Pdb.Water(5, 10, 10, 23) };

            PDBParser all = Pdb.P1(3.5, false, true, records);
            // With exclusion off, both CB and N start layers. Water 3 is 3.5 Å from water 2 but 3
            // Å from water 5, so it takes layer 2. A distance of exactly 3.5 still counts.
            Assert.Equal(new[] { 1, 2, 2, 0, 1 }, all.Layers.Values.ToArray());
            // Row 1 pairs layer 0 with its single water, and row 3 pairs layer 2 with its two.
            Assert.Equal(new[] { "0", "1" }, all.OutputLayerList()[1]);
            Assert.Equal(new[] { "2", "2" }, all.OutputLayerList()[3]);

            PDBParser hBonding = Pdb.P1(3.5, true, true, records);
            // With exclusion on, the carbon no longer starts a layer, so the count runs from N
            // alone: water 5 is layer 1 and water 1 is layer 4.
            Assert.Equal(new[] { 4, 3, 2, 0, 1 }, hBonding.Layers.Values.ToArray());

            PDBParser none = Pdb.P1(3.5, false, false, records);
            Assert.Equal(new[] { 0, 0, 0, 0, 0 }, none.Layers.Values.ToArray());
        }

        [Fact]
        public void TextToNumberReadsDecimalsAndFractions()
        {
            // A/B text is divided, and text that cannot be parsed, or is empty, gives 0.
            Assert.Equal(3.5, PDBParser.TextToNumber("3.5"));
            Assert.Equal(-0.5, PDBParser.TextToNumber("-1/2"));
            Assert.Equal(0, PDBParser.TextToNumber("abc"));
            Assert.Equal(0, PDBParser.TextToNumber(""));
        }
    }
}
