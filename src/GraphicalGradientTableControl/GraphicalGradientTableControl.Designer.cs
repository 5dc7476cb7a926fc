namespace Talrelor.Console
{
    partial class GraphicalGradientTableControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private BitmapCheckBox aCheckBox;
        private BitmapCheckBox bCheckBox;
        private BitmapCheckBox cCheckBox;
        private BitmapCheckBox dCheckBox;
        private BitmapCheckBox gridLinesCheckBox;
        private BitmapCheckBox xCheckBox;
        private BitmapCheckBox yCheckBox;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphicalGradientTableControl));
            this.SuspendLayout();
            // 
            // GraphicalGradientTableControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Name = "GraphicalGradientTableControl";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GraphicalGradientTableControl_Paint);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
