namespace Garretor.Dispenser.UI.UserControls.Alarms
{
    partial class UcAlarmHistory
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcAlarmHistory));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DgvMain = new System.Windows.Forms.DataGridView();
            this.ColRowNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColPorgramNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColSubIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColAlarmId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColCreationTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColResetTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColCost = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tlpHeader = new System.Windows.Forms.TableLayoutPanel();
            this.BtnExport = new System.Windows.Forms.Button();
            this.StatisticsButton = new System.Windows.Forms.Button();
            this.CbbAlarmLevel = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.BtnSearch = new System.Windows.Forms.Button();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.CbbAlarmStatus = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.CbbAlarmType = new System.Windows.Forms.ComboBox();
            this.BtnDeleteAll = new System.Windows.Forms.Button();
            this.TxtFilter = new System.Windows.Forms.TextBox();
            this.BtnClassifyStatistics = new System.Windows.Forms.Button();
            this.panelFooter = new System.Windows.Forms.Panel();
            this.pbLoading = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.DgvMain)).BeginInit();
            this.tlpHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // DgvMain
            // 
            this.DgvMain.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 12F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DgvMain.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.DgvMain, "DgvMain");
            this.DgvMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DgvMain.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColRowNum,
            this.ColStatus,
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
            // ColStatus
            // 
            this.ColStatus.DataPropertyName = "StatusString";
            resources.ApplyResources(this.ColStatus, "ColStatus");
            this.ColStatus.Name = "ColStatus";
            this.ColStatus.ReadOnly = true;
            this.ColStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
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
            this.ColCreationTime.DataPropertyName = "CreationTime";
            dataGridViewCellStyle4.Format = "yyyy/MM/dd HH:mm:ss.fff";
            this.ColCreationTime.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.ColCreationTime, "ColCreationTime");
            this.ColCreationTime.Name = "ColCreationTime";
            this.ColCreationTime.ReadOnly = true;
            // 
            // ColResetTime
            // 
            this.ColResetTime.DataPropertyName = "ResetTime";
            dataGridViewCellStyle5.Format = "yyyy/MM/dd HH:mm:ss.fff";
            this.ColResetTime.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.ColResetTime, "ColResetTime");
            this.ColResetTime.Name = "ColResetTime";
            this.ColResetTime.ReadOnly = true;
            // 
            // ColCost
            // 
            this.ColCost.DataPropertyName = "Cost";
            dataGridViewCellStyle6.Format = "hh\\:mm\\:ss\\.fff";
            this.ColCost.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.ColCost, "ColCost");
            this.ColCost.Name = "ColCost";
            this.ColCost.ReadOnly = true;
            // 
            // tlpHeader
            // 
            resources.ApplyResources(this.tlpHeader, "tlpHeader");
            this.tlpHeader.Controls.Add(this.BtnExport, 7, 1);
            this.tlpHeader.Controls.Add(this.StatisticsButton, 8, 1);
            this.tlpHeader.Controls.Add(this.CbbAlarmLevel, 3, 1);
            this.tlpHeader.Controls.Add(this.label4, 2, 1);
            this.tlpHeader.Controls.Add(this.label1, 2, 0);
            this.tlpHeader.Controls.Add(this.label2, 0, 0);
            this.tlpHeader.Controls.Add(this.dtpStartTime, 1, 0);
            this.tlpHeader.Controls.Add(this.label3, 0, 1);
            this.tlpHeader.Controls.Add(this.BtnSearch, 6, 1);
            this.tlpHeader.Controls.Add(this.dtpEndTime, 1, 1);
            this.tlpHeader.Controls.Add(this.CbbAlarmStatus, 3, 0);
            this.tlpHeader.Controls.Add(this.label5, 4, 0);
            this.tlpHeader.Controls.Add(this.CbbAlarmType, 5, 0);
            this.tlpHeader.Controls.Add(this.BtnDeleteAll, 6, 0);
            this.tlpHeader.Controls.Add(this.TxtFilter, 4, 1);
            this.tlpHeader.Controls.Add(this.BtnClassifyStatistics, 8, 0);
            this.tlpHeader.Name = "tlpHeader";
            // 
            // BtnExport
            // 
            resources.ApplyResources(this.BtnExport, "BtnExport");
            this.BtnExport.Name = "BtnExport";
            this.BtnExport.UseVisualStyleBackColor = true;
            this.BtnExport.Click += new System.EventHandler(this.BtnExport_Click);
            // 
            // StatisticsButton
            // 
            resources.ApplyResources(this.StatisticsButton, "StatisticsButton");
            this.StatisticsButton.Name = "StatisticsButton";
            this.StatisticsButton.UseVisualStyleBackColor = true;
            this.StatisticsButton.Click += new System.EventHandler(this.StatisticsButton_Click);
            // 
            // CbbAlarmLevel
            // 
            resources.ApplyResources(this.CbbAlarmLevel, "CbbAlarmLevel");
            this.CbbAlarmLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbbAlarmLevel.FormattingEnabled = true;
            this.CbbAlarmLevel.Name = "CbbAlarmLevel";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            // CbbAlarmStatus
            // 
            resources.ApplyResources(this.CbbAlarmStatus, "CbbAlarmStatus");
            this.CbbAlarmStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbbAlarmStatus.FormattingEnabled = true;
            this.CbbAlarmStatus.Name = "CbbAlarmStatus";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // CbbAlarmType
            // 
            resources.ApplyResources(this.CbbAlarmType, "CbbAlarmType");
            this.CbbAlarmType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbbAlarmType.FormattingEnabled = true;
            this.CbbAlarmType.Name = "CbbAlarmType";
            // 
            // BtnDeleteAll
            // 
            resources.ApplyResources(this.BtnDeleteAll, "BtnDeleteAll");
            this.BtnDeleteAll.Name = "BtnDeleteAll";
            this.BtnDeleteAll.UseVisualStyleBackColor = true;
            this.BtnDeleteAll.Click += new System.EventHandler(this.BtnDeleteAll_Click);
            // 
            // TxtFilter
            // 
            resources.ApplyResources(this.TxtFilter, "TxtFilter");
            this.tlpHeader.SetColumnSpan(this.TxtFilter, 2);
            this.TxtFilter.Name = "TxtFilter";
            // 
            // BtnClassifyStatistics
            // 
            resources.ApplyResources(this.BtnClassifyStatistics, "BtnClassifyStatistics");
            this.BtnClassifyStatistics.Name = "BtnClassifyStatistics";
            this.BtnClassifyStatistics.UseVisualStyleBackColor = true;
            this.BtnClassifyStatistics.Click += new System.EventHandler(this.BtnClassifyStatistics_Click);
            // 
            // panelFooter
            // 
            resources.ApplyResources(this.panelFooter, "panelFooter");
            this.panelFooter.Name = "panelFooter";
            // 
            // pbLoading
            // 
            resources.ApplyResources(this.pbLoading, "pbLoading");
            this.pbLoading.Name = "pbLoading";
            this.pbLoading.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.pbLoading.VisibleChanged += new System.EventHandler(this.pbLoading_VisibleChanged);
            // 
            // UcAlarmHistory
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbLoading);
            this.Controls.Add(this.DgvMain);
            this.Controls.Add(this.tlpHeader);
            this.Controls.Add(this.panelFooter);
            this.Name = "UcAlarmHistory";
            ((System.ComponentModel.ISupportInitialize)(this.DgvMain)).EndInit();
            this.tlpHeader.ResumeLayout(false);
            this.tlpHeader.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView DgvMain;
        private System.Windows.Forms.TableLayoutPanel tlpHeader;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private System.Windows.Forms.DateTimePicker dtpEndTime;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button BtnSearch;
        private System.Windows.Forms.Button BtnClassifyStatistics;
        private System.Windows.Forms.ComboBox CbbAlarmStatus;
        private System.Windows.Forms.Panel panelFooter;
        private System.Windows.Forms.ComboBox CbbAlarmLevel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox CbbAlarmType;
        private System.Windows.Forms.Button BtnDeleteAll;
        private System.Windows.Forms.TextBox TxtFilter;
        private System.Windows.Forms.Button StatisticsButton;
        private System.Windows.Forms.Button BtnExport;
        private System.Windows.Forms.ProgressBar pbLoading;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColRowNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColStatus;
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
