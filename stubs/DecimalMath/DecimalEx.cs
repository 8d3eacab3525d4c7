// Stand-in for the DecimalMath package (not served by any registry): decimal versions of the math
// functions that the SQL functions of 044 call, computed by series in decimal arithmetic.
namespace DecimalMath;

public static class DecimalEx
{
    public const decimal Pi = 3.1415926535897932384626433833m;

    public const decimal E = 2.7182818284590452353602874714m;

    private const decimal Epsilon = 0.0000000000000000000000000001m;

    /// <summary>
    /// x to the power y; exact by repeated squaring for whole exponents.
    /// </summary>
    public static decimal Pow(decimal x, decimal y)
    {
        if (y == decimal.Truncate(y) && Math.Abs(y) <= long.MaxValue)
        {
            long n = (long)Math.Abs(y);
            decimal result = 1m;
            decimal factor = x;

            while (n > 0)
            {
                if ((n & 1) == 1)
                {
                    result *= factor;
                }

                n >>= 1;

                if (n > 0)
                {
                    factor *= factor;
                }
            }

            return y < 0 ? 1m / result : result;
        }

        if (x < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(x), "A negative number has no power with a fractional exponent.");
        }

        return x == 0 ? 0 : Exp(y * Log(x));
    }

    public static decimal Sqrt(decimal x)
    {
        if (x < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(x), "A negative number has no square root.");
        }

        if (x == 0)
        {
            return 0;
        }

        decimal current = (decimal)Math.Sqrt((double)x);
        decimal previous;

        do
        {
            previous = current;
            current = (previous + x / previous) / 2;
        }
        while (Math.Abs(previous - current) > Epsilon);

        return current;
    }

    public static decimal Exp(decimal x)
    {
        // e^x = (e^(x/2^k))^(2^k): the series converges fast for the small reduced argument.
        int halvings = 0;

        while (Math.Abs(x) > 1m)
        {
            x /= 2;
            halvings++;
        }

        decimal term = 1m;
        decimal sum = 1m;

        for (int i = 1; i < 60 && term != 0; i++)
        {
            term = term * x / i;
            sum += term;
        }

        for (int i = 0; i < halvings; i++)
        {
            sum *= sum;
        }

        return sum;
    }

    /// <summary>
    /// Natural logarithm.
    /// </summary>
    public static decimal Log(decimal x)
    {
        if (x <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(x), "Only a positive number has a logarithm.");
        }

        // Newton steps on e^y = x from the double estimate.
        decimal y = (decimal)Math.Log((double)x);

        for (int i = 0; i < 10; i++)
        {
            decimal ey = Exp(y);
            decimal next = y + 2 * (x - ey) / (x + ey);

            if (Math.Abs(next - y) <= Epsilon)
            {
                return next;
            }

            y = next;
        }

        return y;
    }

    public static decimal Sin(decimal x)
    {
        x = ReduceAngle(x);

        decimal term = x;
        decimal sum = x;

        for (int i = 1; i < 40 && term != 0; i++)
        {
            term = -term * x * x / ((2 * i) * (2 * i + 1));
            sum += term;
        }

        return sum;
    }

    public static decimal Cos(decimal x)
    {
        x = ReduceAngle(x);

        decimal term = 1m;
        decimal sum = 1m;

        for (int i = 1; i < 40 && term != 0; i++)
        {
            term = -term * x * x / ((2 * i - 1) * (2 * i));
            sum += term;
        }

        return sum;
    }

    public static decimal Tan(decimal x)
    {
        decimal cos = Cos(x);

        if (cos == 0)
        {
            throw new ArgumentOutOfRangeException(nameof(x), "The tangent is not defined for this angle.");
        }

        return Sin(x) / cos;
    }

    /// <summary>
    /// Arctangent, in radians between -pi/2 and pi/2.
    /// </summary>
    public static decimal ATan(decimal x)
    {
        if (x == 0)
        {
            return 0;
        }

        if (Math.Abs(x) > 1)
        {
            return Math.Sign(x) * Pi / 2 - ATan(1 / x);
        }

        // atan(x) = 2 atan(x / (1 + sqrt(1 + x^2))) brings the argument near zero.
        decimal reduced = x / (1 + Sqrt(1 + x * x));
        reduced = reduced / (1 + Sqrt(1 + reduced * reduced));

        decimal term = reduced;
        decimal sum = reduced;

        for (int i = 1; i < 100 && term != 0; i++)
        {
            term = -term * reduced * reduced;
            sum += term / (2 * i + 1);
        }

        return 4 * sum;
    }

    /// <summary>
    /// Angle of the point (x, y), in radians between -pi and pi; 0 for the origin.
    /// </summary>
    public static decimal ATan2(decimal y, decimal x)
    {
        if (x > 0)
        {
            return ATan(y / x);
        }

        if (x < 0)
        {
            return y >= 0 ? ATan(y / x) + Pi : ATan(y / x) - Pi;
        }

        return Math.Sign(y) * Pi / 2;
    }

    /// <summary>
    /// Largest number with the given number of decimal places not above d.
    /// </summary>
    public static decimal Floor(decimal d, int places = 0)
    {
        decimal factor = Pow(10, places);

        return decimal.Floor(d * factor) / factor;
    }

    /// <summary>
    /// Smallest number with the given number of decimal places not below d.
    /// </summary>
    public static decimal Ceiling(decimal d, int places = 0)
    {
        decimal factor = Pow(10, places);

        return decimal.Ceiling(d * factor) / factor;
    }

    /// <summary>
    /// The angle moved into -pi .. pi, where the series converge.
    /// </summary>
    private static decimal ReduceAngle(decimal x)
    {
        decimal twoPi = 2 * Pi;

        x %= twoPi;

        if (x > Pi)
        {
            x -= twoPi;
        }
        else if (x < -Pi)
        {
            x += twoPi;
        }

        return x;
    }
}
