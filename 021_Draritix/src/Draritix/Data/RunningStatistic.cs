namespace Draritix.Data
{
    /// <summary>
    /// Calculates the mean and standard deviation with Welford algorithm.
    ///
    /// There is no need to keep all values, as with an average of all, each next will
    /// have a neglectible impact unless millions of values are added.
    /// </summary>
    public sealed class RunningStatistic
    {
        private long _count;
        private double _mean;
        private double _sumSquaredDeviation;

        public long Count => _count;

        public double Mean => _mean;

        public double Minimum { get; private set; }

        public double Maximum { get; private set; }

        /// <summary>
        /// This is the sample deviation (divisor n−1). Below two values it is 0.
        /// </summary>
        public double StandardDeviation => _count < 2 ? 0 : Math.Sqrt(_sumSquaredDeviation / (_count - 1));

        public void Add(double value)
        {
            _count++;

            // The first value seeds Minimum and Maximum, so the initial 0 is never compared.
            if (_count == 1)
            {
                Minimum = value;
                Maximum = value;
            }
            else
            {
                Minimum = Math.Min(Minimum, value);
                Maximum = Math.Max(Maximum, value);
            }

            var delta = value - _mean;

            _mean += delta / _count;

            // This uses the delta to both the old and the new mean. For values 2 and 4: delta 2,
            // mean 3, sum 2·1=2, deviation √2≈1.41.
            _sumSquaredDeviation += delta * (value - _mean);
        }
    }
}
