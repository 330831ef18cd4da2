namespace Garretor.Dispenser.UI.UserControls.Alarms
{
    partial class UcAlarmStatistics
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcAlarmStatistics));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DgvMain = new System.Windows.Forms.DataGridView();
            this.tlpHeader = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.BtnSearch = new System.Windows.Forms.Button();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.BtnChart = new System.Windows.Forms.Button();
            this.TxtFilter = new System.Windows.Forms.TextBox();
            this.ColRowNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColPorgramNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColSubIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColAlarmId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColCreationTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColResetTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColCost = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.DgvMain)).BeginInit();
            this.tlpHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // DgvMain
            // 
            resources.ApplyResources(this.DgvMain, "DgvMain");
            this.DgvMain.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 12F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DgvMain.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DgvMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DgvMain.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColRowNum,
            this.ColType,
            this.ColPorgramNum,
            this.ColSubIndex,
            this.ColAlarmId,
            this.ColLevel,
            this.ColTitle,
            this.ColCreationTime,
            this.ColResetTime,
            this.ColCost});
            this.DgvMain.Name = "DgvMain";
            this.DgvMain.RowHeadersVisible = false;
            this.DgvMain.RowTemplate.Height = 26;
            this.DgvMain.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.DgvMain.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.DgvMain_RowPrePaint);
            // 
            // tlpHeader
            // 
            resources.ApplyResources(this.tlpHeader, "tlpHeader");
            this.tlpHeader.Controls.Add(this.label2, 0, 0);
            this.tlpHeader.Controls.Add(this.dtpStartTime, 1, 0);
            this.tlpHeader.Controls.Add(this.label3, 2, 0);
            this.tlpHeader.Controls.Add(this.BtnSearch, 5, 0);
            this.tlpHeader.Controls.Add(this.dtpEndTime, 3, 0);
            this.tlpHeader.Controls.Add(this.BtnChart, 6, 0);
            this.tlpHeader.Controls.Add(this.TxtFilter, 4, 0);
            this.tlpHeader.Name = "tlpHeader";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // dtpStartTime
            // 
            resources.ApplyResources(this.dtpStartTime, "dtpStartTime");
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStartTime.Name = "dtpStartTime";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // BtnSearch
            // 
            resources.ApplyResources(this.BtnSearch, "BtnSearch");
            this.BtnSearch.Name = "BtnSearch";
            this.BtnSearch.UseVisualStyleBackColor = true;
            this.BtnSearch.Click += new System.EventHandler(this.BtnSearch_Click);
            // 
            // dtpEndTime
            // 
            resources.ApplyResources(this.dtpEndTime, "dtpEndTime");
            this.dtpEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEndTime.Name = "dtpEndTime";
            // 
            // BtnChart
            // 
            resources.ApplyResources(this.BtnChart, "BtnChart");
            this.BtnChart.Name = "BtnChart";
            this.BtnChart.UseVisualStyleBackColor = true;
            // 
            // TxtFilter
            // 
            resources.ApplyResources(this.TxtFilter, "TxtFilter");
            this.TxtFilter.Name = "TxtFilter";
            // 
            // ColRowNum
            // 
            this.ColRowNum.DataPropertyName = "RowNum";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColRowNum.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.ColRowNum, "ColRowNum");
            this.ColRowNum.Name = "ColRowNum";
            this.ColRowNum.ReadOnly = true;
            this.ColRowNum.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColRowNum.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColType
            // 
            this.ColType.DataPropertyName = "Type";
            resources.ApplyResources(this.ColType, "ColType");
            this.ColType.Name = "ColType";
            this.ColType.ReadOnly = true;
            // 
            // ColPorgramNum
            // 
            this.ColPorgramNum.DataPropertyName = "PorgramNum";
            resources.ApplyResources(this.ColPorgramNum, "ColPorgramNum");
            this.ColPorgramNum.Name = "ColPorgramNum";
            this.ColPorgramNum.ReadOnly = true;
            // 
            // ColSubIndex
            // 
            this.ColSubIndex.DataPropertyName = "SubIndex";
            resources.ApplyResources(this.ColSubIndex, "ColSubIndex");
            this.ColSubIndex.Name = "ColSubIndex";
            this.ColSubIndex.ReadOnly = true;
            // 
            // ColAlarmId
            // 
            this.ColAlarmId.DataPropertyName = "AlarmId";
            resources.ApplyResources(this.ColAlarmId, "ColAlarmId");
            this.ColAlarmId.Name = "ColAlarmId";
            // 
            // ColLevel
            // 
            this.ColLevel.DataPropertyName = "Level";
            resources.ApplyResources(this.ColLevel, "ColLevel");
            this.ColLevel.Name = "ColLevel";
            this.ColLevel.ReadOnly = true;
            // 
            // ColTitle
            // 
            this.ColTitle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColTitle.DataPropertyName = "Title";
            dataGridViewCellStyle3.Format = "G";
            dataGridViewCellStyle3.NullValue = null;
            this.ColTitle.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.ColTitle, "ColTitle");
            this.ColTitle.Name = "ColTitle";
            this.ColTitle.ReadOnly = true;
            this.ColTitle.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColCreationTime
            // 
            this.ColCreationTime.DataPropertyName = "Count";
            resources.ApplyResources(this.ColCreationTime, "ColCreationTime");
            this.ColCreationTime.Name = "ColCreationTime";
            this.ColCreationTime.ReadOnly = true;
            // 
            // ColResetTime
            // 
            this.ColResetTime.DataPropertyName = "Ratio";
            dataGridViewCellStyle4.Format = "0.00%";
            this.ColResetTime.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.ColResetTime, "ColResetTime");
            this.ColResetTime.Name = "ColResetTime";
            this.ColResetTime.ReadOnly = true;
            // 
            // ColCost
            // 
            this.ColCost.DataPropertyName = "Cost";
            dataGridViewCellStyle5.Format = "d\\.hh\\:mm\\:ss";
            this.ColCost.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.ColCost, "ColCost");
            this.ColCost.Name = "ColCost";
            this.ColCost.ReadOnly = true;
            // 
            // UcAlarmStatistics
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DgvMain);
            this.Controls.Add(this.tlpHeader);
            this.Name = "UcAlarmStatistics";
            ((System.ComponentModel.ISupportInitialize)(this.DgvMain)).EndInit();
            this.tlpHeader.ResumeLayout(false);
            this.tlpHeader.PerformLayout();
            this.ResumeLayout(false);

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
        private System.Windows.Forms.TextBox TxtFilter;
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
    }
}
