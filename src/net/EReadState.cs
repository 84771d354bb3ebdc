/*
 * Read phase marker with two values, HEADER (0) and BODY (1).
 */
namespace net
{
    enum EReadState
    {
        HEADER,
        BODY
    }
}
