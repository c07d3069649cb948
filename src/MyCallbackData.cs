/*
 * Holds a callback and its user data, both stored as object; one constructor takes an
 * ExecuteInApplicationContextCallback and leaves result null, the other takes a Func<object, Task>
 * with an ExecutionResult.
 */
using System;
using System.Threading.Tasks;
using Autodesk.AutoCAD.ApplicationServices;

internal class MyCallbackData
{
    public object callback;
    public object userData;
    public DocumentCollection.ExecutionResult result;
    public MyCallbackData(ExecuteInApplicationContextCallback callback, object data)
    {
        this.callback = callback;
        this.userData = data;
        this.result = null;
    }

    public MyCallbackData(Func<object, Task> callback, object data, DocumentCollection.ExecutionResult res)
    {
        this.callback = callback;
        this.userData = data;
        this.result = res;
    }
}
