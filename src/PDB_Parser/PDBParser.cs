/*
 * Reads one PDB file and builds a block of generated waters with their layers. The CRYST1 record
 * sets the cell and the space group. ATOM and HETATM records split into HOH oxygens, which are the
 * waters, and the other atoms, which are the protein, keeping only the blank or "A" alternate
 * location. Operators come from a text file named after the space group. Each operator is applied
 * to every atom in fractional coordinates, with every whole-cell shift that lands inside [min,
 * max). Waters are stored by identifier, while protein copies are kept only for FindLayers.
 * SetCell must fill Orth before Generate runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;

namespace PDB_Parser
{
    /// <summary>
    /// Reads one PDB file, builds its waters by the space group's operators into the block of
    /// unit cells [min, max) on each axis, and sorts the generated waters into layers out from
    /// the generated protein atoms.
    /// </summary>
    public class PDBParser
    {
        /// <summary>Generated waters: identifier -> { x, y, z } in Å.</summary>
        public Dictionary<string, double[]> Data = new Dictionary<string, double[]>();
        /// <summary>Generated waters: identifier -> layer (0 when no layer was found or asked for).</summary>
        public Dictionary<string, int> Layers = new Dictionary<string, int>();

        /// <summary>
        /// The trimmed space group text from CRYST1, which also names the symmetry file.
        /// </summary>
        string SpaceGroup;
        /// <summary>
        /// The count of water oxygens read from the file, before any copies are made.
        /// </summary>
        int WaterCount = 0;
        /// <summary>
        /// An upper-triangular matrix whose columns are the cell axes in Cartesian Å. It turns
        /// fractional coordinates into Cartesian ones, and Generate inverts it.
        /// </summary>
        double[,] Orth = new double[3, 3];

        public PDBParser(string fileName, string symmDir, double xMin, double xMax, double yMin, double yMax, double zMin, double zMax, double layerDistance, bool excludeNonHBonding, BackgroundWorker worker, DoWorkEventArgs e, bool doLayers)
        {
            List<string> waterIds = new List<string>();
            List<double[]> waters = new List<double[]>();
            List<double[]> protein = new List<double[]>();
            bool hasCell = false;

            // Every CRYST1 line overwrites the cell, so the last one in the file wins.
            foreach (string line in File.ReadAllLines(fileName))
            {
                if (line.StartsWith("CRYST1"))
                {
                    // Field offsets are zero-based. These read PDB columns 7-15, 16-24 and 25-33
                    // for a, b and c, and 34-40, 41-47 and 48-54 for the angles; the space group
                    // is in columns 56-66.
                    SetCell(Field(line, 6, 9), Field(line, 15, 9), Field(line, 24, 9), Field(line, 33, 7), Field(line, 40, 7), Field(line, 47, 7));
                    SpaceGroup = Field(line, 55, 11);
                    hasCell = true;
                }
                else if (line.StartsWith("ATOM  ") || line.StartsWith("HETATM"))
                {
                    // Keeping only a blank or "A" alternate location takes one position for each
                    // disordered atom.
                    string altLoc = Field(line, 16, 1);
                    if (altLoc != "" && altLoc != "A")
                        continue;
                    string atomName = Field(line, 12, 4);
                    // The element comes from columns 77-78. When those are blank, it falls back to
                    // the first letter of the trimmed atom name, so "NZ" gives "N".
                    string element = Field(line, 76, 2);
                    if (element == "")
                        element = atomName.Substring(0, Math.Min(1, atomName.Length));
                    // The coordinates are columns 31-38, 39-46 and 47-54. Text that will not parse
                    // becomes 0.
                    double[] xyz = { TextToNumber(Field(line, 30, 8)), TextToNumber(Field(line, 38, 8)), TextToNumber(Field(line, 46, 8)) };

                    // Only the water oxygens are waters; the other atoms of HOH are neither
                    // water nor protein.
                    if (Field(line, 17, 3) == "HOH")
                    {
                        // The atom name is trimmed, so " O  " matches here.
                        if (atomName == "O")
                        {
                            // The chain ID plus the trimmed residue number: chain A, residue "
                            // 5" gives "A5".
                            waterIds.Add(Field(line, 21, 1) + Field(line, 22, 4));
                            waters.Add(xyz);
                        }
                    }
                    else if (!excludeNonHBonding || element == "N" || element == "O")
                        protein.Add(xyz);
                }
            }

            // The test checks for this message when a file has no cell record.
            if (!hasCell)
                throw new Exception("No CRYST1 record in " + fileName);

            string symmFile = symmDir + "\\" + SpaceGroup + ".txt";
            if (!File.Exists(symmFile))
                throw new Exception("No symmetry file for space group '" + SpaceGroup + "' : " + symmFile);
            List<double[,]> ops = new List<double[,]>();
            // Blank lines are skipped, so operator numbers in the identifiers are 1-based
            // positions among the non-blank lines.
            foreach (string opLine in File.ReadAllLines(symmFile))
                if (opLine.Trim() != "")
                    ops.Add(ParseOperator(opLine));

            WaterCount = waters.Count;
            double[] min = { xMin, yMin, zMin };
            double[] max = { xMax, yMax, zMax };
            List<double[]> proteinCopies = new List<double[]>();
            // An identifier is water + "_" + operator + shift, for example "A5_2_1_-1_1". Two
            // input waters with the same chain and residue produce the same keys, so the later one
            // overwrites the earlier.
            for (int o = 0; o < ops.Count; o++)
            {
                for (int w = 0; w < waters.Count; w++)
                    foreach (KeyValuePair<string, double[]> copy in Generate(waters[w], ops[o], min, max))
                        Data[waterIds[w] + "_" + (o + 1) + copy.Key] = copy.Value;
                foreach (double[] atom in protein)
                    foreach (KeyValuePair<string, double[]> copy in Generate(atom, ops[o], min, max))
                        proteinCopies.Add(copy.Value);
            }

            // Every generated water starts in layer 0. This gives Layers a key for every Data key,
            // which the layer keys and output rows look up.
            foreach (string id in Data.Keys)
                Layers[id] = 0;
            if (doLayers)
                FindLayers(proteinCopies, layerDistance);
        }

        /// <summary>
        /// A decimal number in the invariant culture, or a fraction such as 1/2. Any other text
        /// gives 0.
        /// </summary>
        public static double TextToNumber(string text)
        {
            // "1/2" gives 0.5, "0.25" gives 0.25, and "1/2/3" or "abc" give 0. The numerator and
            // denominator are each parsed in the invariant culture.
            double value, denominator;
            string[] parts = text.Trim().Split('/');
            if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out denominator))
                return value / denominator;
            if (parts.Length == 1 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return 0;
        }

        static string Field(string line, int start, int length)
        {
            // A line too short for the field gives "". A field cut off by the line's end gives the
            // part that is there, trimmed.
            if (start >= line.Length)
                return "";
            return line.Substring(start, Math.Min(length, line.Length - start)).Trim();
        }

        /// <summary>PDB convention: a along x, b in the xy plane.</summary>
        void SetCell(string a, string b, string c, string alpha, string beta, string gamma)
        {
            // Angles are in degrees. For a 20 Å cell with all angles 90, the diagonal is 20, and
            // the off-diagonal terms are only tiny rounding values because cos 90° is not exactly
            // 0 in double.
            double A = TextToNumber(a), B = TextToNumber(b), C = TextToNumber(c);
            double ca = Math.Cos(TextToNumber(alpha) * Math.PI / 180.0);
            double cb = Math.Cos(TextToNumber(beta) * Math.PI / 180.0);
            double cg = Math.Cos(TextToNumber(gamma) * Math.PI / 180.0);
            double sg = Math.Sin(TextToNumber(gamma) * Math.PI / 180.0);
            // The cell volume, which is used for the z scale of the third axis.
            double volume = A * B * C * Math.Sqrt(1 - ca * ca - cb * cb - cg * cg + 2 * ca * cb * cg);
            Orth[0, 0] = A; Orth[0, 1] = B * cg; Orth[0, 2] = C * cb;
            Orth[1, 1] = B * sg; Orth[1, 2] = C * (ca - cb * cg) / sg;
            // The z extent of the c axis, V / (a·b·sin γ).
            Orth[2, 2] = volume / (A * B * sg);
        }

        /// <summary>
        /// An operator line such as "-X+1/2,Y,-Z" or "Y-X+2/3,-X+1/3,Z+1/3" as three rows of
        /// { coefficient of X, of Y, of Z, translation }.
        /// </summary>
        static double[,] ParseOperator(string line)
        {
            // Each row holds coefficients for X, Y and Z, then a translation. Text with fewer than
            // three comma-separated parts throws on rows[r].
            double[,] op = new double[3, 4];
            string[] rows = line.Trim().ToUpperInvariant().Split(',');
            for (int r = 0; r < 3; r++)
            {
                // Spaces are removed so that "-X + 1/2" splits into the same terms as "-X+1/2".
                string row = rows[r].Replace(" ", "");
                int start = 0;
                for (int k = 1; k <= row.Length; k++)
                {
                    // A term ends just before each '+' or '-' after the first character, and at
                    // the end of the row. "Y-X+2/3" splits into Y, -X and +2/3, giving y +1, x -1
                    // and translation 0.6667.
                    if (k < row.Length && row[k] != '+' && row[k] != '-')
                        continue;
                    string term = row.Substring(start, k - start);
                    double sign = term.StartsWith("-") ? -1 : 1;
                    string body = term.TrimStart('+', '-');
                    // An axis letter adds its sign to that axis's coefficient, and anything else
                    // is read as a number or fraction for the translation.
                    int axis = "XYZ".IndexOf(body);
                    if (axis >= 0)
                        op[r, axis] += sign;
                    else
                        op[r, 3] += sign * TextToNumber(body);
                    start = k;
                }
            }
            return op;
        }

        /// <summary>
        /// The copies of one atom under one operator, each whole-cell shift that puts it inside
        /// [min, max) on each axis: "_" + shift x + "_" + shift y + "_" + shift z -> { x, y, z }.
        /// </summary>
        IEnumerable<KeyValuePair<string, double[]>> Generate(double[] xyz, double[,] op, double[] min, double[] max)
        {
            // Back-substitution through the upper-triangular Orth, from z to y to x, converts
            // Cartesian to fractional coordinates.
            double fz = xyz[2] / Orth[2, 2];
            double fy = (xyz[1] - Orth[1, 2] * fz) / Orth[1, 1];
            double fx = (xyz[0] - Orth[0, 1] * fy - Orth[0, 2] * fz) / Orth[0, 0];
            double[] g = new double[3];
            for (int r = 0; r < 3; r++)
                g[r] = op[r, 0] * fx + op[r, 1] * fy + op[r, 2] * fz + op[r, 3];

            // Each shift starts at the smallest integer that puts the copy at or above min and
            // stops before max. With g = -0.25, min 0 and max 1, that gives shift 1 and position
            // 0.75 only; with max 2, it gives shifts 1 and 2.
            for (int sx = (int)Math.Ceiling(min[0] - g[0]); g[0] + sx < max[0]; sx++)
                for (int sy = (int)Math.Ceiling(min[1] - g[1]); g[1] + sy < max[1]; sy++)
                    for (int sz = (int)Math.Ceiling(min[2] - g[2]); g[2] + sz < max[2]; sz++)
                    {
                        double[] f = { g[0] + sx, g[1] + sy, g[2] + sz };
                        double[] cart = new double[3];
                        for (int r = 0; r < 3; r++)
                            cart[r] = Orth[r, 0] * f[0] + Orth[r, 1] * f[1] + Orth[r, 2] * f[2];
                        // Results are yielded one at a time, so a copy is computed only as the
                        // caller enumerates.
                        yield return new KeyValuePair<string, double[]>("_" + sx + "_" + sy + "_" + sz, cart);
                    }
        }

        /// <summary>
        /// The plain Euclidean distance in Å.
        /// </summary>
        public static double Distance(double[] a, double[] b)
        {
            double dx = a[0] - b[0], dy = a[1] - b[1], dz = a[2] - b[2];
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Layer 1: waters within layerDistance of a protein atom; layer n+1: waters not yet
        /// placed within layerDistance of a layer n water; the rest stay 0.
        /// </summary>
        void FindLayers(List<double[]> protein, double layerDistance)
        {
            // A water is placed at most once. Each layer is measured only against the previous
            // layer's waters, or against the protein copies for layer 1.
            List<string> unplaced = new List<string>(Data.Keys);
            List<double[]> shell = protein;
            // The loop stops when a layer gains no waters or when every water has been placed.
            // Anything left over stays at layer 0.
            for (int layer = 1; shell.Count > 0 && unplaced.Count > 0; layer++)
            {
                List<double[]> next = new List<double[]>();
                List<string> rest = new List<string>();
                foreach (string id in unplaced)
                {
                    bool near = false;
                    foreach (double[] atom in shell)
                        if (Distance(Data[id], atom) <= layerDistance)
                        {
                            near = true;
                            break;
                        }
                    if (near)
                    {
                        Layers[id] = layer;
                        next.Add(Data[id]);
                    }
                    else
                        rest.Add(id);
                }
                // Waters placed in this pass form the next shell only; they are not compared with
                // each other.
                shell = next;
                unplaced = rest;
            }
        }

        public string[][] OutputSummary()
        {
            // With no layers, or with layering turned off, the reported count is 0.
            int highest = 0;
            foreach (int layer in Layers.Values)
                highest = Math.Max(highest, layer);
            return new string[][] {
                new string[] { "Space Group", "Waters", "Generated Waters", "Layers" },
                new string[] { SpaceGroup, WaterCount.ToString(), Data.Count.ToString(), highest.ToString() } };
        }

        public string[][] OutputWaterList()
        {
            List<string[]> list = new List<string[]>();
            list.Add(new string[] { "Identifier", "X", "Y", "Z", "Layer" });
            foreach (KeyValuePair<string, double[]> water in Data)
                list.Add(new string[] { water.Key, Format(water.Value[0]), Format(water.Value[1]), Format(water.Value[2]), Layers[water.Key].ToString() });
            return list.ToArray();
        }

        public string[][] OutputLayerList()
        {
            // The sorted dictionary lists layers in ascending order, with layer 0 first.
            SortedDictionary<int, int> counts = new SortedDictionary<int, int>();
            foreach (int layer in Layers.Values)
                counts[layer] = (counts.ContainsKey(layer) ? counts[layer] : 0) + 1;
            List<string[]> list = new List<string[]>();
            list.Add(new string[] { "Layer", "Waters" });
            foreach (KeyValuePair<int, int> count in counts)
                list.Add(new string[] { count.Key.ToString(), count.Value.ToString() });
            return list.ToArray();
        }

        public string DumpBackAsPDBCoord()
        {
            StringBuilder strb = new StringBuilder();
            int serial = 1;
            foreach (KeyValuePair<string, double[]> water in Data)
            {
                // The serial doubles as the residue number, and the layer goes into the B-factor
                // column, so layer 2 prints as "2.00".
                strb.Append(AtomRecord("HETATM", serial, " O  ", serial, water.Value, Layers[water.Key], "O"));
                serial++;
            }
            strb.Append("END\r\n");
            return strb.ToString();
        }

        public static string Format(double value)
        {
            // Always three decimals in the invariant culture, so 2.8 gives "2.800".
            return value.ToString("0.000", CultureInfo.InvariantCulture);
        }

        /// <summary>One ATOM or HETATM record of residue HOH in the fixed PDB columns.</summary>
        public static string AtomRecord(string record, int serial, string atomName, int residue, double[] xyz, double bFactor, string element)
        {
            // Taking the serial modulo 100000 and the residue modulo 10000 keeps them within their
            // 5 and 4 columns. Occupancy is fixed at 1.00, and the chain column is left blank.
            return string.Format(CultureInfo.InvariantCulture, "{0,-6}{1,5} {2,-4} HOH  {3,4}    {4,8:0.000}{5,8:0.000}{6,8:0.000}{7,6:0.00}{8,6:0.00}          {9,2}\r\n",
                record, serial % 100000, atomName, residue % 10000, xyz[0], xyz[1], xyz[2], 1.0, bFactor, element);
        }
    }
}
