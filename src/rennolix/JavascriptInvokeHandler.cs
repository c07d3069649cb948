/*
 * Declares a handler that takes a JSON string and returns any object.
 */
namespace rennolix;
internal unsafe delegate object JavascriptInvokeHandler(string json);
