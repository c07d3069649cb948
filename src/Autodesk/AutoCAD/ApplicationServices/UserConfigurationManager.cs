/*
 * Opens registry-backed configuration sections for three places: the product root, the current
 * profile, and per-dialog storage. It also exposes ten profile events. Each add accessor asks for
 * a native profile-manager reactor bit when the first handler arrives. Each remove accessor
 * releases that bit when the last handler leaves, with the reactor pointer kept in
 * m_profileMgrReactor. The internal Fire methods raise each event with this manager as sender, and
 * ProfileEventArgs carries the profile name.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System;


namespace Autodesk.AutoCAD.ApplicationServices
{
    public sealed partial class UserConfigurationManager : MarshalByRefObject
    {
        /// <summary>
        /// Private, so instances come only from the internal Create factory.
        /// </summary>
        UserConfigurationManager()
        {
        }

        internal static UserConfigurationManager Create()
        {
            UserConfigurationManager obs = new UserConfigurationManager();
            return obs;
        }

        public IConfigurationSection OpenGlobalSection()
        {
            // Opens the product's user registry root key itself. All three Open methods pass the
            // same root constant and false, and differ only in the key path.
            ConfigurationSectionOnRegistry cs = new ConfigurationSectionOnRegistry(-2147483647L,
                                                                                   HostApplicationServices.Current.UserRegistryProductRootKey,
                                                                                   false);
            System.GC.KeepAlive(this);
            return cs;
        }

        public IConfigurationSection OpenCurrentProfile()
        {
            // CPROFILE gives the active profile, and the cast throws InvalidCastException if the
            // value is not a string. With root R and profile P, the key is R\Profiles\P.
            object result = AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("CPROFILE");
            string profile = (string)result;
            string stringKey = HostApplicationServices.Current.UserRegistryProductRootKey + @"\Profiles\" + profile;
            ConfigurationSectionOnRegistry cs = new ConfigurationSectionOnRegistry(-2147483647L,
                                                                                   stringKey,
                                                                                   false);
            System.GC.KeepAlive(this);
            return cs;
        }

        public IConfigurationSection OpenDialogSection(object dialog)
        {
            // A null dialog throws NullReferenceException here, before the registry is touched.
            System.Type type = dialog.GetType();
            string name = type.FullName;

            // Only an attribute declared on the dialog's own type counts, since inherit is false.
            // Without one, the name is the type's full name. For example, a dialog of type N.MyDlg
            // under profile P opens R\Profiles\P\Dialogs\N.MyDlg.
            object[] attributes = type.GetCustomAttributes(typeof(ConfigurationSectionNameAttribute), false);
            if (attributes.Length > 0)
                name = ((ConfigurationSectionNameAttribute)attributes[0]).Name;
            object result = AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("CPROFILE");
            string profile = (string)result;
            string stringKey = HostApplicationServices.Current.UserRegistryProductRootKey + "\\Profiles\\" + profile + "\\Dialogs\\" + name;
            ConfigurationSectionOnRegistry cs = new ConfigurationSectionOnRegistry(-2147483647L,
                                                                                   stringKey,
                                                                                   false);
            System.GC.KeepAlive(this);
            return cs;
        }

        public event ProfileEventHandler CurrentProfileChanging
        {
            add
            {
                // Bit 32 is requested only when the first handler arrives. Later adds just combine
                // delegates, so the bit is requested once however many handlers subscribe.
                if (m_pCurrentProfileChangingEvent == null)
                    reactorAddRef(32);
                m_pCurrentProfileChangingEvent += value;
                System.GC.KeepAlive(this);
            }
            remove
            {
                // Removing a handler that was never added leaves the event null, which calls
                // reactorRelease for a bit no handler holds: clearing it touches no other bit.
                m_pCurrentProfileChangingEvent -= value;
                if (m_pCurrentProfileChangingEvent == null)
                    reactorRelease(32);
            }
        }

        /// <summary>
        /// Same add and remove pattern, using bit 1. The ten events use the distinct bits 1, 2, 4,
        /// 8, 16, 32, 64, 128, 256 and 512, so each event's subscription is requested and released
        /// separately.
        /// </summary>
        public event ProfileEventHandler CurrentProfileChanged
        {
            add
            {
                if (m_pCurrentProfileChangedEvent == null)
                    reactorAddRef(1);
                m_pCurrentProfileChangedEvent += value;
                System.GC.KeepAlive(this);
            }
            remove
            {
                m_pCurrentProfileChangedEvent -= value;
                // Releases only once the last handler is gone. Removing one of two handlers keeps
                // bit 1 held.
                if (m_pCurrentProfileChangedEvent == null)
                    reactorRelease(1);
            }
        }

        public event ProfileEventHandler CurrentProfileResetting
        {
            add
            {
                if (m_pCurrentProfileResettingEvent == null)
                    reactorAddRef(8);
                m_pCurrentProfileResettingEvent += value;
                System.GC.KeepAlive(this);
            }
            remove
            {
                m_pCurrentProfileResettingEvent -= value;
                if (m_pCurrentProfileResettingEvent == null)
                    reactorRelease(8);
            }
        }

        public event ProfileEventHandler CurrentProfileReset
        {
            add
            {
                if (m_pCurrentProfileResetEvent == null)
                    reactorAddRef(2);
                m_pCurrentProfileResetEvent += value;
                System.GC.KeepAlive(this);
            }
            remove
            {
                m_pCurrentProfileResetEvent -= value;
                if (m_pCurrentProfileResetEvent == null)
                    reactorRelease(2);
            }
        }

        public event ProfileEventHandler CurrentProfileSaving
        {
            add
            {
                if (m_pCurrentProfileSavingEvent == null)
                    reactorAddRef(16);
                m_pCurrentProfileSavingEvent += value;
                System.GC.KeepAlive(this);
            }
            remove
            {
                m_pCurrentProfileSavingEvent -= value;
                if (m_pCurrentProfileSavingEvent == null)
                    reactorRelease(16);
            }
        }

        public event ProfileEventHandler CurrentProfileSaved
        {
            add
            {
                if (m_pCurrentProfileSavedEvent == null)
                    reactorAddRef(4);
                m_pCurrentProfileSavedEvent += value;
                System.GC.KeepAlive(this);
            }
            remove
            {
                m_pCurrentProfileSavedEvent -= value;
                if (m_pCurrentProfileSavedEvent == null)
                    reactorRelease(4);
            }
        }

        /// <summary>
        /// The events without Current in their names use the upper bits, 64 through 512.
        /// </summary>
        public event ProfileEventHandler ProfileResetting
        {
            add
            {
                if (m_pProfileResettingEvent == null)
                    reactorAddRef(512);
                m_pProfileResettingEvent += value;
                System.GC.KeepAlive(this);
            }
            remove
            {
                m_pProfileResettingEvent -= value;
                if (m_pProfileResettingEvent == null)
                    reactorRelease(512);
            }
        }

        public event ProfileEventHandler ProfileReset
        {
            add
            {
                if (m_pProfileResetEvent == null)
                    reactorAddRef(64);
                m_pProfileResetEvent += value;
                System.GC.KeepAlive(this);
            }
            remove
            {
                m_pProfileResetEvent -= value;
                if (m_pProfileResetEvent == null)
                    reactorRelease(64);
            }
        }

        public event ProfileEventHandler ProfileSaving
        {
            add
            {
                if (m_pProfileSavingEvent == null)
                    reactorAddRef(256);
                m_pProfileSavingEvent += value;
                System.GC.KeepAlive(this);
            }
            remove
            {
                m_pProfileSavingEvent -= value;
                if (m_pProfileSavingEvent == null)
                    reactorRelease(256);
            }
        }

        public event ProfileEventHandler ProfileSaved
        {
            add
            {
                if (m_pProfileSavedEvent == null)
                    reactorAddRef(128);
                m_pProfileSavedEvent += value;
                System.GC.KeepAlive(this);
            }
            remove
            {
                m_pProfileSavedEvent -= value;
                if (m_pProfileSavedEvent == null)
                    reactorRelease(128);
            }
        }

        /// <summary>
        /// Native reactor pointer, which starts null. Every add or release call replaces it with
        /// the pointer that Module1 returns.
        /// </summary>
        private unsafe CProfileMgrReactorImpl* m_profileMgrReactor;

        internal unsafe void reactorAddRef(int bit)
        {
            // Hands AddReactorBit the current pointer, this manager and the bit. It also passes a
            // lambda that registers a reactor with acProfileManagerAddReactor.
            m_profileMgrReactor = (CProfileMgrReactorImpl*)Module1.AddReactorBit(m_profileMgrReactor, this, bit, r => Module1.acProfileManagerAddReactor((CProfileMgrReactorImpl*)r));
        }

        internal unsafe void reactorRelease(int bit)
        {
            // Mirrors reactorAddRef: the lambda unregisters through acProfileManagerRemoveReactor,
            // and the returned pointer is stored back in the field.
            m_profileMgrReactor = (CProfileMgrReactorImpl*)Module1.ReleaseReactorBit(m_profileMgrReactor, bit, r => Module1.acProfileManagerRemoveReactor((CProfileMgrReactorImpl*)r));
        }

        /// <summary>
        /// Methods for firing profile events
        /// </summary>
        internal void FireCurrentProfileSaved(ProfileEventArgs e)
        {
            // Each Fire method does nothing when its event has no handlers. Otherwise it calls the
            // combined delegate synchronously with this manager as sender, so an exception from
            // one handler skips the later ones and reaches the caller.
            if (m_pCurrentProfileSavedEvent != null)
                m_pCurrentProfileSavedEvent(this, e);
        }

        internal void FireCurrentProfileChanging(ProfileEventArgs e)
        {
            if (m_pCurrentProfileChangingEvent != null)
                m_pCurrentProfileChangingEvent(this, e);
        }

        internal void FireCurrentProfileSaving(ProfileEventArgs e)
        {
            if (m_pCurrentProfileSavingEvent != null)
                m_pCurrentProfileSavingEvent(this, e);
        }


        /// <summary>
        /// ProfileReset and CurrentProfileReset are separate delegates with separate bits, 64 and
        /// 2, so firing one never raises the other.
        /// </summary>
        internal void FireProfileReset(ProfileEventArgs e)
        {
            if (m_pProfileResetEvent != null)
                m_pProfileResetEvent(this, e);
        }

        internal void FireCurrentProfileReset(ProfileEventArgs e)
        {
            if (m_pCurrentProfileResetEvent != null)
                m_pCurrentProfileResetEvent(this, e);
        }

        internal void FireProfileResetting(ProfileEventArgs e)
        {
            if (m_pProfileResettingEvent != null)
                m_pProfileResettingEvent(this, e);
        }

        internal void FireCurrentProfileResetting(ProfileEventArgs e)
        {
            if (m_pCurrentProfileResettingEvent != null)
                m_pCurrentProfileResettingEvent(this, e);
        }


        internal void FireCurrentProfileChanged(ProfileEventArgs e)
        {
            if (m_pCurrentProfileChangedEvent != null)
                m_pCurrentProfileChangedEvent(this, e);
        }


        internal void FireProfileSaving(ProfileEventArgs e)
        {
            if (m_pProfileSavingEvent != null)
                m_pProfileSavingEvent(this, e);
        }


        internal void FireProfileSaved(ProfileEventArgs e)
        {
            if (m_pProfileSavedEvent != null)
                m_pProfileSavedEvent(this, e);
        }


        // Delegate and event objects
        private ProfileEventHandler m_pCurrentProfileSavedEvent = null;
        /// <summary>
        /// Each field is null exactly while its event has no subscribers, because removing the last
        /// delegate yields null. The accessors use this to decide when to request or release a
        /// reactor bit.
        /// </summary>
        private ProfileEventHandler m_pCurrentProfileChangingEvent = null;
        private ProfileEventHandler m_pCurrentProfileSavingEvent = null;
        private ProfileEventHandler m_pProfileResetEvent = null;
        private ProfileEventHandler m_pCurrentProfileResetEvent = null;
        private ProfileEventHandler m_pProfileResettingEvent = null;
        private ProfileEventHandler m_pCurrentProfileResettingEvent = null;
        private ProfileEventHandler m_pCurrentProfileChangedEvent = null;
        private ProfileEventHandler m_pProfileSavingEvent = null;
        private ProfileEventHandler m_pProfileSavedEvent = null;
    }

    /// <summary>
    /// Built only inside this assembly. ProfileName returns the string given at construction
    /// unchanged, which may be null.
    /// </summary>
    public sealed class ProfileEventArgs : EventArgs
    {
        internal ProfileEventArgs(string profileName) 
        { 
            m_profileName = profileName; 
        }

        public string ProfileName
        {
            get
            {
                return m_profileName;
            }
        }

        private string m_profileName;
    }
}
