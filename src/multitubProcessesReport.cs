/*
 * Builds an HTML report from data held by the owner's open MDI child windows. createHTMLDocument
 * asks createDataSet for a data set whose first table is a summary taken from a matching child
 * window and whose second table, built by createTable, holds image file paths. The first table's
 * name decides which embedded style sheet is written beside the executable and loaded into an
 * XslTransform, which then renders the data set's XML view into an HTML file. setOwner must run
 * before createHTMLDocument, and getHtmlFullPath afterwards exposes the resulting page path.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace AlmeNia {
	/// <summary>
	/// Summary description for multitubProcessesReport.
	/// </summary>
	public class multitubProcessesReport
	{
        private static string M_REPORT_HTML_OUT = "AlmeniaReportMultiTub.html";
        /// <summary>
        /// createXmlTemplateFromResources compares its argument with M_REPORT_STYLE_SHEET to choose
        /// which embedded resource to write, so any other name yields the selection sheet.
        /// </summary>
        private static string M_REPORT_STYLE_SHEET = "AlmeNiaReportMultiTub.xsl";
        private static string M_REPORT_SELECTION_STYLE_SHEET = "AlmeNiaReportMultiTubSelection.xsl"; private AlmeNia.ParentForm myOwner;
        /// <summary>
        /// Stays empty until a transform runs, and is reset to empty whenever createHTMLDocument
        /// catches a general error.
        /// </summary>
        private string htmFullPath;
        /// <summary>
        /// Creates a new Report.
        /// </summary>
        public multitubProcessesReport()
        {
            htmFullPath = "";
        }//end constructor
                
        /// <summary>
        /// Method to create an XML template from the given resources in "Resources.resx".
        /// </summary>
        /// <param name="xmlResourceName">The name of the resource to output.</param>
        string createXmlTemplateFromResources(string xmlResourceName)
        {
            string xmlTemplate = "";
            string appPath = Application.StartupPath;

            // File.CreateText overwrites any earlier copy, so the style sheet on disk always
            // matches the embedded resource at the moment of the call.
            using (StreamWriter sw = File.CreateText(appPath + "\\" + xmlResourceName))
            {
                if (xmlResourceName == M_REPORT_STYLE_SHEET)
                {
                    sw.Write(AlmeNia.Properties.Resources.AlmeNiaReportMultiTub);
                }
                else
                {
                    sw.Write(AlmeNia.Properties.Resources.AlmeNiaReportMultiTubSelection);
                }//end else
                
                sw.Flush();
                sw.Close();
            }

            // The existence check lets the caller treat an empty return as "nothing to load"
            // instead of passing a missing path to Load.
            if (File.Exists(appPath + "\\" + xmlResourceName))
            {
                xmlTemplate = appPath + "\\" + xmlResourceName;
            }//end if

            return xmlTemplate;
        }//end createXmlTemplateFromResources

		/// <summary>
		/// Method to Create the HTML Document on Runtime.
		/// </summary>
		public void createHTMLDocument()
		{
			DataSet myDataSet = new DataSet ();

			try
			{
                string appPath = Application.StartupPath;
                string xsltFile = "";
                
                myDataSet = createDataSet();
                // If no matching window is open the data set has no tables, so this throws and the
                // general catch below shows the message and leaves no page path.
                DataTable dataTable = myDataSet.Tables[0];
                XmlDataDocument dataDocument = new XmlDataDocument(myDataSet);

                XmlTextWriter writer = null;
                XslTransform transformer = new System.Xml.Xsl.XslTransform();

                // "summary" comes from frmMultitubProcesses or frmMacroProcessAdministration and
                // uses the main sheet, while "summarySelection" comes from frmSelectCurve and uses
                // the selection sheet.
                if (myDataSet.Tables [0].TableName == "summary")
                    xsltFile = createXmlTemplateFromResources(M_REPORT_STYLE_SHEET);
                else
                    xsltFile = createXmlTemplateFromResources(M_REPORT_SELECTION_STYLE_SHEET);

                if (xsltFile != "")
                {
                    transformer.Load(xsltFile);
                }//end if

                htmFullPath = appPath + "\\" + "AlmeNiaMultiTub.html";

                //open the output file for writing
                writer = new XmlTextWriter(htmFullPath, Encoding.UTF8);

                try
                {
                    // The writer is closed in finally so the HTML file handle is released even if
                    // the transform throws.
                    transformer.Transform((IXPathNavigable) dataDocument, null, (System.Xml.XmlWriter) writer, null);
                }
                finally
                {
                    writer.Close ();
                }

			}//end try
			
			catch (XsltCompileException)
			{
				// A style sheet that fails to compile ends the method without a message, and
				// htmFullPath keeps whatever it held before the call because it is assigned only
				// after Load.
				return;
			}//end catch

			catch (Exception e)
			{
				// Clearing the path tells callers of getHtmlFullPath that no page was produced.
				htmFullPath = "";
				MessageBox.Show (e.Message, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}//end catch
			
		}//end createHTMLDocument
		
        /// <summary>
        /// creates the main data set.
        /// </summary>
        DataSet createDataSet()
        {
            DataSet myDataSet = null;
            int curveIndex = 0;
            string formName = "";

            myDataSet = new DataSet("aReportDataSet");
            // An open frmSelectCurve window is used only when a frmMultitubProcesses or
            // frmMacroProcessAdministration window is also open, and then it takes precedence. For
            // example, children [frmSelectCurve, frmMultitubProcesses] give formName
            // "frmSelectCurve". Without a select window, the first matching window's name is taken
            // and the scan stops.
            foreach (Form curForm in myOwner.MdiChildren)
            {
                if (curForm.Name.Equals("frmMultitubProcesses") || curForm.Name.Equals("frmMacroProcessAdministration"))
                {
                    Form[] myForms = myOwner.MdiChildren;
                    bool found = false;

                    for(int i=0; i < myForms.Length; i++)
                    {
                        if (myForms[i].Name.Equals("frmSelectCurve"))
                        {
                            formName = myForms[i].Name;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        formName = curForm.Name;
                        break;
                    }
                }//end if frmMultitubProcesses || frmMacroProcessAdministration               
            }//end for

            if (formName != "")
            {
                // Finds the position of the first child with the chosen name, so that
                // MdiChildren[curveIndex] below is that window. For example, children
                // [frmMacroProcessAdministration, frmSelectCurve] with formName "frmSelectCurve"
                // stop with curveIndex 1.
                foreach (Form curForm in myOwner.MdiChildren)
                {
                    if (curForm.Name.Equals(formName))
                        break;

                    curveIndex++;
                }//end for

                switch (formName)
                {
                    case "frmMultitubProcesses":
                        myDataSet.Tables.Add(((frmMultitubProcesses)myOwner.MdiChildren[curveIndex]).getTableSummarySource());
                        // The table is renamed so that the style sheet and the name test in
                        // createHTMLDocument can find it.
                        myDataSet.Tables[0].TableName = "summary";
                        myDataSet.Tables.Add(createTable());
                        break;

                    case "frmMacroProcessAdministration":
                        myDataSet.Tables.Add(((frmMacroProcessAdministration)myOwner.MdiChildren[curveIndex]).getTableSummarySource());
                        myDataSet.Tables[0].TableName = "summary";
                        myDataSet.Tables.Add(createTable());
                        break;

                    case "frmSelectCurve":
                        myDataSet.Tables.Add(((frmSelectCurve)myOwner.MdiChildren[curveIndex]).getTableSummarySource());
                        myDataSet.Tables[0].TableName = "summarySelection";
                        myDataSet.Tables.Add(createTable());
                        break;

                    default:
                        break;
                }//end switch
            }//end if
            // When no matching window is open, the data set is returned with no tables.
            return myDataSet;
        }//end createDataSet

        /// <summary>
        /// Creates a new data table.
        /// </summary>
        DataTable createTable()
        {
            string appPath = Application.StartupPath;
            // Produces a single row whose two string columns hold image file paths that the style
            // sheet can reference.
            DataTable aTable = new DataTable ("images");
            DataRow dataRow = null;
            DataColumn col1 = new DataColumn ("Plot", System.Type.GetType ("System.String"));
            DataColumn col2 = new DataColumn ("Logo", System.Type.GetType ("System.String"));

            aTable.Columns.Add (col1);
            aTable.Columns.Add (col2);
            
            dataRow = aTable.NewRow ();
            // Only the path is stored here; this class never writes reportPlotMultiTub.jpeg
            // itself.
            dataRow [0] = appPath + "\\reportPlotMultiTub.jpeg";
            
            Bitmap obmp = null;
            obmp = AlmeNia.Properties.Resources.LogoR;
            FileStream outFile = null;
            
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream ();
            // The logo resource is re-encoded as JPEG in memory and then written to Logo.jpeg,
            // replacing any earlier file on every call.
            obmp.Save (memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
            obmp.Dispose ();
            
            byte[] logo = memoryStream.ToArray ();
            outFile = File.Create (appPath + "\\Logo.jpeg");
            outFile.Write (logo,0,logo.Length);
            outFile.Flush ();
            outFile.Close ();
            dataRow [1] = appPath + "\\Logo.jpeg";
            aTable.Rows.Add (dataRow);

            return aTable;
        }

        /// <summary>
        /// Sets the internal owner of this form. Called after  created.
        /// </summary>
        /// <param name="obj">The owner to set.</param>
        internal void setOwner(ParentForm obj)
        {
            // Without this call myOwner is null, createDataSet throws, and createHTMLDocument
            // shows the error message and clears the path.
            myOwner = obj;
        }//end setOwner

        /// <summary>
        /// Holds the full path of the last generated HTML page, or an empty string after a general
        /// failure or before any report was made.
        /// </summary>
        public string getHtmlFullPath
        {
            get
            {
                return htmFullPath;
            }//end get
        }
	}//end class
}//end namespace
