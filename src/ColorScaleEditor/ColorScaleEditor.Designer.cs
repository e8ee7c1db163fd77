using System.Drawing;
using System;

namespace telmeren.Drawing.ColorScaleEditor
{
	public partial class ColorScaleEditor : System.Windows.Forms.Form
	{
		private bool loading;
		private System.ComponentModel.IContainer components = null;
		private ColorScaleControl2 colorScaleControl;
		private System.Windows.Forms.Panel panelNodeColor;
		private System.Windows.Forms.Label labelValueOfNode;
		private System.Windows.Forms.CheckBox checkUseThresholds;
		private System.Windows.Forms.Panel panelOutSideThreshold;
		private System.Windows.Forms.Button buttonAddColorscale;
		private System.Windows.Forms.Panel panelNanColor;
		private System.Windows.Forms.Label labelNotANumber;
		private NumericUpDown valueOfNode;
		private System.Windows.Forms.Label labelMin;
		private System.Windows.Forms.Label labelMax;
		private NumericUpDown numMin;
		private NumericUpDown numMax;
		private NumericUpDown numThresholdMin;
		private NumericUpDown numThresholdMax;
		private System.Windows.Forms.Label labelThresholdMax;
		private System.Windows.Forms.Label labelThresholdMin;
		private System.Windows.Forms.ComboBox comboBoxColorscale;
		private System.Windows.Forms.Button buttonSet;
		private ColorPaletteList colorPaletteList1;
		private ColorPalettePanel colorPalettePanel1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label labelOutSideThreshold;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox textBoxNewName;
		private System.Windows.Forms.Label labelColorscaleName;
		private System.Windows.Forms.Button buttonCancel;

		public ColorScaleEditor() : this(ColorScale.Ido)
		{
		}

		ColorScale colorScale = ColorScale.Default;
		private static System.Collections.Generic.List<ColorPalette> colorPalettes = new System.Collections.Generic.List<ColorPalette>(ColorPalette.Presets);
		private static System.Collections.Generic.List<ColorScale> colorScales = new System.Collections.Generic.List<ColorScale>(ColorScale.Presets);

		public static System.Collections.Generic.List<ColorPalette> ColorPalettes
		{
			get { return ColorScaleEditor.colorPalettes; }
			private set { ColorScaleEditor.colorPalettes = value; }
		}

		public static System.Collections.Generic.List<ColorScale> ColorScales
		{
			get { return ColorScaleEditor.colorScales; }
			private set { ColorScaleEditor.colorScales = value; }
		}

		public ColorScale ColorScale
		{
			get { return colorScale; }
		}

		public ColorScaleEditor(ColorScale colorScale)
		{
			InitializeComponent();

			numMin.Minimum = decimal.MinValue; numMin.Maximum = decimal.MaxValue;
			numMax.Minimum = decimal.MinValue; numMax.Maximum = decimal.MaxValue;
			numThresholdMin.Minimum = decimal.MinValue; numThresholdMin.Maximum = decimal.MaxValue;
			numThresholdMax.Minimum = decimal.MinValue; numThresholdMax.Maximum = decimal.MaxValue;

			comboBoxColorscale.Items.Clear();
			comboBoxColorscale.Items.AddRange(ColorScales.ToArray());

			SetupEvents(colorScale);

			colorPaletteList1.Items.Clear();
			foreach (ColorPalette palette in ColorPalettes)
			{
				colorPaletteList1.Items.Add(palette);
			}
			colorPaletteList1.SelectedIndexChanged += ColorPaletteList_SelectedIndexChanged;

			ShowValues(colorScale);
		}

		private void SetupEvents(ColorScale colorScale)
		{
			this.colorScale = colorScale;
			ColorScale.ColorMapValuesChanged += ColorScale_ColorMapValuesChanged;
			ColorScale.MinMaxValuesChanged += ColorScale_MinMaxValuesChanged;
			ColorScale.ThresholdValuesChanged += ColorScale_ThresholdValuesChanged;
			ShowValues(this.ColorScale);
		}

