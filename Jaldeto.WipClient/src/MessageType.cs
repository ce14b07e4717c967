/*
 * Message kinds, from a plain message through info and warning to error.
 */
namespace Jaldeto.WipClient
{
    enum MessageType
    {
        Message,
        Info,
        Warning,
        Error
    }
}
