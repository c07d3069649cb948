/*
 * Ties native selection-set resources to the lifetime of managed SelectionSet objects.
 * AddSelectionSet pairs a weak reference to a SelectionSet with a DisposableSelectionSet built
 * from its AdsName. RemoveResources disposes the pairs whose SelectionSet has been collected,
 * RemoveSelectionSet disposes the pair for one given set, and CleanUp disposes every pair. When
 * Module1.acedSSResourceTooLow returns true, AddSelectionSet forces a garbage collection and a
 * sweep before it adds. SelectedObjectEnumerator is a separate index-based enumerator over a
 * SelectionSet.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Autodesk.AutoCAD.EditorInput;

internal class SelectedObjectEnumerator : System.Collections.IEnumerator
{
    private SelectionSet m_col;
    private int m_i;

    public SelectedObjectEnumerator(SelectionSet selSet)
    {
        m_col = selSet;
        // Starts before the first item, so MoveNext must be called before Current. Current throws
        // InvalidOperationException both before that first call and once the index is past the
        // end.
        m_i = -1;
    }

    public virtual object Current
    {
        get
        {
            if (m_i >= 0)
            {
                int temp0 = m_i;
                if (temp0 < m_col.Count)
                {
                    return m_col[temp0];
                }
            }
            throw new InvalidOperationException();
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool MoveNext()
    {
        m_i += 1;
        // The index keeps growing past the end. With Count 0, the first call returns false.
        return m_i < m_col.Count;
    }

    public virtual void Reset()
    {
        m_i = -1;
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// Represents a collection of unmanaged resources.
    /// </summary>
    public partial class UnmanagedResources
    {
        public UnmanagedResources()
        {
            m_resPairs = new List<KeyValuePair<WeakReference, System.IDisposable>>();
        }

        /// <summary>
        /// Removes resources for which there are no objects in the application domain using them.
        /// </summary>
        public void RemoveResources()
        {
            int i;
            // Walks backward so that RemoveAt does not shift entries that have not been visited
            // yet.
            for (i = m_resPairs.Count - 1; i >= 0; i += -1)
            {
                KeyValuePair<WeakReference, System.IDisposable> temp1;
                // IsAlive false means the SelectionSet has been collected, so its native wrapper
                // is disposed and the pair is dropped.
                if ((m_resPairs[i].Key).IsAlive == false)
                {
                    temp1 = m_resPairs[i];
                    System.IDisposable res = temp1.Value;
                    if (res != null)
                        res.Dispose();
                    m_resPairs.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Removes all resources
        /// </summary>
        public void CleanUp()
        {
            int tabCount;
            for (tabCount = m_resPairs.Count - 1; tabCount >= 0; tabCount += -1)
            {
                KeyValuePair<WeakReference, System.IDisposable> temp2 = m_resPairs[tabCount];
                System.IDisposable res = temp2.Value;
                if (res != null)
                    res.Dispose();
            }
            // Every pair is disposed, even if its SelectionSet is still alive, and only then is
            // the list emptied.
            m_resPairs.Clear();
        }

        public void AddSelectionSet(SelectionSet selectionSet, AdsName ss)
        {
            if (Module1.acedSSResourceTooLow())
            {
                // Collecting first lets RemoveResources find SelectionSets that are already
                // unreachable and free their native sets before another one is added.
                System.GC.Collect();
                RemoveResources();
            }

            Autodesk.AutoCAD.EditorInput.DisposableSelectionSet obSels
                = new DisposableSelectionSet(ss);

            // A weak reference, so tracking the set does not keep it alive, while the list keeps
            // the wrapper alive.
            WeakReference policy 
                = new WeakReference(selectionSet);

            KeyValuePair<WeakReference, System.IDisposable> res
                = new KeyValuePair<WeakReference, System.IDisposable>(policy, obSels);
            this.Add(res);

            System.GC.KeepAlive(this);
        }

        public void RemoveSelectionSet(SelectionSet selectionSet)
        {
            int i;
            for (i = m_resPairs.Count - 1; i >= 0; i += -1)
            {
                KeyValuePair<WeakReference, System.IDisposable> temp3 = m_resPairs[i];
                // Compares by reference identity and, because of the break, removes only the last
                // match. A null argument matches the last pair whose set has already been
                // collected.
                if (ReferenceEquals(temp3.Key.Target, selectionSet))
                {
                    KeyValuePair<WeakReference, System.IDisposable> res = m_resPairs[i];
                    System.IDisposable tempRes = res.Value;
                    if (tempRes != null)
                        tempRes.Dispose();

                    m_resPairs.RemoveAt(i);
                    break;
                }
            }
        }

        private void Add(KeyValuePair<WeakReference, System.IDisposable> res)
        {
            m_resPairs.Add(res);
        }

        private List<KeyValuePair<WeakReference, System.IDisposable>> m_resPairs;
    }
}
