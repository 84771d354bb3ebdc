/*
 * A fixed-size ring buffer of T whose capacity is rounded up to a power of two. Reads and writes
 * track the unsigned counters _in and _out, which only ever grow. Their difference is the stored
 * count, and masking each with _size - 1 turns it into an array index, so the counters still work
 * after wrapping past uint.MaxValue. put and get copy in at most two pieces, split at the end of
 * the array.
 */
using System;
using UnityEngine;

namespace net {
    public class KFIFO<T> {
        public KFIFO(uint length) {
            // Example: 100 rounds to 128. A length of 0 rounds to 0, which gives a buffer that
            // accepts nothing.
            _size = isPowerOf2(length) ? length : nextPower2(length);
            _queue = new T[_size];
        }

        public uint put(T[] buffer, uint len) {
            // Free space is _size minus the stored count. Example: size 8 with _in 6 and _out 2
            // takes at most 4 items of a 5-item put, writing 2 at indices 6-7 and 2 at indices
            // 0-1.
            len = Math.Min(len, _size - _in + _out);

            uint l = Math.Min(len, _size - (_in & (_size - 1)));
            Array.Copy(buffer, 0, _queue, _in & (_size - 1), l);
            Array.Copy(buffer, l, _queue, 0, len - l);

            _in += len;

            return len;
        }

        public uint get(T[] buffer, uint len, uint idx = 0) {
            len = Math.Min(len, _in - _out);

            uint l = Math.Min(len, _size - (_out & (_size - 1)));
            Array.Copy(_queue, _out & (_size - 1), buffer, idx, l);
            Array.Copy(_queue, 0, buffer, idx + l, len - l);

            _out += len;
            
            return len;
        }

        public uint gets(T[] buffer, uint len, uint idx = 0) {
            // Unlike get, this reads nothing and returns 0 unless all len items are present.
            if (Math.Min(len, _in - _out) < len) {
                return 0;
            }
            return get(buffer, len, idx);
        }

        public uint get(T[] buffer) {
            return get(buffer, _in - _out);
        }

        public void clear() {
            _in = _out = 0;
        }

        private bool isPowerOf2(uint x) {
            return x != 0 && ((x & (x - 1)) == 0);
        }

        private uint nextPower2(uint x) {
            // Spreads the highest set bit of x - 1 into every lower bit and then adds one.
            // Example: 100 becomes 99, then 127, then 128.
            x--;
            x = x >> 1 | x;
            x = x >> 2 | x;
            x = x >> 4 | x;
            x = x >> 8 | x;
            x = x >> 16 | x;
            x++;

            return x;
        }

        private uint _size;
        private T[] _queue;
        private uint _in;
        private uint _out;
    }
}
