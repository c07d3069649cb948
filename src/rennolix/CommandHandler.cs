/*
 * Declares a delegate shape for a handler taking no arguments and returning nothing.
 */
namespace rennolix;
internal unsafe delegate void CommandHandler();
