/*
 * Start index and length pair, both 32-bit unsigned, marking a span.
 */
using System;

namespace xluaext
{
    internal struct Entry
    {
        public UInt32 startIdx;                 // 起始
        public UInt32 length;                   // 长度
    }
}
