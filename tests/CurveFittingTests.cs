using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Steema.TeeChart;
using Xunit;

namespace AlmeNia.Tests
{
    public class CurveFittingTests
    {
        /// <summary>A falling sigmoid from vmax to v0, sampled every dt seconds.</summary>
        static List<PointF> Sigmoid(double t50, double p, double dt, int count)
        {
            List<PointF> points = new List<PointF>();
            for (int i = 0; i < count; i++)
                points.Add(new PointF((float)(i * dt), (float)(300 + 600 / (1 + Math.Pow(i * dt / t50, p)))));
            return points;
        }

        [Fact]
        public void The_measurement_fit_reports_its_residual_and_draws_its_curve_up_to_tf()
        {
            // As Process Monitoring and the curve window fit a tube read every 100 ms, with tf 20 s.
            curveFitting2018 fitting = new curveFitting2018();
            fitting.resolution = 100;
            fitting.calculeFactorTimeToDataNumber();
            fitting.excluded = 1;
            fitting.stepValues = Sigmoid(6, 3, 0.1, 400);
            fitting.Tf = 20;
            fitting.analizeData();
            Assert.InRange(fitting.t50obs, 5.9, 6.1);
            double residual = 0;
            for (int i = 0; i < fitting.yValues.Count; i++)
                residual += Math.Pow(fitting.yValues[i] - fitting.lastSigmoidValues[i].Y, 2);
            Assert.Equal(Math.Round(residual, 2), fitting.getLeastSquareLastResult);

            TChart chart = new TChart();
            chart.Series.Add(new Steema.TeeChart.Styles.Line());
            chart.Series.Add(new Steema.TeeChart.Styles.Line());
            fitting.fitCurve(1, ref chart);
            Assert.InRange(chart.Series[1].Points().Last().X, 19, 20);
        }

        [Fact]
        public void The_folder_fit_descends_to_the_levels_half_time_and_exponent_of_the_curve()
        {
            // As Manage Folders/Files fits a stored curve from its t50 and P, read every 200 ms.
            curveFitting fitting = new curveFitting();
            fitting.resolution = 200;
            fitting.calculeFactorTimeToDataNumber();
            fitting.excluded = 1;
            fitting.stepValues = Sigmoid(6, 3, 0.2, 150);
            fitting.t50wait = 6;
            fitting.pwait = 3;
            fitting.analizeData();
            Assert.InRange(fitting.t50obs, 5.9, 6.1);
            Assert.InRange(fitting.pobs, 2.9, 3.1);
            Assert.InRange(fitting.getSetVmax, 890, 910);
            Assert.InRange(fitting.getSetVmin, 290, 310);
        }

        [Fact]
        public void The_half_time_sample_follows_a_slow_sampling_rate_and_stays_inside_the_data()
        {
            // Read every 2 s, the half-time 60 s is sample 30: the start level 900 and the value
            // there, 600, put the end level at 300.
            curveFitting fitting = new curveFitting();
            fitting.resolution = 2000;
            fitting.calculeFactorTimeToDataNumber();
            fitting.excluded = 1;
            fitting.t50wait = 60;
            Assert.InRange(fitting.calculeDiff(Sigmoid(60, 3, 2, 150), true), 590, 610);
            fitting.t50wait = 1000;
            Assert.True(fitting.calculeDiff(Sigmoid(60, 3, 2, 150), true) > 0);
        }
    }
}
