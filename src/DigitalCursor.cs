/*
 * A WinForms control that shows, for two data positions A and B, their data numbers, times and
 * differences, with a grid of each channel's value at A, at B and B minus A. Setup builds one grid
 * row per used wave of a group and stores the logical channel number in the row's Tag.
 * UpdateCursor reads those tags back to fetch values from the data provider that Setup stored.
 * UpdateData moves both positions to the newest data index unless Stop has paused it. Nothing
 * updates until Setup has supplied a provider.
 */
namespace MelviRix.Windows.Controls {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using MelviRix.Data.Core;

    public class DigitalCursor : UserControl, IMonitor {
        public DigitalCursor() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Rows are cleared first, so calling Setup again replaces the grid instead of appending to
        /// it. A wave gets no row when it is unused, its channel number is negative or the provider
        /// returns no channel. For example, waves with channel numbers 3, -1 and an unused 5 give
        /// one row, tagged 3.
        /// </summary>
        public void Setup(IDataProvider dataProvider, DisplaySetting displaySetting, Int32 groupNo) {
            this.dataProvider = dataProvider;
            this.SuspendLayout();
            this.dataGrid.Rows.Clear();
                GroupSetting gs = displaySetting.groups[groupNo];
                for (Int32 j = 0; j < gs.waves.Length; ++j) {
                    var ws = gs.waves[j];
                    if (ws.use && ws.logicalChNo >= 0) {
                        var channel = dataProvider.GetChannel(ws.logicalChNo);
                        TagInfo tag = new TagInfo();
                        if (channel != null) {
                            tag = channel.GetTagInfo();
                            // Rows.Add returns the new row's index, which is used to set the Tag.
                            // The cell values are placeholders until UpdateCursor fills them.
                            this.dataGrid.Rows[this.dataGrid.Rows.Add(new Object[] { tag.tagComment, new DataValue(), new DataValue(), 0 })].Tag = ws.logicalChNo;
                        }
                    }
                }

            this.ResumeLayout(false);

        }

        #region CustomControl interface
        public void UpdateData(Boolean flush = true) {
            Int64 dataFrom, dataTo;
            // When flush is false or the control is paused, nothing changes. A dataTo below zero
            // is treated as no data.
            if (dataProvider != null && !paused && flush) {
                this.dataProvider.GetDataRange(out dataFrom, out dataTo);
                if (dataTo >= 0) {
                    // Both cursors are set to the same index, so the data-number difference shows
                    // 0.
                    this.UpdateCursor(dataTo, dataTo);
                }
            }
        }


        /// <summary>
        /// The arguments are ignored, so the grid's rows change only through Setup.
        /// </summary>
        public void UpdateSetting(DisplaySetting setting, Int32 groupNo, Boolean flush = true) {
            // NOP
        }


        public void Start() {
            this.paused = false;
        }


        public void Stop() {
            this.paused = true;
        }
        #endregion


