/*
 * Converts between thermocouple emf in millivolts and temperature in °C for each thermocouple
 * type, and names the RTD types a channel may use. Each type has piecewise polynomials, and the
 * piece is chosen by temperature. GetMillivolts evaluates the matching piece, and GetTemperature
 * inverts it by bisection across the type's temperature range. Instances are built once in a
 * static table keyed by type. GetThermocoupleInfo hands them out, adding a range-only entry for
 * any value the table lacks. The None and Off entries map millivolts to themselves, so the same
 * conversion runs whether or not a thermocouple is set.
 */
namespace VelleNix.Configuration
{
    using System;
    using System.Collections.Generic;

    /// <summary>Thermocouple types a channel can be set to; <see cref="Off"/> reads plain millivolts.</summary>
    public enum ThermocoupleTypes
    {
        /// <summary>
        /// Members after None count up from 0, so J is 1, K is 2 and Off is 9; inserting or
        /// reordering members changes these numbers.
        /// </summary>
        None = 0,
        J,
        K,
        T,
        E,
        R,
        S,
        B,
        N,
        Off,
    }

    /// <summary>RTD sensor types a channel can be set to.</summary>
    public enum RTDTypes
    {
        /// <summary>
        /// Off is 0 and the rest follow, so PT100 is 1, PT1000 is 2 and UserDefined is 3.
        /// </summary>
        Off = 0,
        PT100,
        PT1000,
        UserDefined,
    }

    public static class ThermocoupleTypesExtensions
    {
        /// <summary>True if the channel reads a temperature (a thermocouple type is set), false for millivolts.</summary>
        public static bool IsTemperature(this ThermocoupleTypes type) => type != ThermocoupleTypes.None && type != ThermocoupleTypes.Off;
    }

    /// <summary>
    /// A thermocouple type's ranges and its ITS-90 reference function (NIST Monograph 175): emf in mV of a temperature in °C
    /// with the reference junction at 0 °C, and the inverse found numerically.
    /// </summary>
    public class ThermocoupleInfo
    {
        // per range: upper bound of the range (°C), polynomial coefficients c0..cn
        readonly (double upTo, double[] c)[] polynomials;
        /// <summary>
        /// A term added to the polynomial only above 0 °C; of the table's entries, only K sets it.
        /// </summary>
        readonly Func<double, double> extra;

        /// <summary>
        /// Polynomial ranges must be listed in rising order of upper bound, because GetMillivolts
        /// takes the first whose bound is at or above the temperature. An empty list leaves the
        /// type with ranges only, and its conversions throw.
        /// </summary>
        ThermocoupleInfo(ThermocoupleTypes type, double min, double max, (double, double[])[] polynomials, Func<double, double> extra = null)
        {
            Type = type;
            TemperatureRange = new ValueRange(min, max);
            // These two fields must be set before MillivoltRange is computed, since GetMillivolts
            // reads both.
            this.polynomials = polynomials;
            this.extra = extra;
            // With polynomials, the millivolt range is the emf at the two temperature ends; for
            // None that is GetMillivolts(-100) = -100 to GetMillivolts(100) = 100. Without
            // polynomials it falls back to -100 to 100, because GetMillivolts would throw.
            MillivoltRange = polynomials.Length == 0 ? new ValueRange(-100, 100) : new ValueRange(GetMillivolts(min), GetMillivolts(max));
        }

        public ThermocoupleTypes Type { get; }

        /// <summary>Temperatures (°C) the type covers.</summary>
        public ValueRange TemperatureRange { get; }

        /// <summary>Voltages (mV) the type covers.</summary>
        public ValueRange MillivoltRange { get; }

        /// <summary>Thermocouple emf (mV) at <paramref name="celsius"/> against a 0 °C reference junction.</summary>
        public double GetMillivolts(double celsius)
        {
            // Entries made by the fallback in GetThermocoupleInfo have no polynomials and end
            // here.
            if (polynomials.Length == 0)
                throw new NotSupportedException("No reference function for thermocouple type " + Type);
            // Starting from the last range means a temperature above every bound still uses the
            // top polynomial instead of failing. For example, K at 1400 °C uses its second set,
            // while K at -10 °C stops at the first set, whose bound is 0.
            var c = polynomials[polynomials.Length - 1].c;
            foreach (var p in polynomials)
                if (celsius <= p.upTo) { c = p.c; break; }
            double e = 0;
            // Horner's rule runs from the highest coefficient down, multiplying by the temperature
            // and adding the next coefficient. With coefficients {0, 1} the result equals the
            // input, so GetMillivolts(5) is 5 for None and Off.
            for (int i = c.Length - 1; i >= 0; i--)
                e = e * celsius + c[i];
            // The added term is skipped at and below 0 °C, so it changes only the upper range of
            // the type that sets it.
            if (extra != null && celsius > 0)
                e += extra(celsius);
            return e;
        }

