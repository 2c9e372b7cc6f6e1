using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VoicePicker
{
    public partial class DownloadVoicesForm
    {
        private IContainer components = null;
        private Label lblTitle;
        private DataGridView dgvJobs;
        private Button btnClose;
        private DataGridViewTextBoxColumn colId;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colLanguage;
        private DataGridViewTextBoxColumn colStatus;
        private DataGridViewProgressBarColumn colProgress;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.dgvJobs = new DataGridView();
            this.colId = new DataGridViewTextBoxColumn();
            this.colName = new DataGridViewTextBoxColumn();
            this.colLanguage = new DataGridViewTextBoxColumn();
            this.colStatus = new DataGridViewTextBoxColumn();
            this.colProgress = new DataGridViewProgressBarColumn();
            this.btnClose = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvJobs)).BeginInit();
            this.SuspendLayout();

            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.lblTitle.Font = new Font("Segoe UI", 11F, FontStyle.Bold);
            this.lblTitle.Location = new Point(12, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(660, 26);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Descargando voces…";

            // 
            // dgvJobs
            // 
            this.dgvJobs.AllowUserToAddRows = false;
            this.dgvJobs.AllowUserToDeleteRows = false;
            this.dgvJobs.Anchor = ((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            this.dgvJobs.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvJobs.Columns.AddRange(new DataGridViewColumn[] {
                this.colId, this.colName, this.colLanguage, this.colStatus, this.colProgress});
            this.dgvJobs.Location = new Point(12, 38);
            this.dgvJobs.MultiSelect = false;
            this.dgvJobs.Name = "dgvJobs";
            this.dgvJobs.ReadOnly = true;
            this.dgvJobs.RowHeadersVisible = false;
            this.dgvJobs.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvJobs.Size = new Size(660, 327);
            this.dgvJobs.TabIndex = 1;

            // 
            // Columns: colId (VozID), colName (Nombre)
            // 
            this.colId.HeaderText = "VozID";
            this.colId.Name = "colId";
            this.colId.ReadOnly = true;
            this.colId.Width = 70;

            this.colName.HeaderText = "Nombre";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 80;

            // 
            // colLanguage (Idioma)
            // 
            this.colLanguage.HeaderText = "Idioma";
            this.colLanguage.Name = "colLanguage";
            this.colLanguage.ReadOnly = true;
            this.colLanguage.Width = 50;

            // 
            // colStatus (Estado) - ancho ajustado a 280
            // 
            this.colStatus.HeaderText = "Estado";
            this.colStatus.Name = "colStatus";
            this.colStatus.ReadOnly = true;
            this.colStatus.Width = 280;

            // 
            // colProgress (Progreso) - ancho ajustado a 180
            // 
            this.colProgress.HeaderText = "Progreso (%)";
            this.colProgress.Name = "colProgress";
            this.colProgress.ReadOnly = true;
            this.colProgress.Width = 180;

            // 
            // btnClose
            // 
            this.btnClose.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.btnClose.Location = new Point(572, 371);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(100, 28);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Cerrar";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);

            // 
            // DownloadVoicesForm
            // 
            this.ClientSize = new Size(684, 411);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.dgvJobs);
            this.Controls.Add(this.lblTitle);
            this.Name = "DownloadVoicesForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Descarga de voces RenmeRix";
            this.Shown += new EventHandler(this.DownloadVoicesForm_Shown);

            ((System.ComponentModel.ISupportInitialize)(this.dgvJobs)).EndInit();
            this.ResumeLayout(false);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            typeof(DataGridView).InvokeMember(
                                    "DoubleBuffered",
                                    System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                                    null,
                                    this.dgvJobs,
                                    new object[] { true });
        }
    }
}
