/*
 * Runs a batch of PDB files through the water analysis on a BackgroundWorker and writes per-file
 * and combined result files. Start asks for an output file. Its directory and bare name become the
 * prefix for every combined file, and the file itself collects error lines. For each listed file
 * the worker builds a PDBParser, a DistantPairs and, unless polygon work is skipped, a
 * FindConnection. These are kept in shared fields, and the output, summary and histogram writers
 * read them. Progress returns to the UI as string arrays for the overall bar and int arrays for
 * the second bar.
 */
using PDB_Parser;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace Water_Polygon_Finder
{
    public partial class BatchForm : Form
    {
        /// <summary>
        /// Application directory; RunJob appends "\\Symm files" to it to form the directory handed
        /// to every PDBParser.
        /// </summary>
        string maindir;
        /// <summary>
        /// A new worker is created for each run by SetupBackgroundWorker. FormClosing and the
        /// Cancel branch of buttonStart_Click use whichever one was made last.
        /// </summary>
        BackgroundWorker bw;
        double LayerDistance;
        int MaxConnectionAllowed;
        bool ExcludeNonHBonding = false;

        /// <summary>
        /// Results for the file currently being processed, written on the worker thread and
        /// replaced per file; AppendSummaryFiles, AppendPairsHistogram and AppendPolygonHistogram
        /// read these fields rather than taking parameters.
        /// </summary>
        PDBParser pb = null;
        DistantPairs dp = null;
        FindConnection fc = null;
        
        /// <summary>
        /// The distance and cell bounds arrive as text and are placed in the boxes so the user can
        /// edit them; they are only converted to numbers when a run starts. Layer distance,
        /// connection limit and the H-bond flag are kept as fields and are not editable here.
        /// </summary>
        public BatchForm(string Maindir, string distance, string min, string max, double layerdist, int maxconn, bool excludeNonHBonding)
        {
            InitializeComponent();
            maindir = Maindir;
            textBoxDistance.Text = distance;
            textBoxCellMin.Text = min;
            textBoxCellMax.Text = max;
            LayerDistance = layerdist;
            MaxConnectionAllowed = maxconn;
            ExcludeNonHBonding = excludeNonHBonding;
        }

        /// <summary>
        /// Must be called on the UI thread; the chosen output path travels to RunJob as e.Argument,
        /// and the button text switches to "Cancel" so the next click takes the cancel branch.
        /// </summary>
        private void StartRun(string FileName)
        {
            SetupBackgroundWorker();
            buttonStart.Text = "Cancel";
            progressBar1.Value = 0;
            labelProgress.Text = "Progress : Starting...";
            bw.RunWorkerAsync(FileName);
        }

        private void SetupBackgroundWorker()
        {
            // A fresh worker per run means handlers are attached once to each instance and never
            // stacked on an old one.
            bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;

            // What to do in the background thread
            bw.DoWork += new DoWorkEventHandler(backgroundWorker_RunJob);
            // What to do when progress changes (update the progress bar for example)
            bw.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
            // What to do when worker completes its task (notify the user)
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result is set only when the worker runs with a sender, and then it is 1 for a
            // finished run or 2 after a cancel request. A run that ended with an exception has no
            // result, so its message is shown instead.
            int result = e.Error == null ? (int)e.Result : 0;

            if (result == 1)
                labelProgress.Text = "Progress : Complete";
            if (result == 2)
                labelProgress.Text = "Progress : Cancelled";
            if (e.Error != null)
                labelProgress.Text = "Progress : Error - " + e.Error.Message;

            // Resetting the text sends the next click of buttonStart back to its Start branch.
            buttonStart.Text = "Start";            
        }

        /// <summary>
        /// The type of UserState picks the bar: a string[] of {current index, total, file name}
        /// updates progressBar1 and the label, and an int[] updates progressBar2. For example,
        /// state {"3","8","1abc.pdb"} shows "Progress : 3 / 8 - 1abc.pdb done".
        /// </summary>
        private void backgroundWorker_ProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            string[] state = new string[3];
            int[] state2 = new int[2];
            bool outer = false;

            if (e.UserState.GetType() == state.GetType())
            {
                state = (string[])e.UserState;
                outer = true;
            }
            else if (e.UserState.GetType() == state2.GetType())
            {
                state2 = (int[])e.UserState;
            }

            if (outer)
            {
                progressBar1.Value = e.ProgressPercentage;
                labelProgress.Text = "Progress : " + state[0] + " / " + state[1] + " - " + state[2] + " done";
            }
            else
            {
                progressBar2.Value = e.ProgressPercentage;
            }
        }

        /// <summary>
        /// Runs on the worker thread and reads the text boxes, check boxes and file list on the UI
        /// thread. All option values are read once at the start, so changes made in the form
        /// during a run have no effect.
        /// </summary>
        private void backgroundWorker_RunJob(Object sender, DoWorkEventArgs e)
        {
            // RunJob can also run with a null sender; then no progress is reported, no cancel is
            // checked and e.Result stays unset.
            BackgroundWorker bwa = null;
            if (sender != null)
                bwa = (BackgroundWorker)sender;

            string OutputFileName = (string)e.Argument;
            string name = GetFileName(OutputFileName);
            string OutputDir = GetPathInformation(OutputFileName);

            double distance = 0, dimmen_x_min = 0, dimmen_x_max = 0;
            bool[] options = null;
            string[] Files = null;
            MethodInvoker readForm = delegate
            {
                distance = PDBParser.TextToNumber(textBoxDistance.Text);
                dimmen_x_min = PDBParser.TextToNumber(textBoxCellMin.Text);
                dimmen_x_max = PDBParser.TextToNumber(textBoxCellMax.Text);
                options = GetOptions();
                Files = GetFileList();
            };
            // InvokeRequired is false when this runs on the UI thread, so the delegate is called
            // directly rather than through Invoke.
            if (InvokeRequired)
                Invoke(readForm);
            else
                readForm();
            // Reused across files: slot 1 holds the total, slot 0 the running index and slot 2 the
            // finished file name.
            string[] state = new string[3];
            state[1] = Files.Length.ToString();

            bool first = true;

            // Only fills the combined histogram name prefixes, and must run before any
            // AppendPairsHistogram or AppendPolygonHistogram call because those read the prefixes.
            if (options[7])
                GenerateHistogramFiles(OutputFileName, options);

            int r = 1;
            foreach (string file in Files)
            {
                string targetName = GetFileName(file);
                bool bpassable = false;

                try
                {
                    // The same min and max bounds are passed for all three axes, and option 10
                    // (skip layer) is passed inverted, so an unchecked box means the layer
                    // calculation is done.
                    pb = new PDBParser(file, maindir + "\\Symm files", dimmen_x_min, dimmen_x_max, dimmen_x_min, dimmen_x_max, dimmen_x_min, dimmen_x_max, LayerDistance, ExcludeNonHBonding, null, null, !options[10]);
                    dp = new DistantPairs(pb, distance);
                }
                catch (Exception ex)
                {
                    // A failure here writes a line into the chosen output file and skips the rest
                    // of this file, but the loop goes on and still reports progress for it.
                    File.AppendAllText(OutputFileName, "*** Error processing " + file + " : " + ex.Message + "\r\n");
                    bpassable = true;
                }

                if (!bpassable)
                {
                    // With option 8 (skip polygon) checked, no FindConnection is built, and every
                    // later use of fc in this loop is guarded by the same option.
                    if (!options[8])
                        fc = new FindConnection(bwa, e, pb, dp, MaxConnectionAllowed);

                    if (options[9])
                        DoDistantPairJumps(pb, dp, name, OutputDir, targetName);
                    //generate output
                    try
                    {
                        ProcessOutput(pb, dp, fc, targetName, OutputDir, options);
                        // Headers are written after the first file that gets this far, because the
                        // column names come from OutputSummary of real objects. This call also
                        // sets pbFileName, dpFileName and fcFileName, which AppendSummaryFiles
                        // needs. If the first file fails, the next good file writes them.
                        if (first)
                        {
                            GenerateOutputHeaderFiles(name, OutputDir, pb, dp, fc, options);
                            first = false;
                        }
                        AppendSummaryFiles(targetName, options);

                        if (options[7])
                        {
                            AppendPairsHistogram(OutputDir, targetName);
                            if (!options[8])
                                AppendPolygonHistogram(OutputDir, targetName);
                        }
                    }
                    catch (Exception ex)
                    {
                        File.AppendAllText(OutputFileName, "*** Error processing " + file + " : " + ex.Message + "\r\n");
                        bpassable = true;
                    }
                }
                if (sender != null)
                {
                    // Percentage of files finished, truncated: file 3 of 8 gives (int)(3 / 8 *
                    // 100) = 37.
                    int progress = (int)((double)r / Files.Length * 100.0);
                    state[0] = (r++).ToString();
                    state[2] = targetName + '.' + GetFileExtension(file);
                    // A copy is sent because ProgressChanged runs later on the UI thread, while
                    // this loop keeps overwriting the same array for the next file.
                    bwa.ReportProgress(progress, state.Clone());

                    // Cancellation is only seen between files, so a cancel request lets the
                    // current file finish first.
                    if (bwa.CancellationPending)
                        break;
                }
            }

            if (bwa != null)
                if (bwa.CancellationPending)
                    e.Result = 2;
                else
                    e.Result = 1;
        }

        /// <summary>
        /// For each distance key d, writes a per-file histogram that is overwritten each run, and
        /// appends to a batch-wide file that gets its header only when it does not yet exist. With
        /// batch name "run", target "1abc" and d = 3, this gives
        /// "1abc_DistantPairJumperDistance3.txt" and "run_DistantPairJumperDistance3.txt", plus
        /// matching "Angle3" files. Mode 0 of the dump is written under a "Distance" header and
        /// mode 1 under an "Angle" header.
        /// </summary>
        private void DoDistantPairJumps(PDBParser PB, DistantPairs DP, string outputfilename, string outputdir, string targetname) 
        {
            DistantPairsJumper dpjump = new DistantPairsJumper(PB, DP);
            string Histogram2FileNamePart = outputdir + outputfilename + "_DistantPairJumper";
            string Histogram2FileNamePart2 = outputdir + targetname + "_DistantPairJumper";

            foreach (int d in dpjump.Data.Keys)
            {
                string DPoutput = dpjump.DumpHistogramOutput(d, 0);
                string AngleOutput = dpjump.DumpHistogramOutput(d, 1);
                string histfile2 = Histogram2FileNamePart2 + "Distance" + d.ToString() + ".txt";
                string sumarrayfilename2 = Histogram2FileNamePart + "Distance" + d.ToString() + ".txt";
                if (!File.Exists(sumarrayfilename2))
                    File.WriteAllText(sumarrayfilename2, "Distance\r\n");
                File.WriteAllText(histfile2, "Distance\r\n");
                File.AppendAllText(histfile2, DPoutput);
                File.AppendAllText(sumarrayfilename2, DPoutput);

                histfile2 = Histogram2FileNamePart2 + "Angle" + d.ToString() + ".txt";
                sumarrayfilename2 = Histogram2FileNamePart + "Angle" + d.ToString() + ".txt";
                File.WriteAllText(histfile2, "Angle\r\n");
                if (!File.Exists(sumarrayfilename2))
                    File.WriteAllText(sumarrayfilename2, "Angle\r\n");
                File.AppendAllText(histfile2, AngleOutput);
                File.AppendAllText(sumarrayfilename2, AngleOutput);
            }

            string Histogram3FileNamePart = outputdir + outputfilename + "_DistantPairJumper";
            string Histogram3FileNamePart2 = outputdir + targetname + "_DistantPairJumper";
            // Same scheme split by layer key, so file names take the form
            // "<prefix>_DistantPairJumperLayer<l>Distance<d>.txt".
            foreach (string l in dpjump.LayerData.Keys)
            {
                string layerHistogram3FileNamePart = Histogram3FileNamePart + "Layer" + l;
                string layerHistogram3FileNamePart2 = Histogram3FileNamePart2 + "Layer" + l;
                foreach (int d in dpjump.LayerData[l].Keys)
                {
                    string DPoutput = dpjump.DumpLayerHistogramOutput(l, d, 0);
                    string AngleOutput = dpjump.DumpLayerHistogramOutput(l, d, 1);
                    string histfile2 = layerHistogram3FileNamePart2 + "Distance" + d.ToString() + ".txt";
                    string sumarrayfilename2 = layerHistogram3FileNamePart + "Distance" + d.ToString() + ".txt";
                    if (!File.Exists(sumarrayfilename2))
                        File.WriteAllText(sumarrayfilename2, "Distance\r\n");
                    File.WriteAllText(histfile2, "Distance\r\n");
                    File.AppendAllText(histfile2, DPoutput);
                    File.AppendAllText(sumarrayfilename2, DPoutput);

                    histfile2 = layerHistogram3FileNamePart2 + "Angle" + d.ToString() + ".txt";
                    sumarrayfilename2 = layerHistogram3FileNamePart + "Angle" + d.ToString() + ".txt";
                    File.WriteAllText(histfile2, "Angle\r\n");
                    if (!File.Exists(sumarrayfilename2))
                        File.WriteAllText(sumarrayfilename2, "Angle\r\n");
                    File.AppendAllText(histfile2, AngleOutput);
                    File.AppendAllText(sumarrayfilename2, AngleOutput);
                }
            }
        }

        /// <summary>
        /// Set by GenerateOutputHeaderFiles on the first good file and reused by AppendSummaryFiles
        /// for every later file.
        /// </summary>
        string pbFileName, dpFileName, fcFileName;
        /// <summary>
        /// Appends row 1 (the values) of each summary, led by the file name, under the header row
        /// written earlier; the polygon summary is left out when option 8 is set.
        /// </summary>
        private void AppendSummaryFiles(string name, bool[] options)
        {
            AppendSummaryFile(name, pb.OutputSummary(), 1, pbFileName);
            AppendSummaryFile(name, dp.OutputSummary(), 1, dpFileName);
            if (!options[8])
                AppendSummaryFile(name, fc.OutputSummary(), 1, fcFileName);
        }

        /// <summary>
        /// Writes row 0 of each OutputSummary as a header line led by "Name". Files are appended,
        /// not truncated, so running again with the same output name adds a new header below the
        /// old rows.
        /// </summary>
        private void GenerateOutputHeaderFiles(string OutputFileName, string OutputDir, PDBParser pb, DistantPairs dp, FindConnection fc, bool[] options)
        {
            pbFileName = OutputDir + OutputFileName + "_SummaryWaters.txt";
            AppendSummaryFile("Name", pb.OutputSummary(), 0, pbFileName);
            dpFileName= OutputDir + OutputFileName + "_SummaryPairs.txt";
            AppendSummaryFile("Name", dp.OutputSummary(), 0, dpFileName);
            if (!options[8])
            {
                fcFileName =OutputDir + OutputFileName + "_SummaryPolygons.txt";
                AppendSummaryFile("Name", fc.OutputSummary(), 0, fcFileName);
            }
        }

        /// <summary>
        /// Writes one tab-separated line: the name, then every entry of data[line] followed by a
        /// tab, so each line ends with a tab before CRLF.
        /// </summary>
        private void AppendSummaryFile(string name, string[][] data, int line, string fullpath)
        {
            StringBuilder stringb = new StringBuilder();
            stringb.Append(name + '\t');
            foreach (string str in data[line])
            {
                stringb.Append(str);
                stringb.Append('\t');
            }
            stringb.Append("\r\n");
            File.AppendAllText(fullpath, stringb.ToString());
        }

        string dpHistogramFileNamePart, fcHistogramFileNamePart;
        /// <summary>
        /// Only builds the batch-wide histogram name prefixes from the output path; no file is
        /// created until an Append method finds the file missing.
        /// </summary>
        private void GenerateHistogramFiles(string outputfile, bool[] options)
        {
            string OutputPath = GetPathInformation(outputfile);
            string OutputFile = GetFileName(outputfile);

            dpHistogramFileNamePart = OutputPath + OutputFile + "_PairsHistogramLayer";
            fcHistogramFileNamePart = OutputPath + OutputFile + "_HistogramLayer";
        }

        /// <summary>
        /// For each layer key, overwrites a per-file histogram and appends the same values to the
        /// batch-wide file. For target "1abc" and layer "2", that means
        /// "1abc_PairsHistogramLayer2.txt" and "&lt;batch&gt;_PairsHistogramLayer2.txt". Values use
        /// double.ToString, so the decimal mark follows the current culture.
        /// </summary>
        private void AppendPairsHistogram(string OutputDir, string name)
        {
            string HistogramFileNamePart = OutputDir + name + "_PairsHistogramLayer";
            foreach (string l in dp.UniquePairLayerHistogram.Keys)
            {
                string histfile = HistogramFileNamePart + l + ".txt";
                File.WriteAllText(histfile, "Distance\r\n");
                StringBuilder stringb = new StringBuilder();
                foreach (double d in dp.UniquePairLayerHistogram[l])
                    stringb.Append(d.ToString() + "\r\n");
                File.AppendAllText(histfile, stringb.ToString());

                if (!File.Exists(dpHistogramFileNamePart + l + ".txt"))
                    File.WriteAllText(dpHistogramFileNamePart + l + ".txt", "Distance\r\n");
                File.AppendAllText(dpHistogramFileNamePart + l + ".txt", stringb.ToString());
            }
        }

        /// <summary>
        /// UniqueDistList and UniqueAngleList are keyed by layer and then by the integer polygon
        /// key. Each pair of keys yields a per-file file under "_PolygonHistogramLayer" and a
        /// batch-wide file under "_HistogramLayer". For example layer "1" and key 5 give
        /// "1abc_PolygonHistogramLayer1Polygon5Distances.txt".
        /// </summary>
        private void AppendPolygonHistogram(string OutputDir, string name)
        {
            string HistogramFileNamePart = OutputDir + name + "_PolygonHistogramLayer";
            foreach (string l in fc.UniqueDistList.Keys)
            {
                foreach (int tnum in fc.UniqueDistList[l].Keys)
                {
                    string histfile = HistogramFileNamePart + l + "Polygon" + tnum + "Distances.txt";
                    File.WriteAllText(histfile, "Distance\r\n");
                    StringBuilder stringb = new StringBuilder();
                    foreach (double d in fc.UniqueDistList[l][tnum])
                        stringb.Append(d.ToString() + "\r\n");
                    File.AppendAllText(histfile, stringb.ToString());

                    histfile = fcHistogramFileNamePart + l + "Polygon" + tnum + "Distances.txt";
                    if (!File.Exists(histfile))
                        File.WriteAllText(histfile, "Distance\r\n");
                    File.AppendAllText(histfile, stringb.ToString());
                }
            }

            foreach (string l in fc.UniqueAngleList.Keys)
            {
                foreach (int tnum in fc.UniqueAngleList[l].Keys)
                {
                    string histfile = HistogramFileNamePart + l + "Polygon" + tnum + "Angles.txt";
                    File.WriteAllText(histfile, "Angles\r\n");
                    StringBuilder stringb = new StringBuilder();
                    foreach (double d in fc.UniqueAngleList[l][tnum])
                        stringb.Append(d.ToString() + "\r\n");
                    File.AppendAllText(histfile, stringb.ToString());

                    histfile = fcHistogramFileNamePart + l + "Polygon" + tnum + "Angles.txt";
                    if (!File.Exists(histfile))
                        File.WriteAllText(histfile, "Angles\r\n");
                    File.AppendAllText(histfile, stringb.ToString());
                }
            }
        }

        /// <summary>
        /// Lists distances for atom pairs where both identifiers pass CheckIdentifier. The first
        /// row of each atom1 is led by its total partner count, counted before filtering, and later
        /// rows by -1. An atom with partners B and C at 2.8 and 3.1 gives "2\t2.8" then "-1\t3.1".
        /// </summary>
        private string GeneratePairsHistogramText()
        {
            StringBuilder strb = new StringBuilder();
            
            foreach (string atom1 in dp.Data.Keys)
            {
                bool firsttime = true;
                if (FindConnection.CheckIdentifier(atom1))
                {
                    foreach (string atom2 in dp.Data[atom1].Keys)
                    {
                        if (FindConnection.CheckIdentifier(atom2))
                        {
                            if (!firsttime)
                                strb.Append("-1");
                            else
                            {
                                strb.Append(dp.Data[atom1].Count.ToString());
                                firsttime = false;
                            }

                            strb.Append('\t');
                            strb.Append(dp.Data[atom1][atom2].ToString() + "\r\n");
                        }
                    }
                }
            }

            return strb.ToString();
        }

        /// <summary>
        /// Builds one header line with columns in the order parser, polygons, pairs;
        /// GenerateStatOuput uses the same order so its value lines line up under it.
        /// </summary>
        private string GenerateOutputHeeader(PDBParser pb, DistantPairs dp, FindConnection fc, bool[] options)
        {
            StringBuilder strb = new StringBuilder();
            strb.Append("Name\t");
            string[][] data1 = pb.OutputSummary();
            foreach (string header1 in data1[0])
            {
                strb.Append(header1);
                strb.Append('\t');
            }

            if (!options[8])
            {
                string[][] data2 = fc.OutputSummary();
                foreach (string header2 in data2[0])
                {
                    strb.Append(header2);
                    strb.Append('\t');
                }
            }

            string[][] data3 = dp.OutputSummary();
            foreach (string header3 in data3[0])
            {
                strb.Append(header3);
                strb.Append('\t');
            }

            return strb.ToString();
        }

        /// <summary>
        /// Row 1 counterpart of GenerateOutputHeeader, led by the given name, with the polygon
        /// block left out under the same option 8 rule.
        /// </summary>
        private string GenerateStatOuput(string name, PDBParser pb, DistantPairs dp, FindConnection fc, bool[] options)
        {
            StringBuilder strb = new StringBuilder();
            strb.Append(name + '\t');
            string[][] data1 = pb.OutputSummary();
            foreach (string stat1 in data1[1])
            {
                strb.Append(stat1);
                strb.Append('\t');
            }

            if (!options[8])
            {
                string[][] data2 = fc.OutputSummary();
                foreach (string stat2 in data2[1])
                {
                    strb.Append(stat2);
                    strb.Append('\t');
                }
            }

            string[][] data3 = dp.OutputSummary();
            foreach (string stat3 in data3[1])
            {
                strb.Append(stat3);
                strb.Append('\t');
            }

            return strb.ToString();
        }


        /// <summary>
        /// Scans from the end for the last '.' and stops at the first '\\'. The result is the bare
        /// name with no directory or extension. For example, "C:\\a\\b.pdb" gives "b". It returns
        /// null when there is neither a slash nor a dot, and a dot inside a directory name is never
        /// used. Path.DirectorySeparatorChar stops the scans here as '\\' does.
        /// </summary>
        public static string GetFileName(string filename)
        {
            int extension_point = -1;
            int slash_point = -1;

            for (int j = filename.Length - 1; j >= 0; j--)
            {
                if (extension_point == -1 && filename[j] == '.')
                    extension_point = j;
                if (filename[j] == '\\' || filename[j] == Path.DirectorySeparatorChar)
                {
                    slash_point = j + 1;
                    break;
                }
            }

            if (slash_point != -1)
                if (extension_point != -1)
                    return filename.Substring(slash_point, extension_point - slash_point);
                else
                    return filename.Substring(slash_point, filename.Length - slash_point);
            else
                if (extension_point != -1)
                return filename.Substring(0, extension_point);
            else
                return null;
        }

        /// <summary>
        /// The scan starts at the second-to-last character, so a dot in the last position is never
        /// taken as the extension start. It stops at a directory separator, so "C:\\a.b\\file"
        /// gives null rather than "b\\file". For "C:\\x\\1abc.pdb" it returns "pdb".
        /// </summary>
        public static string GetFileExtension(string filename)
        {
            int extension_point = -1;

            for (int j = filename.Length - 2; j >= 0; j--)
            {
                if (filename[j] == '.')
                {
                    extension_point = j + 1;
                    break;
                }
                if (filename[j] == '\\' || filename[j] == Path.DirectorySeparatorChar)
                    break;
            }

            if (extension_point == -1)
                return null;
            else
                return filename.Substring(extension_point);
        }

        /// <summary>
        /// Returns everything up to and including the last separator. For example
        /// "C:\\out\\run.txt" gives "C:\\out\\", which lets callers join a directory and a name
        /// with plain concatenation.
        /// </summary>
        public static string GetPathInformation(string filename)
        {
            int slash_point = -1;

            for (int j = filename.Length - 1; j >= 0; j--)
            {
                if (filename[j] == '\\' || filename[j] == Path.DirectorySeparatorChar)
                {
                    slash_point = j+1;
                    break;
                }
            }
            return filename.Substring(0, slash_point );
        }

        /// <summary>
        /// Only indices 0 to 6 have a case; options 7 to 10 control other steps and fall through
        /// the switch.
        /// </summary>
        private void ProcessOutput(PDBParser pb, DistantPairs dp, FindConnection fc, string targetFileName, string OutputDir, bool[] options)
        {
            for (int r = 0; r < options.Length; r++)
            {
                if (options[r])
                {
                    switch (r)
                    {
                        case 0:
                            GenerateTextWaterList(pb, targetFileName, OutputDir);
                            break;
                        case 1:
                            GenerateTextDistPairs(dp, targetFileName, OutputDir);
                            break;
                        case 2:
                            GenerateTextPolygonList(fc, dp, targetFileName, OutputDir);
                            break;
                        case 3:
                            GeneratePDBWaterList(pb, targetFileName, OutputDir);
                            break;
                        case 4:
                            GeneratePDBDistPairs(dp, targetFileName, OutputDir);
                            break;
                        case 5:
                            GeneratePDBPolygonList(fc, pb, targetFileName, OutputDir);
                            break;
                        case 6:
                            GenerateTextPolygonVerticalList(fc, dp, targetFileName, OutputDir);
                            break;
                    }
                }
            }
        }

        private void AppendHistogramInformation(bool[] options)
        {
            
        }

        private void GeneratePDBPolygonList(FindConnection fc, PDBParser pb, string targetFileName, string OutputDir)
        {
            string fileloc = OutputDir + targetFileName + "_Polygons.pdb";
            fc.DumpAsPDBCa(pb.Data, fileloc);
        }

        private void GeneratePDBDistPairs(DistantPairs dp, string targetFileName, string OutputDir)
        {
            string fileloc = OutputDir + targetFileName + "_DistantPairs.pdb";
            File.WriteAllText(fileloc, dp.DumpAsPDBCa());
        }

        private void GeneratePDBWaterList(PDBParser pb, string targetFileName, string OutputDir)
        {
            string fileloc = OutputDir + targetFileName +"_Water.pdb";
            File.WriteAllText(fileloc, pb.DumpBackAsPDBCoord());
        }

        private void GenerateTextPolygonList(FindConnection fc, DistantPairs dp, string targetFileName, string OutputDir)
        {
            string listloc = OutputDir + targetFileName + "_PolygonList.txt";
            WriteTextFileFromList(fc.OutputPolygonList(), listloc);
        }

        /// <summary>
        /// Writes one row per polygon vertex. The distance column holds the edge to the next
        /// vertex, and the last vertex wraps to index 0. For polygon A,B,C the rows use edges A-B,
        /// B-C and C-A.
        /// </summary>
        private void GenerateTextPolygonVerticalList(FindConnection fc, DistantPairs dp, string targetFileName, string OutputDir)
        {
            string listloc = OutputDir + targetFileName + "_PolygonVList.txt";
            StringBuilder strb = new StringBuilder();

            strb.Append("Polygon Points\t");
            strb.Append("Polygon Number\t");
            strb.Append("Point\t");
            strb.Append("Distance\t");
            strb.Append("Angle\r\n");

            foreach (int polynum in fc.Data.Keys)
            {
                // num counts polygons within one key of fc.Data and restarts at 0 for each key,
                // matching how fc.Angles is indexed.
                int num = 0;
                foreach (string[] poly in fc.Data[polynum])
                {
                    for (int k = 0; k < poly.Length; k++)
                    {
                        int next = 0;
                        if (k + 1 < poly.Length)
                            next = k + 1;
                        strb.Append(polynum.ToString() + '\t');
                        strb.Append(num.ToString() + '\t');
                        strb.Append(poly[k] + '\t');
                        strb.Append(dp.Data[poly[k]][poly[next]].ToString() + '\t');
                        strb.Append(fc.Angles[polynum][num][poly[k]].ToString() + "\r\n");
                    }
                    num++;
                }
            }
            File.WriteAllText(listloc, strb.ToString());
        }

        private void GenerateTextDistPairs(DistantPairs dp, string targetFileName, string OutputDir)
        {
            string listloc = OutputDir + targetFileName + "_DistantPairs.txt";
            WriteTextFileFromList(dp.OutputPairList(), listloc);
        }

        /// <summary>
        /// Writes two files per target, the water list and the layer list.
        /// </summary>
        private void GenerateTextWaterList(PDBParser pb, string targetFileName, string OutputDir)
        {
            string listloc = OutputDir + targetFileName + "_WaterList.txt";
            string layerlistloc = OutputDir + targetFileName + "_WaterLayerList.txt";
            WriteTextFileFromList(pb.OutputWaterList(), listloc);
            WriteTextFileFromList(pb.OutputLayerList(), layerlistloc);
        }

        /// <summary>
        /// The array order sets the option indices used everywhere else: 0 text water, 1 text
        /// pairs, 2 text polygons, 3 PDB water, 4 PDB pairs, 5 PDB polygons, 6 V-format polygons, 7
        /// histograms, 8 skip polygons, 9 pair jumps, 10 skip layers.
        /// </summary>
        private bool[] GetOptions()
        {
            bool[] options = { checkBoxTextWater.Checked, 
                                 checkBoxTextPair.Checked, 
                                 checkBoxTextPolygon.Checked,
                                 checkBoxPDBWater.Checked,
                                 checkBoxPDBPair.Checked,
                                 checkBoxPDBPolygon.Checked,
                                 checkBoxTextPolygonV.Checked,
                                 checkBoxHistogram.Checked,
                                 checkBoxSkipPolygon.Checked,
                                 checkBoxDPJumps.Checked,
                                 checkBoxSkipLayer.Checked};
            return options;
        }

        /// <summary>
        /// Copies the items into a plain array so the worker keeps a fixed list even if the list
        /// box changes during the run.
        /// </summary>
        private string[] GetFileList()
        {
            string[] filelist = new string[listBoxFiles.Items.Count];
            for (int fnum = 0; fnum < filelist.Length; fnum++)
                filelist[fnum] = listBoxFiles.Items[fnum].ToString();
            return filelist;
        }

        private void bClear_Click(object sender, EventArgs e)
        {
            listBoxFiles.Items.Clear();
            labelFileList.Text = "File List : ";
        }

        private void bAdd_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                listBoxFiles.Items.AddRange(openFileDialog.FileNames);
                labelFileList.Text = "File List : " + listBoxFiles.Items.Count + " files";
            }
        }

        private void bRemove_Click(object sender, EventArgs e)
        {
            if (listBoxFiles.SelectedItems.Count != 0)
            {
                // The indices are copied first because removing items changes SelectedIndices
                // while it is being enumerated.
                int[] indexes = new int[listBoxFiles.SelectedIndices.Count];
                int x = 0;
                foreach (int i in listBoxFiles.SelectedIndices)
                {
                    indexes[x++] = i;
                }

                // Removing from the highest index down keeps the lower indices pointing at the
                // same items; SelectedIndices lists them in ascending order.
                for (int j = indexes.Length - 1; j >= 0; j--)
                {
                    listBoxFiles.Items.RemoveAt(indexes[j]);
                }
                labelFileList.Text = "File List : " + listBoxFiles.Items.Count + " files";
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            // The button text acts as the run state: "Start" opens the save dialog, while "Cancel"
            // only requests cancellation, which the worker honours after its current file.
            if (buttonStart.Text == "Start")
            {
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    StartRun(saveFileDialog.FileName);
                }
            }
            else if (buttonStart.Text == "Cancel")
            {
                bw.CancelAsync();
            }
        }
        private void BatchForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Handlers are detached so that no later progress or completion event updates controls
            // on a form that is closing.
            if (bw != null)
            {
                bw.CancelAsync();
                bw.ProgressChanged -= backgroundWorker_ProgressChanged;
                bw.RunWorkerCompleted -= bw_RunWorkerCompleted;
                bw.Dispose();
            }
        }

        private void progressBar2_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Adds up slot 0 of every BondStat entry; CalculateAveragePairs divides the sum of slot 1
        /// by that same total. Entries {2, 5.6} and {1, 3.0} give 8.6 / 3, about 2.87.
        /// </summary>
        private int CountPairsInStat()
        {
            int count = 0;
            foreach (double[] s in dp.BondStat.Values)
            {
                count += (int)s[0];
            }
            return count;
        }

        private double CalculateAveragePairs()
        {
            double total = 0;
            double count = 0;
            foreach (double[] s in dp.BondStat.Values)
            {
                total += s[1];
                count += s[0];
            }
            return total / count;
        }

        /// <summary>
        /// Each inner array becomes one line of tab-terminated fields ending in CRLF, and any
        /// existing file is overwritten.
        /// </summary>
        private void WriteTextFileFromList(string[][] list, string filename)
        {
            StringBuilder strb = new StringBuilder();
            foreach (string[] line in list)
            {
                foreach (string word in line)
                    strb.Append(word + '\t');
                strb.Append("\r\n");
            }
            File.WriteAllText(filename, strb.ToString());
        }

        /// <summary>
        /// When polygon work is skipped, no FindConnection exists to write from, so the three
        /// polygon outputs are unchecked and locked. Unchecking skip re-enables them but leaves
        /// them unchecked.
        /// </summary>
        private void checkBoxSkipPolygon_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox bx = (CheckBox)sender;
            if (bx.Checked)
            {
                checkBoxPDBPolygon.Checked = false;
                checkBoxPDBPolygon.Enabled = false;
                checkBoxTextPolygon.Checked = false;
                checkBoxTextPolygon.Enabled = false;
                checkBoxTextPolygonV.Checked = false;
                checkBoxTextPolygonV.Enabled = false;
            }
            else
            {
                checkBoxPDBPolygon.Enabled = true;
                checkBoxTextPolygon.Enabled = true;
                checkBoxTextPolygonV.Enabled = true;
            }
        }
    }
}