        #region IMonitor
        /// <summary>
        /// With cursorA 100 and cursorB 250, the data-number difference label shows 150.
        /// </summary>
        public void UpdateCursor(Int64 cursorA, Int64 cursorB) {
            DateTime timeA, timeB;
            if (dataProvider != null) {
                this.labelInterval.Text = dataProvider.Interval.ToString("F3") + " 秒";
                dataProvider.GetTime(cursorA, out timeA);
                dataProvider.GetTime(cursorB, out timeB);
                TimeSpan ts = timeB - timeA;

                this.labelTimeA.Text = timeA.ToString("yyyy/MM/dd H:mm:ss.fff");
                this.labelTimeB.Text = timeB.ToString("yyyy/MM/dd H:mm:ss.fff");
                this.labelTimeDiff.Text = ts.ToString(@"h\:mm\:ss\.fff");
                this.labelDataNoA.Text = cursorA.ToString();
                this.labelDataNoB.Text = cursorB.ToString();
                this.labelDataNoDiff.Text = (cursorB - cursorA).ToString();

                Int32 rows = dataGrid.Rows.Count;
                // Each row reads the channel it was made from in Setup.
                for (Int32 i = 0; i < rows; ++i) {
                    var row = dataGrid.Rows[i];
                    // The cast unboxes the Int32 that Setup stored, so every row must come from
                    // Setup.
                    Int32 chNo = (Int32)row.Tag;
                    Double dataA, dataB;
                    UInt16 statusA, statusB;
                    // 取 cursorA 点的值
                    dataProvider.GetData(chNo, cursorA, out dataA, out statusA);
                    dataProvider.GetData(chNo, cursorB, out dataB, out statusB);
                    var ch = dataProvider.GetChannel(chNo);
                    row.Cells["CursorA"].Value = new DataValue() {value = dataA, status = statusA, showStatus = ch.DataStatusExist, deciPos = ch.GetDeciPos() };
                    row.Cells["CursorB"].Value = new DataValue() { value = dataB, status = statusB, showStatus = ch.DataStatusExist, deciPos = ch.GetDeciPos() };
                    // A decimal position of 2 gives "F2", so 1.5 - 0.25 shows as "1.25". Only the
                    // high byte of each status is tested: 0x00FF shifts to 0 and still shows the
                    // difference.
                    String format = String.Format("F{0}", ch.GetDeciPos());
                    //both status high bytes == 0 then show the diff, else clear it
                    if ((statusA >> 8) == 0 && (statusB >> 8) == 0)
                        row.Cells["DiffValue"].Value = (dataB - dataA).ToString(format);
                    else
                        row.Cells["DiffValue"].Value = String.Empty;
                }
            }

        }
        #endregion


