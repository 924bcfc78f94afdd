/*
 * Shows a wizard page listing the add-ons installed on the device, read from the registry, next to
 * builds offered in a local ini file, and lets the user check rows to add or remove add-ons or
 * pick a build. The constructor fills one shared list, alAddOns, through PopulateAddOns. Each
 * AddOn in it owns its ListView row, and the row's Tag points back to it. Check changes and the
 * Details picker set each AddOn's SelectedCAB and Remove state, then RecalculateSpaceAndNext
 * rebuilds the needed space, the disk labels and the Next button from the whole list. OnNext grows
 * the store for the largest chosen CAB and passes the list to the EULA page, and dragging the
 * banner moves the wizard window.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using CEWizards;
using Microsoft.Win32;

namespace EasyUpdate
{
	/// <summary>
	/// The page's controls and selection state. BaseStep supplies VisibleButtons, ShowButtons,
	/// Wizard and the OnNext and OnBack hooks that this page overrides.
	/// </summary>
	public class AddOnsPage : CEWizards.BaseStep
	{
		/// <summary>
		/// An absolute path that ParseIni opens once, while the constructor builds the page.
		/// </summary>
		private const string STR_LOCAL_ADDONS_INI = "\\temp\\AddOns.ini";

		/// <summary>
		/// The numeric values double as indexes into HighLights, so the enum order and the colour
		/// array must stay in step.
		/// </summary>
		enum HighLightType
		{
			HIGHLIGHT_NONE = 0,
			HIGHLIGHT_ADD = 1,
			HIGHLIGHT_REMOVE = 2,
			HIGHLIGHT_UPDATE = 3,
		}

        /// <summary>
        /// A native call into the Windows CE system library. It fills three out structures with
        /// byte counts for the named volume.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern bool GetDiskFreeSpaceEx(string DirName, ref ULARGE_INTEGER FreeAvail, ref ULARGE_INTEGER Total, ref ULARGE_INTEGER Free);
        /// <summary>
        /// Only LowPart and HighPart of the third structure are read, in InitDriveSpaceLabels.
        /// QuadPart is never read here.
        /// </summary>
        public struct ULARGE_INTEGER { public int LowPart; public int HighPart; public Int64 QuadPart; }

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Label lblSpaceReq;
		private System.Windows.Forms.Label lblSpaceFree;
		private System.Windows.Forms.Label lblSpaceAfter;
		private System.Windows.Forms.Button btnDetails;
		private System.Windows.Forms.ListView listAddOns;
        private System.Windows.Forms.ColumnHeader AddOnColCheck;
        private System.Windows.Forms.ColumnHeader AddOnColName;
		private System.Windows.Forms.ColumnHeader AddOnColLocalVer;
		private System.Windows.Forms.ColumnHeader AddOnColRemoteVer;
        private System.Windows.Forms.ColumnHeader AddOnColSize;
		private System.Windows.Forms.Label lblMB3;
		private System.Windows.Forms.Label lblDesc;
		private System.Windows.Forms.Label lblMB2;
		private System.Windows.Forms.Label lblSpaceReqText;
		private System.Windows.Forms.Label lblMB1;
		private System.Windows.Forms.Label lblSpaceAvailText;
        private System.Windows.Forms.Label lblAddOnsPageDescription;
        private System.Windows.Forms.Label lblSpaceAfterText;
        private System.Windows.Forms.PictureBox pboxBanner;
        public CEWizards.Controls.EtchedLine bottomLine;
        private System.Windows.Forms.Label lblSummary;
        private ListViewItem LVI_EMPTY = new ListViewItem("Server not found.");
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Panel panelAdd;
        private System.Windows.Forms.Panel panelRemove;
        private System.Windows.Forms.Panel panelUpdate;
        private System.Windows.Forms.Label lblAdd;
        private System.Windows.Forms.Label lblRemove;
        private System.Windows.Forms.Label lblUpdate;
        private System.Windows.Forms.PictureBox pbLegend;
        private System.Windows.Forms.Label lblLegend;
        /// <summary>
        /// Holds AddOn objects. GetLocalAddOns adds installed ones, ParseIni adds ini-only ones,
        /// and the list is then sorted. Its order must match the ListView rows, because the
        /// selection handler indexes it by row position.
        /// </summary>
        private ArrayList alAddOns;
        /// <summary>
        /// Both values are byte counts. spaceFree is set once in InitDriveSpaceLabels. spaceReq is
        /// rebuilt on each change and goes negative when removals outweigh additions.
        /// </summary>
        private long spaceFree, spaceReq;
        /// <summary>
        /// Indexed by (int)HighLightType: none, add, remove and update, in that order. The legend
        /// panels take the same entries, so the legend matches the rows.
        /// </summary>
        private Color[] HighLights = new Color[4] 
        { 
            Color.White, 
            Color.LightGreen,
            Color.LightPink,
            Color.LightBlue
        };
        /// <summary>
        /// Drag state for moving the window by the banner. isDrag is true from press to release,
        /// and DragStart holds the press point in banner coordinates.
        /// </summary>
        private bool isDrag;
        private Point DragStart;
        private Point DragEnd;

        /// <summary>
        /// Next starts hidden and is shown only once RecalculateSpaceAndNext finds pending work.
        /// Back is offered only when the caller asks for it.
        /// </summary>
        public AddOnsPage(bool bShowBackButton)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            VisibleButtons = VB.VB_CANCEL;
            if (bShowBackButton)
                VisibleButtons |= VB.VB_BACK;

            // No side logo
            SideLogoVisible = false;

            alAddOns = new ArrayList();

            WizardBorder = FormBorderStyle.FixedDialog;

            lblSummary.Text = EasyUpdateResources.STR_SUMMARY;

            spaceReq = 0;

            lblAddOnsPageDescription.Text = EasyUpdateResources.STR_ADDONS_PAGE_DESCRIPTION;
            lblDesc.Text = EasyUpdateResources.STR_DESCRIPTION;
            btnDetails.Text = EasyUpdateResources.STR_BTN_DETAILS;

            // Column 0 is the checkbox column. The designer adds columns as name, local version,
            // remote version and size. This code puts the size caption on column 3 and the
            // new-version caption on column 4, and FillAddOnList fills those same indexes to
            // match.
            listAddOns.Columns[1].Text = EasyUpdateResources.STR_ADDONS_COL_NAME;
            listAddOns.Columns[2].Text = EasyUpdateResources.STR_ADDONS_COL_LOCALVER;
            listAddOns.Columns[3].Text = EasyUpdateResources.STR_ADDONS_COL_SIZE;
            listAddOns.Columns[4].Text = EasyUpdateResources.STR_ADDONS_COL_NEWVER;
            lblSpaceReqText.Text = EasyUpdateResources.STR_ADDONS_LBL_SPACEREQ;
            lblSpaceAvailText.Text = EasyUpdateResources.STR_ADDONS_LBL_SPACEAVAIL;
            lblSpaceAfterText.Text = EasyUpdateResources.STR_ADDONS_LBL_SPACEAVAILAFTER;
            lblMB1.Text = lblMB2.Text = lblMB3.Text = EasyUpdateResources.STR_MB;
            
            lblAdd.Text = EasyUpdateResources.STR_LBL_ADD;
            lblRemove.Text = EasyUpdateResources.STR_LBL_REMOVE;
            lblUpdate.Text = EasyUpdateResources.STR_LBL_UPDATE;
            lblLegend.Text = EasyUpdateResources.STR_LBL_LEGEND;
            
            pboxBanner.Image = EasyUpdateResources.hpbar3;
            pbLegend.Image = EasyUpdateResources.border;

            panelAdd.BackColor = this.HighLights[(int)HighLightType.HIGHLIGHT_ADD];
            panelRemove.BackColor = this.HighLights[(int)HighLightType.HIGHLIGHT_REMOVE];
            panelUpdate.BackColor = this.HighLights[(int)HighLightType.HIGHLIGHT_UPDATE];
            
            // Runs last, because it writes to labels and the list that InitializeComponent
            // created. The registry and ini reads finish before the page is shown.
            PopulateAddOns();
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not when finalizing.
			// The base class always gets its turn.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddOnsPage));
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblSpaceReq = new System.Windows.Forms.Label();
            this.lblSpaceFree = new System.Windows.Forms.Label();
            this.lblSpaceAfter = new System.Windows.Forms.Label();
            this.btnDetails = new System.Windows.Forms.Button();
            this.listAddOns = new System.Windows.Forms.ListView();
            this.AddOnColCheck = new System.Windows.Forms.ColumnHeader();
            this.AddOnColName = new System.Windows.Forms.ColumnHeader();
            this.AddOnColLocalVer = new System.Windows.Forms.ColumnHeader();
            this.AddOnColRemoteVer = new System.Windows.Forms.ColumnHeader();
            this.AddOnColSize = new System.Windows.Forms.ColumnHeader();
            this.lblMB3 = new System.Windows.Forms.Label();
            this.lblDesc = new System.Windows.Forms.Label();
            this.lblMB2 = new System.Windows.Forms.Label();
            this.lblSpaceReqText = new System.Windows.Forms.Label();
            this.lblMB1 = new System.Windows.Forms.Label();
            this.lblSpaceAvailText = new System.Windows.Forms.Label();
            this.lblAddOnsPageDescription = new System.Windows.Forms.Label();
            this.lblSpaceAfterText = new System.Windows.Forms.Label();
            this.pboxBanner = new System.Windows.Forms.PictureBox();
            this.bottomLine = new CEWizards.Controls.EtchedLine();
            this.lblSummary = new System.Windows.Forms.Label();
            this.btnHelp = new System.Windows.Forms.Button();
            this.panelAdd = new System.Windows.Forms.Panel();
            this.panelRemove = new System.Windows.Forms.Panel();
            this.panelUpdate = new System.Windows.Forms.Panel();
            this.lblAdd = new System.Windows.Forms.Label();
            this.lblRemove = new System.Windows.Forms.Label();
            this.lblUpdate = new System.Windows.Forms.Label();
            this.pbLegend = new System.Windows.Forms.PictureBox();
            this.lblLegend = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblDescription.Location = new System.Drawing.Point(103, 285);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(424, 20);
            // 
            // lblSpaceReq
            // 
            this.lblSpaceReq.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblSpaceReq.Location = new System.Drawing.Point(183, 329);
            this.lblSpaceReq.Name = "lblSpaceReq";
            this.lblSpaceReq.Size = new System.Drawing.Size(53, 20);
            this.lblSpaceReq.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSpaceFree
            // 
            this.lblSpaceFree.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblSpaceFree.Location = new System.Drawing.Point(183, 349);
            this.lblSpaceFree.Name = "lblSpaceFree";
            this.lblSpaceFree.Size = new System.Drawing.Size(53, 20);
            this.lblSpaceFree.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSpaceAfter
            // 
            this.lblSpaceAfter.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblSpaceAfter.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.lblSpaceAfter.Location = new System.Drawing.Point(183, 369);
            this.lblSpaceAfter.Name = "lblSpaceAfter";
            this.lblSpaceAfter.Size = new System.Drawing.Size(53, 20);
            this.lblSpaceAfter.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnDetails
            // 
            this.btnDetails.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnDetails.Enabled = false;
            this.btnDetails.Location = new System.Drawing.Point(552, 329);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Size = new System.Drawing.Size(72, 20);
            this.btnDetails.TabIndex = 17;
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // listAddOns
            // 
            this.listAddOns.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.listAddOns.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.listAddOns.CheckBoxes = true;
            this.listAddOns.Columns.Add(this.AddOnColCheck);
            this.listAddOns.Columns.Add(this.AddOnColName);
            this.listAddOns.Columns.Add(this.AddOnColLocalVer);
            this.listAddOns.Columns.Add(this.AddOnColRemoteVer);
            this.listAddOns.Columns.Add(this.AddOnColSize);
            this.listAddOns.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0)));
            this.listAddOns.FullRowSelect = true;
            this.listAddOns.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listAddOns.Location = new System.Drawing.Point(12, 139);
            this.listAddOns.Name = "listAddOns";
            this.listAddOns.Size = new System.Drawing.Size(612, 143);
            this.listAddOns.TabIndex = 16;
            this.listAddOns.View = System.Windows.Forms.View.Details;
            this.listAddOns.ItemActivate += new System.EventHandler(this.btnDetails_Click);
            this.listAddOns.SelectedIndexChanged += new System.EventHandler(this.listAddOns_SelectedIndexChanged);
            this.listAddOns.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listAddOns_ItemCheck);
            // 
            // AddOnColCheck
            // 
            this.AddOnColCheck.Text = EasyUpdateResources.STR_NO;
            this.AddOnColCheck.Width = 21;
            // 
            // AddOnColName
            // 
            this.AddOnColName.Text = EasyUpdateResources.STR_NO;
            this.AddOnColName.Width = 148;
            // 
            // AddOnColLocalVer
            // 
            this.AddOnColLocalVer.Text = EasyUpdateResources.STR_NO;
            this.AddOnColLocalVer.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.AddOnColLocalVer.Width = 128;
            // 
            // AddOnColRemoteVer
            // 
            this.AddOnColRemoteVer.Text = EasyUpdateResources.STR_NO;
            this.AddOnColRemoteVer.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.AddOnColRemoteVer.Width = 127;
            // 
            // AddOnColSize
            // 
            this.AddOnColSize.Text = EasyUpdateResources.STR_NO;
            this.AddOnColSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.AddOnColSize.Width = 157;
            // 
            // lblMB3
            // 
            this.lblMB3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblMB3.Location = new System.Drawing.Point(242, 369);
            this.lblMB3.Name = "lblMB3";
            this.lblMB3.Size = new System.Drawing.Size(70, 20);
            // 
            // lblDesc
            // 
            this.lblDesc.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblDesc.Location = new System.Drawing.Point(12, 285);
            this.lblDesc.Name = "lblDesc";
            this.lblDesc.Size = new System.Drawing.Size(85, 20);
            // 
            // lblMB2
            // 
            this.lblMB2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblMB2.Location = new System.Drawing.Point(242, 349);
            this.lblMB2.Name = "lblMB2";
            this.lblMB2.Size = new System.Drawing.Size(70, 20);
            // 
            // lblSpaceReqText
            // 
            this.lblSpaceReqText.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblSpaceReqText.Location = new System.Drawing.Point(12, 329);
            this.lblSpaceReqText.Name = "lblSpaceReqText";
            this.lblSpaceReqText.Size = new System.Drawing.Size(177, 20);
            // 
            // lblMB1
            // 
            this.lblMB1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblMB1.Location = new System.Drawing.Point(242, 329);
            this.lblMB1.Name = "lblMB1";
            this.lblMB1.Size = new System.Drawing.Size(70, 20);
            // 
            // lblSpaceAvailText
            // 
            this.lblSpaceAvailText.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblSpaceAvailText.Location = new System.Drawing.Point(12, 349);
            this.lblSpaceAvailText.Name = "lblSpaceAvailText";
            this.lblSpaceAvailText.Size = new System.Drawing.Size(177, 20);
            // 
            // lblAddOnsPageDescription
            // 
            this.lblAddOnsPageDescription.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblAddOnsPageDescription.Location = new System.Drawing.Point(12, 84);
            this.lblAddOnsPageDescription.Name = "lblAddOnsPageDescription";
            this.lblAddOnsPageDescription.Size = new System.Drawing.Size(612, 52);
            // 
            // lblSpaceAfterText
            // 
            this.lblSpaceAfterText.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblSpaceAfterText.Location = new System.Drawing.Point(12, 369);
            this.lblSpaceAfterText.Name = "lblSpaceAfterText";
            this.lblSpaceAfterText.Size = new System.Drawing.Size(177, 20);
            // 
            // pboxBanner
            // 
            this.pboxBanner.Dock = System.Windows.Forms.DockStyle.Top;
            this.pboxBanner.Location = new System.Drawing.Point(0, 0);
            this.pboxBanner.Name = "pboxBanner";
            this.pboxBanner.Size = new System.Drawing.Size(640, 27);
            this.pboxBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pboxBanner.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pboxBanner_MouseMove);
            this.pboxBanner.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pboxBanner_MouseDown);
            this.pboxBanner.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pboxBanner_MouseUp);
            // 
            // bottomLine
            // 
            this.bottomLine.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.bottomLine.Location = new System.Drawing.Point(12, 82);
            this.bottomLine.Name = "bottomLine";
            this.bottomLine.Size = new System.Drawing.Size(612, 2);
            this.bottomLine.TabIndex = 31;
            this.bottomLine.Text = "etchedLine1";
            // 
            // lblSummary
            // 
            this.lblSummary.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblSummary.Location = new System.Drawing.Point(12, 30);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new System.Drawing.Size(612, 54);
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(617, 3);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(20, 20);
            this.btnHelp.TabIndex = 46;
            this.btnHelp.Text = "?";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // panelAdd
            // 
            this.panelAdd.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.panelAdd.Location = new System.Drawing.Point(386, 334);
            this.panelAdd.Name = "panelAdd";
            this.panelAdd.Size = new System.Drawing.Size(10, 10);
            // 
            // panelRemove
            // 
            this.panelRemove.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.panelRemove.Location = new System.Drawing.Point(386, 353);
            this.panelRemove.Name = "panelRemove";
            this.panelRemove.Size = new System.Drawing.Size(10, 10);
            // 
            // panelUpdate
            // 
            this.panelUpdate.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.panelUpdate.Location = new System.Drawing.Point(386, 372);
            this.panelUpdate.Name = "panelUpdate";
            this.panelUpdate.Size = new System.Drawing.Size(10, 10);
            // 
            // lblAdd
            // 
            this.lblAdd.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblAdd.Location = new System.Drawing.Point(403, 330);
            this.lblAdd.Name = "lblAdd";
            this.lblAdd.Size = new System.Drawing.Size(50, 16);
            // 
            // lblRemove
            // 
            this.lblRemove.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblRemove.Location = new System.Drawing.Point(403, 349);
            this.lblRemove.Name = "lblRemove";
            this.lblRemove.Size = new System.Drawing.Size(50, 16);
            // 
            // lblUpdate
            // 
            this.lblUpdate.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblUpdate.Location = new System.Drawing.Point(403, 368);
            this.lblUpdate.Name = "lblUpdate";
            this.lblUpdate.Size = new System.Drawing.Size(50, 16);
            // 
            // pbLegend
            // 
            this.pbLegend.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.pbLegend.Image = ((System.Drawing.Image)(resources.GetObject("pbLegend.Image")));
            this.pbLegend.Location = new System.Drawing.Point(381, 308);
            this.pbLegend.Name = "pbLegend";
            this.pbLegend.Size = new System.Drawing.Size(81, 81);
            this.pbLegend.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblLegend
            // 
            this.lblLegend.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblLegend.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Underline);
            this.lblLegend.Location = new System.Drawing.Point(386, 311);
            this.lblLegend.Name = "lblLegend";
            this.lblLegend.Size = new System.Drawing.Size(67, 16);
            // 
            // AddOnsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblLegend);
            this.Controls.Add(this.lblUpdate);
            this.Controls.Add(this.lblRemove);
            this.Controls.Add(this.lblAdd);
            this.Controls.Add(this.panelUpdate);
            this.Controls.Add(this.panelRemove);
            this.Controls.Add(this.panelAdd);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.bottomLine);
            this.Controls.Add(this.lblSummary);
            this.Controls.Add(this.pboxBanner);
            this.Controls.Add(this.btnDetails);
            this.Controls.Add(this.listAddOns);
            this.Controls.Add(this.lblMB3);
            this.Controls.Add(this.lblDesc);
            this.Controls.Add(this.lblMB2);
            this.Controls.Add(this.lblSpaceReqText);
            this.Controls.Add(this.lblMB1);
            this.Controls.Add(this.lblSpaceAvailText);
            this.Controls.Add(this.lblAddOnsPageDescription);
            this.Controls.Add(this.lblSpaceAfterText);
            this.Controls.Add(this.lblSpaceAfter);
            this.Controls.Add(this.lblSpaceFree);
            this.Controls.Add(this.lblSpaceReq);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.pbLegend);
            this.Name = "AddOnsPage";
            this.Size = new System.Drawing.Size(640, 400);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Called only from PopulateAddOns, so the free-space figure is taken once per population
        /// and is not refreshed when the user changes selections.
        /// </summary>
        private void InitDriveSpaceLabels()
        {
            ULARGE_INTEGER FreeStore = new ULARGE_INTEGER();
            ULARGE_INTEGER TotalStore = new ULARGE_INTEGER();
            ULARGE_INTEGER FreeStore2 = new ULARGE_INTEGER();
            // The volume is passed by name rather than by path, and the return value is not
            // checked, so on failure all three outputs stay zero and the page shows 0 free.
            GetDiskFreeSpaceEx("Hard Disk", ref FreeStore, ref TotalStore, ref FreeStore2);
            // The two halves of the free byte count are put together.
            spaceFree = (long)(uint)FreeStore2.LowPart + ((long)FreeStore2.HighPart << 32);
            // Nothing is selected yet, so the required figure starts at zero, matching spaceReq.
            lblSpaceReq.Text = "0";
            // Before any row is checked nothing is required, so the free and after values start
            // equal. For example, 52,428,800 bytes shows as 50.
            lblSpaceFree.Text = lblSpaceAfter.Text = "" + Math.Round(1.0 * spaceFree / 1024 / 1024, 1);
        }

        /// <summary>
        /// Example: spaceFree 52,428,800 and spaceReq 10,485,760 give 50 and 10, so the after value
        /// is 40 and shows in black. A removal makes spaceReq negative, so the required figure
        /// shows negative and the after value exceeds the free value.
        /// </summary>
        private void UpdateDriveSpaceLabels()
        {
            // Both branches below overwrite this, so the initial black only matters if that check
            // is changed.
            Color c = Color.Black;
            lblSpaceReq.Text = "" + Math.Round(1.0 * spaceReq / 1024 / 1024, 1);
            // Each side is rounded to one decimal before subtracting, so the result matches the
            // two numbers shown above it rather than the exact byte difference.
            lblSpaceAfter.Text = "" + (Math.Round(1.0 * spaceFree / 1024 / 1024, 1) - Math.Round(1.0 * spaceReq / 1024 / 1024, 1));
            // This reads back the label text just written, so the red warning depends on the
            // current culture's decimal format parsing the same way it printed.
            if (Double.Parse(lblSpaceAfter.Text) <= 0)
                c = Color.Red;
            else
                c = Color.Black;
            lblSpaceAfterText.ForeColor = c;
            lblSpaceAfter.ForeColor = c;
            // The caption, the number and its unit turn red together, so the whole "after" row
            // shows the warning.
            this.lblMB3.ForeColor = c;
        }

        /// <summary>
        /// Each subkey under HKLM\Software\Apps named with the addon prefix is checked. Instl and
        /// Permanent are cast straight to int, so they must be DWORD values or absent, and Build
        /// must be a string or absent.
        /// </summary>
        private void GetLocalAddOns()
        {
            RegistryKey regAddOns = Registry.LocalMachine.OpenSubKey("Software\\Apps");
            String[] strAddOns = regAddOns.GetSubKeyNames();
            for (int i = 0; i < strAddOns.Length; i++)
            {
                // Only subkeys whose name starts with "addon" in any case count. Of those, only
                // ones whose Instl value is 1 are listed as installed.
                if (strAddOns[i].ToLower().StartsWith("addon"))
                {
                    RegistryKey regAddOn = regAddOns.OpenSubKey(strAddOns[i]);
                    // A subkey with no Instl value reads as 0 and is skipped, although its handle
                    // is still closed below.
                    if ((int)regAddOn.GetValue("Instl", 0) == 1)
                    {
                        AddOn addon = new AddOn();
                        // The three spellings of the prefix (Mono's registry gives the lower-case
                        // one) are stripped so the name can be matched, case-insensitively,
                        // against section names in the ini file in ParseIni.
                        addon.Name = strAddOns[i].Replace("AddOn ", "").Replace("Addon ", "").Replace("addon ", "");
                        // A missing Build value leaves LocalVer empty. Everywhere else an empty
                        // LocalVer means not installed, so such an add-on is handled like a new
                        // one.
                        addon.LocalVer = (String)regAddOn.GetValue("Build", "");
                        // Permanent is honoured only in listAddOns_ItemCheck, where it blocks
                        // unchecking.
                        addon.Permanent = ((int)regAddOn.GetValue("Permanent", 0) == 1);
                        // Installed add-ons start checked, so clearing a box means remove rather
                        // than add.
                        addon.item.Checked = true;
                        alAddOns.Add(addon);
                    }
                    regAddOn.Close();
                }
            }
            regAddOns.Close();
        }

        /// <summary>
        /// Each bracketed section yields one CAB for the add-on of that name. For example, a
        /// section [Foo] followed by version=1.2, file=foo.cab and size=1048576 adds a 1 MB CAB of
        /// version 1.2 to Foo. A description line sets the add-on's description, so the last
        /// section read for that add-on wins.
        /// </summary>
        private void ParseIni()
        {
            String str;
            String key, value;
            AddOn addon;
            CAB cab;
            int indx;
            int i;
            StreamReader reader;
            try
            {
                // If the ini file can't be opened, the page lists local add-ons only. No remote
                // versions or sizes are shown.
                reader = new StreamReader(STR_LOCAL_ADDONS_INI);
            }
            catch
            {
                return;
            }
            // The outer loop only looks for headers. A header reached inside the pair loop is left
            // unread, so the next pass here picks it up.
            while (!reader.EndOfStream)
            {
                // Find new section
                str = reader.ReadLine().Trim();
                // A line counts as a section header only when it is wrapped in brackets. Lines
                // between sections are skipped.
                if (str.Length > 1 && str[0] == '[' && str[str.Length - 1] == ']')
                {
                    addon = null;
                    // key first holds the section name. The pair loop below reuses it for each
                    // field name.
                    key = str.Substring(1, str.Length - 2);
                    for (i = 0; i < alAddOns.Count; i++)
                    {
                        // A section whose name matches an installed add-on adds a CAB to that
                        // add-on instead of making a duplicate row. Repeated sections each add
                        // another CAB.
                        if (((AddOn)alAddOns[i]).Name.ToLower().Equals( key.ToLower() ))
                        {
                            addon = (AddOn)alAddOns[i];
                            break;
                        }
                    }
                    // An ini section with no installed match becomes a new add-on with no local
                    // version, so it shows as available to add.
                    if (addon == null)
                    {
                        addon = new AddOn();
                        addon.Name = key;
                        alAddOns.Add(addon);
                    }
                    cab = new CAB();
                    // The line right after the header must be a key=value pair. A blank or
                    // non-pair line, the next header or the end of the file ends the CAB with no
                    // fields set; a header is left for the outer loop.
                    str = reader.Peek() == '[' ? "" : (reader.ReadLine() ?? "").Trim();
                    // With no '=' the index is -1, so the pair loop is skipped and an empty CAB is
                    // still added.
                    indx = str.IndexOf('=');
                    while (indx >= 0)
                    {
                        key = str.Substring(0, indx).ToLower().Trim();
                        // Only the field name is trimmed and lower-cased. The value keeps any
                        // spaces after '=', and those spaces reach the version and file strings.
                        value = str.Substring(indx + 1);
                        switch (key)
                        {
                            case "description":
                                addon.Description = value;
                                break;
                            case "version":
                                cab.version = value;
                                break;
                            case "file":
                                cab.filename = value;
                                break;
                            case "size":
                                // A non-numeric size counts as 0.
                                int.TryParse(value, out cab.filesize);
                                break;
                        }
                        // At end of file, or before the next header, the last pair has been read,
                        // so the loop stops and the CAB is still added below.
                        if (reader.EndOfStream || reader.Peek() == '[')
                            break;
                        // This cannot hit end of file, because EndOfStream was checked just above.
                        // A line here without '=' ends the pairs, and the outer loop skips the
                        // rest of the section.
                        str = reader.ReadLine().Trim();
                        indx = str.IndexOf('=');
                    }
                    // Every header adds exactly one CAB, even when none of its fields were set.
                    addon.RemoteCabs.Add(cab);
                }
            }
            reader.Close();
            // Runs for every add-on, including installed ones with no section, whose lists are
            // empty. The order comes from the CAB type's own comparison.
            for (i = 0; i < alAddOns.Count; i++)
            {
                addon = (AddOn)alAddOns[i];
                // The CAB list is sorted and then reversed, so entries run in descending order.
                // LatestCAB is read from this list.
                addon.RemoteCabs.Sort();
                addon.RemoteCabs.Reverse();
            }
        }

        /// <summary>
        /// Rows are not recreated: each AddOn's own item is refilled and re-added. Rows with no
        /// remote CAB leave the size and update columns untouched.
        /// </summary>
        private void FillAddOnList()
        {
            // Cleared first so repeated population does not add a row twice.
            listAddOns.Items.Clear();
            for (int i = 0; i < alAddOns.Count; i++)
            {
                AddOn addon = (AddOn)alAddOns[i];
		        ListViewItem.ListViewSubItemCollection sc = addon.item.SubItems;
		        sc[1].Text = addon.Name;
				// Rows for add-ons that are not installed leave the local version column blank.
				if (addon.LocalVer.Length > 0)
					sc[2].Text = addon.LocalVer;
		        if (addon.RemoteCabs.Count > 0)
		        {
    				// Bytes become megabytes rounded to two places. For example, 1,572,864 bytes
    				// shows as 1.5 MB.
    				sc[3].Text = Math.Round(1.0 * addon.LatestCAB.filesize / 1024 / 1024, 2).ToString() + " MB";
					// The update column says yes only when the newest remote version compares
					// higher than the installed one. A missing local version is compared as an
					// empty string.
					if (AddOn.CompareVersions(addon.LatestCAB.version, addon.LocalVer) > 0)
						sc[4].Text = EasyUpdateResources.STR_YES;
					else
        				sc[4].Text = EasyUpdateResources.STR_NO;
		        }
		        // The Tag links the row back to its AddOn. ItemCheck and Details rely on this link
		        // rather than on the row index.
		        addon.item.Tag = addon;
		        listAddOns.Items.Add(addon.item);
            }
        }

        delegate void PopulateAddonsDelegate();
		/// <summary>
		/// alAddOns.Sort uses the AddOn type's own comparison. FillAddOnList adds rows in that
		/// sorted order.
		/// </summary>
		private void PopulateAddOns()
		{
			// This step order matters. Installed add-ons must be loaded before the ini is parsed
			// so sections can merge into them. The sort then runs before rows are built.
			alAddOns.Clear();
			InitDriveSpaceLabels();
			GetLocalAddOns();
			ParseIni();
			alAddOns.Sort();
			FillAddOnList();
		}

        /// <summary>
        /// Only the row background changes. The check state and the AddOn fields are left as they
        /// are.
        /// </summary>
        private void HighLightItem(ListViewItem lvi, HighLightType hType)
        {
            lvi.BackColor = HighLights[(int)hType];
        }

        /// <summary>
        /// ItemCheck fires before the box changes, so the new state comes from e.NewValue, not from
        /// item.Checked. Three cases follow. An add-on not installed gets its latest CAB or none. A
        /// permanent add-on is forced back on. Any other installed add-on toggles its removal.
        /// </summary>
        private void listAddOns_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            // The Tag set in FillAddOnList gives the AddOn without relying on list order.
            AddOn addon = (AddOn)listAddOns.Items[e.Index].Tag;
            if (addon.LocalVer.Length == 0)
            {
                if (e.NewValue == CheckState.Checked)
                {
                    addon.SelectedCAB = addon.LatestCAB;
                    HighLightItem(addon.item, HighLightType.HIGHLIGHT_ADD);
                }
                else
                {
                    addon.SelectedCAB = null;
                    HighLightItem(addon.item, HighLightType.HIGHLIGHT_NONE);
                }
            }
            else
            {
                if (addon.Permanent)
                {
                    // Permanent add-ons cannot be unchecked. The check is forced back on and
                    // nothing else changes.
                    e.NewValue = CheckState.Checked;
                    // Mono's ListView ignores NewValue, so the check is also put back once this
                    // event is over.
                    BeginInvoke(new MethodInvoker(delegate { addon.item.Checked = true; }));
                    return;
                }
                // Any check change on an installed add-on drops a build chosen in Details, so its
                // update highlight is replaced below.
                addon.SelectedCAB = null;
                if (e.NewValue == CheckState.Checked)
                {
                    addon.Remove = false;
                    HighLightItem(addon.item, HighLightType.HIGHLIGHT_NONE);
                }
                else
                {
                    addon.Remove = true;
                    HighLightItem(addon.item, HighLightType.HIGHLIGHT_REMOVE);
                }
            }

            // Permanent rows return early and never reach this, so the totals and buttons stay as
            // they were.
            RecalculateSpaceAndNext();
        }

        /// <summary>
        /// Example: a new add-on with a 3 MB CAB selected and an installed add-on marked for
        /// removal whose latest CAB is 1 MB give spaceReq of 2 MB. An installed add-on with a
        /// picked build adds nothing, because the first branch needs an empty LocalVer. It still
        /// enables Next.
        /// </summary>
        private void RecalculateSpaceAndNext()
        {
            bool bEnableNext = false;
            // Space is recalculated from scratch for every row on each check change and Details
            // choice. New installs add their CAB size, and removals subtract the size of the latest
            // CAB.
            spaceReq = 0;
            for (int i = 0; i < alAddOns.Count; i++)
            {
                AddOn addon = (AddOn)alAddOns[i];
                if (addon.LocalVer.Length == 0 && addon.SelectedCAB != null)
                {
                    spaceReq += addon.SelectedCAB.filesize;
                }
                else if (addon.Remove && addon.LatestCAB != null)
                {
                    spaceReq -= addon.LatestCAB.filesize;
                }
                // Next is shown only while at least one add-on has something to do, such as an
                // add, an update or a removal.
                if (addon.Remove || addon.SelectedCAB != null)
                    bEnableNext = true;
            }
            // VisibleButtons is a flag set. Only the Next bit is toggled, so Back and Cancel stay
            // as the constructor set them.
            if (bEnableNext)
                this.VisibleButtons |= VB.VB_NEXT;
            else
                this.VisibleButtons &= ~VB.VB_NEXT;
            this.ShowButtons();
            UpdateDriveSpaceLabels();
        }

		private void listAddOns_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ListView lv = (ListView)sender;
			// Only the first selected index is used, since the Details button and the description
			// refer to one row.
			if (lv.SelectedIndices.Count > 0)
			{
				int nSelectedIndex = lv.SelectedIndices[0];
				// alAddOns is indexed by list position here. This works only because FillAddOnList
				// adds rows in the same order as alAddOns.
				lblDescription.Text = ((AddOn)(alAddOns[nSelectedIndex])).Description;
				btnDetails.Enabled = true;
			}
			else
			{
				// With no selection, the description is blanked and Details is disabled, so the
				// click handler normally sees a selection.
				lblDescription.Text = "";
				btnDetails.Enabled = false;
			}
		}

		/// <summary>
		/// Also wired to the list's ItemActivate, so activating a row opens the same picker. The
		/// guard covers activation with no selection.
		/// </summary>
		private void btnDetails_Click(object sender, System.EventArgs e)
		{
            if (listAddOns.SelectedIndices.Count == 0)
                return;
		    AddOn addon = (AddOn)listAddOns.Items[listAddOns.SelectedIndices[0]].Tag;
		    // AddOnBuildPicker gets the AddOn and returns its choice in selection and m_CAB, which
		    // are read only after OK.
		    AddOnBuildPicker frm = new AddOnBuildPicker(addon);
		    if (frm.ShowDialog() == DialogResult.OK)
		    {
		        // A picker choice of "None" unchecks the row. For an installed add-on it also
		        // marks the add-on for removal.
		        addon.item.Checked = !frm.selection.Equals("None");
		        addon.Remove = frm.selection.Equals("None") && addon.LocalVer.Length > 0;
		        // If the Checked assignment above changed the box, ItemCheck has already run.
		        // These two assignments then overwrite the Remove and SelectedCAB values it set,
		        // so the picker's choice wins.
		        addon.SelectedCAB = frm.m_CAB;
                // Only installed add-ons kept on the device are recoloured here. They are shown as
                // updating when a build was picked and as plain otherwise.
                if (addon.LocalVer.Length > 0 && !addon.Remove) {
                    if (addon.SelectedCAB == null)
                        HighLightItem(addon.item, HighLightType.HIGHLIGHT_NONE);
                    else
                        HighLightItem(addon.item, HighLightType.HIGHLIGHT_UPDATE);
                }
		        RecalculateSpaceAndNext();
		    }
		    // The dialog is disposed whether it returned OK or not.
		    frm.Dispose();
		}

	    /// <summary>
	    /// Collects the largest selected CAB size, grows the store, then moves to the EULA page
	    /// with the same list. When only removals are pending, nothing is selected and 0 is passed.
	    /// </summary>
	    protected override void OnNext()
	    {
	        int nMaxCabSize = 0;
	        for (int i = 0; i < alAddOns.Count; i++)
	        {
	            AddOn addon = (AddOn)alAddOns[i];
	            if (addon.SelectedCAB != null)
	            {
	                // Only the largest selected CAB sets the store growth. For example, CABs of 4
	                // MB and 10 MB grow the store by 15 MB.
	                if (addon.SelectedCAB.filesize > nMaxCabSize)
	                    nMaxCabSize = addon.SelectedCAB.filesize;
	            }
	        }

	        // Grow the store by 1 1/2 times the size of the largest selected CAB
	        CEMemory.ExpandStore((int)(1.5 * nMaxCabSize));

            // The EULA page receives this page's AddOn objects, so their Remove and SelectedCAB
            // settings carry forward.
            this.Wizard.CurrentStep = new AddOnEULAPage(alAddOns);
	    }

        protected override void OnBack()
        {
            // The cast requires the hosting wizard to be an EasyUpdateWizard, which exposes the
            // images page.
            this.Wizard.CurrentStep = ((EasyUpdateWizard)(this.Wizard)).imagesPage;
            // On going back, the previous page's Next button gets its add-ons caption back.
            this.Wizard.Next_Button.Text = EasyUpdateResources.STR_BTN_ADDONS;
        }

        /// <summary>
        /// Records the press point relative to the banner. MouseMove uses it only while isDrag is
        /// set.
        /// </summary>
        private void pboxBanner_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isDrag = true;
            this.DragStart.X = e.X;
            this.DragStart.Y = e.Y;
        }

        private void pboxBanner_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.isDrag)
            {
                this.DragEnd.X = e.X;
                this.DragEnd.Y = e.Y;
                Point p = this.Wizard.Location;
                // Mouse coordinates are relative to the banner. The window moves by the change
                // since the press, so the banner stays under the stylus while dragging.
                p.X += this.DragEnd.X - this.DragStart.X;
                p.Y += this.DragEnd.Y - this.DragStart.Y;
                this.Wizard.Location = p;
            }
        }

        /// <summary>
        /// Ends the drag, so later moves over the banner no longer shift the window.
        /// </summary>
        private void pboxBanner_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isDrag = false;
        }

        /// <summary>
        /// Shows static help text in a modal message box. The page's state does not change.
        /// </summary>
        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show(EasyUpdateResources.STR_HELP, EasyUpdateResources.STR_HELP_TITLE);
        }
    }
}
