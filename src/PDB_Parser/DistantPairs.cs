/*
 * Pairs every two generated waters of a PDBParser whose distance is at or below the limit, and
 * does all of it in the constructor. Each such pair is stored both ways in Data, tallied as a
 * count and a sum under its layer key in BondStat, logged once in UniquePairLayerHistogram, and
 * kept as a row for the pair list. The output methods only read these collections. The stored
 * parser supplies the coordinates and layers for the PDB dump.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PDB_Parser
{
    /// <summary>
    /// Pairs the generated waters of a PDBParser that are at most the given distance apart.
    /// </summary>
    public class DistantPairs
    {
        /// <summary>Each water with partners -> each partner -> the distance, both ways round.</summary>
        public Dictionary<string, Dictionary<string, double>> Data = new Dictionary<string, Dictionary<string, double>>();
        /// <summary>Layer key -> { pair count, sum of those pairs' distances }.</summary>
        public Dictionary<string, double[]> BondStat = new Dictionary<string, double[]>();
        /// <summary>Layer key -> each pair's distance once.</summary>
        public Dictionary<string, List<double>> UniquePairLayerHistogram = new Dictionary<string, List<double>>();

        /// <summary>
        /// Rows of { earlier water, later water, distance to three decimals, layer key }, where
        /// earlier and later follow pb.Data's key order; they are kept in the order the pairs were
        /// found.
        /// </summary>
        List<string[]> Pairs = new List<string[]>();
        PDBParser pb;

        public DistantPairs(PDBParser pb, double distance)
        {
            this.pb = pb;
            string[] ids = pb.Data.Keys.ToArray();
            for (int i = 0; i < ids.Length; i++)
            {
                double[] a = pb.Data[ids[i]];
                // Starting j at i + 1 tests each unordered pair once and never pairs a water with
                // itself, so the cost grows with the square of the water count.
                for (int j = i + 1; j < ids.Length; j++)
                {
                    double d = PDBParser.Distance(a, pb.Data[ids[j]]);
                    // The test is inclusive, so a pair exactly at the limit is kept.
                    if (d > distance)
                        continue;
                    AddPartner(ids[i], ids[j], d);
                    AddPartner(ids[j], ids[i], d);

                    // A pair of layers 2 and 1 gives "1-2", and a pair both in layer 1 gives "1".
                    string key = LayerKey(pb, new string[] { ids[i], ids[j] });
                    // BondStat and UniquePairLayerHistogram are created together, so they always
                    // have the same keys.
                    if (!BondStat.ContainsKey(key))
                    {
                        BondStat[key] = new double[2];
                        UniquePairLayerHistogram[key] = new List<double>();
                    }
                    BondStat[key][0] += 1;
                    BondStat[key][1] += d;
                    UniquePairLayerHistogram[key].Add(d);
                    Pairs.Add(new string[] { ids[i], ids[j], PDBParser.Format(d), key });
                }
            }
        }

        void AddPartner(string water, string partner, double d)
        {
            if (!Data.ContainsKey(water))
                Data[water] = new Dictionary<string, double>();
            // Each unordered pair is met only once, so this assignment never replaces an earlier
            // distance.
            Data[water][partner] = d;
        }

        /// <summary>The distinct layers of the waters, lowest first, joined by '-': "1", "1-2".</summary>
        public static string LayerKey(PDBParser pb, IEnumerable<string> waters)
        {
            // Layers are ints, so the order is numeric. Waters in layers 3, 1 and 3 give "1-3".
            return string.Join("-", waters.Select(w => pb.Layers[w]).Distinct().OrderBy(l => l));
        }

        public string[][] OutputSummary()
        {
            // These are totals over every layer key. With no pairs, the average is written as 0
            // instead of NaN. In the test crystal, 14 pairs average 2.794 Å.
            double count = 0, sum = 0;
            foreach (double[] stat in BondStat.Values)
            {
                count += stat[0];
                sum += stat[1];
            }
            return new string[][] {
                new string[] { "Pairs", "Average Distance" },
                new string[] { count.ToString(CultureInfo.InvariantCulture), PDBParser.Format(count == 0 ? 0 : sum / count) } };
        }

        public string[][] OutputPairList()
        {
            List<string[]> list = new List<string[]>();
            list.Add(new string[] { "Water 1", "Water 2", "Distance", "Layer" });
            list.AddRange(Pairs);
            return list.ToArray();
        }

        /// <summary>The waters that have a partner as CA atoms, and a CONECT record for each pair.</summary>
        public string DumpAsPDBCa()
        {
            StringBuilder strb = new StringBuilder();
            Dictionary<string, int> serials = new Dictionary<string, int>();
            foreach (string water in Data.Keys)
            {
                // Serials count up from 1 in Data's key order, and the residue number equals the
                // serial. The water's layer goes into the B-factor column.
                serials[water] = serials.Count + 1;
                strb.Append(PDBParser.AtomRecord("ATOM", serials[water], " CA ", serials[water], pb.Data[water], pb.Layers[water], "C"));
            }
            // Every water in a pair has a partner, so it is a key of Data and has a serial.
            foreach (string[] pair in Pairs)
                strb.Append(string.Format("CONECT{0,5}{1,5}\r\n", serials[pair[0]], serials[pair[1]]));
            strb.Append("END\r\n");
            return strb.ToString();
        }
    }
}
