using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace PDB_Parser
{
    /// <summary>
    /// Finds the water polygons: closed rings of 3 to maxConnection waters along the pairs of a
    /// DistantPairs with no shortcut, that is no pair joining two waters of the ring that are
    /// not neighbours on it. Each ring is found once.
    /// </summary>
    public class FindConnection
    {
        /// <summary>Polygon size -> its polygons, each the water identifiers in ring order.</summary>
        public Dictionary<int, List<string[]>> Data = new Dictionary<int, List<string[]>>();
        /// <summary>As Data -> each water's angle in degrees between its two ring neighbours.</summary>
        public Dictionary<int, List<Dictionary<string, double>>> Angles = new Dictionary<int, List<Dictionary<string, double>>>();
        /// <summary>Layer key -> size -> the edge distances, an edge shared by polygons counted once.</summary>
        public Dictionary<string, Dictionary<int, List<double>>> UniqueDistList = new Dictionary<string, Dictionary<int, List<double>>>();
        /// <summary>Layer key -> size -> the corner angles, a corner shared by polygons counted once.</summary>
        public Dictionary<string, Dictionary<int, List<double>>> UniqueAngleList = new Dictionary<string, Dictionary<int, List<double>>>();

        Dictionary<int, List<string>> Layer = new Dictionary<int, List<string>>();
        int MaxConnection;
        PDBParser pb;
        DistantPairs dp;
        string[] ids;
        HashSet<int>[] neighbours;
        HashSet<string> seenEdges = new HashSet<string>(), seenCorners = new HashSet<string>();

        public FindConnection(BackgroundWorker worker, DoWorkEventArgs e, PDBParser pb, DistantPairs dp, int maxConnection)
        {
            this.pb = pb;
            this.dp = dp;
            MaxConnection = maxConnection;
            for (int size = 3; size <= maxConnection; size++)
            {
                Data[size] = new List<string[]>();
                Angles[size] = new List<Dictionary<string, double>>();
                Layer[size] = new List<string>();
            }

            ids = dp.Data.Keys.ToArray();
            Dictionary<string, int> index = new Dictionary<string, int>();
            for (int i = 0; i < ids.Length; i++)
                index[ids[i]] = i;
            neighbours = new HashSet<int>[ids.Length];
            for (int i = 0; i < ids.Length; i++)
                neighbours[i] = new HashSet<int>(dp.Data[ids[i]].Keys.Select(w => index[w]));

            int percent = -1;
            for (int start = 0; start < ids.Length; start++)
            {
                // Each ring is grown only from its lowest-numbered water.
                foreach (int next in neighbours[start])
                    if (next > start)
                        Grow(new List<int> { start, next });

                int done = (int)((start + 1) * 100.0 / ids.Length);
                if (worker != null && done != percent)
                {
                    percent = done;
                    worker.ReportProgress(done, new int[] { start + 1, ids.Length });
                }
            }
        }

        /// <summary>
        /// Extends a path with no shortcut from its first water. A water next to the first one
        /// closes the ring; the ring is kept in one direction only, with its second water below
        /// its last.
        /// </summary>
        void Grow(List<int> path)
        {
            int first = path[0], last = path[path.Count - 1];
            foreach (int v in neighbours[last])
            {
                if (v <= first || path.Contains(v))
                    continue;
                bool shortcut = false;
                for (int k = 1; k < path.Count - 1 && !shortcut; k++)
                    shortcut = neighbours[v].Contains(path[k]);
                if (shortcut)
                    continue;

                path.Add(v);
                if (neighbours[v].Contains(first))
                {
                    if (path[1] < v)
                        AddPolygon(path.Select(i => ids[i]).ToArray());
                }
                else if (path.Count < MaxConnection)
                    Grow(path);
                path.RemoveAt(path.Count - 1);
            }
        }

        void AddPolygon(string[] ring)
        {
            int size = ring.Length;
            string key = DistantPairs.LayerKey(pb, ring);
            if (!UniqueDistList.ContainsKey(key))
            {
                UniqueDistList[key] = new Dictionary<int, List<double>>();
                UniqueAngleList[key] = new Dictionary<int, List<double>>();
            }
            if (!UniqueDistList[key].ContainsKey(size))
            {
                UniqueDistList[key][size] = new List<double>();
                UniqueAngleList[key][size] = new List<double>();
            }

            Dictionary<string, double> angles = new Dictionary<string, double>();
            for (int k = 0; k < size; k++)
            {
                string before = ring[(k + size - 1) % size], water = ring[k], after = ring[(k + 1) % size];
                angles[water] = Angle(pb.Data[water], pb.Data[before], pb.Data[after]);

                string[] edge = { water, after };
                Array.Sort(edge, StringComparer.Ordinal);
                if (seenEdges.Add(key + "|" + size + "|" + edge[0] + "|" + edge[1]))
                    UniqueDistList[key][size].Add(dp.Data[water][after]);

                string[] ends = { before, after };
                Array.Sort(ends, StringComparer.Ordinal);
                if (seenCorners.Add(key + "|" + size + "|" + water + "|" + ends[0] + "|" + ends[1]))
                    UniqueAngleList[key][size].Add(angles[water]);
            }
            Data[size].Add(ring);
            Angles[size].Add(angles);
            Layer[size].Add(key);
        }

        /// <summary>The angle in degrees at centre between the directions to a and to b.</summary>
        public static double Angle(double[] centre, double[] a, double[] b)
        {
            double dot = 0, la = 0, lb = 0;
            for (int r = 0; r < 3; r++)
            {
                dot += (a[r] - centre[r]) * (b[r] - centre[r]);
                la += (a[r] - centre[r]) * (a[r] - centre[r]);
                lb += (b[r] - centre[r]) * (b[r] - centre[r]);
            }
            return Math.Acos(Math.Max(-1, Math.Min(1, dot / Math.Sqrt(la * lb)))) * 180.0 / Math.PI;
        }

        /// <summary>True for a water as the file holds it: operator 1 and no cell shift.</summary>
        public static bool CheckIdentifier(string id)
        {
            return id.EndsWith("_1_0_0_0");
        }

        public string[][] OutputSummary()
        {
            List<string> header = new List<string> { "Polygons" };
            List<string> values = new List<string> { Data.Values.Sum(l => l.Count).ToString() };
            for (int size = 3; size <= MaxConnection; size++)
            {
                header.Add("Polygon " + size);
                values.Add(Data[size].Count.ToString());
            }
            return new string[][] { header.ToArray(), values.ToArray() };
        }

        public string[][] OutputPolygonList()
        {
            List<string[]> list = new List<string[]>();
            list.Add(new string[] { "Size", "Number", "Layer", "Waters" });
            foreach (int size in Data.Keys)
                for (int num = 0; num < Data[size].Count; num++)
                    list.Add(new string[] { size.ToString(), num.ToString(), Layer[size][num] }.Concat(Data[size][num]).ToArray());
            return list.ToArray();
        }

        /// <summary>
        /// Each polygon's waters as CA atoms of one residue, with their coordinates from data,
        /// and CONECT records that close each ring.
        /// </summary>
        public void DumpAsPDBCa(Dictionary<string, double[]> data, string fileName)
        {
            StringBuilder atoms = new StringBuilder(), conect = new StringBuilder();
            int serial = 1, residue = 1;
            foreach (int size in Data.Keys)
                foreach (string[] ring in Data[size])
                {
                    for (int k = 0; k < size; k++)
                    {
                        atoms.Append(PDBParser.AtomRecord("ATOM", serial + k, " CA ", residue, data[ring[k]], pb.Layers[ring[k]], "C"));
                        conect.Append(string.Format("CONECT{0,5}{1,5}\r\n", serial + k, serial + (k + 1) % size));
                    }
                    serial += size;
                    residue++;
                }
            File.WriteAllText(fileName, atoms.ToString() + conect.ToString() + "END\r\n");
        }
    }
}
