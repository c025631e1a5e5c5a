/*
 * Shows one running measurement process as a live chart with control buttons, samples a sensor on
 * a background loop, and when the process ends fits a curve, shows the results and asks whether to
 * save them. setAxesPlotAndTimingResolution rebuilds the chart and starts both the sampling worker
 * and a UI timer that repaints the chart. The worker loop takes one reading per sampling period
 * and hands storing and plotting to the UI thread. Force End and Abort Step record the pressed
 * button in btnSender and set isProcessEnd, which stops the loop; the completed handler then fits
 * and saves, or discards. All per-process state lives in the parent's user process list at
 * myListIndex, so parent must be set and iniParentVariables called before sampling starts.
 */
using MathNet.Numerics.Statistics;
using Steema.TeeChart;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

namespace AlmeNia
{
    public class OnlineProcessGui : TableLayoutPanel
    {
        /// <summary>
        /// Passed to the curve fit as its first argument; nothing else here reads it.
        /// </summary>
        private const int BASEDEV = 1;
        private TableLayoutPanel buttonsFrame;
        private Button BtnOnLine;
        private Button btnForceEnd;
        private Button btnForceStart;
        private Button btnAbortStep;
        private RichTextBox txtNotices;
        private Panel graphFrame;
        /// <summary>
        /// Series[0] of this chart is the green fast line that IniPlot adds first, and it holds the
        /// raw samples that addDataToPlot and changeTimeScale draw.
        /// </summary>
        internal TChart tChart;
        private Steema.TeeChart.Styles.FastLine point;
        private Steema.TeeChart.Styles.Line line;
        private Steema.TeeChart.Styles.Line linefit;
        /// <summary>
        /// Index into the parent's user process list; every read or write of the running process's
        /// data, flags and results goes through it.
        /// </summary>
        private int myListIndex;
        private ParentForm parent;
        private frmOnlineProcesses myContener;
        /// <summary>
        /// Lower bound for the left axis; setAxesPlotAndTimingResolution places the axis minimum 30
        /// % below it.
        /// </summary>
        private uint minValue;
        private uint maxValue;
        /// <summary>
        /// Runs the sampling loop off the UI thread; its completed event decides between finishing
        /// and aborting.
        /// </summary>
        private BackgroundWorker getDataTimerBackWorker;
        /// <summary>
        /// Multiplier from milliseconds to seconds (0.001), set only in iniParentVariables; before
        /// that call it is 0, and every time in seconds comes out as 0.
        /// </summary>
        private double MSTOSEC;
        /// <summary>
        /// Milliseconds since sampling started, summed by the loop from the measured sampling and
        /// sleep times; reset to 0 when a plot starts.
        /// </summary>
        private double processTime;

        private int isTfReached;
        /// <summary>
        /// Sampling period in milliseconds, read from the parent's parameters; periods above 3000
        /// put the time axis in minutes from the start.
        /// </summary>
        private int TIMEINCREMENT;
        private curveFitting2018 calculeFitting;
        private bool isYAxeAdjust;
        /// <summary>
        /// Divisor from seconds to the time-axis unit: 1 for seconds, 60 for minutes, 3600 for
        /// hours.
        /// </summary>
        private int timeConversionFactor;
        private HighResTimer hrtimer;
        /// <summary>
        /// Written on the UI thread by the stop buttons and read by the sampling loop each round;
        /// it is volatile so the loop sees the change.
        /// </summary>
        private volatile bool isProcessEnd;
        /// <summary>
        /// The stop button that was pressed, kept so the completed handler knows which path to
        /// take; null until one is pressed.
        /// </summary>
        private Button btnSender;
        /// <summary>
        /// A Windows Forms timer, so its ticks run on the UI thread; it repaints the chart every
        /// 1.5 s while samples arrive.
        /// </summary>
        private System.Windows.Forms.Timer refreshPlotTimer;

        public OnlineProcessGui()
        {
            // This line turns off the WinForms check that would otherwise throw for cross-thread
            // control access. The sampling thread hands its chart updates to the UI thread
            // (takeSample).
            Control.CheckForIllegalCrossThreadCalls = false;

            // The frames and the chart must exist before iniExternFrame and the layout methods
            // place them in the panel.
            this.buttonsFrame = new TableLayoutPanel();
            this.graphFrame = new Panel();
            this.tChart = new TChart();

            iniExternFrame();

            setGraphFrame();

            setButtonsAndButtonsLayout();

            this.parent = null;
            this.myContener = null;

            // Wired here but started only by setAxesPlotAndTimingResolution; the loop ends through
            // isProcessEnd, and the completed handler then picks finish or abort.
            getDataTimerBackWorker = new BackgroundWorker();
            getDataTimerBackWorker.WorkerSupportsCancellation = true;
            getDataTimerBackWorker.DoWork += new DoWorkEventHandler(getDataTimer_Tick);
            getDataTimerBackWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(getDataTimerBackWorker_RunWorkerCompleted);

            // TIMEINCREMENT is still 0 at this point, so the time factor starts at 1 until
            // iniParentVariables reads the real period.
            iniProcessValues();
            isYAxeAdjust = false;

            refreshPlotTimer = new System.Windows.Forms.Timer();
            refreshPlotTimer.Interval = 1500;
            refreshPlotTimer.Tick += new EventHandler(refreshPlotTimer_Tick);
        }

