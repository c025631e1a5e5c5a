using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;

namespace AlmeNia {
  /// <summary>
  /// ddbbGestor Class. Responsible for all the access to the database.
  ///  Class that inherits from ddbbGestor descendant
  /// for the Multitub QC peculiarities
  /// </summary>
  public class ddbbGestorMultitub : ddbbGestor {
    /// <summary>
    /// Inserta a macro without its children steps in verbose mode
    /// </summary>
    /// <param name="param">string productname>integer lastuser > integer lastdate>string description>integer number of steps </param> 
    public void addAMacroSilently(Object[] param){            
      // Creates a macro row without asking the user. param[0] is the product name, param[1] the
      // description and param[2] the user key. param[2] must be a boxed int and param[1] a
      // non-null string; otherwise the cast fails and the error is only shown. Steps is written as
      // 0, the value getMultitubMacroList filters on, so the new macro is listed there when its
      // Hide value matches the requested visibility and its name is not noLinked.
      String myCommandText = null;
      try{
        myCommandText = "INSERT INTO t_ProcessTemplate (ProductName, LastUserMod, LastDateMod, Steps, Description ) VALUES (?, ?, ?, ?, ?)";
        openDDBB_NQ(myCommandText);
        myCommand.Parameters.AddWithValue("ProductName", (String) param[0]);
        myCommand.Parameters.AddWithValue("LastUserMod", (int) param[2]);
        // The modification date is stored as the integer that DateTimeToTimeStamp builds from the
        // current time. getMultitubMacroList turns it back into a date with timeStampToDateTime.
        myCommand.Parameters.AddWithValue("LastDateMod", DateTimeToTimeStamp(DateTime.Now));
        myCommand.Parameters.AddWithValue("Steps", 0);
        // An empty description is replaced by one space before binding, so the stored text is
        // never the empty string. The replacement is also written back into the caller's array.
        if (((String) param[1]).Length == 0) param[1] = " ";
        myCommand.Parameters.AddWithValue("Description", (String) param[1]);
        myCommand.ExecuteNonQuery();
        // The commit happens only after the insert returns. If ExecuteNonQuery throws, the catch
        // shows the message and closeDDBB_NQ still runs.
        myTrans.Commit();
      }
      catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
      } finally{
        closeDDBB_NQ();
      }
    }