		private void ShowValues(ColorScale colorScale)
		{
			loading = true;
			colorPalettePanel1.ColorPalette = colorScale.ColorMap;
			comboBoxColorscale.Text = "Presets";
			comboBoxColorscale.Refresh();
			panelNanColor.BackColor = this.ColorScale.ColorIsNan;
			panelOutSideThreshold.BackColor = this.ColorScale.ColorOutSideThreshold;
			colorScaleControl.SetColorScale(this.ColorScale);
			checkUseThresholds.Checked = this.ColorScale.UseThresholds;

			valueOfNode.Minimum = (decimal)this.ColorScale.MinValue;
			valueOfNode.Maximum = (decimal)this.ColorScale.MaxValue;

			numMin.Value = (decimal)this.ColorScale.MinValue;
			numMax.Value = (decimal)this.ColorScale.MaxValue;

			numThresholdMin.Minimum = (decimal)this.ColorScale.MinValue;
			numThresholdMin.Maximum = (decimal)this.ColorScale.MaxValue;
			if (this.ColorScale.ThresholdLower < this.ColorScale.MinValue) { this.ColorScale.ThresholdLower = this.ColorScale.MinValue; }
			numThresholdMin.Value = (decimal)this.ColorScale.ThresholdLower;

			numThresholdMax.Minimum = (decimal)this.ColorScale.MinValue;
			numThresholdMax.Maximum = (decimal)this.ColorScale.MaxValue;
			if (this.ColorScale.ThresholdUpper > this.ColorScale.MaxValue) { this.ColorScale.ThresholdUpper = this.ColorScale.MaxValue; }
			numThresholdMax.Value = (decimal)this.ColorScale.ThresholdUpper;
			loading = false;
		}

		private void ColorScale_ThresholdValuesChanged(object sender, EventArgs e)
		{
		}

		private void ColorScale_MinMaxValuesChanged(object sender, EventArgs e)
		{
			if (loading) { return; }
			// Stops are kept in percent of the range, so the box's clamp must not move the selected
			// one; it shows the stop's value in the new range instead.
			loading = true;
			valueOfNode.Minimum = (decimal)this.ColorScale.MinValue;
			valueOfNode.Maximum = (decimal)this.ColorScale.MaxValue;
			if (colorScaleControl.GetSelectedPair() != null)
			{
				valueOfNode.Value = (decimal)ColorScale.GetUserValue(colorScaleControl.GetSelectedPair().Value);
			}
			loading = false;

			numThresholdMax.Maximum = (decimal)this.ColorScale.MaxValue;
			numThresholdMax.Minimum = (decimal)this.ColorScale.MinValue;

			numThresholdMin.Minimum = (decimal)this.ColorScale.MinValue;
			numThresholdMin.Maximum = (decimal)this.ColorScale.MaxValue;
			numThresholdMin.Value = (decimal)Math.Max(this.ColorScale.MinValue, this.ColorScale.ThresholdLower);

			numThresholdMax.Value = (decimal)Math.Min(this.ColorScale.MaxValue, this.ColorScale.ThresholdUpper);
		}

		private void ColorScale_ColorMapValuesChanged(object sender, EventArgs e)
		{
			if (loading) { return; }
			if (colorScaleControl.GetSelectedPair() != null)
			{
				panelNodeColor.BackColor = colorScaleControl.GetSelectedPair().Color;
				valueOfNode.Value = (decimal)ColorScale.GetUserValue(colorScaleControl.GetSelectedPair().Value);
				valueOfNode.ShowValue = true;
			}
			else
			{
				panelNodeColor.BackColor = this.BackColor;
				valueOfNode.ShowValue = false;
			}
		}

		private void colorScaleControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (loading) { return; }
			if (colorScaleControl.GetSelectedPair() != null)
			{
				if (colorScaleControl.GetSelectedPair() == ColorScale.ColorMap.ColorValueList[0]
					|| colorScaleControl.GetSelectedPair() == ColorScale.ColorMap.ColorValueList[ColorScale.ColorMap.ColorValueList.Count - 1])
				{
					valueOfNode.Enabled = false;
				}
				else
				{
					valueOfNode.Minimum = (decimal)ColorScale.MinValue;
					valueOfNode.Maximum = (decimal)ColorScale.MaxValue;
					valueOfNode.Enabled = true;
				}
				panelNodeColor.BackColor = colorScaleControl.GetSelectedPair().Color;
				panelNodeColor.Enabled = true;
				valueOfNode.Value = (decimal)ColorScale.GetUserValue(colorScaleControl.GetSelectedPair().Value);
				valueOfNode.ShowValue = true;
			}
			else
			{
				panelNodeColor.BackColor = this.BackColor;
				panelNodeColor.Enabled = false;
				valueOfNode.ShowValue = false;
			}
		}

