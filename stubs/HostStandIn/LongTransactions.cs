// Stand-in host: long transactions over the drawing's entities. CHECKOUT checks the entities of a
// layer out of their layouts into the current layout, to be edited there; CHECKIN returns them.
// The host tells the layer's long-transaction reactors of each step, and aborts a check-out that a
// reactor vetoes, leaving the entities where they were.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.ApplicationServices;

namespace HostStandIn
{
    /// <summary>A long transaction: the entities checked out and the layouts they came from.</summary>
    public sealed class HostLongTransaction : INativeObject
    {
        internal HostLongTransaction(List<HostEntity> entities)
        {
            Origins = entities.ToDictionary(e => e, e => e.Layout);
            Pointer = Native.Alloc(this);
        }

        public string ClassName => "AcDbLongTransaction";

        public IntPtr Pointer { get; }

        public Dictionary<HostEntity, string> Origins { get; }
    }

    /// <summary>The host's long transaction manager: the long transaction each drawing has checked out.</summary>
    public sealed class HostLongTransactionManager : INativeObject
    {
        internal HostLongTransactionManager()
        {
            Pointer = Native.Alloc(this);
        }

        public string ClassName => "AcApLongTransactionManager";

        public IntPtr Pointer { get; }

        internal ConditionalWeakTable<HostDocument, HostLongTransaction> Active { get; } = new ConditionalWeakTable<HostDocument, HostLongTransaction>();
    }

    public static unsafe partial class Host
    {
        internal const string LongTransactionReactors = "LongTransaction";
        private static readonly bool s_checkOutBuiltIn = RegisterBuiltIn("CHECKOUT", CheckOut);
        private static readonly bool s_checkInBuiltIn = RegisterBuiltIn("CHECKIN", CheckIn);

        public static HostLongTransactionManager LongTransactionManager { get; } = new HostLongTransactionManager();

        private delegate void LongTransactionNotification(CLongTransactionReactorImpl* reactor, AcDbLongTransaction* transaction);

        /// <summary>
        /// Checks the active drawing's entities on a layer out into its current layout, unless a
        /// reactor vetoes: then the long transaction is aborted and the entities stay.
        /// </summary>
        private static void CheckOut(string layer)
        {
            layer = layer ?? NextAnswer("Layer to check out: ");
            if (layer == null || s_active == null)
            {
                return;
            }
            if (LongTransactionManager.Active.TryGetValue(s_active, out _))
            {
                s_output.WriteLine("A long transaction is already active.");
                return;
            }
            List<HostEntity> entities = s_active.Database.Entities.FindAll(e => string.Equals(e.Layer, layer, StringComparison.OrdinalIgnoreCase));
            if (entities.Count == 0)
            {
                s_output.WriteLine("No objects on layer " + layer + ".");
                return;
            }
            HostLongTransaction transaction = new HostLongTransaction(entities);
            AcDbObjectId[] ids = entities.Select(e => new AcDbObjectId { m_id = e.Id }).ToArray();
            bool allowed = true;
            fixed (AcDbObjectId* idList = ids)
            {
                foreach (IntPtr reactor in Reactors(LongTransactionReactors))
                {
                    allowed &= Module1.OnLongTransactionCheckingOut((CLongTransactionReactorImpl*)reactor, (AcDbLongTransaction*)transaction.Pointer, idList, ids.Length);
                }
            }
            if (!allowed)
            {
                s_output.WriteLine("Check-out vetoed.");
                NotifyLongTransaction(transaction, Module1.OnLongTransactionAborted);
                Native.Delete(transaction.Pointer);
                return;
            }
            entities.ForEach(e => e.Layout = s_active.CurrentLayout);
            LongTransactionManager.Active.Add(s_active, transaction);
            s_output.WriteLine(entities.Count + " object(s) checked out.");
            NotifyLongTransaction(transaction, Module1.OnLongTransactionCheckedOut);
        }

        /// <summary>Returns the active drawing's checked-out entities to the layouts they came from.</summary>
        private static void CheckIn(string argument)
        {
            if (s_active == null || !LongTransactionManager.Active.TryGetValue(s_active, out HostLongTransaction transaction))
            {
                s_output.WriteLine("No long transaction is active.");
                return;
            }
            NotifyLongTransaction(transaction, Module1.OnLongTransactionCheckingIn);
            foreach (KeyValuePair<HostEntity, string> origin in transaction.Origins)
            {
                origin.Key.Layout = origin.Value;
            }
            LongTransactionManager.Active.Remove(s_active);
            s_output.WriteLine(transaction.Origins.Count + " object(s) checked in.");
            NotifyLongTransaction(transaction, Module1.OnLongTransactionCheckedIn);
            Native.Delete(transaction.Pointer);
        }

        private static void NotifyLongTransaction(HostLongTransaction transaction, LongTransactionNotification notification)
        {
            Notify(LongTransactionReactors, r => notification((CLongTransactionReactorImpl*)r, (AcDbLongTransaction*)transaction.Pointer));
        }
    }
}