        /// <summary>Temperature (°C) whose emf is <paramref name="millivolts"/> (bisection over the type's range; the functions rise monotonically).</summary>
        public double GetTemperature(double millivolts)
        {
            // Bisection relies on the emf rising with temperature over the whole range. A target
            // outside MillivoltRange converges to the nearer end of the temperature range rather
            // than failing.
            double lo = TemperatureRange.Minimum, hi = TemperatureRange.Maximum;
            // Sixty halvings shrink the bracket by 2^60; for None's 200-degree span that leaves
            // about 1.7e-16.
            for (int i = 0; i < 60; i++)
            {
                double mid = (lo + hi) / 2;
                // A tie moves hi down, keeping the target emf inside [lo, hi].
                if (GetMillivolts(mid) < millivolts) lo = mid; else hi = mid;
            }
            return (lo + hi) / 2;
        }

        /// <summary>
        /// All ten named thermocouple types have an entry here.
        /// </summary>
        static readonly Dictionary<ThermocoupleTypes, ThermocoupleInfo> infos = new Dictionary<ThermocoupleTypes, ThermocoupleInfo>
        {
            [ThermocoupleTypes.J] = new ThermocoupleInfo(ThermocoupleTypes.J, -210, 760, new[]
            {
                (760.0, new[] { 0, 5.0381187815e-2, 3.0475836930e-5, -8.5681065720e-8, 1.3228195295e-10, -1.7052958337e-13, 2.0948090697e-16, -1.2538395336e-19, 1.5631725697e-23 }),
            }),
            [ThermocoupleTypes.K] = new ThermocoupleInfo(ThermocoupleTypes.K, -270, 1372, new[]
            {
                (0.0, new[] { 0, 3.9450128025e-2, 2.3622373598e-5, -3.2858906784e-7, -4.9904828777e-9, -6.7509059173e-11, -5.7410327428e-13, -3.1088872894e-15, -1.0451609365e-17, -1.9889266878e-20, -1.6322697486e-23 }),
                (1372.0, new[] { -1.7600413686e-2, 3.8921204975e-2, 1.8558770032e-5, -9.9457592874e-8, 3.1840945719e-10, -5.6072844889e-13, 5.6075059059e-16, -3.2020720003e-19, 9.7151147152e-23, -1.2104721275e-26 }),
            }, t => 0.1185976 * Math.Exp(-1.183432e-4 * (t - 126.9686) * (t - 126.9686))),
            [ThermocoupleTypes.T] = new ThermocoupleInfo(ThermocoupleTypes.T, -270, 400, new[]
            {
                (0.0, new[] { 0, 3.8748106364e-2, 4.4194434347e-5, 1.1844323105e-7, 2.0032973554e-8, 9.0138019559e-10, 2.2651156593e-11, 3.6071154205e-13, 3.8493939883e-15, 2.8213521925e-17, 1.4251594779e-19, 4.8768662286e-22, 1.0795539270e-24, 1.3945027062e-27, 7.9795153927e-31 }),
                (400.0, new[] { 0, 3.8748106364e-2, 3.3292227880e-5, 2.0618243404e-7, -2.1882256846e-9, 1.0996880928e-11, -3.0815758772e-14, 4.5479135290e-17, -2.7512901673e-20 }),
            }),
            [ThermocoupleTypes.E] = new ThermocoupleInfo(ThermocoupleTypes.E, -270, 1000, new[]
            {
                (0.0, new[] { 0, 5.8665508708e-2, 4.5410977124e-5, -7.7998048686e-7, -2.5800160843e-8, -5.9452583057e-10, -9.3214058667e-12, -1.0287605534e-13, -8.0370123621e-16, -4.3979497391e-18, -1.6414776355e-20, -3.9673619516e-23, -5.5827328721e-26, -3.4657842013e-29 }),
                (1000.0, new[] { 0, 5.8665508710e-2, 4.5032275582e-5, 2.8908407212e-8, -3.3056896652e-10, 6.5024403270e-13, -1.9197495504e-16, -1.2536600497e-18, 2.1489217569e-21, -1.4388041782e-24, 3.5960899481e-28 }),
            }),
            [ThermocoupleTypes.R] = new ThermocoupleInfo(ThermocoupleTypes.R, -50, 1768.1, new[]
            {
                (1064.18, new[] { 0, 5.28961729765e-3, 1.39166589782e-5, -2.38855693017e-8, 3.56916001063e-11, -4.62347666298e-14, 5.00777441034e-17, -3.73105886191e-20, 1.57716482367e-23, -2.81038625251e-27 }),
                (1664.5, new[] { 2.95157925316, -2.52061251332e-3, 1.59564501865e-5, -7.64085947576e-9, 2.05305291024e-12, -2.93359668173e-16 }),
                (1768.1, new[] { 1.52232118209e2, -2.68819888545e-1, 1.71280280471e-4, -3.45895706453e-8, -9.34633971046e-15 }),
            }),
            [ThermocoupleTypes.S] = new ThermocoupleInfo(ThermocoupleTypes.S, -50, 1768.1, new[]
            {
                (1064.18, new[] { 0, 5.40313308631e-3, 1.25934289740e-5, -2.32477968689e-8, 3.22028823036e-11, -3.31465196389e-14, 2.55744251786e-17, -1.25068871393e-20, 2.71443176145e-24 }),
                (1664.5, new[] { 1.32900444085, 3.34509311344e-3, 6.54805192818e-6, -1.64856259209e-9, 1.29989605174e-14 }),
                (1768.1, new[] { 1.46628232636e2, -2.58430516752e-1, 1.63693574641e-4, -3.30439046987e-8, -9.43223690612e-15 }),
            }),
            [ThermocoupleTypes.B] = new ThermocoupleInfo(ThermocoupleTypes.B, 0, 1820, new[]
            {
                (630.615, new[] { 0, -2.46508183460e-4, 5.90404211710e-6, -1.32579316360e-9, 1.56682919010e-12, -1.69445292400e-15, 6.29903470940e-19 }),
                (1820.0, new[] { -3.89381686210, 2.85717474700e-2, -8.48851047850e-5, 1.57852801640e-7, -1.68353448640e-10, 1.11097940130e-13, -4.45154310330e-17, 9.89756408210e-21, -9.37913302890e-25 }),
            }),
            [ThermocoupleTypes.N] = new ThermocoupleInfo(ThermocoupleTypes.N, -270, 1300, new[]
            {
                (0.0, new[] { 0, 2.61591059620e-2, 1.09574842280e-5, -9.38411115540e-8, -4.64120397590e-11, -2.63033577160e-12, -2.26534380030e-14, -7.60893007910e-17, -9.34196678350e-20 }),
                (1300.0, new[] { 0, 2.59293946010e-2, 1.57101418800e-5, 4.38256272370e-8, -2.52611697940e-10, 6.43118193390e-13, -1.00634715190e-15, 9.97453389920e-19, -6.08632456070e-22, 2.08492293390e-25, -3.06821961510e-29 }),
            }),
            // no thermocouple: the channel reads plain millivolts (the "temperature" is the millivolt value)
            [ThermocoupleTypes.None] = new ThermocoupleInfo(ThermocoupleTypes.None, -100, 100, new[] { (100.0, new double[] { 0, 1 }) }),
            [ThermocoupleTypes.Off] = new ThermocoupleInfo(ThermocoupleTypes.Off, -100, 100, new[] { (100.0, new double[] { 0, 1 }) }),
        };

        /// <summary>The information of a type; types without a reference function here give ranges only.</summary>
        public static ThermocoupleInfo GetThermocoupleInfo(ThermocoupleTypes type)
        {
            // The first lookup takes no lock. The locked second lookup runs only for a type
            // missing from the table, which, with every named value present, means a number cast
            // to the enum outside the named ones.
            if (infos.TryGetValue(type, out var info))
                return info;
            lock (infos)
            {
                if (!infos.TryGetValue(type, out info))
                    infos[type] = info = new ThermocoupleInfo(type, -270, 1820, new (double, double[])[0]);
                return info;
            }
        }
    }
}
