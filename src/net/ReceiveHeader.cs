/*
 * Received header fields: 16-bit body length and id, 32-bit seq and ret.
 */
using System;

namespace net
{
    struct ReceiveHeader
    {
        public UInt16 bodyLength;

        public UInt16 idMsg;

        public UInt32 seq;

        public UInt32 ret;
    }
}
