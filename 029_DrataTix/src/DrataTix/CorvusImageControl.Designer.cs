namespace DrataTix
{
    partial class CorvusImageControl
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CorvusImageControl));
            this.panelModeButtons = new System.Windows.Forms.Panel();
            this.buttonMeasureAngle = new System.Windows.Forms.Button();
            this.buttonConductorDiam = new System.Windows.Forms.Button();
            this.buttonMeasureArbitrary = new System.Windows.Forms.Button();
            this.buttonMeasureHeight = new System.Windows.Forms.Button();
            this.buttonCalibrate = new System.Windows.Forms.Button();
            this.listBoxZoom = new System.Windows.Forms.ListBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownFile = new System.Windows.Forms.ToolStripDropDownButton();
            this.saveImageAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyImageToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyViewportToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setTargetTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeCurrentImagesTargetTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayEXIFInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groundlineOffsetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewDropdown = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripButtonMagnify = new System.Windows.Forms.ToolStripButton();
            this.toolBarMagMult = new System.Windows.Forms.ToolStripDropDownButton();
            this.offToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.xToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSmoothing = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonReload = new System.Windows.Forms.ToolStripButton();
            this.showLabelBackgroundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHideLabelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonZoomToFit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonBright = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDim = new System.Windows.Forms.ToolStripButton();
            this.invertButtom = new System.Windows.Forms.ToolStripButton();
            this.buttonGrayscale = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonContrast = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButtonRotate = new System.Windows.Forms.ToolStripDropDownButton();
            this.clockwise90ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.counterClockwise90ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelMagnify = new System.Windows.Forms.Panel();
            this.thumbnailsListBox = new System.Windows.Forms.ListBox();
            this.thumbnail = new CorvusThumbnail();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.panelModeButtons.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelModeButtons
            // 
            this.panelModeButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.panelModeButtons.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelModeButtons.Controls.Add(this.buttonMeasureAngle);
            this.panelModeButtons.Controls.Add(this.buttonConductorDiam);
            this.panelModeButtons.Controls.Add(this.buttonMeasureArbitrary);
            this.panelModeButtons.Controls.Add(this.buttonMeasureHeight);
            this.panelModeButtons.Controls.Add(this.buttonCalibrate);
            this.panelModeButtons.Location = new System.Drawing.Point(644, 452);
            this.panelModeButtons.Name = "panelModeButtons";
            this.panelModeButtons.Size = new System.Drawing.Size(78, 122);
            this.panelModeButtons.TabIndex = 0;
            this.panelModeButtons.Paint += new System.Windows.Forms.PaintEventHandler(this.panelModeButtons_Paint);
            // 
            // buttonMeasureAngle
            // 
            this.buttonMeasureAngle.Location = new System.Drawing.Point(4, 93);
            this.buttonMeasureAngle.Name = "buttonMeasureAngle";
            this.buttonMeasureAngle.Size = new System.Drawing.Size(67, 20);
            this.buttonMeasureAngle.TabIndex = 4;
            this.buttonMeasureAngle.TabStop = false;
            this.buttonMeasureAngle.Text = "Angle";
            this.buttonMeasureAngle.UseVisualStyleBackColor = true;
            this.buttonMeasureAngle.Click += new System.EventHandler(this.buttonMeasureAngle_Click);
            // 
            // buttonConductorDiam
            // 
            this.buttonConductorDiam.Location = new System.Drawing.Point(3, 71);
            this.buttonConductorDiam.Name = "buttonConductorDiam";
            this.buttonConductorDiam.Size = new System.Drawing.Size(67, 20);
            this.buttonConductorDiam.TabIndex = 3;
            this.buttonConductorDiam.TabStop = false;
            this.buttonConductorDiam.Text = "Cond Diam";
            this.buttonConductorDiam.UseVisualStyleBackColor = true;
            this.buttonConductorDiam.Click += new System.EventHandler(this.buttonConductorDiam_Click);
            // 
            // buttonMeasureArbitrary
            // 
            this.buttonMeasureArbitrary.Location = new System.Drawing.Point(3, 49);
            this.buttonMeasureArbitrary.Name = "buttonMeasureArbitrary";
            this.buttonMeasureArbitrary.Size = new System.Drawing.Size(67, 20);
            this.buttonMeasureArbitrary.TabIndex = 2;
            this.buttonMeasureArbitrary.TabStop = false;
            this.buttonMeasureArbitrary.Text = "Arbitrary";
            this.buttonMeasureArbitrary.UseVisualStyleBackColor = true;
            this.buttonMeasureArbitrary.Click += new System.EventHandler(this.buttonMeasureArbitrary_Click);
            // 
            // buttonMeasureHeight
            // 
            this.buttonMeasureHeight.Location = new System.Drawing.Point(3, 27);
            this.buttonMeasureHeight.Name = "buttonMeasureHeight";
            this.buttonMeasureHeight.Size = new System.Drawing.Size(67, 20);
            this.buttonMeasureHeight.TabIndex = 1;
            this.buttonMeasureHeight.TabStop = false;
            this.buttonMeasureHeight.Text = "Height";
            this.buttonMeasureHeight.UseVisualStyleBackColor = true;
            this.buttonMeasureHeight.Click += new System.EventHandler(this.buttonMeasureHeight_Click);
            // 
            // buttonCalibrate
            // 
            this.buttonCalibrate.Location = new System.Drawing.Point(3, 5);
            this.buttonCalibrate.Name = "buttonCalibrate";
            this.buttonCalibrate.Size = new System.Drawing.Size(67, 20);
            this.buttonCalibrate.TabIndex = 0;
            this.buttonCalibrate.TabStop = false;
            this.buttonCalibrate.Text = "Calibrate";
            this.buttonCalibrate.UseVisualStyleBackColor = true;
            this.buttonCalibrate.Click += new System.EventHandler(this.buttonCalibrate_Click);
            // 
            // listBoxZoom
            // 
            this.listBoxZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxZoom.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxZoom.FormattingEnabled = true;
            this.listBoxZoom.IntegralHeight = false;
            this.listBoxZoom.ItemHeight = 12;
            this.listBoxZoom.Location = new System.Drawing.Point(727, 452);
            this.listBoxZoom.Name = "listBoxZoom";
            this.listBoxZoom.Size = new System.Drawing.Size(44, 122);
            this.listBoxZoom.TabIndex = 4;
            this.listBoxZoom.TabStop = false;
            this.listBoxZoom.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listBoxZoom_MouseClick);
            this.listBoxZoom.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxZoom_DrawItem);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownFile,
            this.viewDropdown,
            this.toolStripSeparator3,
            this.toolStripButtonZoomToFit,
            this.toolStripButtonBright,
            this.toolStripButtonDim,
            this.invertButtom,
            this.buttonGrayscale,
            this.toolStripButtonContrast,
            this.toolStripButton2,
            this.toolStripDropDownButtonRotate});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(778, 25);
            this.toolStrip1.TabIndex = 5;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripDropDownFile
            // 
            this.toolStripDropDownFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveImageAsToolStripMenuItem,
            this.copyImageToClipboardToolStripMenuItem,
            this.copyViewportToClipboardToolStripMenuItem,
            this.setTargetTypeToolStripMenuItem,
            this.changeCurrentImagesTargetTypeToolStripMenuItem,
            this.displayEXIFInformationToolStripMenuItem,
            this.groundlineOffsetToolStripMenuItem});
            this.toolStripDropDownFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownFile.Image")));
            this.toolStripDropDownFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownFile.Name = "toolStripDropDownFile";
            this.toolStripDropDownFile.Size = new System.Drawing.Size(53, 22);
            this.toolStripDropDownFile.Text = "&Image";
            this.toolStripDropDownFile.DropDownOpened += new System.EventHandler(this.toolStripDropDownFile_DropDownOpened);
            // 
            // saveImageAsToolStripMenuItem
            // 
            this.saveImageAsToolStripMenuItem.Name = "saveImageAsToolStripMenuItem";
            this.saveImageAsToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.saveImageAsToolStripMenuItem.Text = "Save Image As...";
            this.saveImageAsToolStripMenuItem.Click += new System.EventHandler(this.saveImageAsToolStripMenuItem_Click);
            // 
            // copyImageToClipboardToolStripMenuItem
            // 
            this.copyImageToClipboardToolStripMenuItem.Name = "copyImageToClipboardToolStripMenuItem";
            this.copyImageToClipboardToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.copyImageToClipboardToolStripMenuItem.Text = "Copy Image to Clipboard";
            this.copyImageToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyImageToClipboardToolStripMenuItem_Click);
            // 
            // copyViewportToClipboardToolStripMenuItem
            // 
            this.copyViewportToClipboardToolStripMenuItem.Name = "copyViewportToClipboardToolStripMenuItem";
            this.copyViewportToClipboardToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.copyViewportToClipboardToolStripMenuItem.Text = "Copy &Viewport to Clipboard";
            this.copyViewportToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyViewportToClipboardToolStripMenuItem_Click);
            // 
            // setTargetTypeToolStripMenuItem
            // 
            this.setTargetTypeToolStripMenuItem.Name = "setTargetTypeToolStripMenuItem";
            this.setTargetTypeToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.setTargetTypeToolStripMenuItem.Text = "Set Default &Target Type";
            this.setTargetTypeToolStripMenuItem.Click += new System.EventHandler(this.setTargetTypeToolStripMenuItem_Click);
            // 
            // changeCurrentImagesTargetTypeToolStripMenuItem
            // 
            this.changeCurrentImagesTargetTypeToolStripMenuItem.Name = "changeCurrentImagesTargetTypeToolStripMenuItem";
            this.changeCurrentImagesTargetTypeToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.changeCurrentImagesTargetTypeToolStripMenuItem.Text = "Change Current Image\'s Tar&get Type";
            this.changeCurrentImagesTargetTypeToolStripMenuItem.Click += new System.EventHandler(this.changeCurrentImagesTargetTypeToolStripMenuItem_Click);
            // 
            // displayEXIFInformationToolStripMenuItem
            // 
            this.displayEXIFInformationToolStripMenuItem.Name = "displayEXIFInformationToolStripMenuItem";
            this.displayEXIFInformationToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.displayEXIFInformationToolStripMenuItem.Text = "Display E&XIF Information";
            this.displayEXIFInformationToolStripMenuItem.Click += new System.EventHandler(this.displayEXIFInformationToolStripMenuItem_Click);
            // 
            // groundlineOffsetToolStripMenuItem
            // 
            this.groundlineOffsetToolStripMenuItem.Name = "groundlineOffsetToolStripMenuItem";
            this.groundlineOffsetToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.groundlineOffsetToolStripMenuItem.Text = "Groundline &Offset";
            this.groundlineOffsetToolStripMenuItem.Click += new System.EventHandler(this.groundlineOffsetToolStripMenuItem_Click);
            // 
            // viewDropdown
            // 
            this.viewDropdown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.viewDropdown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonMagnify,
            this.toolBarMagMult,
            this.toolStripSeparator2,
            this.toolStripButtonSmoothing,
            this.toolStripSeparator1,
            this.toolStripButtonReload,
            this.toolStripMenuItem1,
            this.showHideLabelsToolStripMenuItem,
            this.showLabelBackgroundToolStripMenuItem});
            this.viewDropdown.Image = ((System.Drawing.Image)(resources.GetObject("viewDropdown.Image")));
            this.viewDropdown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.viewDropdown.Name = "viewDropdown";
            this.viewDropdown.Size = new System.Drawing.Size(45, 22);
            this.viewDropdown.Text = "&View";
            // 
            // toolStripButtonMagnify
            // 
            this.toolStripButtonMagnify.CheckOnClick = true;
            this.toolStripButtonMagnify.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonMagnify.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMagnify.Image")));
            this.toolStripButtonMagnify.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonMagnify.Name = "toolStripButtonMagnify";
            this.toolStripButtonMagnify.Size = new System.Drawing.Size(62, 19);
            this.toolStripButtonMagnify.Text = "&Magnifier";
            this.toolStripButtonMagnify.Click += new System.EventHandler(this.toolStripButtonMagnify_Click);
            // 
            // toolBarMagMult
            // 
            this.toolBarMagMult.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolBarMagMult.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.offToolStripMenuItem,
            this.xToolStripMenuItem,
            this.xToolStripMenuItem1,
            this.xToolStripMenuItem2,
            this.toolStripMenuItem2});
            this.toolBarMagMult.Image = ((System.Drawing.Image)(resources.GetObject("toolBarMagMult.Image")));
            this.toolBarMagMult.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBarMagMult.Name = "toolBarMagMult";
            this.toolBarMagMult.Size = new System.Drawing.Size(104, 19);
            this.toolBarMagMult.Text = "&X Magnification";
            // 
            // offToolStripMenuItem
            // 
            this.offToolStripMenuItem.Name = "offToolStripMenuItem";
            this.offToolStripMenuItem.Size = new System.Drawing.Size(87, 22);
            this.offToolStripMenuItem.Text = "&1X";
            this.offToolStripMenuItem.Click += new System.EventHandler(this.mult1x_Click);
            // 
            // xToolStripMenuItem
            // 
            this.xToolStripMenuItem.Name = "xToolStripMenuItem";
            this.xToolStripMenuItem.Size = new System.Drawing.Size(87, 22);
            this.xToolStripMenuItem.Text = "&2X";
            this.xToolStripMenuItem.Click += new System.EventHandler(this.mult2x_Click);
            // 
            // xToolStripMenuItem1
            // 
            this.xToolStripMenuItem1.Name = "xToolStripMenuItem1";
            this.xToolStripMenuItem1.Size = new System.Drawing.Size(87, 22);
            this.xToolStripMenuItem1.Text = "&3X";
            this.xToolStripMenuItem1.Click += new System.EventHandler(this.mult3x_Click);
            // 
            // xToolStripMenuItem2
            // 
            this.xToolStripMenuItem2.Name = "xToolStripMenuItem2";
            this.xToolStripMenuItem2.Size = new System.Drawing.Size(87, 22);
            this.xToolStripMenuItem2.Text = "&4X";
            this.xToolStripMenuItem2.Click += new System.EventHandler(this.mult4x_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(87, 22);
            this.toolStripMenuItem2.Text = "&5X";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.mult5x_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(198, 6);
            // 
            // toolStripButtonSmoothing
            // 
            this.toolStripButtonSmoothing.Checked = true;
            this.toolStripButtonSmoothing.CheckOnClick = true;
            this.toolStripButtonSmoothing.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonSmoothing.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSmoothing.Image")));
            this.toolStripButtonSmoothing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSmoothing.Name = "toolStripButtonSmoothing";
            this.toolStripButtonSmoothing.Size = new System.Drawing.Size(69, 20);
            this.toolStripButtonSmoothing.Text = "&Smooth";
            this.toolStripButtonSmoothing.Click += new System.EventHandler(this.toolStripButtonSmoothing_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(198, 6);
            // 
            // toolStripButtonReload
            // 
            this.toolStripButtonReload.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonReload.Image")));
            this.toolStripButtonReload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonReload.Name = "toolStripButtonReload";
            this.toolStripButtonReload.Size = new System.Drawing.Size(55, 20);
            this.toolStripButtonReload.Text = "&Reset";
            this.toolStripButtonReload.Click += new System.EventHandler(this.toolStripButtonReload_Click);
            // 
            // showLabelBackgroundToolStripMenuItem
            // 
            this.showLabelBackgroundToolStripMenuItem.Checked = true;
            this.showLabelBackgroundToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showLabelBackgroundToolStripMenuItem.Name = "showLabelBackgroundToolStripMenuItem";
            this.showLabelBackgroundToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.showLabelBackgroundToolStripMenuItem.Text = "Show Label Background";
            this.showLabelBackgroundToolStripMenuItem.Click += new System.EventHandler(this.showLabelBackgroundToolStripMenuItem_Click);
            // 
            // showHideLabelsToolStripMenuItem
            // 
            this.showHideLabelsToolStripMenuItem.Checked = true;
            this.showHideLabelsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showHideLabelsToolStripMenuItem.Name = "showHideLabelsToolStripMenuItem";
            this.showHideLabelsToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.showHideLabelsToolStripMenuItem.Text = "Show Labels";
            this.showHideLabelsToolStripMenuItem.Click += new System.EventHandler(this.showHideLabelsToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonZoomToFit
            // 
            this.toolStripButtonZoomToFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonZoomToFit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonZoomToFit.Image")));
            this.toolStripButtonZoomToFit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonZoomToFit.Name = "toolStripButtonZoomToFit";
            this.toolStripButtonZoomToFit.Size = new System.Drawing.Size(75, 22);
            this.toolStripButtonZoomToFit.Text = "&Zoom To Fit";
            this.toolStripButtonZoomToFit.Click += new System.EventHandler(this.toolStripButtonZoomToFit_Click);
            // 
            // toolStripButtonBright
            // 
            this.toolStripButtonBright.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonBright.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonBright.Image")));
            this.toolStripButtonBright.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonBright.Name = "toolStripButtonBright";
            this.toolStripButtonBright.Size = new System.Drawing.Size(43, 22);
            this.toolStripButtonBright.Text = "&Bright";
            this.toolStripButtonBright.Click += new System.EventHandler(this.toolStripButtonBright_Click);
            // 
            // toolStripButtonDim
            // 
            this.toolStripButtonDim.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonDim.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDim.Image")));
            this.toolStripButtonDim.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDim.Name = "toolStripButtonDim";
            this.toolStripButtonDim.Size = new System.Drawing.Size(33, 22);
            this.toolStripButtonDim.Text = "&Dim";
            this.toolStripButtonDim.Click += new System.EventHandler(this.toolStripButtonDim_Click);
            // 
            // invertButtom
            // 
            this.invertButtom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.invertButtom.Image = ((System.Drawing.Image)(resources.GetObject("invertButtom.Image")));
            this.invertButtom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.invertButtom.Name = "invertButtom";
            this.invertButtom.Size = new System.Drawing.Size(41, 22);
            this.invertButtom.Text = "In&vert";
            this.invertButtom.Click += new System.EventHandler(this.invertButtom_Click);
            // 
            // buttonGrayscale
            // 
            this.buttonGrayscale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonGrayscale.Image = ((System.Drawing.Image)(resources.GetObject("buttonGrayscale.Image")));
            this.buttonGrayscale.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonGrayscale.Name = "buttonGrayscale";
            this.buttonGrayscale.Size = new System.Drawing.Size(61, 22);
            this.buttonGrayscale.Text = "&Grayscale";
            this.buttonGrayscale.Click += new System.EventHandler(this.buttonGrayscale_Click);
            // 
            // toolStripButtonContrast
            // 
            this.toolStripButtonContrast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonContrast.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonContrast.Image")));
            this.toolStripButtonContrast.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonContrast.Name = "toolStripButtonContrast";
            this.toolStripButtonContrast.Size = new System.Drawing.Size(49, 22);
            this.toolStripButtonContrast.Text = "Contr&+";
            this.toolStripButtonContrast.Click += new System.EventHandler(this.toolStripButtonContrast_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(46, 22);
            this.toolStripButton2.Text = "Contr&-";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripDropDownButtonRotate
            // 
            this.toolStripDropDownButtonRotate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonRotate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clockwise90ToolStripMenuItem,
            this.counterClockwise90ToolStripMenuItem});
            this.toolStripDropDownButtonRotate.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonRotate.Image")));
            this.toolStripDropDownButtonRotate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonRotate.Name = "toolStripDropDownButtonRotate";
            this.toolStripDropDownButtonRotate.Size = new System.Drawing.Size(54, 22);
            this.toolStripDropDownButtonRotate.Text = "R&otate";
            // 
            // clockwise90ToolStripMenuItem
            // 
            this.clockwise90ToolStripMenuItem.Name = "clockwise90ToolStripMenuItem";
            this.clockwise90ToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.clockwise90ToolStripMenuItem.Text = "Clockwise 90 degrees";
            this.clockwise90ToolStripMenuItem.Click += new System.EventHandler(this.clockwise90ToolStripMenuItem_Click);
            // 
            // counterClockwise90ToolStripMenuItem
            // 
            this.counterClockwise90ToolStripMenuItem.Name = "counterClockwise90ToolStripMenuItem";
            this.counterClockwise90ToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.counterClockwise90ToolStripMenuItem.Text = "Counter-Clockwise 90";
            this.counterClockwise90ToolStripMenuItem.Click += new System.EventHandler(this.counterClockwise90ToolStripMenuItem_Click);
            // 
            // panelMagnify
            // 
            this.panelMagnify.BackColor = System.Drawing.SystemColors.ControlText;
            this.panelMagnify.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelMagnify.Location = new System.Drawing.Point(7, 55);
            this.panelMagnify.Name = "panelMagnify";
            this.panelMagnify.Size = new System.Drawing.Size(168, 159);
            this.panelMagnify.TabIndex = 6;
            // 
            // thumbnailsListBox
            // 
            this.thumbnailsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.thumbnailsListBox.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.thumbnailsListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.thumbnailsListBox.FormattingEnabled = true;
            this.thumbnailsListBox.IntegralHeight = false;
            this.thumbnailsListBox.ItemHeight = 12;
            this.thumbnailsListBox.Location = new System.Drawing.Point(644, 32);
            this.thumbnailsListBox.Name = "thumbnailsListBox";
            this.thumbnailsListBox.Size = new System.Drawing.Size(127, 314);
            this.thumbnailsListBox.TabIndex = 8;
            this.thumbnailsListBox.TabStop = false;
            this.thumbnailsListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.thumbnailsListBox_DrawItem);
            this.thumbnailsListBox.SelectedIndexChanged += new System.EventHandler(this.thumbnailsListBox_SelectedIndexChanged);
            // 
            // thumbnail
            // 
            this.thumbnail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.thumbnail.BackColor = System.Drawing.SystemColors.ControlText;
            this.thumbnail.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.thumbnail.Location = new System.Drawing.Point(644, 352);
            this.thumbnail.Name = "thumbnail";
            this.thumbnail.Size = new System.Drawing.Size(127, 96);
            this.thumbnail.TabIndex = 3;
            this.thumbnail.TabStop = false;
            this.thumbnail.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBoxThumbnail_MouseClick);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(198, 6);
            // 
            // CorvusImageControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.thumbnailsListBox);
            this.Controls.Add(this.panelMagnify);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.listBoxZoom);
            this.Controls.Add(this.thumbnail);
            this.Controls.Add(this.panelModeButtons);
            this.Name = "CorvusImageControl";
            this.Size = new System.Drawing.Size(778, 582);
            this.SizeChanged += new System.EventHandler(this.CorvusImageControl_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CorvusImageMeasureForm_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CorvusImageMeasureForm_MouseDown);
            this.MouseEnter += new System.EventHandler(this.CorvusImageMeasureForm_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.CorvusImageMeasureForm_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CorvusImageMeasureForm_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CorvusImageMeasureForm_MouseUp);
            this.panelModeButtons.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public System.Windows.Forms.Panel panelModeButtons;
        public System.Windows.Forms.Button buttonCalibrate;
        public System.Windows.Forms.Button buttonMeasureHeight;
        public System.Windows.Forms.Button buttonMeasureArbitrary;
        public System.Windows.Forms.Button buttonConductorDiam;
        public CorvusThumbnail thumbnail;
        public System.Windows.Forms.ListBox listBoxZoom;
        public System.Windows.Forms.ToolStrip toolStrip1;
        public System.Windows.Forms.ToolStripButton toolStripButtonSmoothing;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        public System.Windows.Forms.ToolStripButton toolStripButtonReload;
        public System.Windows.Forms.ToolStripButton toolStripButtonZoomToFit;
        public System.Windows.Forms.ToolStripButton toolStripButtonBright;
        public System.Windows.Forms.ToolStripButton toolStripButtonDim;
        public System.Windows.Forms.ToolStripButton toolStripButtonContrast;
        public System.Windows.Forms.ToolStripButton toolStripButtonMagnify;
        public System.Windows.Forms.Panel panelMagnify;
        public System.Windows.Forms.ToolStripDropDownButton toolBarMagMult;
        public System.Windows.Forms.ToolStripMenuItem offToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem xToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem xToolStripMenuItem1;
        public System.Windows.Forms.ToolStripMenuItem xToolStripMenuItem2;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        public System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        public System.Windows.Forms.ListBox thumbnailsListBox;
        public System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        public System.Windows.Forms.ToolStripDropDownButton toolStripDropDownFile;
        public System.Windows.Forms.ToolStripButton toolStripButton2;
        public System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonRotate;
        public System.Windows.Forms.ToolStripMenuItem clockwise90ToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem counterClockwise90ToolStripMenuItem;
        public System.Windows.Forms.Button buttonMeasureAngle;
        private System.Windows.Forms.ToolStripMenuItem saveImageAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyImageToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setTargetTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem displayEXIFInformationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyViewportToClipboardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeCurrentImagesTargetTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton invertButtom;
        private System.Windows.Forms.ToolStripButton buttonGrayscale;
        private System.Windows.Forms.ToolStripMenuItem groundlineOffsetToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton viewDropdown;
        private System.Windows.Forms.ToolStripMenuItem showLabelBackgroundToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showHideLabelsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    }
}
