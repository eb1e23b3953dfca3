namespace Water_Polygon_Finder
{
    partial class BatchForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonStart = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelProgress = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxDPJumps = new System.Windows.Forms.CheckBox();
            this.checkBoxHistogram = new System.Windows.Forms.CheckBox();
            this.checkBoxSkipPolygon = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxCellMax = new System.Windows.Forms.TextBox();
            this.textBoxCellMin = new System.Windows.Forms.TextBox();
            this.textBoxDistance = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxPDBPolygon = new System.Windows.Forms.CheckBox();
            this.checkBoxPDBPair = new System.Windows.Forms.CheckBox();
            this.checkBoxPDBWater = new System.Windows.Forms.CheckBox();
            this.checkBoxTextPolygon = new System.Windows.Forms.CheckBox();
            this.checkBoxTextPair = new System.Windows.Forms.CheckBox();
            this.checkBoxTextWater = new System.Windows.Forms.CheckBox();
            this.listBoxFiles = new System.Windows.Forms.ListBox();
            this.bClear = new System.Windows.Forms.Button();
            this.bAdd = new System.Windows.Forms.Button();
            this.bRemove = new System.Windows.Forms.Button();
            this.labelFileList = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.checkBoxSkipLayer = new System.Windows.Forms.CheckBox();
            this.checkBoxTextPolygonV = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(195, 505);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(107, 32);
            this.buttonStart.TabIndex = 0;
            this.buttonStart.Text = "Start";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(307, 505);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(107, 32);
            this.button2.TabIndex = 1;
            this.button2.Text = "Close";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(14, 486);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(401, 13);
            this.progressBar1.TabIndex = 2;
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProgress.Location = new System.Drawing.Point(13, 449);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(76, 15);
            this.labelProgress.TabIndex = 3;
            this.labelProgress.Text = "Progress : ";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxTextPolygonV);
            this.groupBox1.Controls.Add(this.checkBoxSkipLayer);
            this.groupBox1.Controls.Add(this.checkBoxDPJumps);
            this.groupBox1.Controls.Add(this.checkBoxHistogram);
            this.groupBox1.Controls.Add(this.checkBoxSkipPolygon);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.textBoxCellMax);
            this.groupBox1.Controls.Add(this.textBoxCellMin);
            this.groupBox1.Controls.Add(this.textBoxDistance);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.checkBoxPDBPolygon);
            this.groupBox1.Controls.Add(this.checkBoxPDBPair);
            this.groupBox1.Controls.Add(this.checkBoxPDBWater);
            this.groupBox1.Controls.Add(this.checkBoxTextPolygon);
            this.groupBox1.Controls.Add(this.checkBoxTextPair);
            this.groupBox1.Controls.Add(this.checkBoxTextWater);
            this.groupBox1.Location = new System.Drawing.Point(16, 216);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(401, 230);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Options";
            // 
            // checkBoxDPJumps
            // 
            this.checkBoxDPJumps.AutoSize = true;
            this.checkBoxDPJumps.Location = new System.Drawing.Point(211, 197);
            this.checkBoxDPJumps.Name = "checkBoxDPJumps";
            this.checkBoxDPJumps.Size = new System.Drawing.Size(175, 17);
            this.checkBoxDPJumps.TabIndex = 14;
            this.checkBoxDPJumps.Text = "Do Distant Pair Jump Histogram";
            this.checkBoxDPJumps.UseVisualStyleBackColor = true;
            // 
            // checkBoxHistogram
            // 
            this.checkBoxHistogram.AutoSize = true;
            this.checkBoxHistogram.Location = new System.Drawing.Point(10, 174);
            this.checkBoxHistogram.Name = "checkBoxHistogram";
            this.checkBoxHistogram.Size = new System.Drawing.Size(122, 17);
            this.checkBoxHistogram.TabIndex = 13;
            this.checkBoxHistogram.Text = "Make Histogram List";
            this.checkBoxHistogram.UseVisualStyleBackColor = true;
            // 
            // checkBoxSkipPolygon
            // 
            this.checkBoxSkipPolygon.AutoSize = true;
            this.checkBoxSkipPolygon.Location = new System.Drawing.Point(211, 151);
            this.checkBoxSkipPolygon.Name = "checkBoxSkipPolygon";
            this.checkBoxSkipPolygon.Size = new System.Drawing.Size(133, 17);
            this.checkBoxSkipPolygon.TabIndex = 12;
            this.checkBoxSkipPolygon.Text = "Don\'t Do Polygon Calc";
            this.checkBoxSkipPolygon.UseVisualStyleBackColor = true;
            this.checkBoxSkipPolygon.CheckedChanged += new System.EventHandler(this.checkBoxSkipPolygon_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(42, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(115, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Generate Unit Cell To :";
            // 
            // textBoxCellMax
            // 
            this.textBoxCellMax.Location = new System.Drawing.Point(243, 45);
            this.textBoxCellMax.Name = "textBoxCellMax";
            this.textBoxCellMax.Size = new System.Drawing.Size(61, 20);
            this.textBoxCellMax.TabIndex = 9;
            // 
            // textBoxCellMin
            // 
            this.textBoxCellMin.Location = new System.Drawing.Point(163, 45);
            this.textBoxCellMin.Name = "textBoxCellMin";
            this.textBoxCellMin.Size = new System.Drawing.Size(61, 20);
            this.textBoxCellMin.TabIndex = 8;
            // 
            // textBoxDistance
            // 
            this.textBoxDistance.Location = new System.Drawing.Point(163, 19);
            this.textBoxDistance.Name = "textBoxDistance";
            this.textBoxDistance.Size = new System.Drawing.Size(61, 20);
            this.textBoxDistance.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Maxmimum Distance Allowed :";
            // 
            // checkBoxPDBPolygon
            // 
            this.checkBoxPDBPolygon.AutoSize = true;
            this.checkBoxPDBPolygon.Location = new System.Drawing.Point(211, 121);
            this.checkBoxPDBPolygon.Name = "checkBoxPDBPolygon";
            this.checkBoxPDBPolygon.Size = new System.Drawing.Size(163, 17);
            this.checkBoxPDBPolygon.TabIndex = 5;
            this.checkBoxPDBPolygon.Text = "Save Water Polygon as PDB";
            this.checkBoxPDBPolygon.UseVisualStyleBackColor = true;
            // 
            // checkBoxPDBPair
            // 
            this.checkBoxPDBPair.AutoSize = true;
            this.checkBoxPDBPair.Location = new System.Drawing.Point(211, 98);
            this.checkBoxPDBPair.Name = "checkBoxPDBPair";
            this.checkBoxPDBPair.Size = new System.Drawing.Size(147, 17);
            this.checkBoxPDBPair.TabIndex = 4;
            this.checkBoxPDBPair.Text = "Save Distant Pair as PDB";
            this.checkBoxPDBPair.UseVisualStyleBackColor = true;
            // 
            // checkBoxPDBWater
            // 
            this.checkBoxPDBWater.AutoSize = true;
            this.checkBoxPDBWater.Location = new System.Drawing.Point(211, 75);
            this.checkBoxPDBWater.Name = "checkBoxPDBWater";
            this.checkBoxPDBWater.Size = new System.Drawing.Size(180, 17);
            this.checkBoxPDBWater.TabIndex = 3;
            this.checkBoxPDBWater.Text = "Save Generated Waters as PDB";
            this.checkBoxPDBWater.UseVisualStyleBackColor = true;
            // 
            // checkBoxTextPolygon
            // 
            this.checkBoxTextPolygon.AutoSize = true;
            this.checkBoxTextPolygon.Location = new System.Drawing.Point(10, 121);
            this.checkBoxTextPolygon.Name = "checkBoxTextPolygon";
            this.checkBoxTextPolygon.Size = new System.Drawing.Size(143, 17);
            this.checkBoxTextPolygon.TabIndex = 2;
            this.checkBoxTextPolygon.Text = "Save Water Polygon List";
            this.checkBoxTextPolygon.UseVisualStyleBackColor = true;
            // 
            // checkBoxTextPair
            // 
            this.checkBoxTextPair.AutoSize = true;
            this.checkBoxTextPair.Location = new System.Drawing.Point(10, 98);
            this.checkBoxTextPair.Name = "checkBoxTextPair";
            this.checkBoxTextPair.Size = new System.Drawing.Size(127, 17);
            this.checkBoxTextPair.TabIndex = 1;
            this.checkBoxTextPair.Text = "Save Distant Pair List";
            this.checkBoxTextPair.UseVisualStyleBackColor = true;
            // 
            // checkBoxTextWater
            // 
            this.checkBoxTextWater.AutoSize = true;
            this.checkBoxTextWater.Location = new System.Drawing.Point(10, 75);
            this.checkBoxTextWater.Name = "checkBoxTextWater";
            this.checkBoxTextWater.Size = new System.Drawing.Size(155, 17);
            this.checkBoxTextWater.TabIndex = 0;
            this.checkBoxTextWater.Text = "Save Generated Water List";
            this.checkBoxTextWater.UseVisualStyleBackColor = true;
            // 
            // listBoxFiles
            // 
            this.listBoxFiles.FormattingEnabled = true;
            this.listBoxFiles.HorizontalScrollbar = true;
            this.listBoxFiles.Location = new System.Drawing.Point(13, 22);
            this.listBoxFiles.Name = "listBoxFiles";
            this.listBoxFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBoxFiles.Size = new System.Drawing.Size(403, 160);
            this.listBoxFiles.TabIndex = 5;
            // 
            // bClear
            // 
            this.bClear.Location = new System.Drawing.Point(346, 188);
            this.bClear.Name = "bClear";
            this.bClear.Size = new System.Drawing.Size(71, 22);
            this.bClear.TabIndex = 6;
            this.bClear.Text = "Clear List";
            this.bClear.UseVisualStyleBackColor = true;
            this.bClear.Click += new System.EventHandler(this.bClear_Click);
            // 
            // bAdd
            // 
            this.bAdd.Location = new System.Drawing.Point(13, 188);
            this.bAdd.Name = "bAdd";
            this.bAdd.Size = new System.Drawing.Size(81, 22);
            this.bAdd.TabIndex = 7;
            this.bAdd.Text = "Add Files";
            this.bAdd.UseVisualStyleBackColor = true;
            this.bAdd.Click += new System.EventHandler(this.bAdd_Click);
            // 
            // bRemove
            // 
            this.bRemove.Location = new System.Drawing.Point(100, 188);
            this.bRemove.Name = "bRemove";
            this.bRemove.Size = new System.Drawing.Size(81, 22);
            this.bRemove.TabIndex = 8;
            this.bRemove.Text = "Remove";
            this.bRemove.UseVisualStyleBackColor = true;
            this.bRemove.Click += new System.EventHandler(this.bRemove_Click);
            // 
            // labelFileList
            // 
            this.labelFileList.AutoSize = true;
            this.labelFileList.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFileList.Location = new System.Drawing.Point(10, 4);
            this.labelFileList.Name = "labelFileList";
            this.labelFileList.Size = new System.Drawing.Size(66, 15);
            this.labelFileList.TabIndex = 9;
            this.labelFileList.Text = "File List :";
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "pdb";
            this.openFileDialog.Filter = "RCSB PDB File|*.pdb";
            this.openFileDialog.Multiselect = true;
            this.openFileDialog.Title = "Select Files to Add onto the List";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "txt";
            this.saveFileDialog.Filter = "Tab Delimited Text File|*.txt";
            this.saveFileDialog.Title = "Enter Ouput Filename";
            // 
            // progressBar2
            // 
            this.progressBar2.Location = new System.Drawing.Point(14, 467);
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(401, 13);
            this.progressBar2.TabIndex = 10;
            this.progressBar2.Click += new System.EventHandler(this.progressBar2_Click);
            // 
            // timer
            // 
            this.timer.Interval = 60000;
            // 
            // checkBoxSkipLayer
            // 
            this.checkBoxSkipLayer.AutoSize = true;
            this.checkBoxSkipLayer.Location = new System.Drawing.Point(211, 174);
            this.checkBoxSkipLayer.Name = "checkBoxSkipLayer";
            this.checkBoxSkipLayer.Size = new System.Drawing.Size(152, 17);
            this.checkBoxSkipLayer.TabIndex = 15;
            this.checkBoxSkipLayer.Text = "Don\'t Do Layer Calculation";
            this.checkBoxSkipLayer.UseVisualStyleBackColor = true;
            // 
            // checkBoxTextPolygonV
            // 
            this.checkBoxTextPolygonV.AutoSize = true;
            this.checkBoxTextPolygonV.Location = new System.Drawing.Point(10, 144);
            this.checkBoxTextPolygonV.Name = "checkBoxTextPolygonV";
            this.checkBoxTextPolygonV.Size = new System.Drawing.Size(191, 17);
            this.checkBoxTextPolygonV.TabIndex = 16;
            this.checkBoxTextPolygonV.Text = "Save Water Polygon List (V-format)";
            this.checkBoxTextPolygonV.UseVisualStyleBackColor = true;
            // 
            // BatchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(425, 551);
            this.Controls.Add(this.progressBar2);
            this.Controls.Add(this.labelFileList);
            this.Controls.Add(this.bRemove);
            this.Controls.Add(this.bAdd);
            this.Controls.Add(this.bClear);
            this.Controls.Add(this.listBoxFiles);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.buttonStart);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "BatchForm";
            this.Text = "Batch Process PDB Files";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BatchForm_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBoxPDBPolygon;
        private System.Windows.Forms.CheckBox checkBoxPDBPair;
        private System.Windows.Forms.CheckBox checkBoxPDBWater;
        private System.Windows.Forms.CheckBox checkBoxTextPolygon;
        private System.Windows.Forms.CheckBox checkBoxTextPair;
        private System.Windows.Forms.CheckBox checkBoxTextWater;
        private System.Windows.Forms.ListBox listBoxFiles;
        private System.Windows.Forms.Button bClear;
        private System.Windows.Forms.Button bAdd;
        private System.Windows.Forms.Button bRemove;
        private System.Windows.Forms.Label labelFileList;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxCellMax;
        private System.Windows.Forms.TextBox textBoxCellMin;
        private System.Windows.Forms.TextBox textBoxDistance;
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.CheckBox checkBoxSkipPolygon;
        private System.Windows.Forms.CheckBox checkBoxHistogram;
        private System.Windows.Forms.CheckBox checkBoxDPJumps;
        private System.Windows.Forms.CheckBox checkBoxSkipLayer;
        private System.Windows.Forms.CheckBox checkBoxTextPolygonV;
    }
}
