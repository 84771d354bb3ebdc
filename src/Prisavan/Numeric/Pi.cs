/*
 * Computes pi as a byte array by the iteration the inline comments name. It starts from s =
 * sqrt(2) and pi = 2 + sqrt(2). Each pass refines s and d, then multiplies pi by v = (s + 1) / (d
 * + 1) until v no longer changes.
 */
using System;
using System.Linq;

namespace Prisavan.Numeric {
    internal static class Pi {
        public static byte[] Compute(int digits) {
            if (digits < 0)
                throw new ArgumentOutOfRangeException("digits", "can't less than zero");
            // Working length is at least 5, else (digits + 1) / 2 + 2; for 10 digits n = 7 and pi
            // holds 8.
            int n = Math.Max(5, (digits + 1) / 2 + 2), n1 = n + 1;
            var pi = new byte[n1];
            var s = new byte[n1];
            var d = new byte[n << 1];
            var r = new byte[n];
            var u = new byte[n];
            var v = new byte[n << 1];
            var t = new byte[3 * n];
            v[0] = 2;
            BigArithmetic.Sqrt(s, s, n, v, n); // s = sqrt(2);
            BigArithmetic.Add(pi, v, s, n); // pi = 2 + sqrt(2)
            // Drops element 0 and shifts left, as after each Add and Multiply below, so results
            // line up with n-element operands.
            Array.Copy(pi, 1, pi, 0, n);
            BigArithmetic.Sqrt(r, u, n, s, n);
            Array.Copy(r, d, n); // d = r
            int i;
            do {
                BigArithmetic.Add(s, r, u, n); // s = r + u;
                Array.Copy(s, 1, s, 0, n);
                BigArithmetic.Divide(s, s, n, 2); // s = s / 2;
                BigArithmetic.Sqrt(r, u, n, s, n);
                BigArithmetic.Multiply(v, d, n, r, n);
                Array.Copy(v, 1, v, 0, n);
                BigArithmetic.Add(v, v, u, n); // v = d * r + u
                ++s[0];
                ++d[0];
                BigArithmetic.Inverse(t, n, d, n);
                Array.Copy(v, 1, v, 0, n);
                BigArithmetic.Multiply(d, v, n, t, n); // d = v / d
                Array.Copy(d, 1, d, 0, n);
                BigArithmetic.Multiply(v, s, n, t, n); // v = s / d
                const int c = 2;
                // The byte cast wraps: v[1] = 1 gives b = 0, and v[1] = 0 gives b = 255.
                int b = (byte)(v[1] - 1);
                i = c;
                // If every element from index 2 equals b, i reaches n, pi stays as is and the
                // outer loop ends.
                while (i < n) { // 不是连续的第二个以后出现的1或者0
                    if (v[i] != b) {
                        Array.Copy(v, 1, v, 0, n);
                        BigArithmetic.Multiply(t, pi, n, v, n); // pi = pi * v;
                        Array.Copy(t, 1, pi, 0, n);
                        break;
                    }
                    ++i;
                }
            } while (i < n);
            return pi;
        }
    }
}
