/*
 * Delegate type for callbacks taking a message string and an int pos.
 */
namespace SYREDOR.Framework
{
    delegate void InsertMsgHandler(string msg, int pos);
}
