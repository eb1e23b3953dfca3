/*
 * Tests the pair, ring and partner-grouping classes on waters placed by hand in a 100 Å P 1 cell.
 * Each test builds a PDBParser through Pdb.P1, then DistantPairs with a 3.5 Å cutoff. Some tests
 * then also build FindConnection or DistantPairsJumper from both objects.
 */
using System.Linq;
using PDB_Parser;
using Xunit;

namespace Tests
{
    public class PolygonTests
    {
        [Fact]
        public void PairsReachTheDistanceAndCarryLayerKeys()
        {
            // 1–2 is exactly 3.5 Å and 1–3 is 3.51 Å, just past the cutoff. 3–4 is 2.99 Å. CB puts
            // water 1 in layer 1 and water 2 in layer 2, while waters 3 and 4 stay in layer 0.
            PDBParser pb = Pdb.P1(3.5, false, true, Pdb.Atom(" CB ", "C", 10, 10, 7), Pdb.Water(1, 10, 10, 10),
                Pdb.Water(2, 13.5, 10, 10), Pdb.Water(3, 10, 13.51, 10), Pdb.Water(4, 10, 16.5, 10));
            DistantPairs dp = new DistantPairs(pb, 3.5);

            Assert.Equal(3.5, dp.Data["A1_1_0_0_0"]["A2_1_0_0_0"], 6);
            Assert.Equal(3.5, dp.Data["A2_1_0_0_0"]["A1_1_0_0_0"], 6);
            Assert.Single(dp.Data["A3_1_0_0_0"]);
            // Pair keys join the two layers with a dash, as in "1-2"; both waters of the 3–4 pair
            // are in layer 0, which gives the key "0".
            Assert.Equal(new[] { "1-2", "0" }, dp.BondStat.Keys.ToArray());
            Assert.Equal(new[] { "A3_1_0_0_0", "A4_1_0_0_0", "2.990", "0" }, dp.OutputPairList()[2]);
            // Two pairs with a mean distance of (3.5 + 2.99) / 2 = 3.245.
            Assert.Equal(new[] { "2", "3.245" }, dp.OutputSummary()[1]);
        }

        static FindConnection Rings(int maxConnection, params string[] waters)
        {
            PDBParser pb = Pdb.P1(3.5, false, true, waters);
            return new FindConnection(null, null, pb, new DistantPairs(pb, 3.5), maxConnection);
        }

        [Fact]
        public void ADiagonalSplitsTheSquareIntoTwoTrianglesThatShareAnEdge()
        {
            // The sides are about 3.18 Å and the 1–3 diagonal is 3 Å, while 2–4 is 5.6 Å. So only
            // the 1–3 diagonal bonds, and the four waters form two triangles instead of one
            // square.
            FindConnection fc = Rings(8, Pdb.Water(1, 10, 10, 10), Pdb.Water(2, 12.8, 11.5, 10), Pdb.Water(3, 10, 13, 10), Pdb.Water(4, 7.2, 11.5, 10));

            Assert.Equal(new[] { "A1_1_0_0_0", "A2_1_0_0_0", "A3_1_0_0_0" }, fc.Data[3][0]);
            Assert.Equal(new[] { "A1_1_0_0_0", "A3_1_0_0_0", "A4_1_0_0_0" }, fc.Data[3][1]);
            Assert.Equal(2, fc.Data.Values.Sum(l => l.Count));
            // The four sides plus the shared diagonal give 5 distinct distances, and two triangles
            // give 6 angles.
            Assert.Equal(5, fc.UniqueDistList["0"][3].Count);
            Assert.Equal(6, fc.UniqueAngleList["0"][3].Count);
            Assert.Equal(new[] { "2", "2", "0", "0", "0", "0", "0" }, fc.OutputSummary()[1]);
        }

        [Fact]
        public void APlainSquareIsOneRingWithRightAngles()
        {
            // The diagonals of a 3 Å square are about 4.24 Å, past the cutoff, so the ring has no
            // chord.
            string[] square = { Pdb.Water(1, 10, 10, 10), Pdb.Water(2, 13, 10, 10), Pdb.Water(3, 13, 13, 10), Pdb.Water(4, 10, 13, 10) };
            FindConnection fc = Rings(8, square);

            Assert.Equal(new[] { "A1_1_0_0_0", "A2_1_0_0_0", "A3_1_0_0_0", "A4_1_0_0_0" }, fc.Data[4].Single());
            Assert.All(fc.Angles[4][0].Values, angle => Assert.Equal(90, angle, 6));
            Assert.Equal(new[] { "4", "0", "0", "A1_1_0_0_0", "A2_1_0_0_0", "A3_1_0_0_0", "A4_1_0_0_0" }, fc.OutputPolygonList()[1]);

            // With a limit of three, the four-membered square is not found.
            Assert.Empty(Rings(3, square).Data.Values.SelectMany(l => l));
        }

        [Fact]
        public void JumpsAreGroupedByTheCountOfPartners()
        {
            // Water 1 has three partners at 3 Å along the axes; the others are 4.24 Å apart, so
            // each of them has only water 1.
            PDBParser pb = Pdb.P1(3.5, false, true, Pdb.Water(1, 10, 10, 10), Pdb.Water(2, 13, 10, 10), Pdb.Water(3, 10, 13, 10), Pdb.Water(4, 10, 10, 13));
            DistantPairsJumper jumper = new DistantPairsJumper(pb, new DistantPairs(pb, 3.5));

            Assert.Equal(new[] { 3.0, 3.0, 3.0 }, jumper.Data[3][0]);
            Assert.Equal(new[] { 90.0, 90.0, 90.0 }, jumper.Data[3][1].Select(a => System.Math.Round(a, 6)));
            Assert.Equal(new[] { 3.0, 3.0, 3.0 }, jumper.Data[1][0]);
            // A water with a single partner has no angle to record.
            Assert.Empty(jumper.Data[1][1]);
            // Layer "0", one partner, list 0: the three 3 Å distances, one per line.
            Assert.Equal("3\r\n3\r\n3\r\n", jumper.DumpLayerHistogramOutput("0", 1, 0));
        }
    }
}
