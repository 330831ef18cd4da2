namespace Garretor.Dispenser.UI.UserControls.Alarms
{
    partial class UcAlarmEdit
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcAlarmEdit));
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.dvData = new System.Windows.Forms.DataGridView();
            this.colId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colPorgramNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSubIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colALCD = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colTitleCN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTitleEN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescribeCN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescribeEN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCategory = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dvData)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.btnAdd);
            this.pnlHeader.Controls.Add(this.btnSave);
            this.pnlHeader.Controls.Add(this.btnDelete);
            this.pnlHeader.Controls.Add(this.btnImport);
            resources.ApplyResources(this.pnlHeader, "pnlHeader");
            this.pnlHeader.Name = "pnlHeader";
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.Button_Click);
            // 
            // dvData
            // 
            this.dvData.AllowUserToAddRows = false;
            this.dvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colId,
            this.colType,
            this.colPorgramNum,
            this.colSubIndex,
            this.colALCD,
            this.colTitleCN,
            this.colTitleEN,
            this.colDescribeCN,
            this.colDescribeEN,
            this.colCategory});
            resources.ApplyResources(this.dvData, "dvData");
            this.dvData.MultiSelect = false;
            this.dvData.Name = "dvData";
            this.dvData.RowHeadersVisible = false;
            this.dvData.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dvDataError);
            // 
            // colId
            // 
            this.colId.DataPropertyName = "Id";
            resources.ApplyResources(this.colId, "colId");
            this.colId.Name = "colId";
            // 
            // colType
            // 
            this.colType.CellTemplate = new KeyValueComboBoxCell();
            this.colType.DataPropertyName = "Type";
            this.colType.DisplayMember = "Key";
            this.colType.ValueMember = "Value";
            resources.ApplyResources(this.colType, "colType");
            this.colType.Name = "colType";
            // 
            // colPorgramNum
            // 
            this.colPorgramNum.DataPropertyName = "PorgramNum";
            resources.ApplyResources(this.colPorgramNum, "colPorgramNum");
            this.colPorgramNum.Name = "colPorgramNum";
            // 
            // colSubIndex
            // 
            this.colSubIndex.DataPropertyName = "SubIndex";
            resources.ApplyResources(this.colSubIndex, "colSubIndex");
            this.colSubIndex.Name = "colSubIndex";
            // 
            // colALCD
            // 
            this.colALCD.CellTemplate = new KeyValueComboBoxCell();
            this.colALCD.DataPropertyName = "ALCD";
            this.colALCD.DisplayMember = "Key";
            this.colALCD.ValueMember = "Value";
            resources.ApplyResources(this.colALCD, "colALCD");
            this.colALCD.Name = "colALCD";
            // 
            // colTitleCN
            // 
            this.colTitleCN.DataPropertyName = "TitleCN";
            resources.ApplyResources(this.colTitleCN, "colTitleCN");
            this.colTitleCN.Name = "colTitleCN";
            // 
            // colTitleEN
            // 
            this.colTitleEN.DataPropertyName = "TitleEN";
            resources.ApplyResources(this.colTitleEN, "colTitleEN");
            this.colTitleEN.Name = "colTitleEN";
            // 
            // colDescribeCN
            // 
            this.colDescribeCN.DataPropertyName = "DescribeCN";
            resources.ApplyResources(this.colDescribeCN, "colDescribeCN");
            this.colDescribeCN.Name = "colDescribeCN";
            // 
            // colDescribeEN
            // 
            this.colDescribeEN.DataPropertyName = "DescribeEN";
            resources.ApplyResources(this.colDescribeEN, "colDescribeEN");
            this.colDescribeEN.Name = "colDescribeEN";
            // 
            // colCategory
            // 
            this.colCategory.DataPropertyName = "Category";
            resources.ApplyResources(this.colCategory, "colCategory");
            this.colCategory.Name = "colCategory";
            // 
            // UcAlarmEdit
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dvData);
            this.Controls.Add(this.pnlHeader);
            this.Name = "UcAlarmEdit";
            this.Load += new System.EventHandler(this.UcAlarmEdit_Load);
            this.pnlHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dvData)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.DataGridView dvData;
        private System.Windows.Forms.DataGridViewTextBoxColumn colId;
        private System.Windows.Forms.DataGridViewComboBoxColumn colType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPorgramNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSubIndex;
        private System.Windows.Forms.DataGridViewComboBoxColumn colALCD;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTitleCN;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTitleEN;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescribeCN;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescribeEN;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCategory;
    }
}
