namespace QuaroVan
{
    partial class frmMain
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

        private void InitializeComponent()
        {
            this.lblCondominio = new System.Windows.Forms.Label();
            this.cmbCondominios = new System.Windows.Forms.ComboBox();
            this.btnConsultar = new System.Windows.Forms.Button();
            this.dtStart = new System.Windows.Forms.DateTimePicker();
            this.dtEnd = new System.Windows.Forms.DateTimePicker();
            this.rdFraccao = new System.Windows.Forms.RadioButton();
            this.rdEntidade = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dtEndReport = new System.Windows.Forms.DateTimePicker();
            this.btnReport = new System.Windows.Forms.Button();
            this.dtStartReport = new System.Windows.Forms.DateTimePicker();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCondominio
            // 
            this.lblCondominio.AutoSize = true;
            this.lblCondominio.Location = new System.Drawing.Point(12, 9);
            this.lblCondominio.Name = "lblCondominio";
            this.lblCondominio.Size = new System.Drawing.Size(67, 13);
            this.lblCondominio.TabIndex = 5;
            this.lblCondominio.Text = "Condomínio:";
            // 
            // cmbCondominios
            // 
            this.cmbCondominios.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCondominios.FormattingEnabled = true;
            this.cmbCondominios.Location = new System.Drawing.Point(85, 6);
            this.cmbCondominios.Name = "cmbCondominios";
            this.cmbCondominios.Size = new System.Drawing.Size(596, 21);
            this.cmbCondominios.TabIndex = 4;
            // 
            // btnConsultar
            // 
            this.btnConsultar.Location = new System.Drawing.Point(307, 37);
            this.btnConsultar.Name = "btnConsultar";
            this.btnConsultar.Size = new System.Drawing.Size(75, 23);
            this.btnConsultar.TabIndex = 6;
            this.btnConsultar.Text = "Consultar";
            this.btnConsultar.UseVisualStyleBackColor = true;
            this.btnConsultar.Click += new System.EventHandler(this.btnConsultar_Click);
            // 
            // dtStart
            // 
            this.dtStart.CustomFormat = "";
            this.dtStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtStart.Location = new System.Drawing.Point(85, 36);
            this.dtStart.Name = "dtStart";
            this.dtStart.Size = new System.Drawing.Size(97, 20);
            this.dtStart.TabIndex = 7;
            // 
            // dtEnd
            // 
            this.dtEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtEnd.Location = new System.Drawing.Point(200, 36);
            this.dtEnd.Name = "dtEnd";
            this.dtEnd.Size = new System.Drawing.Size(101, 20);
            this.dtEnd.TabIndex = 7;
            // 
            // rdFraccao
            // 
            this.rdFraccao.AutoSize = true;
            this.rdFraccao.Checked = true;
            this.rdFraccao.Location = new System.Drawing.Point(6, 19);
            this.rdFraccao.Name = "rdFraccao";
            this.rdFraccao.Size = new System.Drawing.Size(64, 17);
            this.rdFraccao.TabIndex = 9;
            this.rdFraccao.TabStop = true;
            this.rdFraccao.Text = "Fracção";
            this.rdFraccao.UseVisualStyleBackColor = true;
            // 
            // rdEntidade
            // 
            this.rdEntidade.AutoSize = true;
            this.rdEntidade.Location = new System.Drawing.Point(76, 19);
            this.rdEntidade.Name = "rdEntidade";
            this.rdEntidade.Size = new System.Drawing.Size(67, 17);
            this.rdEntidade.TabIndex = 9;
            this.rdEntidade.TabStop = true;
            this.rdEntidade.Text = "Entidade";
            this.rdEntidade.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdFraccao);
            this.groupBox1.Controls.Add(this.rdEntidade);
            this.groupBox1.Location = new System.Drawing.Point(85, 73);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(159, 52);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Agrupar por";
            // 
            // dtEndReport
            // 
            this.dtEndReport.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtEndReport.Location = new System.Drawing.Point(200, 144);
            this.dtEndReport.Name = "dtEndReport";
            this.dtEndReport.Size = new System.Drawing.Size(101, 20);
            this.dtEndReport.TabIndex = 7;
            // 
            // btnReport
            // 
            this.btnReport.Location = new System.Drawing.Point(307, 141);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new System.Drawing.Size(100, 23);
            this.btnReport.TabIndex = 6;
            this.btnReport.Text = "Relatório Caixa";
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // dtStartReport
            // 
            this.dtStartReport.CustomFormat = "";
            this.dtStartReport.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtStartReport.Location = new System.Drawing.Point(85, 144);
            this.dtStartReport.Name = "dtStartReport";
            this.dtStartReport.Size = new System.Drawing.Size(97, 20);
            this.dtStartReport.TabIndex = 7;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(711, 185);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.dtEndReport);
            this.Controls.Add(this.dtEnd);
            this.Controls.Add(this.dtStartReport);
            this.Controls.Add(this.dtStart);
            this.Controls.Add(this.btnReport);
            this.Controls.Add(this.btnConsultar);
            this.Controls.Add(this.lblCondominio);
            this.Controls.Add(this.cmbCondominios);
            this.Name = "frmMain";
            this.Text = "Conta corrente actas";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lblCondominio;
        private System.Windows.Forms.ComboBox cmbCondominios;
        private System.Windows.Forms.Button btnConsultar;
        private System.Windows.Forms.DateTimePicker dtStart;
        private System.Windows.Forms.DateTimePicker dtEnd;
        private System.Windows.Forms.RadioButton rdFraccao;
        private System.Windows.Forms.RadioButton rdEntidade;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DateTimePicker dtEndReport;
        private System.Windows.Forms.Button btnReport;
        private System.Windows.Forms.DateTimePicker dtStartReport;
    }
}