        /// <summary>
        /// Needs parent set first, since it reads the sampling period from the parent's parameters.
        /// Example: a period of 5000 ms gives a factor of 60, so time is plotted in minutes; 1000
        /// ms gives 1, so time is plotted in seconds.
        /// </summary>
        public void iniParentVariables()
        {
            TIMEINCREMENT = parent.getParameters.getSetSamplingRate;
            MSTOSEC = 0.001;
            timeConversionFactor = (TIMEINCREMENT > 3000) ? 60 : 1;
        }

        /// <summary>
        /// Puts the per-process values back to their idle state; with isProcessEnd true a running
        /// loop stops after its current round.
        /// </summary>
        public void iniProcessValues()
        {
            processTime = 0;

            isTfReached = -1;

            minValue = 0;
            maxValue = 1000;
            isYAxeAdjust = false;
            // Repeats the rule from iniParentVariables, so a reset restores the starting time unit
            // for the current period.
            timeConversionFactor = (TIMEINCREMENT > 3000) ? 60 : 1;
            isProcessEnd = true;
            // Cleared so the next stop does not act on a button pressed for an earlier process.
            btnSender = null;
        }

        public void getSetOnlineProcessGuiContener()
        {
            this.myContener = getFormContener();
        }

        public uint getSetMinValue
        {
            get { return this.minValue; }
            set { this.minValue = value; }
        }

        public uint getSetMaxValue
        {
            get { return this.maxValue; }
            set { this.maxValue = value; }
        }

        public int getSetIsTfReached
        {
            set { this.isTfReached = value; }
        }
        public int getSetMyListIndex
        {
            get { return this.myListIndex; }
            set { this.myListIndex = value; }
        }

        public ParentForm getSetMyParent
        {
            get { return this.parent; }
            set { this.parent = value; ; }
        }

        public BackgroundWorker getMyTimer
        {
            get { return this.getDataTimerBackWorker; }
        }

