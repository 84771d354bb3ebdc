using System;
using System.Linq;
using net;
using Prisavan.Numeric;
using Xunit;

namespace Tests {
    public class PiKfifoTests {
        // pi in base 16: 3.243F6A8885A308D313198A2E03707344A4...
        private static readonly byte[] PiBytes = Convert.FromHexString("03243F6A8885A308D313198A2E03707344A4");

        [Fact]
        public void PiGivesBase256DigitsAndRejectsNegativeCounts() {
            // 33 once stopped early on a stray last byte; the last two elements are not exact.
            foreach (var (digits, length) in new[] { (20, 13), (33, 20) }) {
                var pi = Pi.Compute(digits);
                Assert.Equal(length, pi.Length);
                Assert.Equal(PiBytes.Take(length - 3), pi.Take(length - 3));
            }
            Assert.Throws<ArgumentOutOfRangeException>(() => Pi.Compute(-1));
        }

        [Fact]
        public void KfifoRoundsUpToPowerOfTwoAndPutStopsAtFreeSpace() {
            var q = new KFIFO<int>(100);
            Assert.Equal(128u, q.put(Enumerable.Range(0, 200).ToArray(), 200));
            var buf = new int[128];
            Assert.Equal(28u, q.get(buf, 28));
            // Only the 28 free slots take items; they wrap to the start of the array.
            Assert.Equal(28u, q.put(Enumerable.Range(200, 40).ToArray(), 40));
            Assert.Equal(128u, q.get(buf));
            Assert.Equal(Enumerable.Range(28, 100).Concat(Enumerable.Range(200, 28)), buf);
        }

        [Fact]
        public void KfifoGetsReadsAllAcrossTheEndOrNothing() {
            var q = new KFIFO<int>(8);
            var buf = new int[8];
            q.put(new[] { 1, 2, 3, 4, 5, 6 }, 6);
            q.get(buf, 6);
            q.put(new[] { 7, 8, 9, 10, 11 }, 5); // 7, 8 end the array; 9, 10, 11 wrap to its start
            Assert.Equal(0u, q.gets(buf, 6));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 0, 0 }, buf);
            Assert.Equal(5u, q.gets(buf, 5, 1));
            Assert.Equal(new[] { 1, 7, 8, 9, 10, 11, 0, 0 }, buf);
        }
    }
}
