using System;
using System.Numerics;

namespace Prisavan.Numeric {
    /// <summary>
    /// Arithmetic on numbers held as byte arrays in base 256, most significant element first, with
    /// the radix point after element 0. An array of k elements is read as an integer scaled by
    /// 256^(k-1); every result is truncated to the length the caller gives.
    /// </summary>
    internal static class BigArithmetic {
        /// <summary>
        /// w[0] = carry, w[1..n] = u[0..n-1] + v[0..n-1].
        /// </summary>
        public static void Add(byte[] w, byte[] u, byte[] v, int n) {
            store(read(u, n) + read(v, n), w, n + 1);
        }

        /// <summary>
        /// w = sqrt(v) and u = 1 / sqrt(v), n elements each, v has m; when w and u are one array it
        /// ends holding the root.
        /// </summary>
        public static void Sqrt(byte[] w, byte[] u, int n, byte[] v, int m) {
            var x = read(v, m);
            // sqrt(V / 256^(m-1)) * 256^(n-1) and its inverse, floored; flooring inside the root
            // does not change the floor of the root.
            var root = rootFloor(x * BigInteger.Pow(256, 2 * n - 2) / BigInteger.Pow(256, m - 1));
            var inverse = rootFloor(BigInteger.Pow(256, 2 * n + m - 3) / x);
            store(inverse, u, n);
            store(root, w, n);
        }

        /// <summary>
        /// w[0..n-1] = u[0..n-1] / divisor.
        /// </summary>
        public static void Divide(byte[] w, byte[] u, int n, int divisor) {
            store(read(u, n) / divisor, w, n);
        }

        /// <summary>
        /// w[0..n+m-1] = u[0..n-1] * v[0..m-1]; the radix point of w falls after element 1.
        /// </summary>
        public static void Multiply(byte[] w, byte[] u, int n, byte[] v, int m) {
            store(read(u, n) * read(v, m), w, n + m);
        }

        /// <summary>
        /// u = 1 / v, u has n elements and v has m.
        /// </summary>
        public static void Inverse(byte[] u, int n, byte[] v, int m) {
            store(BigInteger.Pow(256, n + m - 2) / read(v, m), u, n);
        }

        private static BigInteger read(byte[] a, int length) {
            return new BigInteger(new ReadOnlySpan<byte>(a, 0, length), true, true);
        }

        /// <summary>
        /// Writes the low length elements of x into a[0..length-1].
        /// </summary>
        private static void store(BigInteger x, byte[] a, int length) {
            for (int i = length - 1; i >= 0; --i) {
                a[i] = (byte)(x & 0xFF);
                x >>= 8;
            }
        }

        /// <summary>
        /// Floor of the square root by Newton's method, starting above the root.
        /// </summary>
        private static BigInteger rootFloor(BigInteger x) {
            if (x.IsZero)
                return x;
            var r = BigInteger.One << (int)((x.GetBitLength() + 1) / 2);
            while (true) {
                var next = (r + x / r) >> 1;
                if (next >= r)
                    return r;
                r = next;
            }
        }
    }
}
