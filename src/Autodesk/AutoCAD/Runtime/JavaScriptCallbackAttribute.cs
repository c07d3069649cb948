using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// An attribute which is used to represent public Jint callbacks from AutoCAD to be called from AutoCAD or JavaScript.
    /// The callback is defined by using the following convention:
    /// JsValue CommadName(JsValue thisObj, JsValue[] args)
    /// where the return value (JsValue) is boxed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class JavaScriptCallbackAttribute : Attribute, IJavaScriptCallable
    {
        /// <summary>
        /// The entry point is the name the callback is known by on the JavaScript side; the method
        /// name does not have to match it.
        /// </summary>
        public JavaScriptCallbackAttribute(string entryPoint)
        {
            m_entryPoint = entryPoint;
        }

        /// <summary>
        /// Javascript command entry point
        /// </summary>
        public string EntryPoint
        {
            get
            {
                return m_entryPoint;
            }
        }
  
        string m_entryPoint;
    }
}