    /// <summary>
    /// Runs the same insert as addAMacroSilently but asks the user before committing. The insert
    /// runs first and stays uncommitted while the dialog is open: OK commits it and Cancel rolls it
    /// back. The result is true only when OK was pressed and at least one row was inserted. Cancel,
    /// zero rows or any caught exception give false.
    /// </summary>
    public bool addAMacro(Object[] param) {            
      String myCommandText = null;
      int records = 0;
      DialogResult dlgResult = DialogResult.None;
      bool resultCode = false;
      try {
        myCommandText = "INSERT INTO t_ProcessTemplate (ProductName, LastUserMod, LastDateMod, Steps, Description ) VALUES (?, ?, ?, ?, ?)";
        openDDBB_NQ(myCommandText);        
        myCommand.Parameters.AddWithValue("ProductName", (String) param[0]);
        myCommand.Parameters.AddWithValue("LastUserMod", (int) param[2]);
        myCommand.Parameters.AddWithValue("LastDateMod", DateTimeToTimeStamp(DateTime.Now));
        myCommand.Parameters.AddWithValue("Steps", 0);
        if (((String) param[1]).Length == 0) param[1] = " ";
        myCommand.Parameters.AddWithValue("Description", (String) param[1]);
        records = myCommand.ExecuteNonQuery();
        // The question is built from the MMDBQuestionSaveData text, then the product name, then
        // the QuestionSign text, with no spaces added between them.
        dlgResult = MessageBox.Show( Properties.Resources.MMDBQuestionSaveData + ((String) param[0]) + Properties.Resources.QuestionSign, Properties.Resources.AlmeNia, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);  
        if(dlgResult == DialogResult.OK){
          myTrans.Commit();          
          if (records == 0) { resultCode = false; }
          else if (records > 0) { resultCode = true; }
        } else if(dlgResult == DialogResult.Cancel){
          myTrans.Rollback();
          resultCode = false;
        }
      }
      catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
      } finally{
        closeDDBB_NQ();
      }
      return resultCode;
    }

    /// <summary>
    /// Rewrites the name, user, date and description of the macro whose TemplateId is param[3],
    /// using addAMacro's param layout with the key added at index 3. Unlike the add methods, an
    /// empty description is bound as it is. The update runs before the confirmation dialog; OK
    /// commits it and Cancel rolls it back. true means OK was pressed and at least one row matched
    /// the key, so an unknown key gives false.
    /// </summary>
    public bool updateAMacro(Object[] param) {      
      String myCommandText = null;
      DialogResult dlgResult = DialogResult.None;       
      int records = 0;
      bool resultCode = false;
      try {
        // Steps is not in this statement, so a macro keeps the Steps value it was created with.
        myCommandText = "UPDATE t_ProcessTemplate SET ProductName = ?, LastUserMod = ?, LastDateMod = ?, Description = ? WHERE TemplateId = ?";
        openDDBB_NQ(myCommandText);
        myCommand.Parameters.AddWithValue("ProductName", (String) param[0]);
        myCommand.Parameters.AddWithValue("LastUserMod", (int) param[2]);
        myCommand.Parameters.AddWithValue("LastDateMod", DateTimeToTimeStamp(DateTime.Now));
        myCommand.Parameters.AddWithValue("Description", (String) param[1]);
        myCommand.Parameters.AddWithValue("TemplateId", (int) param[3]);
        records = myCommand.ExecuteNonQuery();
        // Unlike the add question, this confirmation text is a fixed resource and does not include
        // the product name.
        dlgResult = MessageBox.Show( Properties.Resources.MMDBQuestionUpdateData, Properties.Resources.AlmeNia, MessageBoxButtons.OKCancel, MessageBoxIcon.Question );
        if(dlgResult == DialogResult.OK) {
          myTrans.Commit(); 
          if (records == 0) resultCode = false;
          else if (records > 0) resultCode = true;          
        } else if(dlgResult == DialogResult.Cancel) {
          myTrans.Rollback();
          resultCode = false;
        }      
      }
      catch (Exception exc) {
        MessageBox.Show(exc.Message, null);
      } finally{
        closeDDBB_NQ();
      }
      return resultCode;
    }

    /// <summary>
    /// setMacroVisibility
    /// </summary>
    public bool setMacroVisibility(int refMacro, bool isVisible) {      
      // Hides or shows a macro without asking. The flag is stored inverted in Hide: isVisible true
      // writes 0 and false writes 1, the same values that getMultitubMacroList,
      // getProcessXAllMacro and getProcessXMacroView compare against. The result is false only
      // when an exception was caught, so an update that matches no TemplateId still returns true.
      String myCommandText = null;      
      bool resultCode = true;
      short hideThis = isVisible ? (short)0 : (short)1;
      try {
        myCommandText = "UPDATE t_ProcessTemplate SET Hide=? WHERE TemplateId = ?";
        openDDBB_NQ(myCommandText);
        myCommand.Parameters.AddWithValue("Hide", hideThis);
        myCommand.Parameters.AddWithValue("TemplateId", refMacro);
        myCommand.ExecuteNonQuery();
        myTrans.Commit();
      }
      catch (Exception exc) {
        MessageBox.Show(exc.Message, null);
        resultCode = false;
      } finally{
        closeDDBB_NQ();
      }
      return resultCode;
    }

    /// <summary>
    /// Eliminates a macro. If it is referenced on another table(foreign key) cannot be eliminated.
    /// Conditional response. 
    /// </summary>
    /// <param name="refMacro">macro identification within the database</param>
    /// <returns>false -->for macro in use or removal not successful; true--> otherwise </returns>
    public bool deleteAMacro(int refMacro) {
      // Before any delete, countRows looks in t_Process for processes that still use this
      // TemplateId. If one is found, the user is warned and false is returned without opening a
      // command. countRows runs outside the try, so an error from it is not caught by this method.
      String myCommandText = null;      
      bool resultCode = true;
      if(base.countRows("TemplateId", " t_Process WHERE TemplateId=" + refMacro) == 0) {
        try {
          myCommandText = "DELETE * FROM t_ProcessTemplate WHERE TemplateId = ?";          
          openDDBB_NQ(myCommandText);
          myCommand.Parameters.AddWithValue("TemplateId", refMacro);
          myCommand.ExecuteNonQuery();
          // A successful delete leaves resultCode at its initial value, true.
          myTrans.Commit();
        } catch(OleDbException oleDbException) { //Potencial error al querer eliminar una tabla padre
          // Only this OleDb error code is turned into the referenced-record warning. Other OleDb
          // errors show their own message. Either way the result is false.
          if(oleDbException.ErrorCode.ToString().Equals("-2147467259")) {
            MessageBox.Show(Properties.Resources.UserWithProcesses, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            resultCode = false;
          } else { MessageBox.Show(oleDbException.Message, null); resultCode = false; }
        }catch(Exception exc) { 
          MessageBox.Show(exc.Message, null, MessageBoxButtons.OK , MessageBoxIcon.Information);
          resultCode = false;
        }  finally{
          closeDDBB_NQ();
        }
      } else {
        MessageBox.Show( Properties.Resources.MMDBWarningInUse, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        resultCode = false;
      }
      return resultCode;
    }

    /// <summary>
    /// Multitub table macro list
    /// </summary>
    /// <param name="t">output table with macro list</param>
    /// <param name="isVisible">show visible or hided macros</param>
    /// <returns></returns>
    public DataTable getMultitubMacroList(DataTable t, bool isVisible) {
      // Appends one row per macro that has Steps = 0, is not noLinked and has the requested
      // visibility. Existing rows in t stay. t needs at least eight columns: 0 key, 1 product
      // name, 2 shortened description, 3 user name, 4 modification date, 5 user key, 6 full
      // description, 7 raw timestamp. The same table is returned after an error too, holding
      // whatever rows were added before it.
      String myCommandText = null;
      DataRow dr = null;      
      try{
        myCommandText = "SELECT t_ProcessTemplate.TemplateId, t_ProcessTemplate.ProductName, t_ProcessTemplate.Description, t_User.UserName, ";
        // The join through t_User.UserRef keeps only macros whose LastUserMod matches an existing
        // user row. A macro whose user key has no t_User row is not listed.
        myCommandText += " t_ProcessTemplate.LastDateMod, t_ProcessTemplate.LastUserMod FROM t_User, t_ProcessTemplate ";
        myCommandText += "WHERE t_User.UserRef= t_ProcessTemplate.LastUserMod AND t_ProcessTemplate.Steps = 0 ";
        // Hide is stored inverted (0 visible, 1 hidden), and the result is ordered by product name.
        myCommandText += "AND t_ProcessTemplate.ProductName <> 'noLinked' AND t_ProcessTemplate.Hide =" + (isVisible ? 0 : 1) + " ORDER BY ProductName";   
        openDDBB_Reader(myCommandText);
        if (myDataReader.HasRows) {      
          while (myDataReader.Read()) {
            dr = t.NewRow();
         
            dr[0] = myDataReader.GetInt32(0);
            dr[1] = myDataReader.GetString(1);
            string desc = myDataReader.GetString(2);
            // Descriptions longer than 50 characters are cut to their first 49: a 60-character
            // text shows 49 characters, while one of exactly 50 is kept whole. Column 6 still
            // receives the full text for every row.
            if(desc.Length > 0 && desc.Length > 50) {
              dr[2] = desc.Substring(0,49);
            }else {
              dr[2] = desc;
            }
            dr[3] = myDataReader.GetString(3);
            // If the stored date is not an int, the row shows the current date and time so it can
            // still be listed.
            // Column 7 keeps the raw timestamp next to the converted date in column 4, and stays
            // empty when the date is not an int.
            try {
              dr[4] = timeStampToDateTime(myDataReader.GetInt32(4));
              dr[7] = myDataReader.GetInt32(4);
            } catch (InvalidCastException) {
              dr[4] = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
            }
            // The numeric user key goes into column 5 next to the user name in column 3, so the
            // caller has both.
            dr[5] = myDataReader.GetInt32(5);
            dr[6] = desc;
            t.Rows.Add(dr);
          }
        }
        return t;     
      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
        MessageBox.Show(exc.StackTrace); //Testing
      }finally{
        closeDDBB_Reader();
      } return t;
    }

    ///MM bucle que retorna lso datos de un paso La proveniencia esta dependiendo del caso
    public List<PointF> getProcessData(int stepId) {
      // Returns the points stored for one step in DataId order, with X taken from xValue and Y
      // from yValue, both narrowed from double to float. The list starts with room for 400 points
      // but grows past that as needed. With no rows, or an error before reading starts, the list
      // is empty; an error during reading returns the points read so far.
      String myCommandText = "";
      List<PointF> pStepGraphPoints = new List<PointF>(400);
      try {
        // stepId is an int, so concatenating it adds only a numeric comparison to the query text.
        myCommandText = "SELECT xValue, yValue, DataId FROM t_Value WHERE StepId=" + stepId + " ORDER BY DataId";
        this.openDDBB_Reader(myCommandText);
        if (this.myDataReader.HasRows) {
          while (this.myDataReader.Read()) {
            PointF pStepData = new PointF();
            pStepData.X = (float)this.myDataReader.GetDouble(0);
            pStepData.Y = (float)myDataReader.GetDouble(1);
            
            pStepGraphPoints.Add(pStepData);
          }
        }
      }
      catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      finally {
        this.closeDDBB_Reader();
      }
      return pStepGraphPoints;
    }

    /// <summary>
    /// Moves every process in tbl off macroSelected and back to refNotLinked. Each row gets three
    /// separately committed updates: the process, its step template, then the isTemplate flags.
    /// Each update has its own try, so a failure is shown and the next update still runs, which can
    /// leave a row partly moved. tbl must use the layout filled by getProcessXAllMacro, with
    /// ProcessId in column 0 and StepId in column 8.
    /// </summary>
    public void updateProcessXAllMacro(int refNotLinked, int macroSelected, DataTable tbl) {
      String myCommandText = null;
      foreach(DataRow dr in tbl.Rows) {
        // This table layout keeps the step key in column 8, and the step template key is looked up
        // from it. The layout read by updateProcessXSelectedMacro keeps it in column 9, so the two
        // tables cannot be swapped.
        int processId = (int) dr[0]; //MultitubControl.DT_COLUMN_PROCESSID
        // The lookup and the casts run outside the try blocks. An exception from them is not
        // caught here and ends the loop, leaving the earlier rows already changed.
        int stepTemplateKey = (int) selection("t_Steps", "TemplateStepId", "StepId", (int) dr[8], null); //MultitubControl.DT_COLUMN_STEP_KEY
        //Process 
        try {
          // OleDb binds the ? placeholders by position, not by name, so both parameters can be
          // called TemplateId. The AddWithValue calls must follow the placeholder order: new macro
          // key, process key, old macro key. The TemplateId=? condition leaves a process untouched
          // when it is no longer linked to macroSelected.
          myCommandText = "UPDATE t_Process SET TemplateId= ? WHERE ProcessId=? AND TemplateId=?";
          this.openDDBB_NQ(myCommandText);	
          this.myCommand.Parameters.AddWithValue("TemplateId", refNotLinked);
          this.myCommand.Parameters.AddWithValue("ProcessId", processId);
          this.myCommand.Parameters.AddWithValue("TemplateId", macroSelected);
          this.myCommand.ExecuteNonQuery();
          this.myTrans.Commit();	
        }catch (Exception exc) {
          MessageBox.Show(exc.Message, null);
        }finally{
          this.closeDDBB_NQ();
        }
        //Step template
        try {
          myCommandText = "UPDATE t_StepTemplate SET TemplateId= ? WHERE  TemplateStepId=? ";		
          this.openDDBB_NQ(myCommandText);
          this.myCommand.Parameters.AddWithValue("TemplateId", refNotLinked);
          this.myCommand.Parameters.AddWithValue("TemplateStepId", stepTemplateKey);
          this.myCommand.ExecuteNonQuery();
          this.myTrans.Commit();
        }catch (Exception exc) {
          MessageBox.Show(exc.Message, null);
        }finally{
          this.closeDDBB_NQ();
        }
        //isTemplate
        try {
          // This third update is not limited to the current row. It clears isTemplate on the steps
          // of every process now linked to refNotLinked, so each pass repeats the same statement
          // over a set that can grow as rows are moved.
          myCommandText = "UPDATE t_Steps SET isTemplate= false WHERE  ProcessId IN (SELECT ProcessId FROM t_Process WHERE TemplateId=" + refNotLinked + ")";		
          this.openDDBB_NQ(myCommandText);
          this.myCommand.ExecuteNonQuery();
          this.myTrans.Commit();
        }catch (Exception exc) {
          MessageBox.Show(exc.Message, null);
        }finally{
          this.closeDDBB_NQ();
        }
      }
    }
    
    /// <summary>
    /// Writes only the t99 value of one step and commits it at once. Errors are shown and the
    /// method returns normally.
    /// </summary>
    public void updateMMStept99(int t99,int stepId) {
      String myCommandText = "";
      try {
        myCommandText = "UPDATE t_Steps SET t99  = ? WHERE  StepId = ?";        
        openDDBB_NQ(myCommandText);
        myCommand.Parameters.AddWithValue("t99", t99);
        myCommand.Parameters.AddWithValue("StepId", stepId);        
        myCommand.ExecuteNonQuery();
        myTrans.Commit();
      }
      catch (Exception exc) {
        MessageBox.Show(exc.Message, null);
      }
      finally {
        closeDDBB_NQ();
      }
    }

    /// <summary>
    /// Writes only the Regression value of one step; the float is bound as given, and errors are
    /// shown rather than thrown.
    /// </summary>
    public void updateMMStepRegression(float regression, int stepId){
      String myCommandText = "";
      try {
        myCommandText = "UPDATE t_Steps SET Regression  = ? WHERE  StepId = ?";        
        openDDBB_NQ(myCommandText);
        myCommand.Parameters.AddWithValue("Regression", regression);
        myCommand.Parameters.AddWithValue("StepId", stepId);        
        myCommand.ExecuteNonQuery();
        myTrans.Commit();
      }
      catch (Exception exc) {
        MessageBox.Show(exc.Message, null);
      }
      finally {
        closeDDBB_NQ();
      }
    }

    /// <summary>
    /// Stores the computed results of a MultiTubProcess in one t_Steps row. processId is bound to
    /// the StepId placeholder, so the value passed must be a step key. OleDb uses only placeholder
    /// order, so each AddWithValue call must keep the position of its column in the SET list; the
    /// names passed are not used for binding.
    /// </summary>
    public void updateMMStep(MultiTubProcess mtp, int processId) {
      String myCommandText = "";
      try {
        myCommandText = "UPDATE t_Steps SET t50  = ?, P  = ?, V0  = ?, Vmax  = ?, tf  = ?, t99 = ?, Regression  = ?, runningDataNumber = ?, dataExcluded = ? WHERE  StepId = ?";        
        openDDBB_NQ(myCommandText);
        myCommand.Parameters.AddWithValue("t50", mtp.getSetT50);
        myCommand.Parameters.AddWithValue("P", mtp.getSetP);
        myCommand.Parameters.AddWithValue("V0", mtp.getSetV0);
        myCommand.Parameters.AddWithValue("Vmax", mtp.getSetVmax);
        myCommand.Parameters.AddWithValue("tf", mtp.getSetTimeToStop);
        myCommand.Parameters.AddWithValue("t99", mtp.getSetTime99);
        myCommand.Parameters.AddWithValue("Regression", mtp.getSetRegression);
        myCommand.Parameters.AddWithValue("runningDataNumer", mtp.getSetRunningAverage);
        myCommand.Parameters.AddWithValue("dataExcluded", mtp.getSetValuesExcluded);
        myCommand.Parameters.AddWithValue("StepId", processId);        
        myCommand.ExecuteNonQuery();
        myTrans.Commit();
      }
      catch (Exception exc) {
        MessageBox.Show(exc.Message, null);
      }
      finally {
        closeDDBB_NQ();
      }
    }

    /// <summary>
    /// Links every process in tbl to refTemplate and sets the isTemplate flag of its steps from the
    /// row, using three separately committed updates per row. tbl must use the layout of
    /// getProcessXSelectedMacro: ProcessId in column 0, the enabled flag in column 2 and StepId in
    /// column 9. A failure in one update is shown, and the remaining updates and rows still run.
    /// </summary>
    public void updateProcessXSelectedMacro(int refTemplate, DataTable tbl) {
      String myCommandText = null;
      foreach(DataRow dr in tbl.Rows) {
        int processId = (int) dr[0]; //MultitubControl.DT_COLUMN_PROCESSID
        // Column 9 holds the step key here, from which the step template key is looked up, and
        // column 2 holds the enabled flag that is written to isTemplate.
        int stepTemplateKey = (int) selection("t_Steps", "TemplateStepId", "StepId", (int) dr[9], null); //MultitubControl.DT_COLUMN_STEP_KEY
        bool enabled = (bool) dr[2];
        //Process 
        try {
          // refTemplate is bound twice, once for SET and once for the guard. The TemplateId <> ?
          // guard makes the statement change nothing when the process is already on refTemplate,
          // so running the method again over the same table leaves those rows as they are.
          myCommandText = "UPDATE t_Process SET TemplateId= ? WHERE TemplateId <> ? AND ProcessId=?";
          this.openDDBB_NQ(myCommandText);	
          this.myCommand.Parameters.AddWithValue("TemplateId", refTemplate);
          this.myCommand.Parameters.AddWithValue("TemplateId", refTemplate);
          this.myCommand.Parameters.AddWithValue("ProcessId", processId); 
          this.myCommand.ExecuteNonQuery();
          this.myTrans.Commit();	
        }catch (Exception exc) {
          MessageBox.Show(exc.Message, null);
        }finally{
          this.closeDDBB_NQ();
        }
        //Step template
        try {
          // The step template uses the same guard; its key comes from the lookup done before the
          // try blocks.
          myCommandText = "UPDATE t_StepTemplate SET TemplateId= ? WHERE TemplateId <> ? AND TemplateStepId=?";		
          this.openDDBB_NQ(myCommandText);
          this.myCommand.Parameters.AddWithValue("TemplateId", refTemplate);
          this.myCommand.Parameters.AddWithValue("TemplateId", refTemplate);
          this.myCommand.Parameters.AddWithValue("TemplateStepId", stepTemplateKey);         
          this.myCommand.ExecuteNonQuery();
          this.myTrans.Commit();
        }catch (Exception exc) {
          MessageBox.Show(exc.Message, null);
        }finally{
          this.closeDDBB_NQ();
        }
        //isTemplate
        try {
          // Unlike updateProcessXAllMacro, this flag update covers only the steps of the current
          // process and writes the row's own value, which can be true or false.
          myCommandText = "UPDATE t_Steps SET isTemplate= ? WHERE ProcessId=?";		
          this.openDDBB_NQ(myCommandText);
          this.myCommand.Parameters.AddWithValue("isTemplate", enabled);
          this.myCommand.Parameters.AddWithValue("ProcessId", processId); 
          this.myCommand.ExecuteNonQuery();
          this.myTrans.Commit();
        }catch (Exception exc) {
          MessageBox.Show(exc.Message, null);
        }finally{
          this.closeDDBB_NQ();
        }
      }
    }
    
    /// <summary>
    /// Retrieve a table with continous attributes for every step
    /// </summary>
    /// <param name="refTemplate"></param>
    /// <param name="tbl"></param>
    /// <returns></returns>
    public DataTable getProcessXSelectedMacro(int refTemplate, DataTable tbl) {
      // Appends one row per step of every process linked to refTemplate; tbl needs at least 19
      // columns. The WHERE clause joins process, macro, step, step template and couple, so a
      // process missing any of these links is left out. Hidden macros are not filtered here,
      // unlike in getProcessXAllMacro.
      String myCommandText = null;

      //Source of information
      //Process table 
      //ProcessTemplate
      //Step
      //StepTemplate
      //Couples 

      DataRow dr = null;
      try{
        myCommandText = "SELECT t_Process.ProcessId, t_Process.Lot, t_Steps.isTemplate, t_Steps.t50, t_Steps.P, t_Steps.V0, t_Steps.Vmax, t_Steps.tf, t_ProcessTemplate.ProductName, t_Steps.StepId, ";
        //sample rate
        myCommandText += "t_StepTemplate.TemplateStepId, t_Couples.AlmeNia, t_Couples.QCR, t_Process.ProcessStart, t_Steps.Regression, t_Steps.runningDataNumber, t_Steps.dataExcluded, t_Steps.samplingRate, t_Steps.t99 ";
        myCommandText += "FROM t_Process, t_Steps, t_ProcessTemplate, t_StepTemplate, t_Couples WHERE ";
        myCommandText += "t_Process.TemplateId=" + refTemplate + " AND ";
        myCommandText += "t_ProcessTemplate.TemplateId=t_Process.TemplateId AND ";
        myCommandText += "t_Steps.ProcessId=t_Process.ProcessId AND ";
        myCommandText += "t_StepTemplate.TemplateStepId = t_Steps.TemplateStepId AND ";
        myCommandText += "t_StepTemplate.CoupleId = t_Couples.coupleId"; 
        openDDBB_Reader(myCommandText);
        if (myDataReader.HasRows) {      
          while (myDataReader.Read()) {
            dr = tbl.NewRow();
            dr[0] = myDataReader.GetInt32(0);
            dr[1] = myDataReader.GetString(1);
            dr[2] = myDataReader.GetBoolean(2);
            dr[3] = myDataReader.GetDouble(3);
            dr[4] = myDataReader.GetDouble(4);
            // V0 and Vmax are read as doubles and truncated toward zero into ints, so 12.9 is
            // stored as 12 and -3.7 as -3.
            dr[5] = (int)myDataReader.GetDouble(5);
            dr[6] = (int)myDataReader.GetDouble(6);
            dr[7] = ""; //do not read any more
            dr[8] = myDataReader.GetString(8); ////MultitubControl.DT_COLUMN_TEMPLATE NAME
            dr[9] = myDataReader.GetInt32(9); ////MultitubControl.DT_COLUMN_STEP_KEY
            // Reader column 10, TemplateStepId, is selected but not copied. Row columns 10 and 11
            // take the AlmeNia name and the QCR from reader columns 11 and 12.
            dr[10] = myDataReader.GetString(11); ////MultitubControl.DT_COLUMN_COUPLE
            dr[11] = myDataReader.GetString(12); ////MultitubControl.DT_COLUMN_QCR
            // ProcessStart is read with GetInt32 before conversion. A value of another type
            // throws, which ends the loop in the catch, and the rows not yet read are skipped.
            dr[12] = timeStampToDateTime(myDataReader.GetInt32(13)); ////MultitubControl.DT_COLUMN_DATE            
            dr[13] = myDataReader.GetDouble(14); ////MultitubControl.DT_COLUMN_REGRESSION
            // tf is read with GetInt32, while V0 and Vmax use GetDouble, so this read expects the
            // tf column to hold an integer type.
            dr[14] = myDataReader.GetInt32(7); ////MultitubControl.DT_COLUMN_TF
            dr[15] = myDataReader.GetInt32(15); // 'MultitubControl.DT_COLUMN_RUN_DATA
            dr[16] = myDataReader.GetInt32(16); // 'MultitubControl.DT_COLUMN_EXC_DATA
            dr[17] = myDataReader.GetInt32(17); // 'MultitubControl.DT_COLUMN_RATE
            dr[18] = myDataReader.GetInt32(18); // 't99
            tbl.Rows.Add( dr );
          }
        }
      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
        MessageBox.Show(exc.StackTrace); //Testing
      }finally{
        closeDDBB_Reader();
      }  return tbl;
    }


    ///<summary>
    ///Retrieve a table with continous attributes for every step independently if it is
    ///seleccionated or not 
    ///</summary>
    ///<param name="refTemplate"></param>
    ///<param name="tbl"></param>
    ///<returns></returns>
    public DataTable getProcessXAllMacro(int refTemplate, DataTable tbl) {
      // Appends one row per step of the processes linked to refTemplate, but only while that macro
      // is not hidden; a hidden macro gives no rows. tbl needs at least 18 columns, with StepId in
      // column 8, the position updateProcessXAllMacro reads back. The reader indexes follow the
      // SELECT order, so adding or moving a selected column shifts every later index.
      String stringCommand = null;
      DataRow templateCommandRow = null;
      try{
        stringCommand = "SELECT t_Process.ProcessId, t_Process.Lot, t_ProcessTemplate.ProductName, t_Steps.isTemplate, t_Steps.t50, t_Steps.P, t_Steps.V0, t_Steps.Vmax, t_Steps.tf, t_Steps.StepId, ";
        //sample rate
        stringCommand += "t_StepTemplate.TemplateStepId, t_Couples.AlmeNia, t_Couples.QCR, t_Process.ProcessStart, t_Steps.Regression,  t_Steps.runningDataNumber, t_Steps.dataExcluded, t_Steps.samplingRate ";
        stringCommand += ", t_Steps.t99 ";
        stringCommand += "FROM t_Process, t_ProcessTemplate, t_Steps, t_StepTemplate, t_Couples WHERE ";
        stringCommand += "t_ProcessTemplate.TemplateId=" + refTemplate + " AND t_ProcessTemplate.Hide = 0 AND  t_Process.TemplateId=t_ProcessTemplate.TemplateId AND t_Steps.ProcessId=t_Process.ProcessId  AND ";
        stringCommand += "t_StepTemplate.TemplateStepId = t_Steps.TemplateStepId AND ";
        stringCommand += "t_StepTemplate.CoupleId = t_Couples.coupleId";         

        openDDBB_Reader(stringCommand);
        if (myDataReader.HasRows) {      
          while (myDataReader.Read()) {
            templateCommandRow = tbl.NewRow();
            templateCommandRow[0] = myDataReader.GetInt32(0);
            templateCommandRow[1] = myDataReader.GetString(1);
            templateCommandRow[2] = myDataReader.GetString(2);
            templateCommandRow[3] = myDataReader.GetBoolean(3);
            templateCommandRow[4] = myDataReader.GetDouble(4);
            templateCommandRow[5] = myDataReader.GetDouble(5);
            // As in getProcessXSelectedMacro, V0 and Vmax are truncated from double to int.
            templateCommandRow[6] = (int) myDataReader.GetDouble(6);
            templateCommandRow[7] = (int) myDataReader.GetDouble(7);
            templateCommandRow[8] = myDataReader.GetInt32(9); //key to step
            templateCommandRow[9] = myDataReader.GetString(11); //couple
            templateCommandRow[10] = myDataReader.GetString(12); //qcr
            templateCommandRow[11] = timeStampToDateTime(myDataReader.GetInt32(13)); //data
            templateCommandRow[12] = myDataReader.GetDouble(14); //regres
            templateCommandRow[13] = myDataReader.GetInt32(8);// Tf
            templateCommandRow[14] = myDataReader.GetInt32(15); //NUMERO DATOS CALCULO MEDIA MOVIL
            templateCommandRow[15] = myDataReader.GetInt32(16); // NUMERO DATOS DESCARTADOS DE MEDIA MOVIL
            templateCommandRow[16] = myDataReader.GetInt32(17);// Rate
            templateCommandRow[17] = myDataReader.GetInt32(18);// t99
            tbl.Rows.Add( templateCommandRow );
          }
        }
      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
        MessageBox.Show(exc.StackTrace); //Testing
      }finally{
        closeDDBB_Reader();
      }  return tbl;
    }

    /// <summary>
    /// With isGet true, reads samplingRate and triggerLevel from the first row of
    /// t_ProcessParameters. With isGet false, writes the values passed in. The read takes positions
    /// 1 and 2 of SELECT *, so those must stay the second and third columns of the table. When the
    /// table is empty, the ref arguments keep the values the caller passed.
    /// </summary>
    internal void getUpdateProcessParametes(bool isGet, ref int samplingRate, ref int triggerLevel) {
      String myCommandText = "";
      try{
        if(isGet){
          myCommandText = "Select * FROM t_ProcessParameters";
          openDDBB_Reader(myCommandText);
          if (myDataReader.HasRows) {
            myDataReader.Read();
            samplingRate = myDataReader.GetInt32(1);
            triggerLevel = myDataReader.GetInt32(2);
          }
        } else {
          // The update has no WHERE clause, so it sets both values in every row of
          // t_ProcessParameters. The ints are concatenated into the text: 100 and 5 give
          // samplingRate=100, triggerLevel=5.
          myCommandText = "UPDATE t_ProcessParameters SET samplingRate=" + samplingRate + ", triggerLevel=" + triggerLevel +";";
          openDDBB_NQ(myCommandText);
          myCommand.ExecuteNonQuery();
          myTrans.Commit();
        }
      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
        MessageBox.Show(exc.StackTrace); //Testing
      }finally{
        // The finally closes either the reader or the non-query command, matching the branch taken
        // in the try.
        if(isGet){
          closeDDBB_Reader();
        }else{
          closeDDBB_NQ();
        }
      }
    }

    /// <summary>
    /// Returns the stepless caracteristics of a certain process
    /// </summary>
    /// <param name="refProcessTemplate"></param>
    /// <param name="tbl"></param>
    /// <returns></returns>
    public DataTable getAProcess(int refProcessTemplate, DataTable tbl) {
      // Reads at most one step from the processes linked to refProcessTemplate, keeping only steps
      // whose isTemplate is true, and appends it as one row of at least 14 columns. With no ORDER
      // BY, which matching step comes first is not fixed by this query. When nothing matches, tbl
      // is unchanged.
      String myCommandText = null;
      DataRow dr = null;
      try{
        myCommandText = "SELECT t_Process.ProcessId, t_Process.Lot, t_ProcessTemplate.ProductName, t_Steps.isTemplate, t_Steps.t50, t_Steps.P, t_Steps.V0, t_Steps.Vmax, t_Steps.tf, t_Steps.StepId, ";
        myCommandText += "t_StepTemplate.TemplateStepId, t_Couples.AlmeNia, t_Couples.QCR, t_Process.ProcessStart ";
        myCommandText += "FROM t_Process, t_ProcessTemplate, t_Steps, t_StepTemplate, t_Couples WHERE ";
        myCommandText += "t_ProcessTemplate.TemplateId=" + refProcessTemplate + " AND  ";
        myCommandText += "t_Process.TemplateId=t_ProcessTemplate.TemplateId AND t_Steps.ProcessId=t_Process.ProcessId  AND ";
        myCommandText += "t_StepTemplate.TemplateStepId = t_Steps.TemplateStepId AND t_Steps.isTemplate=true AND ";
        myCommandText += "t_StepTemplate.CoupleId = t_Couples.coupleId";
        
        openDDBB_Reader(myCommandText);
        if (myDataReader.HasRows) {      
          myDataReader.Read();
          dr = tbl.NewRow();
          dr[0] = myDataReader.GetInt32(0);
          dr[1] = myDataReader.GetString(1);
          dr[2] = myDataReader.GetString(2);
          // Column 3 holds the couple's AlmeNia name from reader column 11. isTemplate goes to
          // column 11 and is true here because of the filter.
          dr[3] = myDataReader.GetString(11);
          dr[4] = myDataReader.GetDouble(4);
          dr[5] = myDataReader.GetDouble(5);
          dr[6] = (int) myDataReader.GetDouble(6);
          dr[7] = (int) myDataReader.GetDouble(7);
          // Column 8 is set to true and column 9 to an empty string without reading the database.
          dr[8] = true; //MultitubControl.DT_COLUMN_ENABLED
          dr[9] = "";
          dr[10] = myDataReader.GetInt32(9); //MultitubControl.DT_COLUMN_STEP_KEY
          dr[11] = myDataReader.GetBoolean(3);
          dr[12] = timeStampToDateTime(myDataReader.GetInt32(13)); //MultitubControl.DT_COLUMN_DATE
          dr[13] = myDataReader.GetString(12); //MultitubControl.DT_COLUMN_QCR
          
          tbl.Rows.Add( dr );
        }
      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
        MessageBox.Show(exc.StackTrace); //Testing
      }finally{
        closeDDBB_Reader();
      }  return tbl;
    }

    /// <summary>
    /// Table of steps independently if the template is enabled
    /// </summary>
    /// <param name="refTemplate">reference of ojbective macro</param>
    /// <param name="tbl">datatable</param>
    /// <returns></returns>
    public DataTable getProcessXMacroView(int refTemplate, DataTable tbl) {
      // Appends one row per step of the processes of visible macros, newest ProcessStart first;
      // tbl needs at least 18 columns. Passing -1, or any negative value, drops the macro filter
      // and lists the steps of all visible macros.
      String myCommandText = null;      
      DataRow dr = null;
      try{
        myCommandText = "SELECT t_Process.ProcessId, t_Process.Lot, t_ProcessTemplate.ProductName, t_Steps.isTemplate, t_Steps.t50, t_Steps.P, t_Steps.V0, t_Steps.Vmax, t_Steps.tf, t_Steps.StepId, ";
        //sample rate
        myCommandText += "t_StepTemplate.TemplateStepId, t_Couples.AlmeNia, t_Couples.QCR, t_Process.ProcessStart, t_Steps.Regression,  t_Steps.runningDataNumber, t_Steps.dataExcluded,  t_Steps.samplingRate ";
        myCommandText += "FROM t_Process, t_ProcessTemplate, t_Steps, t_StepTemplate, t_Couples WHERE ";
        // The test is refTemplate > -1, so 0 counts as a real macro key and still filters.
        if(refTemplate > -1) { //all=-1
          myCommandText += "t_ProcessTemplate.TemplateId=" + refTemplate + " AND ";
        }
        myCommandText += "t_ProcessTemplate.Hide=0 AND t_Process.TemplateId=t_ProcessTemplate.TemplateId AND t_Steps.ProcessId=t_Process.ProcessId  AND ";
        myCommandText += "t_StepTemplate.TemplateStepId = t_Steps.TemplateStepId AND ";
        myCommandText += "t_StepTemplate.CoupleId = t_Couples.coupleId";        
        myCommandText += " ORDER BY t_Process.ProcessStart DESC";
        
        openDDBB_Reader(myCommandText);
        if (myDataReader.HasRows) {      
          while (myDataReader.Read()) {
            dr = tbl.NewRow();
            dr[0] = myDataReader.GetInt32(0);
            dr[1] = myDataReader.GetString(1);
            dr[2] = myDataReader.GetString(2);
            dr[3] = myDataReader.GetString(11);
            dr[4] = myDataReader.GetDouble(4);
            dr[5] = myDataReader.GetDouble(5);
            dr[6] = (int) myDataReader.GetDouble(6);
            dr[7] = (int) myDataReader.GetDouble(7);
            // The start date appears twice: converted in column 8 and as the raw integer timestamp
            // in column 12.
            dr[8] = timeStampToDateTime(myDataReader.GetInt32(13)); //MultitubControl.DT_COLUMN_DATE
            dr[9] = myDataReader.GetInt32(9); //MultitubControl.DT_COLUMN_STEP_KEY
            dr[10] = myDataReader.GetBoolean(3);
            dr[11] = myDataReader.GetString(12); //MultitubControl.DT_COLUMN_QCR
            dr[12] = myDataReader.GetInt32(13); //MultitubControl.DT_COLUMN_DATE
            dr[13] = myDataReader.GetDouble(14); //MultitubControl.DT_COLUMN_REGRESSION
            dr[14] = myDataReader.GetInt32(15); //MultitubControl.DT_COLUMN_RUN_DATA
            dr[15] = myDataReader.GetInt32(16); //MultitubControl.DT_COLUMN_EXC_DATA
            dr[16] = myDataReader.GetInt32(8); //MultitubControl.DT_COLUMN_TF
            dr[17] = myDataReader.GetInt32(17); //MultitubControl.DT_COLUMN_RATE
            tbl.Rows.Add( dr );
          }
        }
      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
        MessageBox.Show(exc.StackTrace); //Testing
      }finally{
        closeDDBB_Reader();
      }  return tbl;
    }
    /// <summary>
    /// Return de key of noLinked ProcessTemplate
    /// </summary>
    /// <returns></returns>
    public int getNoLinkedProcessTemplateRef() {
      // Returns the key of the macro named noLinked, or -1 when no such row exists or the read
      // fails. If several rows carry that name, the first one the reader returns is used.
      int resultCode = -1;
      String myCommandText = "SELECT TemplateId FROM t_ProcessTemplate WHERE ProductName ='noLinked'";
      try {
        openDDBB_Reader(myCommandText);
        if (myDataReader.HasRows) {
          myDataReader.Read();
          resultCode = myDataReader.GetInt32(0);
        }
      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }return resultCode;
    }

    /// <summary>
    /// Add a process into t_Process and its children step into t_Steps
    /// Because Proccess is no linked with an especific template a template "noLinked"
    /// is added as TemplateId
    /// </summary>
    /// <param name="values"></param>
    /// <returns>2 index array, first item means the process id and second the associated step Id</returns>
    public int[] addAMultitubProcess(Object[] values) {
      String myCommandText = null;

      int insertResult = -1, 
          processLastCreated = -1;

      // The noLinked key is looked up before the insert because the new process and its step
      // template are tied to that macro. If it is missing, -1 is bound as TemplateId.
      int refNoLinked = getNoLinkedProcessTemplateRef();

      // ret starts as {0, 0}. ret[0] is set only after the process insert succeeds, and ret[1]
      // after the step insert, which reports -1 when it fails.
      int[] ret = new int[2];
      try {
        // values layout: 0 user key (int), 1 lot (string), 2 isProcessEnd (bool), 3 QCR (string),
        // 4 ProcessStart bound as given, 5 AlmeNia name or null.
        myCommandText = "INSERT INTO t_Process ( UserRef, ProcessStart,  Lot, TemplateId, isProcessEnd) VALUES (?,?,?,?,?)";
        this.openDDBB_NQ(myCommandText);
        this.myCommand.Parameters.AddWithValue("UserRef", (int) values[0]);
        this.myCommand.Parameters.AddWithValue("ProcessStart", values[4]);
        this.myCommand.Parameters.AddWithValue("Lot", (String) values[1]);	
        this.myCommand.Parameters.AddWithValue("TemplateId", refNoLinked);	
        this.myCommand.Parameters.AddWithValue("isProcessEnd", (bool) values[2]);	
        insertResult = this.myCommand.ExecuteNonQuery();
        if (insertResult == 0) { this.myTrans.Rollback(); }
        else if (insertResult > 0) { this.myTrans.Commit(); }
        // The insert is committed and the command closed before selection is called for the new
        // key.
        closeDDBB_NQ();
                
        if (insertResult > 0) {                    
          
          // The new key is taken as the largest ProcessId. That matches the inserted row only
          // while no other process row is added between the commit and this query.
          processLastCreated = (int) selection("SELECT MAX(ProcessId) FROM t_Process"); //Last process
          ret[0] = processLastCreated;
          //couple for step template
          int sensorRef = values[5] == null ? 
                          (int)selection("SELECT coupleId FROM t_Couples WHERE QCR='" + escapeSql((String) values[3]) + "'") :
                          (int)selection("SELECT coupleId FROM t_Couples WHERE QCR='" + escapeSql((String) values[3]) + "' AND AlmeNia='" + escapeSql((String) values[5]) + "'");
          
          // The couple key comes from the lookup just above. With values[5] null only the QCR is
          // matched; otherwise both QCR and AlmeNia name must match. Both strings pass through
          // escapeSql, so a quote inside them is doubled. The step template is then created under
          // noLinked, and the step under the new process.
          int templateStepRef = addStepTemplateForMutitubProcess(sensorRef, refNoLinked);
          //Step Template referencie
          ret[1] = addStepForMutitubProcess(processLastCreated, templateStepRef); //Last step created
        }          

      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }finally{
        closeDDBB_Reader();
      }return ret;
    }

    /// <summary>
    /// Runs the same three inserts as the array version and returns the keys through processId and
    /// stepId. The couple is matched by QCR only; values[5] is not read here. When the process
    /// insert fails, neither ref argument is changed.
    /// </summary>
    public void addAMultitubProcess(Object[] values, ref int stepId, ref int processId) {
      String myCommandText = null;

      int insertResult = -1, 
          processLastCreated = -1;

      int refNoLinked = getNoLinkedProcessTemplateRef();

      try {
        myCommandText = "INSERT INTO t_Process ( UserRef, ProcessStart,  Lot, TemplateId, isProcessEnd) VALUES (?,?,?,?,?)";
        this.openDDBB_NQ(myCommandText);
        this.myCommand.Parameters.AddWithValue("UserRef", (int) values[0]);
        this.myCommand.Parameters.AddWithValue("ProcessStart", values[4]);
        this.myCommand.Parameters.AddWithValue("Lot", (String) values[1]);	
        this.myCommand.Parameters.AddWithValue("TemplateId", refNoLinked);	
        this.myCommand.Parameters.AddWithValue("isProcessEnd", (bool) values[2]);	
        insertResult = this.myCommand.ExecuteNonQuery();
        if (insertResult == 0) { this.myTrans.Rollback(); }
        else if (insertResult > 0) { this.myTrans.Commit(); }
        closeDDBB_NQ();
        if (insertResult > 0) {                              
          processLastCreated = (int) selection("SELECT MAX(ProcessId) FROM t_Process"); //Last process          
          processId = processLastCreated;
          int sensorRef = (int)selection("SELECT coupleId FROM t_Couples WHERE QCR='" + escapeSql((String) values[3]) + "'");          
          int templateStepRef = addStepTemplateForMutitubProcess(sensorRef, refNoLinked);
          //Step Template referencie
          stepId = addStepForMutitubProcess(processLastCreated, templateStepRef); //Last step created
        }          

      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }finally{
        closeDDBB_Reader();
      }
    }
    
    /// <summary>
    /// Add a step template linked to a almenia-qcr couple
    /// </summary>
    /// <param name="sensorRef"></param>
    /// <param name="processTemplateId"></param>
    /// <returns></returns>
    public int addStepTemplateForMutitubProcess(int sensorRef, int processTemplateId) {
      // Inserts a step template tying the macro processTemplateId to the couple sensorRef, commits
      // it, then returns the largest TemplateStepId as the new key. -1 is returned when nothing
      // was inserted or an error was caught. As with processes, the largest key is the new row
      // only if no other template row is written in between.
      String myCommandText = null;
      int insertResult = -1;
      int stepTemplateKey = -1;
      try {
        myCommandText = "INSERT INTO t_StepTemplate (TemplateId, CoupleId) VALUES (?,?)";
        openDDBB_NQ(myCommandText);
        myCommand.Parameters.AddWithValue("TemplateId", processTemplateId);
        myCommand.Parameters.AddWithValue("CoupleId", sensorRef);
        insertResult = myCommand.ExecuteNonQuery();
        if (insertResult == 0) { myTrans.Rollback(); }
        else if (insertResult > 0) { myTrans.Commit(); }                  
        closeDDBB_NQ();
        if (insertResult > 0) {                    
          stepTemplateKey = (int) selection("SELECT MAX(TemplateStepId) FROM  t_StepTemplate");           
        }          
      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }finally{
        closeDDBB_NQ();
      }return stepTemplateKey;
    }

    /// <summary>
    /// Add a step whitout parameters empty values
    /// </summary>
    /// <param name="processId"></param>
    /// <param name="stepTemplate"></param>
    /// <returns></returns>
    public int addStepForMutitubProcess(int processId, int stepTemplate) {
      // Inserts a t_Steps row carrying only ProcessId and TemplateStepId; result fields such as
      // t50 or t99 are not set here. saveStepAndProcess and updateMMStep write them by StepId.
      // Returns the largest StepId after the commit, or -1 when the insert did not happen or
      // failed.
      String myCommandText = null;
      int insertResult = -1;
      int stepKey = -1;
      try {
        myCommandText = "INSERT INTO t_Steps (ProcessId, TemplateStepId) VALUES (?,?)";
        openDDBB_NQ(myCommandText);
        myCommand.Parameters.AddWithValue("ProcessId", processId);
        myCommand.Parameters.AddWithValue("TemplateStepId", stepTemplate);
        insertResult = myCommand.ExecuteNonQuery();
        if (insertResult == 0) { myTrans.Rollback(); }
        else if (insertResult > 0) { myTrans.Commit(); }                  
        closeDDBB_NQ();
        if (insertResult > 0) {                    
          stepKey = (int) selection("SELECT MAX(StepId) FROM  t_Steps");           
        }          
      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }finally{
        closeDDBB_NQ();
      }return stepKey;
    }
    /// <summary>
    /// deprecated
    /// </summary>
    /// <param name="processTemplateId"></param>
    /// <returns></returns>
    public int setStepTemplateForMultitubProcess(int processTemplateId) {
  
      // Ignores processTemplateId and returns 0 without accessing the database.
      return 0;
    }

    /// <summary>
    /// Doubles single quotes so a value can be placed inside a quoted SQL literal
    /// </summary>
    private static String escapeSql(String value) {
      // Example: A'B becomes A''B, which the quoted SQL literal reads back as A'B. A null value is
      // returned as null, and concatenating it into the query adds an empty string.
      return value == null ? null : value.Replace("'", "''");
    }

    public bool processExists(String processName) {
      bool ret = false;    

      // Returns true when selection gives any non-null value for a process with this lot name, and
      // false when it gives null.
      Object result = selection("SELECT ProcessId FROM  t_Process WHERE Lot ='" + escapeSql(processName) + "'");
      if(result == null) {
        ret = false;
      }else {
        ret = true;
      }
      return ret;
    }

    internal DataTable getCouplesAlmeniaQCROverride() {
      // Creates a new table on every call, so callers do not pass one. The table is returned even
      // after an error, with the rows read so far.
      DataTable t = new DataTable();
      // Builds its own table, with column 1 holding the AlmeNia name from t_Couples. The reader
      // uses positions 0 to 2, so the t_Couples column order must stay the same.
      t.Columns.Add("coupleId", System.Type.GetType("System.Int32"));
      t.Columns.Add("coupleName", System.Type.GetType("System.String"));
      t.Columns.Add("QCR", System.Type.GetType("System.String"));

      DataRow dr = null;
      String stringCommand = "";
      try{
        stringCommand = "SELECT * FROM t_Couples;";
        this.openDDBB_Reader(stringCommand);
        if (this.myDataReader.HasRows) {                    
          while (this.myDataReader.Read()) {
            dr = t.NewRow();
            dr[0] = this.myDataReader.GetInt32(0);
            dr[1] = this.myDataReader.GetString(1);
            dr[2] = this.myDataReader.GetString(2);
            t.Rows.Add(dr);
          }
        }
      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }finally{
        closeDDBB_Reader();
      }return t;
    }

    /// <summary>
    /// Stores one measured point for a step and commits it in its own transaction; zero affected
    /// rows rolls it back. X and Y are bound as floats, and getProcessData returns them in DataId
    /// order.
    /// </summary>
    public void addAProcessData(int processId, int stepId, PointF pStepData) {
      String myCommandText = null;
      int insertResult = 0;
      try {
        myCommandText = "INSERT INTO t_Value ( ProcessId, StepId, xValue, yValue) VALUES ( ?,?,?,?)";
        openDDBB_NQ(myCommandText);
        this.myCommand.Parameters.AddWithValue("ProcessId", processId);
        this.myCommand.Parameters.AddWithValue("StepId", stepId);
        myCommand.Parameters.AddWithValue("xValue", pStepData.X);
        myCommand.Parameters.AddWithValue("yValue", pStepData.Y);

        insertResult = myCommand.ExecuteNonQuery();
        if (insertResult == 0) {
          myTrans.Rollback();
        }
        else if (insertResult > 0) {
          myTrans.Commit();
        }
        closeDDBB_NQ();
      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);

      }finally{
        closeDDBB_NQ();
      }
    }

    /// <summary>
    /// Deletes one step, then its process, then the step template the step used, each in its own
    /// committed statement. The template key is read before the step row is removed, since it is
    /// found through that row. This lookup runs before the first try, so an exception there is not
    /// caught. A failing delete shows a message only for the OleDb code tested below or for
    /// non-OleDb errors; other OleDb errors pass with no message, and the next delete still runs.
    /// </summary>
    public void deleteAnStepTemplateStepAndProcess(int processId, int stepId) {
      int stepTemplateKey = (int) selection("SELECT TemplateStepId FROM t_Steps WHERE StepId ="+stepId);
      string myCommandText = null;
      try{
        myCommandText = "DELETE * FROM t_Steps WHERE StepId= ?";
        this.openDDBB_NQ(myCommandText);
        this.myCommand.Parameters.AddWithValue("StepId", stepId);
        this.myCommand.ExecuteNonQuery();
        this.myTrans.Commit();
      }
      catch (OleDbException oleDbException)
      { //Potencial error al querer eliminar una tabla padre
        if (oleDbException.ErrorCode.ToString().Equals("-2147467259"))
        {
          MessageBox.Show(Properties.Resources.UserWithProcesses, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      finally
      {
        closeDDBB_NQ();
      }
      
      try{
        // The process is removed second, after the step row that pointed at it is already gone.
        myCommandText = "DELETE * FROM t_Process WHERE ProcessId= ?";
        this.openDDBB_NQ(myCommandText);
        this.myCommand.Parameters.AddWithValue("ProcessId", processId);
        this.myCommand.ExecuteNonQuery();
        this.myTrans.Commit();
      }
      catch (OleDbException oleDbException)
      { //Potencial error al querer eliminar una tabla padre
        if (oleDbException.ErrorCode.ToString().Equals("-2147467259"))
        {
          MessageBox.Show(Properties.Resources.UserWithProcesses, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      finally
      {
        closeDDBB_NQ();
      }
      try
      {
        // The step template is removed last, once the step that referenced it has been deleted.
        myCommandText = "DELETE * FROM t_StepTemplate WHERE TemplateStepId= ?";
        this.openDDBB_NQ(myCommandText);
        this.myCommand.Parameters.AddWithValue("TemplateStepId", stepTemplateKey);
        this.myCommand.ExecuteNonQuery();
        this.myTrans.Commit();
      }
      catch (OleDbException oleDbException)
      { //Potencial error al querer eliminar una tabla padre
        if (oleDbException.ErrorCode.ToString().Equals("-2147467259"))
        {
          MessageBox.Show(Properties.Resources.UserWithProcesses, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      finally
      {
        closeDDBB_NQ();
      }
    }

    /// <summary>
    /// Finishes a run with two committed updates. First, the step given by processData.getSetStepId
    /// gets its results and sampling settings and is marked isEnd true and isTemplate false. Then
    /// the process given by getSetProcessId is marked ended with the current time. An error in the
    /// first update is shown and the second still runs.
    /// </summary>
    internal void saveStepAndProcess(MultiTubProcess processData, int samplingRate, int triggerLevel) {
      String myCommandText = null;      

      try {
        myCommandText = "UPDATE t_Steps SET t50 = ?, P = ?, tf = ?, t99 =?, V0 = ?, Vmax = ?, isEnd= true, isTemplate=false, samplingRate=?, triggerLevel=?, Regression = ?, runningDataNumber = ?, dataExcluded = ? WHERE StepId = ?";
        openDDBB_NQ(myCommandText);
        myCommand.Parameters.AddWithValue("t50", processData.getSetT50);
        myCommand.Parameters.AddWithValue("P", processData.getSetP);
        myCommand.Parameters.AddWithValue("tf", processData.getSetTimeToStop);
        myCommand.Parameters.AddWithValue("t99", processData.getSetTime99);
        myCommand.Parameters.AddWithValue("V0", processData.getSetV0);
        myCommand.Parameters.AddWithValue("Vmax", processData.getSetVmax);         
        myCommand.Parameters.AddWithValue("samplingRate", samplingRate);         
        myCommand.Parameters.AddWithValue("triggerLevel", triggerLevel);         
        myCommand.Parameters.AddWithValue("Regression", processData.getSetRegression);
        myCommand.Parameters.AddWithValue("runningDataNumber", processData.getSetRunningAverage);
        myCommand.Parameters.AddWithValue("dataExcluded", processData.getSetValuesExcluded);
        myCommand.Parameters.AddWithValue("StepId", processData.getSetStepId);        
        myCommand.ExecuteNonQuery();
        myTrans.Commit();
      }
      catch (Exception exc) {
        MessageBox.Show(exc.Message, null);
      } finally { closeDDBB_NQ(); }
      try{
        // The end time is the integer from DateTimeToTimeStamp and is concatenated into the SQL
        // text, like the process key.
        myCommandText = "UPDATE t_Process SET isProcessEnd = true, ProcessEnd="+DateTimeToTimeStamp(DateTime.Now)+" WHERE ProcessId ="+processData.getSetProcessId;
        openDDBB_NQ(myCommandText);
        myCommand.ExecuteNonQuery();
        myTrans.Commit();
      }
      catch (Exception exc) {
        MessageBox.Show(exc.Message, null);
      } finally { closeDDBB_NQ(); }
    }

    ///MM
    /// <summary>
    /// comprueba si hay algun qc registrado con el mismo QCR
    /// </summary>
    /// <param name="qcr"></param>
    /// <returns></returns>
    public bool qcrExits(String qcr) {
      // Returns true, after showing a notice, when any couple already uses this QCR; spaces are
      // trimmed from the input first. Errors are shown and give false, the same as no match. A
      // null qcr throws at Trim inside the try, so it is shown and false is returned.
      String myCommandText = null;
      bool resultCode = false;
      try {
        myCommandText = "SELECT * FROM t_Couples WHERE QCR ='" + escapeSql(qcr.Trim()) + "'";            
        openDDBB_Reader(myCommandText);
        if (myDataReader.HasRows) {
          MessageBox.Show(Properties.Resources.MMAlmeNiaQCRFormOnlyQCR, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
          resultCode = true;
        }
      }
      catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
      } finally {
        closeDDBB_Reader();
      } return resultCode;
    }


    /// <summary>
    /// Check if exits a couple almenia-qcr in t_Couples to avoid duplication
    /// </summary>
    /// <param name="almenia"></param>
    /// <param name="qcr"></param>
    /// <returns></returns>
    public override bool coupleExits(String almenia, String qcr) {
      // Checks for a couple with exactly this AlmeNia name and QCR, both trimmed first, and warns
      // the user when one exists. Only the pair counts: the same QCR with another AlmeNia name
      // returns false here, while qcrExits would return true.
      String myCommandText = null;
      bool resultCode = false;
      try {
        myCommandText = "SELECT * FROM t_Couples WHERE AlmeNia ='" + escapeSql(almenia.Trim()) + "' AND QCR ='" + escapeSql(qcr.Trim()) + "'";            
        openDDBB_Reader(myCommandText);
        if (myDataReader.HasRows) {
          MessageBox.Show(Properties.Resources.WarningCoupleExits, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
          resultCode = true;
        }
      }
      catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
      } finally {
        closeDDBB_Reader();
      } return resultCode;
    }

    public bool addMonitorCouple(String almenia, String qcr) {
      String myCommandText = null;      
      int records = 0;
      bool resultCode = false;
      // The duplicate check trims both values, but the insert stores them as passed, so leading or
      // trailing spaces stay in the new row. When the pair already exists, coupleExits has already
      // warned the user and false is returned without opening a command. As in addAMacro, the
      // insert waits for the user's answer before it is committed or rolled back, and autoEnd is
      // written as 0.
      if(coupleExits(almenia,qcr) == false) {
        try {
          myCommandText = "INSERT INTO t_Couples (AlmeNia, QCR, autoEnd ) VALUES (?, ?, ?)";
          openDDBB_NQ(myCommandText);
          myCommand.Parameters.AddWithValue("AlmeNia", almenia );
          myCommand.Parameters.AddWithValue("QCR", qcr);
          myCommand.Parameters.AddWithValue("autoEnd", 0);
          records = myCommand.ExecuteNonQuery();
          // The question shows the pair after the QuestionAddCouple text as (almenia-qcr); names X
          // and Y give (X-Y).
          DialogResult result = MessageBox.Show( Properties.Resources.QuestionAddCouple + "(" + almenia + "-" + qcr +")", Properties.Resources.AlmeNia, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
          if(result == DialogResult.OK) {
            myTrans.Commit();
            if (records == 0) { resultCode = false; }
            else if (records > 0) { resultCode = true; }          
          } else if(result == DialogResult.Cancel) {
            myTrans.Rollback();
            resultCode = false;
          }
        }
        catch (Exception exc) {
          MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
        } finally {
          closeDDBB_NQ();
        } 
      } return resultCode;
    }
    
    /// <summary>
    /// Appends every couple to the caller's table, reading the first three t_Couples columns by
    /// position: key, AlmeNia name, QCR. The table needs at least three columns, and its existing
    /// rows are kept.
    /// </summary>
    internal override DataTable getCouplesAlmeniaADM(DataTable dt) {
      DataRow dr = null;
      string myCommandText = "";
      try{
        myCommandText = "SELECT * FROM t_Couples;";
        this.openDDBB_Reader(myCommandText);
        if (this.myDataReader.HasRows) {                    
          while (this.myDataReader.Read()) {
            dr = dt.NewRow();
            dr[0] = this.myDataReader.GetInt32(0);
            dr[1] = this.myDataReader.GetString(1);
            dr[2] = this.myDataReader.GetString(2);
            dt.Rows.Add(dr);
          }
        }
      }catch (Exception exc) {
        MessageBox.Show(exc.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }finally{
        closeDDBB_Reader();
      }return dt;
    }

    /// <summary>
    /// Overwrites the AlmeNia name and QCR of couple refId and resets autoEnd to 0 once the user
    /// confirms. No duplicate check runs here, so an update can create a pair that coupleExits
    /// would reject before an insert. true means OK was pressed and at least one row matched refId.
    /// </summary>
    public bool updateAMonitorCouple(int refId, String almenia, String qcr) {      
      String myCommandText = null;      
      DialogResult dlgResult = DialogResult.None;       
      int records = 0;
      bool resultCode = false;
      try {
        myCommandText = "UPDATE t_Couples SET AlmeNia = ?, QCR = ?, autoEnd=? WHERE coupleId = ?";
        openDDBB_NQ(myCommandText);
        myCommand.Parameters.AddWithValue("AlmeNia", almenia);
        myCommand.Parameters.AddWithValue("QCR", qcr);
        myCommand.Parameters.AddWithValue("autoEnd", 0);
        myCommand.Parameters.AddWithValue("coupleId", refId);
        records = myCommand.ExecuteNonQuery();
        dlgResult = MessageBox.Show( Properties.Resources.QuestionUpdateCouple + "(" + almenia + "-" + qcr +")", Properties.Resources.AlmeNia, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        if(dlgResult == DialogResult.OK) {
          myTrans.Commit(); 
          if (records == 0) resultCode = false;
          else if (records > 0) resultCode = true;          
        } else if(dlgResult == DialogResult.Cancel) {
          myTrans.Rollback();
          resultCode = false;
        }      
      }
      catch (Exception exc) {
        MessageBox.Show(exc.Message, null);
      }finally{
        closeDDBB_NQ();
      }
      return resultCode;
    }
  }   // end ddbbGestorMultitub class
}
