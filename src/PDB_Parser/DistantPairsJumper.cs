using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PDB_Parser
{
    /// <summary>
    /// The jumps from each water to its DistantPairs partners, grouped by d, the number of
    /// partners of the water jumped from: [0] each jump's length, [1] the angle in degrees
    /// between each two jumps from the same water.
    /// </summary>
    public class DistantPairsJumper
    {
        public Dictionary<int, List<double>[]> Data = new Dictionary<int, List<double>[]>();
        /// <summary>The same split by the layer of the water jumped from.</summary>
        public Dictionary<string, Dictionary<int, List<double>[]>> LayerData = new Dictionary<string, Dictionary<int, List<double>[]>>();

        public DistantPairsJumper(PDBParser pb, DistantPairs dp)
        {
            foreach (string water in dp.Data.Keys)
            {
                string layer = pb.Layers[water].ToString();
                if (!LayerData.ContainsKey(layer))
                    LayerData[layer] = new Dictionary<int, List<double>[]>();
                List<double>[] all = Entry(Data, dp.Data[water].Count), byLayer = Entry(LayerData[layer], dp.Data[water].Count);

                string[] partners = dp.Data[water].Keys.ToArray();
                for (int i = 0; i < partners.Length; i++)
                {
                    all[0].Add(dp.Data[water][partners[i]]);
                    byLayer[0].Add(dp.Data[water][partners[i]]);
                    for (int j = i + 1; j < partners.Length; j++)
                    {
                        double angle = FindConnection.Angle(pb.Data[water], pb.Data[partners[i]], pb.Data[partners[j]]);
                        all[1].Add(angle);
                        byLayer[1].Add(angle);
                    }
                }
            }
        }

        static List<double>[] Entry(Dictionary<int, List<double>[]> data, int d)
        {
            if (!data.ContainsKey(d))
                data[d] = new List<double>[] { new List<double>(), new List<double>() };
            return data[d];
        }

        static string Dump(List<double> values)
        {
            StringBuilder strb = new StringBuilder();
            foreach (double value in values)
                strb.Append(value.ToString() + "\r\n");
            return strb.ToString();
        }

        /// <summary>mode 0: the jump lengths; mode 1: the angles; one value a line.</summary>
        public string DumpHistogramOutput(int d, int mode)
        {
            return Dump(Data[d][mode]);
        }

        public string DumpLayerHistogramOutput(string layer, int d, int mode)
        {
            return Dump(LayerData[layer][d][mode]);
        }
    }
}
