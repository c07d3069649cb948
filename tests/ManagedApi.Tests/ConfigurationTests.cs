/*
 * Tests for the user configuration manager, which keeps sections in the registry, and for its
 * profile events. ConfigurationCommands runs inside a host session: it opens sections, writes or
 * reads values, subscribes to events and leaves results in static fields. Each test points the
 * host's user registry root at a fresh key under HKEY_CURRENT_USER through TestRoot, runs a
 * script, then reads the registry or those fields directly. TestRoot is created after the session
 * but before Run, so the sections opened by the commands land under the test key. It is disposed
 * first, which deletes the key and restores the old root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using HostStandIn;
using Microsoft.Win32;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: CommandClass(typeof(ManagedApi.Tests.ConfigurationCommands))]

namespace ManagedApi.Tests
{
    /// <summary>
    /// With this attribute, the dialog's section is stored under Dialogs\NamedDialog.
    /// </summary>
    [ConfigurationSectionName("NamedDialog")]
    public class NamedDialog
    {
    }

    /// <summary>
    /// Without the attribute, the section key is the full type name ManagedApi.Tests.PlainDialog.
    /// </summary>
    public class PlainDialog
    {
    }

    public class ConfigurationCommands
    {
        public static object ReadBack;
        public static bool ContainsAfterDelete;
        public static readonly List<string> Events = new List<string>();

        [CommandMethod("CFGSECTIONS")]
        public static void Sections()
        {
            UserConfigurationManager manager = Application.UserConfigurationManager;
            // Pairs each section with the label written to its "Where" value. All four sections
            // are opened when the array is built, and each is disposed in turn inside the loop.
            foreach (var section in new[] { (manager.OpenGlobalSection(), "global"), (manager.OpenCurrentProfile(), "profile"),
                (manager.OpenDialogSection(new NamedDialog()), "named"), (manager.OpenDialogSection(new PlainDialog()), "plain") })
            {
                using (IConfigurationSection opened = section.Item1)
                {
                    opened.WriteProperty("Where", section.Item2);
                }
            }
        }

        /// <summary>
        /// Writes Count, closes the subsection and reopens it, so the read goes through a new
        /// section. The test then expects ReadBack to equal a boxed Int32 3 and the Count value to
        /// be gone after Delete.
        /// </summary>
        [CommandMethod("CFGPROPERTIES")]
        public static void Properties()
        {
            using (IConfigurationSection global = Application.UserConfigurationManager.OpenGlobalSection())
            {
                using (IConfigurationSection sub = global.CreateSubsection("Sub"))
                {
                    sub.WriteProperty("Count", 3);
                }
                using (IConfigurationSection sub = global.OpenSubsection("Sub"))
                {
                    ReadBack = sub.ReadProperty("Count", 0);
                    sub.Delete("Count");
                    ContainsAfterDelete = sub.Contains("Count");
                }
            }
        }

        /// <summary>
        /// The handlers are never removed, so running CFGEVENTS a second time would record each
        /// event twice.
        /// </summary>
        [CommandMethod("CFGEVENTS")]
        public static void SubscribeEvents()
        {
            UserConfigurationManager manager = Application.UserConfigurationManager;
            manager.CurrentProfileChanging += (s, e) => Events.Add("CurrentProfileChanging " + e.ProfileName);
            manager.CurrentProfileChanged += (s, e) => Events.Add("CurrentProfileChanged " + e.ProfileName);
            manager.CurrentProfileSaving += (s, e) => Events.Add("CurrentProfileSaving " + e.ProfileName);
            manager.CurrentProfileSaved += (s, e) => Events.Add("CurrentProfileSaved " + e.ProfileName);
            manager.CurrentProfileResetting += (s, e) => Events.Add("CurrentProfileResetting " + e.ProfileName);
            manager.CurrentProfileReset += (s, e) => Events.Add("CurrentProfileReset " + e.ProfileName);
            manager.ProfileSaving += (s, e) => Events.Add("ProfileSaving " + e.ProfileName);
            manager.ProfileSaved += (s, e) => Events.Add("ProfileSaved " + e.ProfileName);
            manager.ProfileResetting += (s, e) => Events.Add("ProfileResetting " + e.ProfileName);
            manager.ProfileReset += (s, e) => Events.Add("ProfileReset " + e.ProfileName);
        }
    }

    public class ConfigurationTests
    {
        /// <summary>A registry root of the test's own, made the host's user root and deleted afterwards.</summary>
        private sealed class TestRoot : IDisposable
        {
            /// <summary>
            /// The field initializer saves the old root before the constructor replaces it, and
            /// Dispose puts it back.
            /// </summary>
            private readonly string m_saved = Host.UserRegistryProductRootKey;
            /// <summary>
            /// A new GUID in "N" form for each instance keeps tests from seeing one another's keys.
            /// </summary>
            public readonly string Key = @"Software\ManagedApiTests-" + Guid.NewGuid().ToString("N");

            public TestRoot()
            {
                Host.UserRegistryProductRootKey = Key;
            }

            /// <summary>
            /// The subKey is appended as given, so it must be "" for the root or begin with a
            /// backslash. A missing key or value gives null.
            /// </summary>
            public object Value(string subKey, string name)
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Key + subKey))
                {
                    return key?.GetValue(name);
                }
            }

            public void Dispose()
            {
                // Passing false means no exception is thrown when the commands never created the
                // key.
                Registry.CurrentUser.DeleteSubKeyTree(Key, false);
                Host.UserRegistryProductRootKey = m_saved;
            }
        }

        [Fact]
        public void SectionsOpenUnderTheUserRootTheProfileAndItsDialogs()
        {
            using (var session = new HostSession("CFGSECTIONS\n"))
            using (var root = new TestRoot())
            {
                session.Run();
                Assert.Equal("global", root.Value("", "Where"));
                Assert.Equal("profile", root.Value(@"\Profiles\Default", "Where"));
                Assert.Equal("named", root.Value(@"\Profiles\Default\Dialogs\NamedDialog", "Where"));
                // The path for the plain dialog uses the namespace-qualified type name.
                Assert.Equal("plain", root.Value(@"\Profiles\Default\Dialogs\ManagedApi.Tests.PlainDialog", "Where"));
            }
        }

        [Fact]
        public void ValueWrittenIsReadBackAfterCloseAndReopenAndDeleted()
        {
            using (var session = new HostSession("CFGPROPERTIES\n"))
            using (var root = new TestRoot())
            {
                session.Run();
                Assert.Equal(3, ConfigurationCommands.ReadBack);
                Assert.False(ConfigurationCommands.ContainsAfterDelete);
            }
        }

        [Fact]
        public void MissingPropertyGivesTheDefaultAndADeletedSubsectionIsGone()
        {
            using (new HostSession())
            using (new TestRoot())
            using (IConfigurationSection global = Application.UserConfigurationManager.OpenGlobalSection())
            {
                Assert.Equal("none", global.ReadProperty("Missing", "none"));
                // Creates Sub with a child, Inner, so that the DeleteSubsection below must remove
                // a subsection that has children.
                global.CreateSubsection("Sub").CreateSubsection("Inner").Close();
                global.DeleteSubsection("Sub");
                Assert.False(global.ContainsSubsection("Sub"));
                // Opening a missing subsection and deleting a missing value both throw
                // FileNotFoundException.
                Assert.Throws<FileNotFoundException>(() => global.OpenSubsection("Sub"));
                Assert.Throws<FileNotFoundException>(() => global.Delete("Missing"));
            }
        }

        [Fact]
        public void ReadOnlySectionRefusesWritesAndOpensNoMissingKey()
        {
            using (new HostSession())
            using (var root = new TestRoot())
            {
                // Creates Sub with a writable section before the read-only one is opened.
                Application.UserConfigurationManager.OpenGlobalSection().CreateSubsection("Sub").Close();
                Type type = typeof(UserConfigurationManager).Assembly.GetType("ConfigurationSectionOnRegistry");
                // The section type is not public, so it is built through reflection. As the
                // asserts show, the final true makes the section read-only.
                using (var section = (IConfigurationSection)Activator.CreateInstance(type, -2147483647L, root.Key, true))
                {
                    Assert.Throws<InvalidOperationException>(() => section.WriteProperty("Name", 1));
                    Assert.Throws<InvalidOperationException>(() => section.CreateSubsection("Other"));
                    // A subsection opened from a read-only section is read-only as well.
                    Assert.True(section.OpenSubsection("Sub").IsReadOnly);
                }
                Assert.Null(root.Value("", "Name"));
                // Activator wraps the constructor's FileNotFoundException for a missing key in a
                // TargetInvocationException.
                var missing = Assert.Throws<TargetInvocationException>(() => Activator.CreateInstance(type, -2147483647L, root.Key + @"\Missing", true));
                Assert.IsType<FileNotFoundException>(missing.InnerException);
            }
        }

        [Fact]
        public void ProfileSwitchSaveAndResetRaiseTheProfileEvents()
        {
            ConfigurationCommands.Events.Clear();
            using (var session = new HostSession("CFGEVENTS\nPROFILE Drafting\nPROFILESAVE\nPROFILERESET Other\n"))
            using (new TestRoot())
            {
                session.Run();
            }
            // Saving the current profile raises only the CurrentProfile pair. Resetting Other,
            // which is not current, raises only the general Profile pair. So exactly six events
            // are expected, in script order.
            Assert.Equal(new[]
            {
                "CurrentProfileChanging Drafting", "CurrentProfileChanged Drafting",
                "CurrentProfileSaving Drafting", "CurrentProfileSaved Drafting",
                "ProfileResetting Other", "ProfileReset Other",
            }, ConfigurationCommands.Events);
        }

        [Fact]
        public void CurrentProfileSectionFollowsAProfileSwitch()
        {
            using (var session = new HostSession("PROFILE Drafting\nCFGSECTIONS\n"))
            using (var root = new TestRoot())
            {
                session.Run();
                Assert.Equal("profile", root.Value(@"\Profiles\Drafting", "Where"));
                Assert.Equal("named", root.Value(@"\Profiles\Drafting\Dialogs\NamedDialog", "Where"));
                // After the switch, CFGSECTIONS writes nothing under Default.
                Assert.Null(root.Value(@"\Profiles\Default", "Where"));
            }
        }

        [Fact]
        public void EventsStopAfterTheLastRemoveAndAStrayRemoveKeepsLiveOnes()
        {
            var heard = new List<string>();
            ProfileEventHandler changing = (s, e) => heard.Add("changing");
            ProfileEventHandler changed = (s, e) => heard.Add("changed");
            ProfileEventHandler stray = (s, e) => heard.Add("stray");
            using (new HostSession())
            using (new TestRoot())
            {
                UserConfigurationManager manager = Application.UserConfigurationManager;
                manager.CurrentProfileChanging += changing;
                manager.CurrentProfileChanged += changed;
                // Removing a handler that was never added must leave the live handlers working.
                manager.CurrentProfileChanged -= stray;
                manager.ProfileSaved -= stray;
                Host.Execute("PROFILE One");
                Assert.Equal(new[] { "changing", "changed" }, heard);
                manager.CurrentProfileChanging -= changing;
                manager.CurrentProfileChanged -= changed;
                // Once the last real handler is removed, no reactor stays attached to the profile
                // manager.
                Assert.Empty(Host.Reactors("ProfileManager"));
                Host.Execute("PROFILE Two");
                // The second switch adds nothing, so only the two calls from the first switch
                // remain.
                Assert.Equal(2, heard.Count);
            }
        }
    }
}
