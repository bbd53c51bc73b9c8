namespace OCalcLE_Wizard {
    partial class OCalcLE_WizardForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.oCalcLE_Control1 = new OCalcLE_Test.OCalcLE_Control();
            this.SuspendLayout();
            // 
            // oCalcLE_Control1
            // 
            this.oCalcLE_Control1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.oCalcLE_Control1.Location = new System.Drawing.Point(0, 0);
            this.oCalcLE_Control1.Name = "oCalcLE_Control1";
            this.oCalcLE_Control1.Size = new System.Drawing.Size(646, 572);
            this.oCalcLE_Control1.TabIndex = 0;
            // 
            // OCalcLE_WizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(646, 572);
            this.Controls.Add(this.oCalcLE_Control1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "OCalcLE_WizardForm";
            this.Text = "OCalcLE_WizardForm";
            this.Load += new System.EventHandler(this.OCalcLE_WizardForm_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