        protected override void Dispose(Boolean disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The cell names "CursorA", "CursorB" and "DiffValue" set here are the keys UpdateCursor
        /// uses to index cells, so renaming a column breaks it.
        /// </summary>
        private void InitializeComponent() { 
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            this.dataGrid = new DataGridView();
            this.TagName = new DataGridViewTextBoxColumn();
            this.CursorA = new DataValueColumn();
            this.CursorB = new DataValueColumn();
            this.DiffValue = new DataGridViewTextBoxColumn();
            this.label1 = new Label();
            this.label2 = new Label();
            this.labelTimeA = new Label();
            this.labelDataNoA = new Label();
            this.label3 = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.labelTimeB = new Label();
            this.labelDataNoB = new Label();
            this.labelDataNoDiff = new Label();
            this.labelTimeDiff = new Label();
            this.labelInterval = new Label();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataValueColumn1 = new DataValueColumn();
            this.dataValueColumn2 = new DataValueColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.AllowUserToResizeRows = false;
            this.dataGrid.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))
            ;
            this.dataGrid.BackgroundColor = Color.Black;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = Color.Black;
            dataGridViewCellStyle1.Font = new Font("SimSun", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(134)));
            dataGridViewCellStyle1.ForeColor = Color.White;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.TagName,
            this.CursorA,
            this.CursorB,
            this.DiffValue});
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.Black;
            dataGridViewCellStyle2.Font = new Font("SimSun", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(134)));
            dataGridViewCellStyle2.ForeColor = Color.White;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dataGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGrid.EnableHeadersVisualStyles = false;
            this.dataGrid.Location = new Point(0, 119);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.RowHeadersVisible = false;
            this.dataGrid.RowTemplate.Height = 23;
            this.dataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGrid.Size = new Size(425, 261);
            this.dataGrid.TabIndex = 0;
            // 
            // TagName
            // 
            this.TagName.HeaderText = "通道名";
            this.TagName.Name = "TagName";
            this.TagName.ReadOnly = true;
            this.TagName.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.TagName.Width = 120;
            // 
            // CursorA
            // 
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.CursorA.DefaultCellStyle = dataGridViewCellStyle3;
            this.CursorA.HeaderText = "值A";
            this.CursorA.Name = "CursorA";
            this.CursorA.ReadOnly = true;
            // 
            // CursorB
            // 
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.CursorB.DefaultCellStyle = dataGridViewCellStyle4;
            this.CursorB.HeaderText = "值B";
            this.CursorB.Name = "CursorB";
            this.CursorB.ReadOnly = true;
            // 
            // DiffValue
            // 
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.DiffValue.DefaultCellStyle = dataGridViewCellStyle5;
            this.DiffValue.HeaderText = "值B - 值A";
            this.DiffValue.Name = "DiffValue";
            this.DiffValue.ReadOnly = true;
            this.DiffValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.DiffValue.Width = 80;
            // 
            // label1
            // 
            this.label1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))
            ;
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Black;
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(1, 55);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(77, 44);
            this.label1.TabIndex = 1;
            this.label1.Text = "数据时间";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))
            ;
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Black;
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(1, 28);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(77, 26);
            this.label2.TabIndex = 1;
            this.label2.Text = "数据编号";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelTimeA
            // 
            this.labelTimeA.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))
            ;
            this.labelTimeA.AutoSize = true;
            this.labelTimeA.BackColor = Color.Black;
            this.labelTimeA.ForeColor = Color.White;
            this.labelTimeA.Location = new Point(82, 55);
            this.labelTimeA.Name = "labelTimeA";
            this.labelTimeA.Size = new Size(107, 44);
            this.labelTimeA.TabIndex = 2;
            this.labelTimeA.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelDataNoA
            // 
            this.labelDataNoA.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))
            ;
            this.labelDataNoA.AutoSize = true;
            this.labelDataNoA.BackColor = Color.Black;
            this.labelDataNoA.ForeColor = Color.White;
            this.labelDataNoA.Location = new Point(82, 28);
            this.labelDataNoA.Name = "labelDataNoA";
            this.labelDataNoA.Size = new Size(107, 26);
            this.labelDataNoA.TabIndex = 2;
            this.labelDataNoA.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.BackColor = SystemColors.ActiveCaption;
            this.label3.BorderStyle = BorderStyle.FixedSingle;
            this.label3.Dock = DockStyle.Top;
            this.label3.Location = new Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(425, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "数字监视画面";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 18.60875F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 27.13042F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 27.13042F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 27.13042F));
            this.tableLayoutPanel1.Controls.Add(this.label4, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label5, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelDataNoA, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label6, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelTimeA, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelTimeB, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelDataNoB, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelDataNoDiff, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelTimeDiff, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelInterval, 0, 0);
            this.tableLayoutPanel1.Location = new Point(1, 19);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 44F));
            this.tableLayoutPanel1.Size = new Size(423, 100);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))
            ;
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.Black;
            this.label4.ForeColor = Color.White;
            this.label4.Location = new Point(79, 1);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(113, 26);
            this.label4.TabIndex = 1;
            this.label4.Text = "光标A";
            this.label4.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))
            ;
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.Black;
            this.label5.ForeColor = Color.White;
            this.label5.Location = new Point(193, 1);
            this.label5.Margin = new System.Windows.Forms.Padding(0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(113, 26);
            this.label5.TabIndex = 1;
            this.label5.Text = "光标B";
            this.label5.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            this.label6.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))
            ;
            this.label6.AutoSize = true;
            this.label6.BackColor = Color.Black;
            this.label6.ForeColor = Color.White;
            this.label6.Location = new Point(307, 1);
            this.label6.Margin = new System.Windows.Forms.Padding(0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(115, 26);
            this.label6.TabIndex = 1;
            this.label6.Text = "B - A";
            this.label6.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelTimeB
            // 
            this.labelTimeB.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))
            ;
            this.labelTimeB.AutoSize = true;
            this.labelTimeB.BackColor = Color.Black;
            this.labelTimeB.ForeColor = Color.White;
            this.labelTimeB.Location = new Point(196, 55);
            this.labelTimeB.Name = "labelTimeB";
            this.labelTimeB.Size = new Size(107, 44);
            this.labelTimeB.TabIndex = 2;
            this.labelTimeB.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelDataNoB
            // 
            this.labelDataNoB.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))
            ;
            this.labelDataNoB.AutoSize = true;
            this.labelDataNoB.BackColor = Color.Black;
            this.labelDataNoB.ForeColor = Color.White;
            this.labelDataNoB.Location = new Point(196, 28);
            this.labelDataNoB.Name = "labelDataNoB";
            this.labelDataNoB.Size = new Size(107, 26);
            this.labelDataNoB.TabIndex = 2;
            this.labelDataNoB.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelDataNoDiff
            // 
            this.labelDataNoDiff.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))
            ;
            this.labelDataNoDiff.AutoSize = true;
            this.labelDataNoDiff.BackColor = Color.Black;
            this.labelDataNoDiff.ForeColor = Color.White;
            this.labelDataNoDiff.Location = new Point(310, 28);
            this.labelDataNoDiff.Name = "labelDataNoDiff";
            this.labelDataNoDiff.Size = new Size(109, 26);
            this.labelDataNoDiff.TabIndex = 2;
            this.labelDataNoDiff.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelTimeDiff
            // 
            this.labelTimeDiff.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))
            ;
            this.labelTimeDiff.AutoSize = true;
            this.labelTimeDiff.BackColor = Color.Black;
            this.labelTimeDiff.ForeColor = Color.White;
            this.labelTimeDiff.Location = new Point(310, 55);
            this.labelTimeDiff.Name = "labelTimeDiff";
            this.labelTimeDiff.Size = new Size(109, 44);
            this.labelTimeDiff.TabIndex = 2;
            this.labelTimeDiff.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelInterval
            // 
            this.labelInterval.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right))
            ;
            this.labelInterval.AutoSize = true;
            this.labelInterval.BackColor = Color.Black;
            this.labelInterval.ForeColor = Color.White;
            this.labelInterval.Location = new Point(4, 1);
            this.labelInterval.Name = "labelInterval";
            this.labelInterval.Size = new Size(71, 26);
            this.labelInterval.TabIndex = 2;
            this.labelInterval.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "通道名";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 120;
            // 
            // dataValueColumn1
            // 
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.dataValueColumn1.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataValueColumn1.HeaderText = "值A";
            this.dataValueColumn1.Name = "dataValueColumn1";
            // 
            // dataValueColumn2
            // 
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.dataValueColumn2.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataValueColumn2.HeaderText = "值B";
            this.dataValueColumn2.Name = "dataValueColumn2";
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewTextBoxColumn2.HeaderText = "值B - 值A";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn2.Width = 80;
            // 
            // DigitalCursor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dataGrid);
            this.DoubleBuffered = true;
            this.Name = "DigitalCursor";
            this.Size = new Size(425, 380);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// This is null until Setup runs, and while it is null both update methods do nothing.
        /// </summary>
        IDataProvider dataProvider;
        /// <summary>
        /// This is set by Stop and cleared by Start. Only UpdateData checks it, so UpdateCursor
        /// still applies while paused.
        /// </summary>
        Boolean paused;
        IContainer components;
        DataGridView dataGrid;
        Label label1;
        Label label2;
        Label labelTimeA;
        Label labelDataNoA;
        Label label3;
        DataGridViewTextBoxColumn TagName;
        DataValueColumn CursorA;
        DataValueColumn CursorB;
        DataGridViewTextBoxColumn DiffValue;
        TableLayoutPanel tableLayoutPanel1;
        Label label4;
        Label label5;
        Label label6;
        Label labelInterval;
        Label labelTimeB;
        Label labelDataNoB;
        Label labelDataNoDiff;
        Label labelTimeDiff;
        DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        DataValueColumn dataValueColumn1;
        DataValueColumn dataValueColumn2;
        DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    }
}