        /// <summary>
        /// Searches the parent's MDI children for the form named frmOnlineProcesses; returns null
        /// when no child has that name.
        /// </summary>
        private frmOnlineProcesses getFormContener()
        {
            frmOnlineProcesses child = null;
            Form[] MDIChildren = this.parent.MdiChildren;

            foreach (Form childForm in MDIChildren)
            {
                if (childForm.Name == "frmOnlineProcesses")
                {
                    child = (frmOnlineProcesses)childForm;
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// Called from the constructor and again at the end of each plot start, to put the chart
        /// back into graphFrame after its controls were cleared.
        /// </summary>
        private void setGraphFrame()
        {
            this.graphFrame.Controls.Add(this.tChart);

            this.graphFrame.Location = new System.Drawing.Point(3, 3);
            this.graphFrame.Name = "graphFrame";
            this.graphFrame.Size = new System.Drawing.Size(712, 362);
            this.graphFrame.TabIndex = 9;

            this.tChart.Aspect.ZOffset = 0D;
            this.tChart.Axes.Bottom.Title.Transparent = true;
            this.tChart.Axes.Depth.Title.Transparent = true;
            this.tChart.Axes.DepthTop.Title.Transparent = true;
            this.tChart.Axes.Left.Title.Transparent = true;
            this.tChart.Axes.Right.Title.Transparent = true;
            this.tChart.Axes.Top.Title.Transparent = true;
            this.tChart.Location = new System.Drawing.Point(22, 47);
            this.tChart.Name = "tChart";
            this.tChart.Size = new System.Drawing.Size(41,26);
        }

        /// <summary>
        /// Adds three series in a fixed order, so the green fast line is Series[0], the one the
        /// sampling code draws into, and the orange and red lines follow. Each call adds three more
        /// series; resetFormDataHarvester removes them again. The left axis starts fixed at 0 to
        /// 1075, and the time-axis title is the minutes label for periods above 3000 ms, otherwise
        /// the plain label.
        /// </summary>
        internal void IniPlot()
        {
            this.point = new Steema.TeeChart.Styles.FastLine();
            this.point.Color = System.Drawing.Color.Green;
            this.tChart.Series.Add(point);

        
                this.line = new Steema.TeeChart.Styles.Line();
                this.line.Color = System.Drawing.Color.Orange;
                tChart.Series.Add(line);
            

                this.linefit = new Steema.TeeChart.Styles.Line();
            this.linefit.Color = System.Drawing.Color.Red;
             tChart.Series.Add(linefit);


            tChart.Aspect.View3D = false;
            this.tChart.Aspect.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.tChart.Axes.Bottom.Title.Caption = (TIMEINCREMENT > 3000) ? AlmeNia.Properties.Resources.labelXaxisMinutes: AlmeNia.Properties.Resources.labelXaxis;
            this.tChart.Axes.Bottom.Automatic = false;
            this.tChart.Axes.Left.Title.Caption = AlmeNia.Properties.Resources.labelYaxis;
            this.tChart.Axes.Left.Automatic = false;
            this.tChart.Axes.Left.Minimum = 0;                        //límite mínimo del eje y
            this.tChart.Axes.Left.Maximum = 1075;                     //límite máximo del eje y
            this.tChart.Axes.Left.AdjustMaxMin();

            this.tChart.Cursor = System.Windows.Forms.Cursors.Default;

            this.tChart.Axes.Bottom.Grid.Visible = true;
            this.tChart.Axes.Left.Grid.Visible = true;
            this.tChart.Axes.Top.Visible = false;
            this.tChart.Axes.Right.Visible = false;
            this.tChart.Header.Lines = new string[0];
            this.tChart.Legend.Visible = false;
            this.tChart.Location = new System.Drawing.Point(0, 0);
            this.tChart.Panel.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.tChart.Dock = DockStyle.Fill;
            this.tChart.Visible = true;
            this.graphFrame.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Starts a new measurement: rebuilds the plot, sets the axes for the sampling period,
        /// resets the clock and the Y adjustment, then starts the loop and the repaint timer.
        /// isProcessEnd must be false before RunWorkerAsync, or the loop would end at once;
        /// RunWorkerAsync throws if the worker is still busy.
        /// </summary>
        internal void setAxesPlotAndTimingResolution()
        {
            this.graphFrame.Controls.Clear();
            IniPlot();
            // Example: minValue 200 gives a minimum of 200 − 60 = 140; with 0 the minimum stays 0.
            this.tChart.Axes.Left.Minimum = (minValue - (int)(minValue * 0.3));
            this.tChart.Axes.Left.Maximum = 1075;
            this.tChart.Axes.Bottom.Minimum = 0;
            // The first view covers 60 s for short periods, or 10 minutes for periods above 3000
            // ms; adjustXAxe widens it as time passes.
            this.tChart.Axes.Bottom.Maximum = (TIMEINCREMENT > 3000) ? 10 : 60;
            this.tChart.Axes.Bottom.MinorTickCount = (TIMEINCREMENT > 3000) ? 2: 10;
            this.tChart.Axes.Bottom.AdjustMaxMin();
            this.processTime = 0;
            this.isYAxeAdjust = false;
            resetHrTimer();
            this.isProcessEnd = false;

            this.getDataTimerBackWorker.RunWorkerAsync();
            this.refreshPlotTimer.Start();
            setGraphFrame();
        }

        /// <summary>
        /// Lays out the panel as two columns, about 84 % for the chart and 16 % for the buttons.
        /// </summary>
        private void iniExternFrame()
        {
            this.ColumnCount = 2;
            this.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 84.24153F));
            this.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.75847F));
            this.Controls.Add(this.graphFrame, 0, 0);
            this.Controls.Add(this.buttonsFrame, 1, 0);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RowCount = 1;
            this.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        }

        /// <summary>
        /// Stacks the notice box in row 0, the measure button in row 1, then Force Start, Force End
        /// and Abort Step in rows 3 to 5; row 2 holds no control. Only those last three buttons get
        /// click handlers.
        /// </summary>
        private void setButtonsAndButtonsLayout()
        {
            this.BtnOnLine = new System.Windows.Forms.Button();
            this.btnForceEnd = new System.Windows.Forms.Button();
            this.btnForceStart = new System.Windows.Forms.Button();
            this.btnAbortStep = new System.Windows.Forms.Button();
            this.txtNotices = new System.Windows.Forms.RichTextBox();

            this.buttonsFrame.ColumnCount = 1;
            this.buttonsFrame.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));

            this.buttonsFrame.Controls.Add(this.BtnOnLine, 0, 1);
            this.buttonsFrame.Controls.Add(this.txtNotices, 0, 0);
            this.buttonsFrame.Controls.Add(this.btnAbortStep, 0, 5);
            this.buttonsFrame.Controls.Add(this.btnForceEnd, 0, 4);
            this.buttonsFrame.Controls.Add(this.btnForceStart, 0, 3);

            this.buttonsFrame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonsFrame.Location = new System.Drawing.Point(721, 3);
            this.buttonsFrame.Name = "buttonsFrame";

