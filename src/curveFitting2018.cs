using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearRegression;
using MathNet.Numerics.Statistics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace AlmeNia
{
    /// <summary>
    /// Fits a sigmoidal curve to measurement data by iteratively
    /// minimizing the sum of squared residuals.
    /// </summary>
    internal class curveFitting2018 : curveFitting
    {
        /// <summary>
        /// Holds the value returned by the latest leastSquare call, which is the residual sum of
        /// squares after its step. getLeastSquareLastResult rounds it to 2 decimals.
        /// </summary>
        private double leastSquareLastResult;
        private const int ITERATIONS = 500;

        /// <summary>
        /// Constructor class for fitting procedures. It is created 
        /// and initilized as 1.
        /// </summary>
        public curveFitting2018()
        {
            leastSquareLastResult = 1;
        }

        ///<summary>
        /// Tranforms steps values into double list points for curvefitting calculations.
        ///</summary>
        internal override void analizeData()
        {
            // When absValues is false the lists are not cleared, so the points are appended after
            // whatever they already hold.
            if (absValues)
            {
                xValues.Clear();
                yValues.Clear();
            }
            // The first 'excluded' step values are skipped.
            for (int i = excluded; i < stepValues.Count; i++)
            {
                xValues.Add(stepValues[i].X);
                yValues.Add(stepValues[i].Y);
            }

            sigmoidalFitting();
        }

        /// <summary>
        /// This is the main fitting procedure which fits the
        /// sigmoidal best for measurement data.
        /// </summary>
        internal override void sigmoidalFitting()
        {
            double close = 0;                // aproximation polynomial between highest and lower value in yaxis
            double highAvg = 0;             // average of highest values of yaxis
            int index = yValues.Count;
            int t50Index = 0;                //position of T50
            int count = 0, i;

            //Guess parameters
            double[] smXarray = xValues.GetRange(0, mm + 1).ToArray();
            double[] smYarray = yValues.GetRange(0, mm + 1).ToArray();
            // Straight line through the first mm+1 points. Its intercept, the value at x = 0, is
            // the starting-level guess.
            double[] smCoef = MathNet.Numerics.Fit.Polynomial(smXarray, smYarray, 1, DirectRegressionMethod.QR);

            //close is closer guess to first value in yaxis
            close = smCoef[0];


            // The ending-level guess is the mean of the last mm+1 y values.
            for (i = yValues.Count - (mm + 1); i < yValues.Count; i++)
            {
                highAvg += yValues[i];
            }
            // av value high side
            highAvg = highAvg / (mm + 1);



            //Guess T50
            double half = (close + highAvg) / 2;

            // With no preset t50wait, T50 is the first point whose y is at or below the midpoint.
            // This assumes the curve starts above the midpoint and falls.
            if (t50wait == 0)
            {
                //we search for first index y value less than or equals
                //to half value.
                foreach (var y in yValues)
                {
                    if (!(y > half))
                        break;
                    t50Index++;
                }

                // Clamps the index to [mm, Count-mm-1] so a window of mm+1 points around it stays
                // inside the lists.
                t50Index = verifyIndexList(t50Index);
            }
            else
            {
                // A preset t50wait is a time. It becomes a data index through timeToDataNumber.
                t50Index = (int)(t50wait * timeToDataNumber);
                t50Index = verifyIndexList(t50Index);
            }

            // fitting data to close points to middle of sigmoidal curve for better aproximation
            double[] xsmooth = new double[11];
            double[] ysmooth = new double[11];
            // The window is mm+1 points centred on the T50 index. If it falls outside the lists,
            // the fallback window ends mm+1 points before that index.
            try
            {
                xsmooth = xValues.GetRange(t50Index - (mm / 2), mm + 1).ToArray();
                ysmooth = yValues.GetRange(t50Index - (mm / 2), mm + 1).ToArray();
            }
            catch (Exception e)
            {
               if(t50Index < t50Index - mm + ((mm + 1)))
                {
                    int index1 = t50Index - (mm + 1);
                    int count1 = mm + 1;
                    xsmooth = xValues.GetRange(index1, count1).ToArray();
                    ysmooth = yValues.GetRange(index1, count1).ToArray();
                }
            }

            // The line through the central window gives the slope at T50. T50 is where that line
            // meets the midpoint.
            smCoef = MathNet.Numerics.Fit.Polynomial(xsmooth, ysmooth, 1, DirectRegressionMethod.QR);
            // slope aproximation for t50 position
            t50obs = (float)(((close + highAvg) / 2 - smCoef[0]) / smCoef[1]);
            // pobs aproximation for mm/2 left lower value
            pobs = (float)(-4 * smCoef[1] * t50obs / (close - highAvg));

            if (t50wait == 0)
            {
                t50wait = t50obs;
                pwait = pobs;
            }

            // Counts leading points above the ending level. count is not used afterwards.
            while (yValues[count] > highAvg && count < yValues.Count - 1)
                count++;
            if (Tf != 0)
            {
                // Tf limit on experiment
                for (int h = 0; h < xValues.Count; h++)
                {
                    // Takes the first point whose truncated x equals Tf.
                    if ((int)xValues[h] == Tf)
                    {
                        tlim = h;
                        break;
                    }
                }
            }

            // Without a Tf point the whole series is the experiment.
            if (tlim == 0)
                tlim = index;
            p0 = pobs;
            // A steepness outside [0, 13] is replaced by 2.
            if (p0 < 0 || p0 > 13)
                p0 = 2;
            // The finite-difference steps are each parameter's scale divided by dd. Both levels
            // use dv.
            dd = 548.7873f;
            // Derivation constants
            dv = (close - highAvg) / dd;
            dt = t50obs / dd;
            dp = p0 / dd;

            v1 = (float)close;
            v2 = (float)highAvg;
            pobs = p0;
            fitCurve();

            steps = 0;
            List<double> resultList = new List<double>();
            List<double> stdDevList = new List<double>();
            int resultCount = 0;

            // Runs at most ITERATIONS steps. It stops once the standard deviation of the last 11
            // results, divided by the newest result, is below 0.01 in magnitude.
            while (steps < ITERATIONS)
            {
                leastSquareLastResult = leastSquare();
                resultList.Add(leastSquareLastResult);
                if (resultList.Count > 10)
                {
                    double[] Tenresult = new double[10];
                    List<double> temp = new List<double>();
                    // resultList.Count is steps+1, so this collects 11 values.
                    for (int count2 = steps - 10; count2 < resultList.Count; count2++)       //samling on 10 last numbers to stadistical analysis(StdDev-95,5%)
                            temp.Add(resultList[count2]);
                    Tenresult = temp.ToArray();
                    var stat = Tenresult.MeanStandardDeviation();
                    stdDevList.Add(stat.Item2);
                    // The first stdDev entry is added at steps = 10, so index steps-10 is the
                    // entry just added.
                    double StrappingStatistic = (stdDevList[steps - 10] / resultList[resultList.Count - 1]);
                    if (Math.Abs(StrappingStatistic) < 0.01 ) // Strapping statistic 95.5% as critical value
                        break;
                    resultCount++;
                }
                steps++;
            }
            calculateT99AndTfinal();
            calculateRegresion();
        }

        /// <summary>
        /// Returns the number of iterations existent in the physical search
        /// for minimum least squares by calculus.
        /// </summary>
        public int getIterations
        {
            get { return steps; }
        }

        public double getLeastSquareLastResult
        {
            get
            {
                return Math.Round(leastSquareLastResult, 2);
            }
        }

        /// <summary>
        /// Performs one search step for minimum least squares: a finite
        /// difference gradient followed by a parabolic line search.
        /// </summary>
        internal override double leastSquare()
        {
            // Row k is the current parameters with only parameter k moved by its step. This gives
            // forward differences of the residual sum.
            double[,] matrix = new double[4, 4];                   //matrix for least square

            double sum1 = 0, sum2 = 0, sum3 = 0, sum4 = 0, sum0 = 0, sum5 = 0, sum6 = 0;
            double temp2 = 0, temp3 = 0;
            double stepLength = 0, residual = 0;
            int index = yValues.Count;

            //initial values for matrix
            matrix[0, 0] = (v1 + dv);
            matrix[1, 0] = v1;
            matrix[2, 0] = (v1);
            matrix[3, 0] = (v1);
            matrix[0, 1] = v2;
            matrix[1, 1] = (v2 + dv);
            matrix[2, 1] = v2;
            matrix[3, 1] = v2;
            matrix[0, 2] = t50obs;
            matrix[1, 2] = t50obs;
            matrix[2, 2] = (t50obs + dt);
            matrix[3, 2] = t50obs;
            matrix[0, 3] = pobs;
            matrix[1, 3] = pobs;
            matrix[2, 3] = pobs;
            matrix[3, 3] = (pobs + dp);

            // sum0 is the residual sum at the current parameters. It uses the curve left by the
            // previous fitCurve call.
            for (int i = 0; i < index; i++)
                sum0 += Math.Pow((yValues[i] - lastSigmoidValues[i].Y), 2);

            v1 = (float)matrix[0, 0];
            v2 = (float)matrix[0, 1];
            t50obs = (float)matrix[0, 2];
            pobs = (float)matrix[0, 3];
            fitCurve();

            for (int i = 0; i < index; i++)
                sum1 += Math.Pow((yValues[i] - lastSigmoidValues[i].Y), 2);

            v1 = (float)matrix[1, 0];
            v2 = (float)matrix[1, 1];
            t50obs = (float)matrix[1, 2];
            pobs = (float)matrix[1, 3];
            fitCurve();
            for (int i = 0; i < index; i++)
                sum2 += Math.Pow((yValues[i] - lastSigmoidValues[i].Y), 2);
            v1 = (float)matrix[2, 0];
            v2 = (float)matrix[2, 1];
            t50obs = (float)matrix[2, 2];
            pobs = (float)matrix[2, 3];
            fitCurve();
            for (int i = 0; i < index; i++)
                sum3 += Math.Pow((yValues[i] - lastSigmoidValues[i].Y), 2);
            v1 = (float)matrix[3, 0];
            v2 = (float)matrix[3, 1];
            t50obs = (float)matrix[3, 2];
            pobs = (float)matrix[3, 3];
            fitCurve();
            for (int i = 0; i < index; i++)
                sum4 += Math.Pow((yValues[i] - lastSigmoidValues[i].Y), 2);

            // After row 3, v1, v2 and t50obs are already back at their base values. Only pobs
            // needs restoring, so param holds the unmoved point.
            pobs = (float)matrix[2, 3];

            var param = new float[] { v1, v2, t50obs, pobs };
            var diff = new double[] { (sum1 - sum0), (sum2 - sum0), (sum3 - sum0), (sum4 - sum0) };

            //normalize values 
            double norm = 0d;
            // Calc sum of squares
            for (int i = 0; i < diff.Length; i++)
            {
                norm += Math.Pow(diff[i], 2);
            }
            // Divide each value by minus the sqrt of sum
            norm = Math.Sqrt(norm);
            for (int i = 0; i < diff.Length; i++)
            {
                // Unit vector along the negative finite-difference gradient.
                diff[i] = diff[i] * -1 / norm;
            }

            // Residual sums at 0, 1 and 2 steps along that direction are sum0, sum5 and sum6.
            v1 = (float)(v1 + (dv) * diff[0]);
            v2 = (float)(v2 + (dv) * diff[1]);
            t50obs = (float)(t50obs + (dt) * diff[2]);
            pobs = (float)(pobs + (dp) * diff[3]);
            fitCurve();
            for (int i = 0; i < index; i++)
                sum5 += Math.Pow((yValues[i] - lastSigmoidValues[i].Y), 2);
            v1 = (float)(v1 + (dv) * diff[0]);
            v2 = (float)(v2 + (dv) * diff[1]);
            t50obs = (float)(t50obs + (dt) * diff[2]);
            pobs = (float)(pobs + (dp) * diff[3]);
            fitCurve();
            for (int i = 0; i < index; i++)
                sum6 += Math.Pow((yValues[i] - lastSigmoidValues[i].Y), 2);

            // Cramer's rule fits r(s) = A*s^2 + B*s + C through s = 0, 1, 2. The base determinant
            // is -2. temp2 becomes A and the second temp3 becomes B.
            temp3 = calculeMatrixDeterminant(new double[,]
                                            { { 0, 0, 1 },
                                              { 1, 1, 1 },
                                              { 4, 2, 1 } });
            temp2 = calculeMatrixDeterminant(new double[,]
                                            { { sum0, 0, 1 },
                                              { sum5, 1, 1 },
                                              { sum6, 2, 1 } }) / temp3;
            temp3 = calculeMatrixDeterminant(new double[,]
                                            { { 0, sum0, 1 },
                                              { 1, sum5, 1 },
                                              { 4, sum6, 1 } }) / temp3;
            // The parabola's vertex, s = -B/(2A).
            stepLength = -temp3 / 2 / temp2;
            // Restarts from the unmoved parameters before taking the step to the vertex.
            v1 = param[0];
            v2 = param[1];
            t50obs = param[2];
            pobs = param[3];
            v1 = (float)(v1 + stepLength * (diff[0]) * dv / 2);
            v2 = (float)(v2 + stepLength * (diff[1]) * dv / 2);
            t50obs = (float)(t50obs + stepLength * (diff[2]) * dt / 2);
            pobs = (float)(pobs + stepLength * (diff[3]) * dp / 2);

            if (float.IsNaN(t50obs))
                t50obs = 0;
            if (float.IsNaN(pobs))
                pobs = 0;
            // this possibiility is if we get pobs=-6.23205685043335E-17 for example
            if (t50obs == 0 || pobs == 0)
            {
               getRealMaxAndMin();
                v1 = getMaxValue();
                v2 = getMinValue();
            }
            fitCurve();
            for (int i = 0; i < index; i++)
                residual += Math.Pow((yValues[i] - lastSigmoidValues[i].Y), 2);
            // Returns the residual sum of squares after the step.
            return residual;
        }

        /// <summary>
        /// Calculates the determinant of a NxN matrix.
        /// </summary>
        internal override double calculeMatrixDeterminant(double[,] val)
        {
            MathNet.Numerics.LinearAlgebra.Matrix<double> m =
                            MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.DenseOfArray(val);
            return m.Determinant();
        }

        /// <summary>
        /// Evaluates the sigmoidal curve at every x value.
        /// </summary>
        internal override void fitCurve()
        {
            lastSigmoidValues.Clear();
            double valor;
            double delta = this.v1 - v2;
            double x, T;
            int length = yValues.Count;

            for (int i = 0; i < length; i++)
            {
                valor = 0;
                T = xValues[i];
                // Model y = v2 + (v1-v2)/(1+(T/T50)^p). At T = T50 it gives the midpoint; for
                // example, v1=10, v2=0, T=T50 gives 5. At T = 0 it gives v1 when p > 0.
                x = 1 + Math.Pow(((T) / t50obs), pobs);
                valor = (v2 + (delta) / x);
                lastSigmoidValues.Add(new PointF((float)(T), (float)valor));
            }
        }

        /// <summary>
        /// Condition to guarantee list get in safety range and not overflow.
        /// </summary>
        private int verifyIndexList(int index)
        {
            int i = index;
            
            // Example with mm=10 and 100 points: 3 becomes 10, 95 becomes 89, and 50 stays 50.
            if (index == 0 || index < (mm / 2))
                i = mm;
            else if (index > (yValues.Count - mm - 1))
                i = yValues.Count - mm - 1;
           
            return i;
        }

    }
}
