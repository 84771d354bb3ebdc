/*
 * Socket error callback; two flags mark the send or receive side, plus a code and message.
 */
using XLua;

namespace net
{
    public delegate void SocketErrorCallback(bool senderr, bool recverr, int errcode, string errmsg);
}