            this.buttonsFrame.RowCount = 6;
            this.buttonsFrame.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 28.57142F));
            this.buttonsFrame.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 18.18182F));
            this.buttonsFrame.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.917356F));
            this.buttonsFrame.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.buttonsFrame.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.buttonsFrame.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.buttonsFrame.Size = new System.Drawing.Size(102, 363);

            this.BtnOnLine.BackColor = System.Drawing.SystemColors.Control;
            this.BtnOnLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BtnOnLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnOnLine.Location = new System.Drawing.Point(3, 60);
            this.BtnOnLine.Name = "BtnOnLine";
            this.BtnOnLine.Size = new System.Drawing.Size(96, 48);
            this.BtnOnLine.Text = AlmeNia.Properties.Resources.MMGuiBtnMeasure;
            this.BtnOnLine.UseVisualStyleBackColor = false;

            this.btnForceEnd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnForceEnd.Location = new System.Drawing.Point(3, 149);
            this.btnForceEnd.Name = "btnForceEnd";
            this.btnForceEnd.Size = new System.Drawing.Size(96, 24);
            this.btnForceEnd.Text = AlmeNia.Properties.Resources.MMGuiBtnEnd;
            this.btnForceEnd.UseVisualStyleBackColor = true;
            this.btnForceEnd.Click += new System.EventHandler(this.btnForceEnd_Click);

            this.btnForceStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnForceStart.Location = new System.Drawing.Point(3, 119);
            this.btnForceStart.Name = "btnForceStart";
            this.btnForceStart.Size = new System.Drawing.Size(96, 24);
            this.btnForceStart.Text = AlmeNia.Properties.Resources.MMGuiBtnForceStart;
            this.btnForceStart.UseVisualStyleBackColor = true;
            this.btnForceStart.Click += new System.EventHandler(this.btnForceStart_Click);

            this.btnAbortStep.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAbortStep.Location = new System.Drawing.Point(3, 179);
            this.btnAbortStep.Name = "btnAbortStep";
            this.btnAbortStep.Size = new System.Drawing.Size(96, 24);
            this.btnAbortStep.Text = AlmeNia.Properties.Resources.MMGuiBtnAbortStep;
            this.btnAbortStep.UseVisualStyleBackColor = true;
            this.btnAbortStep.Click += new System.EventHandler(this.btnAbortStep_Click);
            // '
            // 'txtNotices
            // '
            this.txtNotices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtNotices.Location = new System.Drawing.Point(3, 209);
            this.txtNotices.Name = "txtNotices";
            // Read-only, so the box shows only what the code writes into it.
            this.txtNotices.ReadOnly = true;
            this.txtNotices.Size = new System.Drawing.Size(96, 26);
            this.txtNotices.Text = "";
        }

        /// <summary>
        /// The button that was stored in btnSender before CancelAsync picks the outcome: Force End
        /// completes and fits, Abort Step discards. Any other name does nothing. A sampling error
        /// ends the loop with no button pressed: it is shown, and the samples taken so far are
        /// fitted and offered for saving as at Force End.
        /// </summary>
        private void getDataTimerBackWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                processCompleted();
            }
            else if (btnSender.Name == "btnForceEnd")
            {  // normal endning
                processCompleted();
            }
            else if (btnSender.Name == "btnAbortStep")
            {
                processAborted();
            }
        }

        /// <summary>
        /// Fits the stored samples, lists the results in the notice box, beeps and ends the
        /// process, which opens the save dialog. The tf shown here comes from the fit; endProcess
        /// then replaces it with the elapsed time before the dialog shows it.
        /// </summary>
        private void processCompleted()
        {
            // Abort Step stays off from here on; the save path that follows decides what happens
            // to the data.
            btnAbortStep.Enabled = false;
            doFitting();
            parent.getParameters.formatRichTextBoxText("t50= ", this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetT50.ToString(), Color.Empty, txtNotices);
            parent.getParameters.formatRichTextBoxText("P= ", this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetP.ToString(), Color.Empty, txtNotices);
            parent.getParameters.formatRichTextBoxText("Vmax= ", this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetVmax.ToString(), Color.Empty, txtNotices);
            parent.getParameters.formatRichTextBoxText("V0= ", this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetV0.ToString(), Color.Empty, txtNotices);
            parent.getParameters.formatRichTextBoxText("r²= ", this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetRegression.ToString(), Color.Empty, txtNotices);
            parent.getParameters.formatRichTextBoxText("tf= ", this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetTimeToStop.ToString(), Color.Empty, txtNotices);
            parent.getParameters.formatRichTextBoxText("t99= ", this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetTime99.ToString(), Color.Empty, txtNotices);
            System.Media.SystemSounds.Beep.Play();
            endProcess();
        }

        /// <summary>
        /// Discards the collected data and returns the GUI to waiting.
        /// </summary>
        private void processAborted()
        {
            resetFormDataHarvester(true);
        }

        #region events throw in the plot are stopBtn and forceEndBtn

        /// <summary>
        /// Fetches the container on first use, then calls its forceStart.
        /// </summary>
        private void btnForceStart_Click(object sender, EventArgs e)
        {
            if (this.myContener == null)
            {
                this.myContener = getFormContener();
            }
            myContener.forceStart();
        }

        /// <summary>
        /// btnSender is set before isProcessEnd so that the completed handler, which can run as
        /// soon as the loop exits, finds it. The loop reads isProcessEnd, not CancellationPending,
        /// so the current round, including its sleep, still finishes.
        /// </summary>
        private void btnForceEnd_Click(object sender, EventArgs e)
        {
            btnSender = (Button)sender;
            isProcessEnd = true;
            getDataTimerBackWorker.CancelAsync();

        }

        /// <summary>
        /// After the user confirms, a process that has both started and ended is reset at once to
        /// wait for a trigger. One that is still measuring is stopped the same way as Force End,
        /// and the completed handler then discards its data. Any other state does nothing.
        /// </summary>
        private void btnAbortStep_Click(object sender, EventArgs e)
        {
            DialogResult dialogResult = MessageBox.Show(Properties.Resources.QuestionAbortStep, Properties.Resources.AlmeNia,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dialogResult == DialogResult.Yes)
            {
                if (parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetIsStart == true &&
                    parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetIsEnd == true)
                {
                    resetFormTriggerWaiting();
                }
                else if (parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetIsStart == true &&
                    parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetIsEnd == false)
                {
                    btnSender = (Button)sender;
                    isProcessEnd = true;
                    getDataTimerBackWorker.CancelAsync();
                }
            }
        }

        #endregion

        /// <summary>
        /// Idle state: every button is disabled, the measure button is gray, and the notice box is
        /// cleared and shows only the not-assigned text.
        /// </summary>
        internal void resetButtons()
        {
            this.BtnOnLine.BackColor = Color.Gray;
            this.txtNotices.Text = "";
            this.parent.getParameters.formatRichTextBoxText(Properties.Resources.MMGuiTxtNotAssigned, "", Color.Empty, txtNotices);
            this.BtnOnLine.Enabled = false;
            this.BtnOnLine.Text = Properties.Resources.MMGuiBtnMeasure;
            this.btnForceStart.Enabled = false;
            this.btnForceEnd.Enabled = false;
            this.btnAbortStep.Enabled = false;
        }

        /// <summary>
        /// Waiting state: Force Start and Abort Step are on and Force End is off; the measure
        /// button is orange when the device is fine and gray when not.
        /// </summary>
        internal void waittingForMeasure(bool deviceOK)
        {
            if (!deviceOK)
            {
                this.BtnOnLine.BackColor = Color.Gray;
            }
            else
            {
                this.BtnOnLine.BackColor = Color.Orange;
            }
            this.parent.getParameters.formatRichTextBoxText(Properties.Resources.MMGuiTxtNotAssigned, "", Color.Empty, txtNotices);
            this.BtnOnLine.Enabled = false;
            this.BtnOnLine.Text = Properties.Resources.BtnWait;
            this.btnForceStart.Enabled = true;
            this.btnForceEnd.Enabled = false;
            this.btnAbortStep.Enabled = true;
        }

        /// <summary>
        /// Measuring state: shows the process name, volume and sensor id, and enables only Force
        /// End and Abort Step.
        /// </summary>
        internal void stepMeasuring(bool deviceOK)
        {
            this.parent.getParameters.formatRichTextBoxText(Properties.Resources.MMGuiWarProcessName, this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetProcessName, Color.Empty, this.txtNotices);
            this.parent.getParameters.formatRichTextBoxText(Properties.Resources.MMGuiWarVolume, this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetProcessVolume, Color.Empty, this.txtNotices);
            this.parent.getParameters.formatRichTextBoxText(Properties.Resources.MMGuiWarAlmeniaId, this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetSensorId, Color.Empty, this.txtNotices);
            this.BtnOnLine.Enabled = false;
            this.BtnOnLine.Text = Properties.Resources.InfoMeasuring;
            this.BtnOnLine.BackColor = Color.GreenYellow;
            this.btnForceStart.Enabled = false;
            this.btnForceEnd.Enabled = true;
            this.btnAbortStep.Enabled = true;
        }

        /// <summary>
        /// A new timer for each plot start, so each process's timings begin fresh.
        /// </summary>
        private void resetHrTimer()
        {
            hrtimer = new HighResTimer();
        }

        #region reset methods
        /// <summary>
        /// Clears the start flag, the grid row (set to -1) and the name, so the slot holds no
        /// process, then resets the buttons and has the container rebuild the trigger form and its
        /// tabs.
        /// </summary>
        private void resetFormTriggerWaiting() // onlyTriggerMethod
        {

            // clear the info of the form starter
            this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetIsStart = false;
            this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetRowGridView = -1;
            this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetProcessName = "";

            this.resetButtons();
            if (this.myContener == null) { getSetOnlineProcessGuiContener(); }
            this.myContener.resetTriggerForm();// Reset Trigger-Form
            this.myContener.clearTabAndTileControl();
            this.myContener.setTabsForActiveProcess();
        }

        /// <summary>
        /// Shared end path for save and discard; deleteData true discards. The grid row is read
        /// first because resetFormTriggerWaiting later sets it to -1, and the save path needs the
        /// row to update it.
        /// </summary>
        private void resetFormDataHarvester(bool deleteData) // onlyOnlineProcess
        {
            int indexRow = this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetRowGridView;
            // Raising the flag hands the reset to whatever watches the process entry; the calling
            // thread spins below until the flag reads false again.
            this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetResetData = deleteData;
            while (this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetResetData == true)
            {
                // wait since the instance is reset
            }

            // restart the volume of the sensor to prepare a new measurement
            this.myContener.resetTheControlOfVolumePositions(this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetSensorId);
            // to refresh the comboBox list if it is necesssary
            if (deleteData == false)
            {
                this.myContener.refreshVolumeComboBox(true, this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetProcessVolume);
            }
            // reset measuring variables
            this.parent.getParameters.getSetUserProcessesList[myListIndex].resetParameters();
            // Removes all three series; the next IniPlot adds fresh ones.
            this.tChart.Series.Clear();
            iniProcessValues();
            // reset triggerForm and GUI-OnLineProcess info
            resetFormTriggerWaiting();
            // reset Data Form
            if (deleteData == false)
            {
                this.myContener.updateProcessDataGridView(indexRow);
            }
            // Reopens whichever layout, tab or tile, is active, so the view matches the reset
            // state.
            if (this.myContener.getSetIsTabView)
            {
                this.myContener.buttonTab_Click(new object(), new EventArgs());
            }
            else if (this.myContener.getSetIsTileView)
            {
                this.myContener.buttonTile_Click(new object(), new EventArgs());
            }
        }
        #endregion

        #region Calculus methods

        /// <summary>
        /// Needs more than 30 samples; with 30 or fewer it only shows a message, and the stored
        /// results keep their previous values. The fit gets the sampling period, one excluded
        /// value, the samples and, as Tf, the time of the last sample truncated to whole seconds,
        /// so 125.7 s gives 125. P, t50, V0 and Vmax are rounded to two decimals and r² to four.
        /// </summary>
        private void doFitting()
        {
             int size = this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetProcessData.Count;
            if (size > 30)
            {
                // The process entry records the settings used for this fit: one excluded value and
                // a running average of 0.
                this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetValuesExcluded = 1;

                this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetRunningAverage = 0;
                  this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetProcessSmoothedData = this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetProcessData;
                this.calculeFitting = new curveFitting2018();
                
                this.calculeFitting.resolution = this.parent.getParameters.getSetSamplingRate;
                this.calculeFitting.calculeFactorTimeToDataNumber();
                this.calculeFitting.excluded = 1;
                this.calculeFitting.stepValues = this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetProcessSmoothedData;
                this.calculeFitting.t50wait = 0;
                this.calculeFitting.pwait = 0;
                // Index of the last sample; the size check above keeps it from being negative.
                int sizeData = this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetProcessSmoothedData.Count -1;
                this.calculeFitting.Tf = (int)this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetProcessSmoothedData[sizeData].X;
                this.calculeFitting.analizeData();
                this.calculeFitting.fitCurve(BASEDEV, ref this.tChart);
                this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetP = (float)Math.Round(calculeFitting.pobs, 2);
                this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetT50 = (float)Math.Round(calculeFitting.t50obs, 2);
                this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetV0 = (float)Math.Round(calculeFitting.getSetVmin, 2);
                this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetVmax = (float)Math.Round(calculeFitting.getSetVmax, 2);
                this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetRegression = (float)Math.Round(calculeFitting.getSetRegression, 4);
                this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetTime99 = calculeFitting.getSett99;
                this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetTimeToStop = calculeFitting.Tf;

            }
            else
            {
                MessageBox.Show(Properties.Resources.MMOnLineProcessNoFit, Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion

        #region endOfProcess

        /// <summary>
        /// Marks the process as ended and not started, then records its length, replacing the fit's
        /// tf: 125400 ms gives a stop time of 125 s. saveData then handles saving.
        /// </summary>
        private void endProcess()
        {
            this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetIsEnd = true;
            this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetIsStart = false;
            this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetTimeToStop = (int)(processTime *MSTOSEC);
            saveData(this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetProcessName);
        }

        /// <summary>
        /// Builds a fresh results dialog, disposing any previous one, and shows it modally. A NaN
        /// r² counts as 0. With an r² under 0.99, say 0.985, that line is red and a low-regression
        /// warning is added, followed by blank lines before the save question.
        /// </summary>
        private void completeInfoPopup()
        {
            bool warreg = false;
            if (parent.frmInfo != null) parent.frmInfo.Dispose();
            parent.frmInfo = new frmInfo();
            float getreg = (float.IsNaN(this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetRegression))? 0 : this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetRegression;
            this.parent.getParameters.formatRichTextBoxText("Process: ", this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetProcessName + ", " + this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetProcessVolume, Color.Empty, parent.frmInfo.getInfoTextBox);
            this.parent.getParameters.formatRichTextBoxText("t50= ", this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetT50.ToString(), Color.Empty, parent.frmInfo.getInfoTextBox);
            this.parent.getParameters.formatRichTextBoxText("P= ", this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetP.ToString(), Color.Empty, parent.frmInfo.getInfoTextBox);
            this.parent.getParameters.formatRichTextBoxText("Vmax= ", this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetVmax.ToString(), Color.Empty, parent.frmInfo.getInfoTextBox);
            this.parent.getParameters.formatRichTextBoxText("V0= ", this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetV0.ToString(), Color.Empty, parent.frmInfo.getInfoTextBox);
            this.parent.getParameters.formatRichTextBoxText("r²= ", this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetRegression.ToString(), (getreg < 0.99 )? Color.Red : Color.Empty, parent.frmInfo.getInfoTextBox);
            this.parent.getParameters.formatRichTextBoxText("tf= ", this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetTimeToStop.ToString(), Color.Empty, parent.frmInfo.getInfoTextBox);
            this.parent.getParameters.formatRichTextBoxText("t99= ", this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetTime99.ToString(), Color.Empty, parent.frmInfo.getInfoTextBox);
            if (getreg < 0.99)
            {
                this.parent.getParameters.formatRichTextBoxText(Properties.Resources.MMWarningRegressionLow, "", Color.Empty, parent.frmInfo.getInfoTextBox);
                warreg = true;

            }
            if (warreg)
            {
                this.parent.frmInfo.getInfoTextBox.AppendText("\n \n \n ");
            }
            this.parent.getParameters.formatRichTextBoxText(Properties.Resources.MMGuiWarProcess + " " + this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetProcessName + Properties.Resources.MMGuiQuestSave, "", Color.Empty, parent.frmInfo.getInfoTextBox);
            parent.frmInfo.ShowDialog();
        }

        /// <summary>
        /// If the dialog returns OK, the save flag is raised and this thread spins until the flag
        /// is cleared, then the slot is reset on the save path (deleteData false). Any other answer
        /// goes to noDataSave.
        /// </summary>
        internal void saveData(string processName)
        {
            completeInfoPopup(); 
            if (parent.frmInfo.DialogResult == DialogResult.OK)
            {
                this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetSaveTheData = true;
                while (this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetSaveTheData == true)
                {
                    // wait for data save
                }
                this.resetFormDataHarvester(false);
            }
            else
            {
                noDataSave(processName);
            }
        }

        /// <summary>
        /// Confirms the discard: Yes resets and deletes the data, and No shows the results dialog
        /// again through saveData. The two methods call each other until the user either saves or
        /// confirms the discard.
        /// </summary>
        private void noDataSave(string processName)
        {
            DialogResult dialogResult = MessageBox.Show(Properties.Resources.MMGuiWarProcess + " " + processName + Properties.Resources.MMGuiQuestSaveSure, Properties.Resources.AlmeNia,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dialogResult == DialogResult.Yes)
            {
                this.resetFormDataHarvester(true);
            }
            else
            {
                saveData(processName);
                
            }
        }

        #endregion

        #region to looking for decreasing speed of dataTaking when too much data is in the plot
        /// <summary>
        /// Redraws all stored samples in the new time unit after timeConversionFactor changes; at
        /// the switch to minutes, a sample at 540 s is replotted at 9. The axis top is set to 6 in
        /// the new unit, and adjustXAxe then widens it by 25 % on each following sample: 6, 7.5,
        /// 9.375, 11.72 for a current time of 10 minutes.
        /// </summary>
        private void changeTimeScale()
        {
            this.tChart.Series[0].Clear();
            for (int i = 0; i < this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetProcessData.Count; i++)
            {
                this.tChart.Series[0].Add((this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetProcessData[i].X) / timeConversionFactor, this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetProcessData[i].Y);
            }

            this.tChart.Axes.Bottom.MinorTickCount = 5;
            this.tChart.Axes.Bottom.Maximum = 6;
            // Only a switch to 60 or 3600 reaches this method, so the title reads hours for 3600
            // and minutes for 60.
            this.tChart.Axes.Bottom.Title.Caption = (timeConversionFactor > 60) ? AlmeNia.Properties.Resources.labelXaxisHours : AlmeNia.Properties.Resources.labelXaxisMinutes;
        }
        #endregion

        #region IotelEvents ON/OFF

        /// <summary>
        /// Plots one sample at its time in the current unit and switches units as time grows. For
        /// periods up to 3000 ms, seconds become minutes at 600 s and minutes become hours at 36000
        /// s; slower periods start in minutes and can only switch to hours.
        /// </summary>
        private void addDataToPlot(uint currentValue)
        {
            double timeParameter = this.processTime * MSTOSEC;
            if (TIMEINCREMENT <= 3000)
            {
                if (timeParameter >= 600 && timeConversionFactor == 1)
                {
                    timeConversionFactor = 60;
                    changeTimeScale();
                }
                else if (timeParameter >= 36000 && timeConversionFactor == 60)
                {
                    timeConversionFactor = 3600;
                    changeTimeScale();
                }
      
                // With 200 or 300 ms periods only every third sample is drawn. The count already
                // includes the current sample, so the 3rd, 6th and 9th are plotted. All samples
                // are still stored, and changeTimeScale redraws every one of them.
                if (TIMEINCREMENT == 200 || TIMEINCREMENT == 300)
                {
                    if ((this.parent.getParameters.getSetUserProcessesList[myListIndex].getSetProcessData.Count % 3) == 0)
                    {
                        this.tChart.Series[0].Add(timeParameter / this.timeConversionFactor, currentValue);
                    }
                }
                else
                {
                    this.tChart.Series[0].Add(timeParameter / this.timeConversionFactor, currentValue);
                }
            }
            else if (TIMEINCREMENT > 3000)
            {
                if (timeParameter >=36000 && timeConversionFactor == 60)
                {
                    timeConversionFactor = 3600;
                    changeTimeScale();
                }
                this.tChart.Series[0].Add(timeParameter / this.timeConversionFactor, currentValue);
            }
        }

        /// <summary>
        /// The flag is set once 500 ms have passed, so this body acts once per process, on the first
        /// sample after that. The top of the axis becomes the current value plus 10 %, truncated.
        /// Example: 800 gives 880.
        /// </summary>
        private void adjustYAxe(uint currentValue)
        {
            isYAxeAdjust = this.processTime >= 500;
            if (this.processTime >= 500 && TIMEINCREMENT <= 3000)
            {
                this.maxValue = currentValue;
                this.tChart.Axes.Left.Maximum = this.maxValue + (int)(maxValue * 0.1);
            }
            // For 10000 or 30000 ms periods the first sample comes at 0 ms, so this applies on the
            // second sample, taken at about 10 or 30 s. Other periods above 3000 ms set the flag
            // but keep the axis top at 1075.
            if (this.processTime > 3000)
            {
                if (TIMEINCREMENT == 10000 || TIMEINCREMENT == 30000)
                {
                    this.maxValue = currentValue;
                    this.tChart.Axes.Left.Maximum = this.maxValue + (int)(maxValue * 0.1);
                }
            }
        }

        /// <summary>
        /// Widens the time axis by 25 % when the current time passes its top: at 61 s with a top of
        /// 60 the top becomes 75. It takes one step per sample, so a large jump may need several
        /// samples to catch up.
        /// </summary>
        private void adjustXAxe()
        {
            if ((this.processTime * MSTOSEC / timeConversionFactor) > this.tChart.Axes.Bottom.Maximum)
            {
                this.tChart.Axes.Bottom.Maximum += this.tChart.Axes.Bottom.Maximum * 0.25;
            } // to only enlarge the bottom axe until tChart is adjusted completely
            this.tChart.Axes.Bottom.AdjustMaxMin();
        }

        /// <summary>
        /// Runs on the sampling thread. A sensor id missing from the readings leaves the value at
        /// 0; with no device attached, the value is the basal value stored for that sensor's
        /// position in the container.
        /// </summary>
        private void takeSample()
        {
            var readings = new Dictionary<string, uint>();
            uint currentValue = 0;
            this.parent.checkDeviceState(55);
            readings = this.parent.getReadedValues;
            readings.TryGetValue(this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetSensorId, out currentValue);

            if (this.parent.getIsDeviceAttached == false)
            {
                controlOfVolumePositions info = this.myContener.positionsVancanciesControl.Find(x => x.positionId == this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetSensorId);
                currentValue = info.basalSensorValue;
            }

            // The chart belongs to the UI thread, so the sample is stored and plotted there while
            // this sampling thread waits.
            this.parent.Invoke((MethodInvoker)delegate
            {
                adjustXAxe();

                if (!isYAxeAdjust)
                {
                    adjustYAxe(currentValue);
                }

                // Stored in seconds, since processTime counts milliseconds: 45000 ms gives X = 45.
                this.parent.getParameters.getSetUserProcessesList[this.myListIndex].getSetProcessData.Add(new PointF((float)(this.processTime * MSTOSEC), currentValue));
                addDataToPlot(currentValue);
            });
        }
        #endregion

        #region HighResTimer background tast

        /// <summary>
        /// Each round takes a sample, sleeps for what is left of the period and adds the measured
        /// total to processTime, truncated to whole units. Example: with 1000 ms and a sample that
        /// takes 120 ms, it sleeps 880 ms and adds about 1000; a sample that takes 1500 ms skips
        /// the sleep and adds 1500. Duration is compared with TIMEINCREMENT and passed to
        /// Thread.Sleep, both in milliseconds. isProcessEnd is checked only once per round.
        /// </summary>
        private void getDataTimer_Tick(object sender, DoWorkEventArgs e)
        {
            while (!isProcessEnd)
            {
                hrtimer.Start();
                takeSample();
                hrtimer.Stop();
                double ellapsedTime = hrtimer.Duration;
                if (ellapsedTime < TIMEINCREMENT)
                {
                    hrtimer.Start();
                    Thread.Sleep(TIMEINCREMENT - (int)ellapsedTime);
                    hrtimer.Stop();
                    this.processTime += (uint)(hrtimer.Duration + ellapsedTime);
                }
                else
                {
                    this.processTime += (uint)ellapsedTime;
                }
            }
        }

        /// <summary>
        /// Repaints on the UI thread; samples added between ticks appear together at the next tick.
        /// </summary>
        private void refreshPlotTimer_Tick(object sender, EventArgs e)
        {
            tChart.Refresh();
        }
        #endregion
    }
}