		private void panelNodeColor_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog();
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				panelNodeColor.BackColor = dialog.Color;
				if (colorScaleControl.GetSelectedPair() != null)
				{
					colorScaleControl.GetSelectedPair().Color = dialog.Color;
				}
				colorScaleControl.Refresh();
			}
		}

		private void checkUseThresholds_CheckedChanged(object sender, EventArgs e)
		{
			panelOutSideThreshold.Visible = checkUseThresholds.Checked;
			colorScaleControl.GetColorScale().UseThresholds = checkUseThresholds.Checked;
			colorScaleControl.Refresh();
		}

		private void panelOutSideThreshold_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog();
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				panelOutSideThreshold.BackColor = dialog.Color;
				ColorScale.ColorOutSideThreshold = dialog.Color;
				colorScaleControl.Refresh();
			}
		}

		private void panelNanColor_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog();
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				panelNanColor.BackColor = dialog.Color;
				ColorScale.ColorIsNan = dialog.Color;
			}
		}

		private void buttonAddColorscale_Click(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(textBoxNewName.Text))
			{
				System.Windows.Forms.MessageBox.Show("Please enter a name for the new colorscale", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				return;
			}

			if (ColorScales.Exists(IsEqualToName))
			{
				if (System.Windows.Forms.MessageBox.Show("A colorscale with that name already exists. Do you want to overwrite it?", "Warning", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No) { return; }
				ColorScale colorScale = ColorScales.Find(IsEqualToName);
				colorScale.CopyFrom(this.ColorScale);
				colorScale.UserDefined = true;
			}
			else
			{
				ColorScale.Name = textBoxNewName.Text;
				ColorScale.UserDefined = true;
				ColorScale newColorScale = new ColorScale(ColorScale);
				ColorScales.Add(newColorScale);
				comboBoxColorscale.Items.Add(newColorScale);
				comboBoxColorscale.Text = "Presets";
				textBoxNewName.Text = string.Empty;
			}
		}

		private void valueOfNode_ValueChanged(object sender, EventArgs e)
		{
			if (loading) { return; }
			if (colorScaleControl.GetSelectedPair() != null)
			{
				colorScaleControl.GetSelectedPair().Value = ColorScale.GetColorScaleValueFromUserValue((double)valueOfNode.Value);
			}
		}

		private void ColorScaleEditor_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			this.Invalidate();
		}

		private void numMin_ValueChanged(object sender, EventArgs e)
		{
			if (loading) { return; }
			ColorScale.MinValue = (double)numMin.Value;
		}

		private void numThresholdMin_ValueChanged(object sender, EventArgs e)
		{
			if (loading) { return; }
			ColorScale.ThresholdLower = (double)numThresholdMin.Value;
		}

		private void numMax_ValueChanged(object sender, EventArgs e)
		{
			if (loading) { return; }
			ColorScale.MaxValue = (double)numMax.Value;
		}

		private void numThresholdMax_ValueChanged(object sender, EventArgs e)
		{
			if (loading) { return; }
			ColorScale.ThresholdUpper = (double)numThresholdMax.Value;
		}

		private void comboBoxColorscale_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (comboBoxColorscale.SelectedIndex == -1) { return; }
			if (comboBoxColorscale.SelectedItem == null) { return; }
			if (loading) { return; }
			ColorScale colorScale = (sender as System.Windows.Forms.ComboBox).SelectedItem as ColorScale;
			ColorScale.CopyFrom(colorScale);
			ShowValues(this.ColorScale);
			comboBoxColorscale.SelectedIndex = -1;
		}

		private void buttonSet_Click(object sender, EventArgs e)
		{
			ColorScale.ValidateValues();
		}

		private void colorPalettePanel1_Click(object sender, EventArgs e)
		{
			if (colorPaletteList1.Visible)
			{
				colorPaletteList1.Hide();
			}
			else
			{
				colorPaletteList1.Show();
				colorPaletteList1.BringToFront();
			}
		}

		/// <summary>
		/// The picked palette is a shared preset, so the scale gets a copy of it.
		/// </summary>
		private void ColorPaletteList_SelectedIndexChanged(object sender, EventArgs e)
		{
			ColorScale.ColorMap = new ColorPalette(colorPaletteList1.GetSelectedPalette());
			colorPalettePanel1.ColorPalette = ColorScale.ColorMap;
			colorPaletteList1.Hide();
		}

		private void ColorScaleEditor_Click(object sender, EventArgs e)
		{
			if (colorPaletteList1.Visible)
			{
				colorPaletteList1.Hide();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// A disposed editor no longer follows the scale, nor writes its boxes back into it.
			if (disposing)
			{
				ColorScale.ColorMapValuesChanged -= ColorScale_ColorMapValuesChanged;
				ColorScale.MinMaxValuesChanged -= ColorScale_MinMaxValuesChanged;
				ColorScale.ThresholdValuesChanged -= ColorScale_ThresholdValuesChanged;
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
            this.panelNodeColor = new System.Windows.Forms.Panel();
            this.labelValueOfNode = new System.Windows.Forms.Label();
            this.checkUseThresholds = new System.Windows.Forms.CheckBox();
            this.panelOutSideThreshold = new System.Windows.Forms.Panel();
            this.buttonAddColorscale = new System.Windows.Forms.Button();
            this.panelNanColor = new System.Windows.Forms.Panel();
            this.labelNotANumber = new System.Windows.Forms.Label();
            this.labelMin = new System.Windows.Forms.Label();
            this.labelMax = new System.Windows.Forms.Label();
            this.labelThresholdMax = new System.Windows.Forms.Label();
            this.labelThresholdMin = new System.Windows.Forms.Label();
            this.comboBoxColorscale = new System.Windows.Forms.ComboBox();
            this.buttonSet = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelOutSideThreshold = new System.Windows.Forms.Label();
            this.colorPalettePanel1 = new ColorPalettePanel();
            this.valueOfNode = new NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.numThresholdMax = new NumericUpDown();
            this.numMax = new NumericUpDown();
            this.numMin = new NumericUpDown();
            this.numThresholdMin = new NumericUpDown();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.textBoxNewName = new System.Windows.Forms.TextBox();
            this.labelColorscaleName = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.colorScaleControl = new ColorScaleControl2();
            this.colorPaletteList1 = new ColorPaletteList();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.valueOfNode)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numThresholdMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThresholdMin)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelNodeColor
            // 
            this.panelNodeColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelNodeColor.Enabled = false;
            this.panelNodeColor.Location = new System.Drawing.Point(117, 69);
            this.panelNodeColor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelNodeColor.Name = "panelNodeColor";
            this.panelNodeColor.Size = new System.Drawing.Size(23, 23);
            this.panelNodeColor.TabIndex = 4;
            this.panelNodeColor.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelNodeColor_MouseClick);
            // 
            // labelValueOfNode
            // 
            this.labelValueOfNode.AutoSize = true;
            this.labelValueOfNode.Location = new System.Drawing.Point(13, 74);
            this.labelValueOfNode.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelValueOfNode.Name = "labelValueOfNode";
            this.labelValueOfNode.Size = new System.Drawing.Size(90, 15);
            this.labelValueOfNode.TabIndex = 6;
            this.labelValueOfNode.Text = "Value of node";
            // 
            // checkUseThresholds
            // 
            this.checkUseThresholds.AutoSize = true;
            this.checkUseThresholds.Location = new System.Drawing.Point(16, 59);
            this.checkUseThresholds.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.checkUseThresholds.Name = "checkUseThresholds";
            this.checkUseThresholds.Size = new System.Drawing.Size(100, 19);
            this.checkUseThresholds.TabIndex = 7;
            this.checkUseThresholds.Text = "Use thresholds";
            this.checkUseThresholds.UseVisualStyleBackColor = true;
            this.checkUseThresholds.CheckedChanged += new System.EventHandler(this.checkUseThresholds_CheckedChanged);
            // 
            // panelOutSideThreshold
            // 
            this.panelOutSideThreshold.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelOutSideThreshold.Location = new System.Drawing.Point(117, 99);
            this.panelOutSideThreshold.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelOutSideThreshold.Name = "panelOutSideThreshold";
            this.panelOutSideThreshold.Size = new System.Drawing.Size(23, 23);
            this.panelOutSideThreshold.TabIndex = 8;
            this.panelOutSideThreshold.Visible = false;
            this.panelOutSideThreshold.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelOutSideThreshold_MouseClick);
            // 
            // buttonAddColorscale
            // 
            this.buttonAddColorscale.Location = new System.Drawing.Point(13, 55);
            this.buttonAddColorscale.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buttonAddColorscale.Name = "buttonAddColorscale";
            this.buttonAddColorscale.Size = new System.Drawing.Size(58, 24);
            this.buttonAddColorscale.TabIndex = 10;
            this.buttonAddColorscale.Text = "Add";
            this.buttonAddColorscale.UseVisualStyleBackColor = true;
            this.buttonAddColorscale.Click += new System.EventHandler(this.buttonAddColorscale_Click);
            // 
            // panelNanColor
            // 
            this.panelNanColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelNanColor.Location = new System.Drawing.Point(117, 129);
            this.panelNanColor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelNanColor.Name = "panelNanColor";
            this.panelNanColor.Size = new System.Drawing.Size(23, 23);
            this.panelNanColor.TabIndex = 9;
            this.panelNanColor.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelNanColor_MouseClick);
            // 
            // labelNotANumber
            // 
            this.labelNotANumber.AutoSize = true;
            this.labelNotANumber.Location = new System.Drawing.Point(13, 134);
            this.labelNotANumber.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelNotANumber.Name = "labelNotANumber";
            this.labelNotANumber.Size = new System.Drawing.Size(68, 15);
            this.labelNotANumber.TabIndex = 11;
            this.labelNotANumber.Text = "NaN color";
            // 
            // labelMin
            // 
            this.labelMin.AutoSize = true;
            this.labelMin.Location = new System.Drawing.Point(13, 30);
            this.labelMin.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelMin.Name = "labelMin";
            this.labelMin.Size = new System.Drawing.Size(28, 15);
            this.labelMin.TabIndex = 18;
            this.labelMin.Text = "Min:";
            // 
            // labelMax
            // 
            this.labelMax.AutoSize = true;
            this.labelMax.Location = new System.Drawing.Point(120, 30);
            this.labelMax.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelMax.Name = "labelMax";
            this.labelMax.Size = new System.Drawing.Size(30, 15);
            this.labelMax.TabIndex = 19;
            this.labelMax.Text = "Max:";
            // 
            // labelThresholdMax
            // 
            this.labelThresholdMax.AutoSize = true;
            this.labelThresholdMax.Location = new System.Drawing.Point(120, 87);
            this.labelThresholdMax.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelThresholdMax.Name = "labelThresholdMax";
            this.labelThresholdMax.Size = new System.Drawing.Size(30, 15);
            this.labelThresholdMax.TabIndex = 24;
            this.labelThresholdMax.Text = "Max:";
            // 
            // labelThresholdMin
            // 
            this.labelThresholdMin.AutoSize = true;
            this.labelThresholdMin.Location = new System.Drawing.Point(13, 87);
            this.labelThresholdMin.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelThresholdMin.Name = "labelThresholdMin";
            this.labelThresholdMin.Size = new System.Drawing.Size(28, 15);
            this.labelThresholdMin.TabIndex = 23;
            this.labelThresholdMin.Text = "Min:";
            // 
            // comboBoxColorscale
            // 
            this.comboBoxColorscale.FormattingEnabled = true;
            this.comboBoxColorscale.Location = new System.Drawing.Point(89, 25);
            this.comboBoxColorscale.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.comboBoxColorscale.Name = "comboBoxColorscale";
            this.comboBoxColorscale.Size = new System.Drawing.Size(134, 23);
            this.comboBoxColorscale.TabIndex = 27;
            this.comboBoxColorscale.SelectedIndexChanged += new System.EventHandler(this.comboBoxColorscale_SelectedIndexChanged);
            // 
            // buttonSet
            // 
            this.buttonSet.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSet.Location = new System.Drawing.Point(302, 414);
            this.buttonSet.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buttonSet.Name = "buttonSet";
            this.buttonSet.Size = new System.Drawing.Size(41, 24);
            this.buttonSet.TabIndex = 28;
            this.buttonSet.Text = "Set";
            this.buttonSet.UseVisualStyleBackColor = true;
            this.buttonSet.Click += new System.EventHandler(this.buttonSet_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelOutSideThreshold);
            this.groupBox1.Controls.Add(this.colorPalettePanel1);
            this.groupBox1.Controls.Add(this.panelNodeColor);
            this.groupBox1.Controls.Add(this.valueOfNode);
            this.groupBox1.Controls.Add(this.labelValueOfNode);
            this.groupBox1.Controls.Add(this.labelNotANumber);
            this.groupBox1.Controls.Add(this.panelNanColor);
            this.groupBox1.Controls.Add(this.panelOutSideThreshold);
            this.groupBox1.Location = new System.Drawing.Point(110, 14);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(233, 166);
            this.groupBox1.TabIndex = 34;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Scale";
            // 
            // labelOutSideThreshold
            // 
            this.labelOutSideThreshold.AutoSize = true;
            this.labelOutSideThreshold.Location = new System.Drawing.Point(13, 104);
            this.labelOutSideThreshold.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelOutSideThreshold.Name = "labelOutSideThreshold";
            this.labelOutSideThreshold.Size = new System.Drawing.Size(73, 15);
            this.labelOutSideThreshold.TabIndex = 33;
            this.labelOutSideThreshold.Text = "Outside range";
            // 
            // colorPalettePanel1
            // 
            this.colorPalettePanel1.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.colorPalettePanel1.Location = new System.Drawing.Point(12, 25);
            this.colorPalettePanel1.Margin = new System.Windows.Forms.Padding(1);
            this.colorPalettePanel1.Name = "colorPalettePanel1";
            this.colorPalettePanel1.Size = new System.Drawing.Size(211, 31);
            this.colorPalettePanel1.TabIndex = 32;
            this.colorPalettePanel1.Click += new System.EventHandler(this.colorPalettePanel1_Click);
            // 
            // valueOfNode
            // 
            this.valueOfNode.DecimalPlaces = 1;
            this.valueOfNode.Location = new System.Drawing.Point(147, 69);
            this.valueOfNode.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.valueOfNode.Name = "valueOfNode";
            this.valueOfNode.ShowValue = false;
            this.valueOfNode.Size = new System.Drawing.Size(76, 23);
            this.valueOfNode.TabIndex = 15;
            this.valueOfNode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.valueOfNode.ValueChanged += new System.EventHandler(this.valueOfNode_ValueChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.numMax);
            this.groupBox2.Controls.Add(this.labelMin);
            this.groupBox2.Controls.Add(this.labelMax);
            this.groupBox2.Controls.Add(this.numMin);
            this.groupBox2.Controls.Add(this.checkUseThresholds);
            this.groupBox2.Controls.Add(this.labelThresholdMin);
            this.groupBox2.Controls.Add(this.numThresholdMax);
            this.groupBox2.Controls.Add(this.labelThresholdMax);
            this.groupBox2.Controls.Add(this.numThresholdMin);
            this.groupBox2.Location = new System.Drawing.Point(110, 189);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(233, 115);
            this.groupBox2.TabIndex = 35;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Range";
            // 
            // numThresholdMax
            // 
            this.numThresholdMax.DecimalPlaces = 1;
            this.numThresholdMax.Location = new System.Drawing.Point(159, 82);
            this.numThresholdMax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.numThresholdMax.Name = "numThresholdMax";
            this.numThresholdMax.ShowValue = true;
            this.numThresholdMax.Size = new System.Drawing.Size(68, 23);
            this.numThresholdMax.TabIndex = 26;
            this.numThresholdMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numThresholdMax.ValueChanged += new System.EventHandler(this.numThresholdMax_ValueChanged);
            // 
            // numMax
            // 
            this.numMax.DecimalPlaces = 1;
            this.numMax.Location = new System.Drawing.Point(159, 25);
            this.numMax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.numMax.Name = "numMax";
            this.numMax.ShowValue = true;
            this.numMax.Size = new System.Drawing.Size(68, 23);
            this.numMax.TabIndex = 21;
            this.numMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numMax.ValueChanged += new System.EventHandler(this.numMax_ValueChanged);
            // 
            // numMin
            // 
            this.numMin.DecimalPlaces = 1;
            this.numMin.Location = new System.Drawing.Point(42, 25);
            this.numMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.numMin.Name = "numMin";
            this.numMin.ShowValue = true;
            this.numMin.Size = new System.Drawing.Size(68, 23);
            this.numMin.TabIndex = 20;
            this.numMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numMin.ValueChanged += new System.EventHandler(this.numMin_ValueChanged);
            // 
            // numThresholdMin
            // 
            this.numThresholdMin.DecimalPlaces = 1;
            this.numThresholdMin.Location = new System.Drawing.Point(42, 82);
            this.numThresholdMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.numThresholdMin.Name = "numThresholdMin";
            this.numThresholdMin.ShowValue = true;
            this.numThresholdMin.Size = new System.Drawing.Size(68, 23);
            this.numThresholdMin.TabIndex = 25;
            this.numThresholdMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numThresholdMin.ValueChanged += new System.EventHandler(this.numThresholdMin_ValueChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.textBoxNewName);
            this.groupBox3.Controls.Add(this.labelColorscaleName);
            this.groupBox3.Controls.Add(this.buttonAddColorscale);
            this.groupBox3.Controls.Add(this.comboBoxColorscale);
            this.groupBox3.Location = new System.Drawing.Point(110, 314);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(233, 89);
            this.groupBox3.TabIndex = 36;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Colorscale";
            this.groupBox3.Visible = false;
            // 
            // textBoxNewName
            // 
            this.textBoxNewName.Location = new System.Drawing.Point(89, 57);
            this.textBoxNewName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.textBoxNewName.Name = "textBoxNewName";
            this.textBoxNewName.Size = new System.Drawing.Size(134, 23);
            this.textBoxNewName.TabIndex = 28;
            // 
            // labelColorscaleName
            // 
            this.labelColorscaleName.AutoSize = true;
            this.labelColorscaleName.Location = new System.Drawing.Point(13, 29);
            this.labelColorscaleName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelColorscaleName.Name = "labelColorscaleName";
            this.labelColorscaleName.Size = new System.Drawing.Size(61, 15);
            this.labelColorscaleName.TabIndex = 27;
            this.labelColorscaleName.Text = "New name:";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(226, 414);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(69, 24);
            this.buttonCancel.TabIndex = 37;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // colorScaleControl
            // 
            this.colorScaleControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.colorScaleControl.Location = new System.Drawing.Point(7, 6);
            this.colorScaleControl.Margin = new System.Windows.Forms.Padding(12, 12, 12, 12);
            this.colorScaleControl.Name = "colorScaleControl";
            this.colorScaleControl.Size = new System.Drawing.Size(100, 436);
            this.colorScaleControl.TabIndex = 0;
            this.colorScaleControl.SelectedIndexChanged += new ColorScaleControl2.SelectedIndexChangedEventHandler(this.colorScaleControl_SelectedIndexChanged);
            this.colorScaleControl.Layout += new System.Windows.Forms.LayoutEventHandler(this.ColorScaleEditor_Layout);
            // 
            // colorPaletteList1
            // 
            this.colorPaletteList1.AutoScroll = true;
            this.colorPaletteList1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colorPaletteList1.Location = new System.Drawing.Point(121, 83);
            this.colorPaletteList1.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.colorPaletteList1.Name = "colorPaletteList1";
            this.colorPaletteList1.Size = new System.Drawing.Size(212, 324);
            this.colorPaletteList1.TabIndex = 31;
            this.colorPaletteList1.Visible = false;
            // 
            // ColorScaleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(356, 448);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonSet);
            this.Controls.Add(this.colorScaleControl);
            this.Controls.Add(this.colorPaletteList1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColorScaleEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Colorscale Editor";
            this.Click += new System.EventHandler(this.ColorScaleEditor_Click);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.valueOfNode)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numThresholdMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThresholdMin)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

		}

		private bool IsEqualToName(ColorScale p)
		{
			return p.Name.ToUpper() == textBoxNewName.Text.ToUpper();
		}
	}
}
