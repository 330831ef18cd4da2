namespace Garretor.Dispenser.UI.UserControls.LinkWaits
{
    partial class UcAlarmStatistics
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            DgvMain = new System.Windows.Forms.DataGridView();
            ColRowNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColPorgramNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColSubIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColAlarmId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColCreationTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColResetTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColCost = new System.Windows.Forms.DataGridViewTextBoxColumn();
            tlpHeader = new System.Windows.Forms.TableLayoutPanel();
            label2 = new System.Windows.Forms.Label();
            dtpStartTime = new System.Windows.Forms.DateTimePicker();
            label3 = new System.Windows.Forms.Label();
            BtnSearch = new System.Windows.Forms.Button();
            dtpEndTime = new System.Windows.Forms.DateTimePicker();
            BtnChart = new System.Windows.Forms.Button();
            TxtFilter = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)DgvMain).BeginInit();
            tlpHeader.SuspendLayout();
            SuspendLayout();
            // 
            // DgvMain
            // 
            DgvMain.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 12F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            DgvMain.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            DgvMain.ColumnHeadersHeight = 38;
            DgvMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            DgvMain.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { ColRowNum, ColType, ColPorgramNum, ColSubIndex, ColAlarmId, ColLevel, ColTitle, ColCreationTime, ColResetTime, ColCost });
            DgvMain.Dock = System.Windows.Forms.DockStyle.Fill;
            DgvMain.Location = new System.Drawing.Point(0, 42);
            DgvMain.Margin = new System.Windows.Forms.Padding(5);
            DgvMain.Name = "DgvMain";
            DgvMain.RowHeadersVisible = false;
            DgvMain.RowHeadersWidth = 51;
            DgvMain.RowTemplate.Height = 26;
            DgvMain.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            DgvMain.Size = new System.Drawing.Size(1275, 833);
            DgvMain.TabIndex = 9;
            DgvMain.RowPrePaint += DgvMain_RowPrePaint;
            // 
            // ColRowNum
            // 
            ColRowNum.DataPropertyName = "RowNum";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            ColRowNum.DefaultCellStyle = dataGridViewCellStyle2;
            ColRowNum.HeaderText = "序号";
            ColRowNum.MinimumWidth = 6;
            ColRowNum.Name = "ColRowNum";
            ColRowNum.ReadOnly = true;
            ColRowNum.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            ColRowNum.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            ColRowNum.Width = 48;
            // 
            // ColType
            // 
            ColType.DataPropertyName = "Type";
            ColType.HeaderText = "报警类型";
            ColType.MinimumWidth = 6;
            ColType.Name = "ColType";
            ColType.ReadOnly = true;
            ColType.Width = 160;
            // 
            // ColPorgramNum
            // 
            ColPorgramNum.DataPropertyName = "PorgramNum";
            ColPorgramNum.HeaderText = "程序编号";
            ColPorgramNum.MinimumWidth = 6;
            ColPorgramNum.Name = "ColPorgramNum";
            ColPorgramNum.ReadOnly = true;
            ColPorgramNum.Width = 78;
            // 
            // ColSubIndex
            // 
            ColSubIndex.DataPropertyName = "SubIndex";
            ColSubIndex.HeaderText = "对象编号";
            ColSubIndex.MinimumWidth = 6;
            ColSubIndex.Name = "ColSubIndex";
            ColSubIndex.ReadOnly = true;
            ColSubIndex.Width = 78;
            // 
            // ColAlarmId
            // 
            ColAlarmId.DataPropertyName = "AlarmId";
            ColAlarmId.HeaderText = "报警ID";
            ColAlarmId.MinimumWidth = 6;
            ColAlarmId.Name = "ColAlarmId";
            ColAlarmId.Width = 62;
            // 
            // ColLevel
            // 
            ColLevel.DataPropertyName = "Level";
            ColLevel.HeaderText = "等级";
            ColLevel.MinimumWidth = 6;
            ColLevel.Name = "ColLevel";
            ColLevel.ReadOnly = true;
            ColLevel.Width = 60;
            // 
            // ColTitle
            // 
            ColTitle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            ColTitle.DataPropertyName = "Title";
            dataGridViewCellStyle3.Format = "G";
            dataGridViewCellStyle3.NullValue = null;
            ColTitle.DefaultCellStyle = dataGridViewCellStyle3;
            ColTitle.HeaderText = "报警信息";
            ColTitle.MinimumWidth = 6;
            ColTitle.Name = "ColTitle";
            ColTitle.ReadOnly = true;
            ColTitle.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColCreationTime
            // 
            ColCreationTime.DataPropertyName = "Count";
            ColCreationTime.HeaderText = "报警次数";
            ColCreationTime.MinimumWidth = 6;
            ColCreationTime.Name = "ColCreationTime";
            ColCreationTime.ReadOnly = true;
            ColCreationTime.Width = 125;
            // 
            // ColResetTime
            // 
            ColResetTime.DataPropertyName = "Ratio";
            dataGridViewCellStyle4.Format = "0.00%";
            ColResetTime.DefaultCellStyle = dataGridViewCellStyle4;
            ColResetTime.HeaderText = "报警比例";
            ColResetTime.MinimumWidth = 6;
            ColResetTime.Name = "ColResetTime";
            ColResetTime.ReadOnly = true;
            ColResetTime.Width = 125;
            // 
            // ColCost
            // 
            ColCost.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            ColCost.DataPropertyName = "Cost";
            dataGridViewCellStyle5.Format = "d\\.hh\\:mm\\:ss";
            ColCost.DefaultCellStyle = dataGridViewCellStyle5;
            ColCost.HeaderText = "总耗时(d.hh:mm:ss)";
            ColCost.MinimumWidth = 60;
            ColCost.Name = "ColCost";
            ColCost.ReadOnly = true;
            ColCost.Width = 218;
            // 
            // tlpHeader
            // 
            tlpHeader.ColumnCount = 7;
            tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 109F));
            tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 275F));
            tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 109F));
            tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 275F));
            tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 225F));
            tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpHeader.Controls.Add(label2, 0, 0);
            tlpHeader.Controls.Add(dtpStartTime, 1, 0);
            tlpHeader.Controls.Add(label3, 2, 0);
            tlpHeader.Controls.Add(BtnSearch, 5, 0);
            tlpHeader.Controls.Add(dtpEndTime, 3, 0);
            tlpHeader.Controls.Add(BtnChart, 6, 0);
            tlpHeader.Controls.Add(TxtFilter, 4, 0);
            tlpHeader.Dock = System.Windows.Forms.DockStyle.Top;
            tlpHeader.Location = new System.Drawing.Point(0, 0);
            tlpHeader.Margin = new System.Windows.Forms.Padding(5);
            tlpHeader.Name = "tlpHeader";
            tlpHeader.RowCount = 1;
            tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpHeader.Size = new System.Drawing.Size(1275, 42);
            tlpHeader.TabIndex = 12;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Dock = System.Windows.Forms.DockStyle.Fill;
            label2.Location = new System.Drawing.Point(5, 5);
            label2.Margin = new System.Windows.Forms.Padding(5);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(99, 32);
            label2.TabIndex = 1;
            label2.Text = "开始:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dtpStartTime
            // 
            dtpStartTime.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dtpStartTime.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            dtpStartTime.Location = new System.Drawing.Point(114, 6);
            dtpStartTime.Margin = new System.Windows.Forms.Padding(5);
            dtpStartTime.Name = "dtpStartTime";
            dtpStartTime.Size = new System.Drawing.Size(265, 30);
            dtpStartTime.TabIndex = 3;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Dock = System.Windows.Forms.DockStyle.Fill;
            label3.Location = new System.Drawing.Point(389, 5);
            label3.Margin = new System.Windows.Forms.Padding(5);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(99, 32);
            label3.TabIndex = 5;
            label3.Text = "结束:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BtnSearch
            // 
            BtnSearch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            BtnSearch.Location = new System.Drawing.Point(973, 2);
            BtnSearch.Margin = new System.Windows.Forms.Padding(5, 1, 5, 1);
            BtnSearch.Name = "BtnSearch";
            BtnSearch.Size = new System.Drawing.Size(140, 38);
            BtnSearch.TabIndex = 6;
            BtnSearch.Text = "查询";
            BtnSearch.UseVisualStyleBackColor = true;
            BtnSearch.Click += BtnSearch_Click;
            // 
            // dtpEndTime
            // 
            dtpEndTime.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dtpEndTime.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            dtpEndTime.Location = new System.Drawing.Point(498, 6);
            dtpEndTime.Margin = new System.Windows.Forms.Padding(5);
            dtpEndTime.Name = "dtpEndTime";
            dtpEndTime.Size = new System.Drawing.Size(265, 30);
            dtpEndTime.TabIndex = 4;
            // 
            // BtnChart
            // 
            BtnChart.Anchor = System.Windows.Forms.AnchorStyles.Left;
            BtnChart.Location = new System.Drawing.Point(1198, 2);
            BtnChart.Margin = new System.Windows.Forms.Padding(5, 1, 5, 1);
            BtnChart.Name = "BtnChart";
            BtnChart.Size = new System.Drawing.Size(106, 38);
            BtnChart.TabIndex = 6;
            BtnChart.Text = "图表";
            BtnChart.UseVisualStyleBackColor = true;
            BtnChart.Visible = false;
            // 
            // TxtFilter
            // 
            TxtFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            TxtFilter.Location = new System.Drawing.Point(773, 5);
            TxtFilter.Margin = new System.Windows.Forms.Padding(5);
            TxtFilter.Name = "TxtFilter";
            TxtFilter.Size = new System.Drawing.Size(190, 30);
            TxtFilter.TabIndex = 11;
            // 
            // UcAlarmStatistics
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(DgvMain);
            Controls.Add(tlpHeader);
            Margin = new System.Windows.Forms.Padding(6);
            Name = "UcAlarmStatistics";
            Size = new System.Drawing.Size(1275, 875);
            ((System.ComponentModel.ISupportInitialize)DgvMain).EndInit();
            tlpHeader.ResumeLayout(false);
            tlpHeader.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.DataGridView DgvMain;
        private System.Windows.Forms.TableLayoutPanel tlpHeader;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private System.Windows.Forms.DateTimePicker dtpEndTime;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button BtnSearch;
        private System.Windows.Forms.Button BtnChart;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColRowNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColPorgramNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColSubIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColAlarmId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColLevel;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColTitle;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColCreationTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColResetTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColCost;
        private System.Windows.Forms.TextBox TxtFilter;
    }
}
