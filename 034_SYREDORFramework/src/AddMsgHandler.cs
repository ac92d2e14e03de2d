/*
 * Delegate type for callbacks that receive a single message string.
 */
namespace SYREDOR.Framework
{
    delegate void AddMsgHandler(string msg);
}
