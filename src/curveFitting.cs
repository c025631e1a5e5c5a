using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlmeNia
{
    /// <summary>
    /// Curve fitting for multitub.
    /// </summary>
    public class curveFitting
    {
        #region "Local declarations"
        private Dictionary<float, float> observedValues;    //Dictionary con los valores de X e Y
        internal float t50wait, t50obs;                     //T50 esperado y real
        internal float pwait, pobs, p0;                     //p0: para calcular sigmoidales de pasos. 
        internal bool absValues;                            //Determina si los valores son absolutos o no.
        protected int mm = 5;                               //media para le primer cálculo
        internal int resolution, excluded;                  //excluded: datos excluidos antes y despues del fiting.
        protected float timeToDataNumber;                   //Cantidad de datos hasta el t50 observado
        protected float v1 = 0, vm = 0, v2 = 0, v2aux = 0;  //variables de las formulas
        internal int tlim = 0;                              //tiempo de fiteo
        internal int Tf;                                    //Tiempo de fiteo final en el ajuste de curvas sobre datos reales.
        protected float dd = 200;                           //para los calculos sobre la sigmoidal.
        protected int steps = 0;                            //para calcular los pasos de activacion.
        protected double dv = 0, dt = 0, dp = 0;            //son los incrementos para el cálculo de activaciones.
        internal List<double> xValues = new List<double>(); //series x de los datos.
        internal List<double> yValues = new List<double>(); //serie y de los datos.
        private List<double> timeVector;                    //vector del tiempo del archivo cargado.
        private List<double> valuesVector;                  //vector de valores del archivo cargado.
        internal List<PointF> lastSigmoidValues = new List<PointF>();                   //puntos sigmoidales finales.
        internal List<PointF> stepValues;                   //valores de cada paso.
        private string fileToLoad = "";                     //archivo cargado.
        private ParentForm parent;
        protected ArrayList results = new ArrayList();      //resultado de varias operaciones con matrices.
        private double regression = 0;                      //regresion de la curva
        private int t99 = 0;                                //tiempo 99%

        #endregion

        #region "Public methods"
        public curveFitting()
        {
            iniValues();
        }

        /// <summary>
        /// Calcula Factor de dependencia del tiempo para el punto a un data number fijo.
        /// </summary>
        internal void calculeFactorTimeToDataNumber()
        {
            // Samples per second. Example: resolution 100 gives 10 samples per time unit, and 300
            // gives 3.33.
            timeToDataNumber = 1000f / resolution;
            if (resolution>=10000)
            {
                // At 10000 or more the time unit is the minute, so the factor is scaled by 60.
                // Example: resolution 10000 gives 6.
                timeToDataNumber *= 60;
            }
        }
        #endregion

        #region "Private methods"
        /// <summary>
        /// Init values.
        /// </summary>
        private void iniValues()
        {
            fileToLoad = "";
            observedValues = new Dictionary<float, float>();
            t50wait = 0;
            t50obs = 0;
            pwait = 0;
            pobs = 0;
            mm = 5;
            v1 = 0;
            vm = 0;
            v2 = 0;
            v2aux = 0;
            tlim = 0;
            timeVector = new List<double>();
            valuesVector = new List<double>();
            xValues = new List<double>();
            yValues = new List<double>();
            lastSigmoidValues = new List<PointF>();
            stepValues = new List<PointF>();
            dd = 200;
            steps = 0;
            dv = 0;
            dt = 0;
            dp = 0;
            Tf = 0;
            results = new ArrayList();
            absValues = false;
            regression = 0;
            t99 = 0;
        }

        /// <summary>
        /// Simple fit curve. Calculate a normal curve wiht parameters t50obs ant P. for multitubular.
        /// </summary>
        /// <param name="listPoints">Points list.</param>
        /// <param name="chart">TChart object.</param>
        /// <param name="serie">Serie number.</param>
        /// <param name="isNorm">Normalize the curve.</param>
        internal void simpleFitCurveMM(MultiTubProcess process, List<PointF> listPoints, ref Steema.TeeChart.TChart chart, int serie,bool isNorm)
        {
            int cant = 0;
            double diff = 0;
            cant = listPoints.Count;
            if (lastSigmoidValues.Count > 0)
            {
                lastSigmoidValues.Clear();
            }

            stepValues = listPoints;
            t50wait = process.getSetT50;
            pwait = process.getSetP;

            if(isNorm)
            {
                analizeData();

                if (float.IsNaN(v1) || float.IsNaN(v2))
                {
                    for (int i = excluded; i < cant - excluded; i++)
                    {
                        chart.Series[serie].Add(listPoints[i]);
                        lastSigmoidValues.Add(listPoints[i]);
                    }
                    return;
                }
                else
                {
                    diff = v1 - v2;
                }
            }
            else
            {
                diff = process.getSetVmax - process.getSetV0;
            }

            // The curve is 1/(1+(x/T50)^P). The normalised form runs from 100 down toward 0;
            // otherwise it starts at V0+diff. The NaN branch above plots the raw points instead.
            for (int i = excluded; i < cant - excluded; i++)
            {
                double sig = 0;
                double x = listPoints[i].X;

                double y = 1 + Math.Pow(x / process.getSetT50,process.getSetP);
                sig = isNorm ? 100/y : process.getSetV0 + (diff / y);
                chart.Series[serie].Add(x, sig);
                lastSigmoidValues.Add(new PointF((float)x, (float)sig));
            }
        }

        /// <summary>
        /// Simple fit curve. Calculate a normal curve wiht parameters t50obs ant P.
        /// </summary>
        /// <param name="listPoints">Points list.</param>
        /// <param name="chart">TChart object.</param>
        /// <param name="serie">Serie number.</param>
        internal void simpleFitCurve(StepCurveData curveData, ArrayList parameters, ref Steema.TeeChart.TChart chart, int serie)
        {
            int cant = 0;
            double diff = 0;

            // A tf of 0, or one larger than the data, means the whole series is used.
            if ( curveData.getSettf > curveData.getCurveValues.Count || curveData.getSettf == 0)
            {
                cant = curveData.getCurveValues.Count;
            }
            else
            {
                cant = curveData.getSettf;
            }

            if (lastSigmoidValues.Count > 0)
            {
                lastSigmoidValues.Clear();
            }

            if(!absValues)
            {
                diff = v1 - v2;
            }
            else
            {
                stepValues = curveData.getCurveValues;
                t50wait = float.Parse(parameters[0].ToString());
                pwait = float.Parse(parameters[1].ToString());
                analizeData();
                diff = v1 - v2;
            }

            for (int i = excluded; i < cant - excluded; i++)
            {
                double sig = 0;
                double x = curveData.getCurveValues[i].X;
                // The half-time and exponent are parsed on every point from parameters[0] and
                // parameters[1]; parsing uses the current culture.
                double y = 1 + Math.Pow(x / double.Parse(parameters[0].ToString()), double.Parse(parameters[1].ToString()));
                sig = v2 + (diff / y);
                chart.Series[serie].Add(x, sig);
                lastSigmoidValues.Add(new PointF((float)x, (float)sig));
            }
        }

        /// <summary>
        /// Calcula la diferencia inicial entre los puntos, cálculo de v2.
        /// </summary>
        /// <param name="listPoints">Lsita de puntos a clacular.</param>
        /// <param name="isFirstFitting">Determina si esta en su primer ajuste de curva.</param>
        /// <returns>Diferencia.</returns>
        internal double calculeDiff(List<PointF> listPoints, bool isFirstFitting)
        {
            double result = 0;
            double sumx = 0, sumx2 = 0, sumy = 0, sumxy = 0;
            double m = 0;
            int pos = 0;
            double vsup = 0;

            // Sample index just past the expected half-time: t50wait in time units converted to
            // samples, plus mm.
            pos = (int)(t50wait * timeToDataNumber) + mm;

            // The loop sums the first mm points after the excluded ones. m is the intercept of a
            // least-squares line through them, i.e. the start level extrapolated to x=0.
            for (int i = excluded; i < mm + excluded; i++)
            {
                sumx += listPoints[i].X;
                sumx2 += Math.Pow(listPoints[i].X, 2);
                sumy += listPoints[i].Y;
                sumxy += listPoints[i].X * listPoints[i].Y;
            }
            m = (sumy * sumx2 - sumx * sumxy) / (mm * sumx2 - Math.Pow(sumx, 2));

            // The end level is placed as far below the value at the half-time as the start level
            // is above it, since a symmetric curve is halfway at t50. Example: m=100, y=60 gives
            // v2=20 and a result of 80.
            vsup = m - 2 * (m - listPoints[Math.Min(pos - mm, listPoints.Count - 1)].Y);
            v2 = (float)vsup;

            result = m - vsup;
            return result;
        }

        /// <summary>
        /// Realiza los calculos previos para el first fitting
        /// </summary>
        internal void firstFitting(StepCurveData curveData, ArrayList parameters, ref Steema.TeeChart.TChart chart, int serie)
        {
            double dif = 0;
            t50wait = float.Parse(parameters[0].ToString());
            pwait = float.Parse(parameters[1].ToString());

            dif = calculeDiff(curveData.getCurveValues, true);
            int aux_pos = (int)(t50wait * timeToDataNumber) + mm;
            // The curve is drawn out to five times the half-time index. tm advances 0.1 per point
            // starting at 1, so the x span is about tlim/10.
            tlim = aux_pos * 5;

            double tm = 1;
            for (int q = excluded; q < tlim; q++)
            {
                double yval = 0;
                double resultCalc = 1 + Math.Pow(tm / t50wait, pwait);
                yval = v2 + (dif / resultCalc);
                chart.Series[serie].Add(tm, yval);
                tm += 0.1;
            }
        }

        /// <summary>
        /// Analiza los datos de los vectores en turno.
        /// </summary>
        internal virtual void analizeData()
        {
            int pos = 0;
            int sup = 0;

            // Only absolute-value runs clear the series; otherwise new points are appended to
            // earlier ones.
            if (absValues)
            {
               xValues.Clear();
               yValues.Clear();
            }

            for (int i = excluded; i < stepValues.Count - excluded; i++)
            {
                        xValues.Add(stepValues[i].X);
                        yValues.Add(stepValues[i].Y);

            }

            if (t50wait == 0)
            {
                // With no expected T50, half the sample count is used directly as a sample index.
                t50wait = stepValues.Count / 2f;
                sup = (int)t50wait + mm;
            }
            else
            {
                sup = (int)(t50wait * timeToDataNumber) + mm;
            }
            // sup is capped at Count-1 so that the walk below ends inside the data.
            if (sup >= xValues.Count)
            {
                sup = xValues.Count - 1;
            }
            if (pwait == 0)
            {
                pwait = 2;
            }

            if (xValues.Count > sup)
            {
                pos = 0;

                // After this walk pos equals sup, the half-time sample index.
                while (pos < sup)
                {
                    pos++;
                }
            }

            valuesVector = yValues;
            // v1 and vm accumulate onto their current field values, so they must be zero on entry
            // (fresh object or after iniValues).
            for (int i = 0; i < mm; i++)
            {
                v1 += (float)yValues[i];
            }

            v1 = v1 / mm;

            int inf = pos - mm;
            int supMedia = pos + mm;
            if (inf < 0)
            {
                inf = 0;
            }
            if (supMedia > yValues.Count)
            {
                supMedia = yValues.Count;
            }
            for (int i = inf; i < supMedia; i++)
            {
                vm += (float)yValues[i];
            }
            // vm is the mean of the window around the half-time sample.
            vm = vm / (supMedia - inf);

            // Same symmetry rule as in calculeDiff: the end level mirrors v1 about the half-time
            // value.
            v2 = v1 - 2 * (v1 - vm);
            v2aux = v2;
            // The fit window is five times the half-time index, capped at the data length.
            tlim = pos * 5;
            if (tlim > valuesVector.Count)
            {
                tlim = valuesVector.Count;
            }

            for (int i = 0; i < tlim; i++)
            {
                timeVector.Add(xValues[i]);
            }

            t50obs = t50wait;
            pobs = pwait;
            fitCurve();

            sigmoidalFitting();

        }

        /// <summary>
        /// Analyze data only for multitub.
        /// </summary>
        /// <param name="full">Determina si clacula la sigmoidal y todos los valores o solo calcula los parámetros para la curva.</param>
        internal void analizeData(bool full, ref Steema.TeeChart.TChart serie, int nserie)
        {
            int pos = 0;
            int sup = 0;

            for (int i = excluded; i < stepValues.Count; i++)
            {
                xValues.Add(stepValues[i].X);
                yValues.Add(stepValues[i].Y);
            }
            
            if (t50wait == 0)
            {
                t50wait = stepValues.Count / 2f;
                sup = (int)t50wait + mm;
            }
            else
            {
                sup = (int)(t50wait * timeToDataNumber) + mm;
            }

            if (pwait == 0)
            {
                pwait = 2;
            }

            if (sup >= xValues.Count)
            {
                sup = xValues.Count - 1;
            }
            if (xValues.Count > sup)
            {
                pos = 0;

                while (pos < sup)
                {
                    pos++;
                }
            }

            valuesVector = yValues;
            // mm is shrunk for short series so that the start-level average stays in range. The
            // change persists in the field.
            if (mm > xValues.Count)
            {
                mm = xValues.Count;
            }

            for (int i = 0; i < mm; i++)
            {
                v1 += (float)yValues[i];
            }

            v1 = v1 / mm;

            int inf = pos - mm;
            int supMedia = pos + mm;
            if (inf < 0)
            {
                inf = 0;
            }
            if (supMedia > yValues.Count)
            {
                supMedia = yValues.Count;
            }
            for (int i = inf; i < supMedia; i++)
            {
                vm += (float)yValues[i];
            }
            vm = vm / (supMedia - inf);
           
            v2 = v1 - 2 * (v1 - vm);
            v2aux = v2;

            tlim = pos * 5;

            if (tlim > valuesVector.Count)
            {
                tlim = valuesVector.Count;
            }
            for (int i = 0; i < tlim; i++)
            {
                timeVector.Add(xValues[i]);
            }

            t50obs = t50wait;
            pobs = pwait;

            // Without full, only the curve for the current estimates is drawn; with full, the
            // descent runs and draws its result.
            if(!full)
            {
                fitCurve(nserie,ref serie);
            }

            if (full)
            {
                sigmoidalFitting(nserie, ref serie);
            }

        }

        /// <summary>
        /// Fits the curve.
        /// </summary>
        internal virtual void fitCurve()
        {
            double dif = v1 - v2;
            lastSigmoidValues.Clear();
            for (int q = 0; q < tlim; q++)
            {
                double yval = 0;
                double tm = xValues[q];
                // Both the level difference and the point count come from fields; tlim must not
                // exceed xValues.Count.
                double resultCalc = 1 + Math.Pow(tm / t50obs, pobs);
                yval = v2 + (dif / resultCalc);
                lastSigmoidValues.Add(new PointF((float)tm, (float)yval));
            }
        }
        /// <summary>
        /// Fits the curve.
        /// </summary>
        internal void fitCurve(Int32 serie,ref Steema.TeeChart.TChart chart)
        {
            double dif = v1 - v2;
            chart.Series[serie].Clear();
            lastSigmoidValues.Clear();

            for (int q = 0; q < tlim; q++)
            {
                double yval = 0;
                double tm = xValues[q];

                // Division by zero on doubles gives Infinity or NaN rather than throwing; the
                // finally block maps NaN to v2+1 so the chart gets a finite point.
                try 
                { 
                    double resultCalc = 1 + Math.Pow(tm / t50obs, pobs);
                    yval = v2 + (dif / resultCalc);
                }
                catch(Exception)
                {
                    yval = v2 + 1;
                }
                finally
                { 
                    if(double.IsNaN(yval))
                    {
                        yval = v2 + 1;
                    }
                }
                chart.Series[serie].Add(tm, yval);
            }
        }
        /// <summary>
        /// Calcula la sigmoidal final.
        /// </summary>
        internal virtual void sigmoidalFitting()
        {
            // Sets starting values from the data and then runs the descent. s_med is the mean of
            // the first mm samples (start level) and s_med0 the overall minimum (end level).
            double s_med = 0;
            double s_med0 = 0;
            double t50aux = 0;
            int n = yValues.Count;
            int pt50 = 0;
            int pto = 0;
            double zt = 1;

            for (int i = 0; i < mm; i++)
            {
                s_med += yValues[i];
            }

            s_med /= mm;
            List<double> aux = new List<double>(yValues);
            aux.Sort();
            // The minimum is taken from a sorted copy so that yValues keeps its time order for the
            // index walks below.
            s_med0 = aux[0];

            double t50m = (s_med + s_med0) / 2;
            // First index at or below the midpoint level gives the starting half-time. The walk
            // has no upper bound and relies on the minimum existing in yValues, which it always
            // does because s_med0 is taken from it.
            while (yValues[pt50] > t50m)
            {
                pt50++;
            }

            t50aux = xValues[pt50];

            // First index reaching the minimum; it limits the fit window unless Tf is set.
            while (yValues[pto] > s_med0)
            {
                pto++;
            }

            if (Tf != 0)
            {
                tlim = Tf;
            }
            else
            {
                tlim = pto;
            }

            // The window is capped at the number of samples so the residual loops stay in range.
            if (tlim > n)
            {
                tlim = n;
            }

            p0 = pwait;
            // Increments are 1/dd of each scale. Example: s_med=100, s_med0=20, dd=200 gives
            // dv=0.4.
            dv = (s_med - s_med0) / dd;
            dt = t50aux / dd;
            dp = p0 / dd;
            v2 = (float)s_med0;
            t50obs = (float)t50aux;
            pobs = p0;

            // The initial curve must exist before leastSquare, because its first sum reads
            // lastSigmoidValues.
            fitCurve();
            /*
             Calculamos el primer valor de la suma de cuadrados.
             */

            while (zt > 0)
            {
                // steps is a field that iniValues resets, not a local; repeated calls share the
                // 1000-iteration budget.
                steps++;
                if (steps > 1000)
                {
                    return;
                }
                zt = leastSquare();
            }
        }

        /// <summary>
        /// Realiza los calculos sigmoidales usando mínimos cuadrados. Este algoritmo puede no encontrar una
        /// solucion.
        /// </summary>
        private void sigmoidalFitting(Int32 serie,ref Steema.TeeChart.TChart chart)
        {
            double s_med = 0;
            double s_med0 = 0;
            double t50aux = 0;
            int n = yValues.Count;
            int pt50 = 0;
            int pto = 0;
            double zt = 1;

            for (int i = 0; i < mm; i++)
            {
                s_med += yValues[i];
            }

            s_med /= mm;
            List<double> aux = new List<double>(yValues);
            aux.Sort();
            s_med0 = aux[0];

            double t50m = (s_med + s_med0) / 2;
            while (yValues[pt50] > t50m)
            {
                pt50++;
            }

            t50aux = xValues[pt50];

            while (yValues[pto] > s_med0)
            {
                pto++;
            }

            if (Tf != 0)
            {
                tlim = Tf;
            }
            else
            {
                tlim = pto;
            }

            if (tlim > n)
            {
                tlim = n;
            }

            p0 = pwait;
            dv = (s_med - s_med0) / dd;
            dt = t50aux / dd;
            dp = p0 / dd;
            // Unlike the parameterless overload, this one also reseeds v1 from the data average.
            v1 = (float)s_med;
            v2 = (float)s_med0;
            t50obs = (float)t50aux;
            pobs = p0;

            fitCurve();
            /* 
             Calculamos el primer valor de la suma de cuadrados.
             */

            while (zt > 0)
            {
                steps++;
                if (steps > 1000)
                {
                    break;
                }
                zt = leastSquare();
            }

            // Only a run that still returns a nonzero dcalc when it stops is drawn as a curve. A
            // zero result means the descent gave up, so the raw data is plotted instead and a
            // message is shown.
            if (zt != 0)
            {
               fitCurve(serie,ref chart);
            }
            else
            {
                chart.Series[serie].Clear();
                lastSigmoidValues.Clear();
                            
                for (int q = 0; q < tlim; q++)
                {
                    double yval = yValues[q];
                    double tm = xValues[q];
                    chart.Series[serie].Add(tm, yval);
                    lastSigmoidValues.Add(new PointF((float)tm, (float)yval));
                }
               
                MessageBox.Show(AlmeNia.Properties.Resources.MMAllProcessFittingWrong2, AlmeNia.Properties.Resources.AlmeNia, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Get the v1.
        /// </summary>
        /// <returns></returns>
        public float getMaxValue()
        {
            return (float)Math.Round(v1,1);
        }

        /// <summary>
        /// Get the v2.
        /// </summary>
        /// <returns></returns>
        public float getMinValue()
        {
            return (float)Math.Round(v2, 1);
        }

        /// <summary>
        /// Calcula el método de los mínimos cuadrados contrastando los datos de los valores medidos
        /// con los datos generados por la suma de los cuadrados considerando el valor original y el 
        /// valor calculado con la curva sigmoideal.
        /// </summary>
        /// <returns></returns>
        internal virtual double leastSquare() 
        {
            // Finite-difference descent step on the four curve parameters (v1, v2, t50obs, pobs).
            // Returns 0 when no further step can be taken (zero or NaN gradient, singular
            // determinant, NaN level), which ends the caller's loop; otherwise returns dcalc,
            // which the callers treat as "keep going" while it stays positive.
            double sum1 = 0, sum2 = 0, sum3 = 0, sum4 = 0, sum5 = 0, fmin = 0;
            double[,] valued = new double[4, 4];
            double[] resultd = new double[4];
            double dcalc = 0;
            double det = 0;
            double xp = 0;

            // Row k of valued is the current parameter set with only parameter k nudged: v1 by dv,
            // v2 by dv, t50obs by dt, pobs by dp. Note both levels use the same increment dv.
            valued[0, 0] = v1 + dv; valued[1, 0] = v1; valued[2, 0] = v1; valued[3, 0] = v1;            /* Actualiza s_med*/
            valued[0, 1] = v2; valued[1, 1] = v2 + dv; valued[2, 1] = v2; valued[3, 1] = v2;             /* Actualiza s_med0*/
            valued[0, 2] = t50obs; valued[1, 2] = t50obs; valued[2, 2] = t50obs + dt; valued[3, 2] = t50obs;       /* Actualiza t50aux*/
            valued[0, 3] = pobs; valued[1, 3] = pobs; valued[2, 3] = pobs; valued[3, 3] = pobs + dp;    /* Actualiza p0*/

            /* Calcula la diferencia */

            for (int i = 0; i < tlim; i++)
            {
                // sum1 is the residual of the curve already in lastSigmoidValues, so fitCurve must
                // have run with the current parameters before this method is called.
                sum1 += Math.Pow(yValues[i] - lastSigmoidValues[i].Y, 2);
            }

            // Each trial overwrites v1, v2, t50obs and pobs; the line search below starts again from
            // the values on entry.
            v1 = (float)valued[0, 0];
            v2 = (float)valued[0, 1];
            t50obs = (float)valued[0, 2];
            pobs = (float)valued[0, 3];
            fitCurve();

            for (int i = 0; i < tlim; i++)
            {
                sum2 += Math.Pow(yValues[i] - lastSigmoidValues[i].Y, 2);
            }

            v1 = (float)valued[1, 0];
            v2 = (float)valued[1, 1];
            t50obs = (float)valued[1, 2];
            pobs = (float)valued[1, 3];
            fitCurve();

            for (int i = 0; i < tlim; i++)
            {
                sum3 += Math.Pow(yValues[i] - lastSigmoidValues[i].Y, 2);
            }

            v1 = (float)valued[2, 0];
            v2 = (float)valued[2, 1];
            t50obs = (float)valued[2, 2];
            pobs = (float)valued[2, 3];
            fitCurve();

            for (int i = 0; i < tlim; i++)
            {
                sum4 += Math.Pow(yValues[i] - lastSigmoidValues[i].Y, 2);
            }

            v1 = (float)valued[3, 0];
            v2 = (float)valued[3, 1];
            t50obs = (float)valued[3, 2];
            pobs = (float)valued[3, 3];
            fitCurve();

            for (int i = 0; i < tlim; i++)
            {
                sum5 += Math.Pow(yValues[i] - lastSigmoidValues[i].Y, 2);
            }

            // Forward-difference gradient: change in squared error caused by each single nudge.
            resultd[0] = sum2 - sum1;
            resultd[1] = sum3 - sum1;
            resultd[2] = sum4 - sum1;
            resultd[3] = sum5 - sum1;


            fmin = 0;

            for (int i = 0; i < 4; i++)
            {
                fmin += Math.Pow(resultd[i], 2);
            }

            // Euclidean norm of the gradient; a zero norm means no nudge changed the error, so the
            // descent stops.
            fmin = Math.Sqrt(fmin);

            if(!double.IsNaN(fmin))
            {
                if (fmin != 0)
                {
                    for (int i = 0; i < 4; i++)
                    {

                        // Unit vector pointing downhill (negated and normalised), so the step
                        // length is set only by pasored.
                        resultd[i] = resultd[i] * (-1) / fmin;

                    }
                }
                else
                {
                    return 0;
                }
            }
            else
            {

                return 0;
            }

            double s1 = sum1;
            double s2 = 0;
            double s3 = 0;

            // The line search takes one and then two steps from the values on entry along the
            // downhill direction, and then goes back to them.
            v1 = (float)(valued[1, 0] + dv * resultd[0]);
            v2 = (float)(valued[0, 1] + dv * resultd[1]);
            t50obs = (float)(valued[0, 2] + dt * resultd[2]);
            pobs = (float)(valued[0, 3] + dp * resultd[3]);
            fitCurve();

            for (int i = 0; i < tlim; i++)
            {
                s2 += Math.Pow(yValues[i] - lastSigmoidValues[i].Y, 2);
            }

            v1 = (float)(valued[1, 0] + 2 * dv * resultd[0]);
            v2 = (float)(valued[0, 1] + 2 * dv * resultd[1]);
            t50obs = (float)(valued[0, 2] + 2 * dt * resultd[2]);
            pobs = (float)(valued[0, 3] + 2 * dp * resultd[3]);
            fitCurve();

            for (int i = 0; i < tlim; i++)
            {
                s3 += Math.Pow(yValues[i] - lastSigmoidValues[i].Y, 2);
            }

            v1 = (float)valued[1, 0];
            v2 = (float)valued[0, 1];
            t50obs = (float)valued[0, 2];
            pobs = (float)valued[0, 3];

            // Fixed matrix of a parabola through abscissas 0, 1 and 2 (rows x², x, 1). Its
            // determinant is -2, so this branch never returns 0 for these constants.
            det = calculeMatrixDeterminant(new double[,] {{0,0,1},
				                                     {1,1,1},
				                                    {4,2,1}});

            if(!double.IsNaN(det))
            {
                if (det != 0)
                {
                    // By Cramer's rule dcalc is the quadratic coefficient of the parabola through
                    // (0, s1), (1, s2), (2, s3), i.e. (s1 - 2·s2 + s3)/2. Example: s1=10, s2=6,
                    // s3=4 gives dcalc=1.
                    dcalc = calculeMatrixDeterminant(new double[,] {{s1,0,1},
				                                     {s2,1,1},
				                                    {s3,2,1}}) / det;
                    // xp is the linear coefficient of the same parabola, (4·s2 - 3·s1 - s3)/2;
                    // with the numbers above xp=-5.
                    xp = calculeMatrixDeterminant(new double[,] {{0,s1,1},
				                                     {1,s2,1},
				                                    {4,s3,1}}) / det;
                }

                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }

            // Vertex of that parabola, -xp/(2·dcalc): with the numbers above the step length is
            // 2.5.
            double pasored = (-1 * xp) / 2 / dcalc;

            // Each parameter moves along the unit downhill direction, scaled by half its own
            // increment.
            v1 = (float)(v1 + (pasored * resultd[0] * dv / 2));
            v2 = (float)(v2 + (pasored * resultd[1] * dv / 2));

            // A NaN level would poison every later residual, so the fit stops here; t50obs and
            // pobs are not yet updated in that case.
            if(float.IsNaN(v1) || float.IsNaN(v2))
            {
                return 0;
            }

            t50obs = (float)(t50obs + (pasored * resultd[2] * dt / 2));
            pobs = (float)(pobs + (pasored * resultd[3] * dp / 2));

            // NaN half-time or exponent is reset to 0 instead of aborting; with t50obs=0 the next
            // fitCurve divides by zero.
            if (float.IsNaN(t50obs))
            {
                t50obs = 0;
            }

            if (float.IsNaN(pobs))
            {
                pobs = 0;
            }

            // Refreshes lastSigmoidValues so the next call's sum1 matches the updated parameters.
            fitCurve();
            
            return dcalc;
        }

        /// <summary>
        /// Calcula el determinante de una matriz de 3x3
        /// </summary>
        /// <param name="val">Matriz a calcular.</param>
        /// <returns>Retorna el determinante de la matriz.</returns>
        internal virtual double calculeMatrixDeterminant(double[,] val)
        {
            double b = 0, a = 0;

            // Rule of Sarrus for a 3×3 matrix: three forward diagonal products minus three
            // backward ones.
            b = (val[0, 0] * val[1, 1] * val[2, 2] +
                                val[0, 1] * val[1, 2] * val[2, 0] +
                                val[0, 2] * val[1, 0] * val[2, 1]);

            a = (-(val[2, 0] * val[1, 1] * val[0, 2]) -
                   val[0, 0] * val[2, 1] * val[1, 2] -
                    val[1, 0] * val[0, 1] * val[2, 2]);

            return b + a;
        }

        /// <summary>
        /// Realiza la operacion para los LSQM sobre los datos absolutos.
        /// </summary>
        internal void getRealMaxAndMin()
        {
            int n = 0;
            float min = 0, max = 0;

            // Same window rule as simpleFitCurve: Tf of 0 or beyond the data means all samples.
            if (Tf > stepValues.Count || Tf == 0)
            {
                n = stepValues.Count;
            }
            else
            {
                n = Tf;
            }

            min = stepValues[excluded].Y;
            max = stepValues[excluded].Y;

            for (int i = excluded; i < n - excluded; i++)
            {
                if (min > stepValues[i].Y) { min = stepValues[i].Y; }
                if (max < stepValues[i].Y) { max = stepValues[i].Y; }
            }
            v1 = max;
            v2 = min;
        }

        /// <summary>
        /// Calcula T99.
        /// </summary>
        internal void calculateT99AndTfinal()
        {

            // Time at which the curve has covered 99% of its drop: solving 1/(1+(t/T50)^P)=0.01
            // gives t=T50·99^(1/P). Example: T50=10, P=2 gives 99.5. The result is truncated to an
            // int.
            t99 = (int)(t50obs * Math.Pow(99.00, 1 / pobs));
        }

        /// <summary>
        /// Calcula la regresion de la curva;
        /// </summary>
        internal void calculateRegresion()
        {
            double dsumaux = 0;
            double ymedia = 0;
            double stest = 0;
            double diffaux = v1 - v2;

            for (int q = 0; q < xValues.Count; q++)
            {
                double ti = 1 + Math.Pow(xValues[q] / t50obs, pobs);
                dsumaux = dsumaux + Math.Pow(yValues[q] - (v2 + (diffaux / ti)), 2);
            }

            for (int q = 0; q < xValues.Count; q++)
            {
                ymedia = ymedia + yValues[q];
            }

            ymedia = ymedia / xValues.Count;

            for (int q = 0; q < xValues.Count; q++)
            {
                stest = stest + Math.Pow(yValues[q] - ymedia, 2);
            }

            // Coefficient of determination 1-SSres/SStot over all samples, rounded to 4 places.
            // NaN (for example a flat series with SStot=0) and negative values are reported as 0.
            regression = Math.Round(1 - (dsumaux / stest), 4);
            if (double.IsNaN(regression) || regression < 0)
            {
                regression = 0;
            }
        }

        #endregion

        #region "Get/set"

        /// <summary>
        /// Gets or sets the vmint.
        /// </summary>
        /// <value>The vmin.</value>
        public float getSetVmin
        {
            get { return v2; }
            set { v2 = value; }
        }

        /// <summary>
        /// Gets or sets the vmax.
        /// </summary>
        /// <value>The vmax.</value>
        public float getSetVmax
        {
            get { return v1; }
            set { v1 = value; }
        }

        /// <summary>
        /// Gets or sets the T 99.
        /// </summary>
        /// <value>The T99.</value>
        public Int32 getSett99
        {
            get { return t99; }
            set { t99 = value; }
        }

        /// <summary>
        /// Gets or sets the regresion.
        /// </summary>
        /// <value>The regresion.</value>
        public double getSetRegression
        {
            get { return regression; }
            set { regression = value; }
        }

        #endregion
    }
}
