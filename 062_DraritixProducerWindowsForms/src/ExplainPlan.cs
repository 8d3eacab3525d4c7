using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using System.Text;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Shows the plan of a query. 
  /// </summary>
  public class ExplainPlan : UserControl
  {
    /// <summary>
    /// Main view.
    /// </summary>
    private UltraTree explainPlanTreeView;

    /// <summary>
    /// Container for sql.
    /// </summary>
    private string sqlQuery;

    /// <summary>
    /// Mandatorily required to support designer.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// Main tool strip.
    /// </summary>
    private ToolStrip toolStrip;

    /// <summary>
    /// Writer used while exporting to XML.
    /// </summary>
    private XmlTextWriter xr;

    /// <summary>
    /// Text collected while exporting to text or image.
    /// </summary>
    private string treeText = "";
    
    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    public ExplainPlan()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Resets the tool strip and activates the control.
    /// </summary>
    public void SetTranslations()
    {
      // Clearing the strip makes Activate rebuild the menu, so the captions pick up the current
      // translations.
      toolStrip = null;
      Activate();
    }

    /// <summary>
    /// Performs plugin-specific activation.
    /// </summary>
    public void Activate()
    {
      // The menu is built only once per strip, so repeated activation adds no duplicates.
      if (toolStrip == null)
      {
        AddExportMenuForTree(explainPlanTreeView);
      }
    }

    private void AddExportMenuForTree(UltraTree tv)
    {
      toolStrip = new ToolStrip();
      toolStrip.Stretch = true;

      ToolStripContainer toolStripContainer = UtilityBase.Current.FindParentOrSelf<ToolStripContainer>(this);

      if (toolStripContainer != null)
      {
        bool toolStripFound = false;

        // The first ToolStrip in the host's top panel is reused, and the new strip is dropped. The
        // new strip is added to the panel only when none exists.
        foreach (Control  ctl in toolStripContainer.TopToolStripPanel.Controls)
        {
          if (ctl is ToolStrip)
          {
            toolStrip = (ToolStrip) ctl;
            toolStripFound = true;
            foreach (ToolStripItem item in toolStrip.Items)
            {
              // Each item of the reused strip is checked. If it carries the tag set
              // below, it is removed so that rebuilding does not stack a second export button. The
              // break comes right after a removal, so the collection is never enumerated after it
              // has changed.
              if ("fenladexTreeContextMenu".Equals(item.Tag))
              {
                toolStrip.Items.Remove(item);
                break;
              }
            }
            break;
          }
        }

        if (!toolStripFound)
        {
          toolStripContainer.TopToolStripPanel.Controls.Add(toolStrip);
        }

      }

      if (toolStrip != null)
      {
        ToolStripDropDownButton exportToolStripDropDownButton = new ToolStripDropDownButton(
          DataContext.Current.Translations.fenladex_export,
          Draritix.Producer.Windows.Forms.Properties.Resources.saveHS);

        if (UtilityBase.Current.IsUserPrivileged(Privilege.ExecuteQuery))
        {
          exportToolStripDropDownButton.DropDownItems.Add(
            string.Format("{0} {1}", DataContext.Current.Translations.fenladex_export_to, DataContext.Current.Translations.fenladex_txt),
            Draritix.Producer.Windows.Forms.Properties.Resources.mime_text_plain_16,
            new System.EventHandler(exportTxt_Click));
        }

        if (UtilityBase.Current.IsUserPrivileged(Privilege.ExecuteQuery))
        {
          exportToolStripDropDownButton.DropDownItems.Add(
            string.Format("{0} {1}", DataContext.Current.Translations.fenladex_export_to, "XML"),
            Draritix.Producer.Windows.Forms.Properties.Resources.mime_text_xml,
            new System.EventHandler(exportXml_Click));
        }

        if (UtilityBase.Current.IsUserPrivileged(Privilege.ExecuteQuery))
        {
          exportToolStripDropDownButton.DropDownItems.Add(
            string.Format("{0} {1}", DataContext.Current.Translations.fenladex_export_to, "PNG"),
            Draritix.Producer.Windows.Forms.Properties.Resources.mime_image_png,
            new System.EventHandler(exportPng_Click));
        }

        if (exportToolStripDropDownButton.DropDownItems.Count > 0)
        {
          // This tag is the marker looked for above when the menu is rebuilt.
          exportToolStripDropDownButton.Tag = "fenladexTreeContextMenu";
          int ix = toolStrip.Items.Add(exportToolStripDropDownButton);
        }
        else if (toolStrip.Items.Count == 0)
        {
          // With no export entry allowed for the user, an empty strip is hidden rather than shown
          // empty.
          toolStrip.Visible = false;
        }
      }

    }

    /// <summary>
    /// This method will be called by external code after we assigned a query (which we specified through SetDataSource). 
    /// </summary>
    /// <param name="sqlQuery">The query.</param>
    public void SetDataSource(string sqlQuery)
    {
      this.sqlQuery = sqlQuery;

      Bind();
    }

    /// <summary>
    /// Actually get the data based on the SetDataSource and present it.
    /// </summary>
    private void Bind()
    {
      try
      {
        if (!string.IsNullOrEmpty(sqlQuery))
        {
          explainPlanTreeView.Nodes.Clear();

          List<Draritix.Producer.Data.ExplainPlan> elementList =
            DataContext.Current.ActionProcedures.ExplainPlan(
              sqlQuery);

          // Set up all the tree's columns.
          // This includes creating the required cell columns and also defining
          // column layouts (UltraTreeColumnSet objects).
          UltraTreeColumnSet ts = explainPlanTreeView.ColumnSettings.RootColumnSet;
          // The column sets are cleared before each bind, so binding again does not add a second
          // set of columns.
          explainPlanTreeView.ColumnSettings.ColumnSets.Clear();
          ts = explainPlanTreeView.ColumnSettings.ColumnSets.Add("Operation Tree");
          ts.BorderStyleCell = UIElementBorderStyle.Solid;

          // Add a node column for each element property the user wants to view.
          List<string> propertyList =
            new List<string>
                {
                  "Id",
                  "Operation",
                  "Options",
                  "Object_Type",
                  "Schema",
                  "Object",
                  "Optimizer",
                  "Total_Cost",
                  "Cpu_Cost",
                  "Io_Cost",
                  "Cardinality",
                  "Bytes",
                  "Access_Predicates",
                  "Filter_Predicates"
                };

          foreach (string element in propertyList)
          {
            UltraTreeNodeColumn nodeColumn = new UltraTreeNodeColumn();
            nodeColumn.Key = element;
            nodeColumn.CellAppearance.BackColor = Color.White;
            nodeColumn.CellAppearance.ForeColor = Color.Black;
            nodeColumn.CellAppearance.FontData.Bold = DefaultableBoolean.True;
            nodeColumn.CellAppearance.BorderColor = Color.White;
            ts.Columns.Add(nodeColumn);
          }

          explainPlanTreeView.Nodes.Clear();

          // Create an empty dictionary keyed by plan line id, holding the tree node of each line.
          Dictionary<int, UltraTreeNode> treeNodeLookup = new Dictionary<int, UltraTreeNode>();

          // Each node text is built like "TABLE ACCESS FULL TABLE object S.T cost=5 cpuCost=100
          // ioCost=4 cardinality=10". The bytes figure is left out when it is null.
          foreach (Draritix.Producer.Data.ExplainPlan ep in elementList)
          {
            StringBuilder sb = new StringBuilder();

            sb.Append(ep.Operation);

            if (!string.IsNullOrEmpty(ep.Options))
            {
              sb.Append(" ");
              sb.Append(ep.Options);
            }

            if (!string.IsNullOrEmpty(ep.Type))
            {
              sb.Append(" ");
              sb.AppendFormat("{0} object {1}.{2}", ep.Type, ep.Owner, ep.Name);
            }

            sb.Append(ep.Optimizer);
            sb.AppendFormat(" cost={0}", ep.TotalCost);
            sb.AppendFormat(" cpuCost={0}", ep.CpuCost);
            sb.AppendFormat(" ioCost={0}", ep.IoCost);
            sb.AppendFormat(" cardinality={0}", ep.Cardinality);
            if (ep.Bytes != null)
            {
              sb.AppendFormat(" bytes={0}", ep.Bytes);
            }

            // Plan ids are turned into int so they match the dictionary keys used by the parent
            // lookup.
            int parentId = Convert.ToInt32(ep.ParentId);
            UltraTreeNode p;

            UltraTreeNode node;

            // Lines are attached by parent id, so a parent must come before its children in the
            // list. A line whose parent id is not yet in the lookup becomes a root node.
            // Convert.ToInt32 turns a null ParentId into 0.
            if (!treeNodeLookup.TryGetValue(parentId, out p))
            {
              // Root nodes all take the key "RowSource", while child nodes are keyed by their plan
              // line id.
              node = explainPlanTreeView.Nodes.Add(
                "RowSource",
                sb.ToString());

              treeNodeLookup.AddSafe(
                Convert.ToInt32(ep.Id),
                node);
            }
            else
            {
              node = p.Nodes.Add(
                Convert.ToString(ep.Id),
                sb.ToString());

              treeNodeLookup.AddSafe(
                Convert.ToInt32(ep.Id),
                node);
            }
            // Cells are filled only when the tree is not in the default view style, since that
            // style shows only node text.
            if (explainPlanTreeView.ViewStyle != Infragistics.Win.UltraWinTree.ViewStyle.Default)
            {
              node.Cells[0].Value = Convert.ToString(ep.Id);
              node.Cells[1].Appearance.BackColor = Color.Azure;
            }
          }

          // Make the nodes appear expanded.
          explainPlanTreeView.ExpandAll();
        }
        else
        {
          // An empty or null query is raised as an exception on purpose, so that it reaches the
          // common handler below and the user sees the translated message.
          throw new Exception(DataContext.Current.Translations.fenladex_no_sql_query_supplied);
        }
      }
      catch (System.Threading.ThreadAbortException)
      {
        // No problem, a refresh probably.
      }
      catch (Exception ex)
      {
        bool connectionIssue = UtilityBase.Current.HandleUnexpectedException(
          ex,
          false,
          null,
          true,
          null);
      }
    }


    /// <summary>
    /// Shows a save dialog and writes the tree as txt, xml or png. The export value must be one of
    /// these three lowercase strings.
    /// </summary>
    public void exportExplainPlan(UltraTree tv, String export)
    {
      string filename = "";
      var saveFileDialog = new SaveFileDialog();
      // The suggested name lies in the application folder, for example "plan.xml".
      filename = Path.Combine(System.Windows.Forms.Application.StartupPath, "plan." + export);

      saveFileDialog.Title = string.Format("Save {0} file", export.ToUpper());
      // For "xml" this gives the filter "XML files (*.xml)|*.xml".
      saveFileDialog.Filter = string.Format("{0} files (*.{1})|*.{2}",  export.ToUpper(), export,export);
      saveFileDialog.FileName = filename;

      if (saveFileDialog.ShowDialog() == DialogResult.OK)
      {
        Cursor.Current = Cursors.WaitCursor;
        filename = saveFileDialog.FileName;
        // The collected text is reset for each export, so an earlier export does not leak into
        // this file.
        treeText = "";

        switch (export)
        {
          case "xml":
            // The writer is kept in a field because saveNode2 writes to it recursively. It is
            // closed only after the whole tree has been written.
            xr = new XmlTextWriter(filename, Encoding.UTF8);
            xr.Formatting = Formatting.Indented;
            xr.Indentation = 1;
            xr.WriteStartDocument();
            // The XML root element is named after the first root node's text, with spaces turned
            // into underscores. Every root's children are written inside this one element.
            xr.WriteStartElement(XmlConvert.EncodeLocalName(tv.Nodes[0].Text.Replace(' ', '_')));
            break;
          case "txt":
          case "png":
            // Only the first root's text starts the output. The loop below writes the children of
            // every root.
            treeText = treeText + tv.Nodes[0].Text;
            break;
        }

        // Root nodes themselves are not passed on; only their child collections are.
        foreach (UltraTreeNode node in tv.Nodes)
        {
          saveNode2(node.Nodes, export);
        }

        switch (export)
        {
          case "xml":
            xr.WriteEndElement();
            xr.Close();
            break;

          case "txt":
            System.IO.File.WriteAllText(filename, treeText);
            break;

          case "png":
            // The image is sized from the measured text, so the font size sets the image size.
            Font font = new Font("Arial", this.Font.Size);
            Color textColor = Color.Black;
            Color backColor = Color.White;
            Image img = DrawText(treeText, font, textColor, backColor);
            img.Save(filename);
            break;
        }

        Cursor.Current = Cursors.Default;
      }

    }

    static string Tabs(int n)
    {
      return new string('\t', n * 1);
    }

    /// <summary>
    /// Walks the nodes depth first, writing each node before its children, in the format chosen by
    /// export.
    /// </summary>
    private void saveNode2(TreeNodesCollection tnc, String export)
    {
      foreach(UltraTreeNode xml in tnc)
      { 
        if (xml.Nodes.Count > 0)
        {
          switch (export)
          {
            case "xml":
              // Element names come from node text with spaces replaced and other illegal
              // characters encoded, so each one is a valid XML name.
              xr.WriteStartElement(XmlConvert.EncodeLocalName(xml.Text.Replace(' ', '_')));
              saveNode2(xml.Nodes, export);
              xr.WriteEndElement();
              break;

            case "txt":
            case "png":
              // Indentation follows the node level. A child of a root is at level 1 and gets one
              // tab; its child gets two.
              treeText = treeText + String.Format("\r\n{0}{1}",Tabs(xml.Level), xml.Text);
              saveNode2(xml.Nodes, export);
              break;
          }
        }
        else
        {
          switch (export)
          {
            case "xml":
              xr.WriteStartElement(XmlConvert.EncodeLocalName(xml.Text.Replace(' ', '_')));
              xr.WriteEndElement();
              break;

            case "txt":
            case "png":
              treeText = treeText + String.Format("\r\n{0}{1}", Tabs(xml.Level), xml.Text);
              break;
          }
        }
      }
    }

    /// <summary>
    /// Renders the text as one image sized to fit it, with the text drawn at the top left on the
    /// given background.
    /// </summary>
    private Image DrawText(String text, Font font, Color textColor, Color backColor)
    {
      //first, create a dummy bitmap just to get a graphics object
      Image img = new Bitmap(1, 1);
      // A 1×1 bitmap is needed only to get a Graphics object for measuring.
      Graphics drawing = Graphics.FromImage(img);

      //measure the string to see how big the image needs to be
      SizeF textSize = drawing.MeasureString(text, font);

      //free up the dummy image and old graphics object
      img.Dispose();
      drawing.Dispose();

      //create a new image of the right size
      img = new Bitmap((int)textSize.Width, (int)textSize.Height);

      drawing = Graphics.FromImage(img);

      //paint the background
      drawing.Clear(backColor);

      //create a brush for the text
      Brush textBrush = new SolidBrush(textColor);

      drawing.DrawString(text, font, textBrush, 0, 0);

      drawing.Save();

      textBrush.Dispose();
      drawing.Dispose();

      return img;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
      this.explainPlanTreeView = new Infragistics.Win.UltraWinTree.UltraTree();
      ((System.ComponentModel.ISupportInitialize)(this.explainPlanTreeView)).BeginInit();
      this.SuspendLayout();
      // 
      // explainPlanTreeView
      // 
      this.explainPlanTreeView.ColumnSettings.ColumnAutoSizeMode = Infragistics.Win.UltraWinTree.ColumnAutoSizeMode.AllNodes;
      this.explainPlanTreeView.ColumnSettings.LabelPosition = Infragistics.Win.UltraWinTree.NodeLayoutLabelPosition.Left;
      this.explainPlanTreeView.ColumnSettings.NullText = "Operation Tree";
      ultraTreeColumnSet1.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsVista;
      ultraTreeColumnSet1.Key = "Operation Tree";
      ultraTreeColumnSet1.LabelPosition = Infragistics.Win.UltraWinTree.NodeLayoutLabelPosition.Left;
      ultraTreeColumnSet1.NullText = "Operation Tree";
      this.explainPlanTreeView.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
      this.explainPlanTreeView.ColumnSettings.ShowBandNodes = Infragistics.Win.UltraWinTree.ShowBandNodes.RootLevelOnly;
      this.explainPlanTreeView.ColumnSettings.TipStyleCell = Infragistics.Win.UltraWinTree.TipStyleCell.Show;
      this.explainPlanTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.explainPlanTreeView.Location = new System.Drawing.Point(0, 0);
      this.explainPlanTreeView.Name = "explainPlanAddInUserControlOra";
      this.explainPlanTreeView.Size = new System.Drawing.Size(668, 369);
      this.explainPlanTreeView.TabIndex = 0;
      // 
      // ExplainPlan
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.explainPlanTreeView);
      this.Name = "ExplainPlan";
      this.Size = new System.Drawing.Size(668, 369);
      ((System.ComponentModel.ISupportInitialize)(this.explainPlanTreeView)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    #region Event Handlers

    /// <summary>
    /// Exports the plan as text.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    void exportTxt_Click(object sender, EventArgs e)
    {
      // An export needs at least one node, because it reads Nodes[0].
      if (explainPlanTreeView.Nodes.Count > 0)
      {
        exportExplainPlan(explainPlanTreeView, "txt");
      }
    }
    void exportXml_Click(object sender, EventArgs e)
    {
      if (explainPlanTreeView.Nodes.Count > 0)
      {
        exportExplainPlan(explainPlanTreeView, "xml");
      }
    }
    void exportPng_Click(object sender, EventArgs e)
    {
      if (explainPlanTreeView.Nodes.Count > 0)
      {
        exportExplainPlan(explainPlanTreeView, "png");
      }
    }
    #endregion Event Handlers
  }
}
