/*
 * Integer codes for socket request kinds, connection states and frame opcodes. The state and
 * opcode values follow the WebSocket standard's numbering.
 */
namespace TorsaVia
{
    public enum EWrlSocketReqID : int
    {
        SOCKETREQTYPE_INIT = 1,
        SOCKETREQTYPE_LOGIN = 2,
        SOCKETREQTYPE_LOGOUT = 3,
        SOCKETREQTYPE_PLUGIN_INIT = 11,
        SOCKETREQTYPE_UNKNOWN = 0
    }

    public enum EWrlSocketStatus : int
    {
        WEBSOCKETSTATUS_CLOSED = 3,
        WEBSOCKETSTATUS_CLOSING = 2,
        WEBSOCKETSTATUS_CONNECTING = 0,
        WEBSOCKETSTATUS_OPEN = 1
    }

    public enum EWrlWSOpCode : int
    {
        WSOPCODE_BINARY = 2,
        WSOPCODE_CLOSE = 8,
        WSOPCODE_CONNTINUE = 0,
        WSOPCODE_PING = 9,
        WSOPCODE_PONG = 10,
        WSOPCODE_TEXT = 1,
        /// <summary>
        /// -1 lies outside the four-bit opcode range, so it cannot clash with a real frame opcode.
        /// </summary>
        WSOPCODE_UNKNOWN = -1
    }
}
