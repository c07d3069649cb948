// Stand-in host: the host's profile manager. The current profile is the CPROFILE system variable;
// the built-ins PROFILE, PROFILERESET and PROFILESAVE switch, reset and save profiles and notify
// the profile reactors the layer registered. Profile settings live in the user registry under
// UserRegistryProductRootKey\Profiles\<name>.
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Microsoft.Win32;

namespace HostStandIn
{
    public static unsafe partial class Host
    {
        internal const string ProfileManagerReactors = "ProfileManager";

        private static readonly bool s_profileBuiltIn = RegisterBuiltIn("PROFILE", SwitchProfile);
        private static readonly bool s_profileResetBuiltIn = RegisterBuiltIn("PROFILERESET", ResetProfile);
        private static readonly bool s_profileSaveBuiltIn = RegisterBuiltIn("PROFILESAVE", SaveProfile);

        private delegate void ProfileCallback(CProfileMgrReactorImpl* reactor, char* profileName);

        private static void NotifyProfileReactors(ProfileCallback callback, string profile)
        {
            foreach (IntPtr reactor in Reactors(ProfileManagerReactors))
            {
                fixed (char* name = profile)
                {
                    callback((CProfileMgrReactorImpl*)reactor, name);
                }
            }
        }

        /// <summary>Makes the named profile current, between the changing and changed notifications.</summary>
        private static void SwitchProfile(string argument)
        {
            string profile = argument ?? NextAnswer("Profile name: ");
            if (string.IsNullOrEmpty(profile))
            {
                return;
            }
            NotifyProfileReactors(Module1.OnCurrentProfileWillChange, profile);
            SetSystemVariable("CPROFILE", profile);
            NotifyProfileReactors(Module1.OnCurrentProfileChanged, profile);
        }

        /// <summary>
        /// The named profile, or the current one when no name is given. The current profile has
        /// its own notifications; another profile has the plain profile ones.
        /// </summary>
        private static string ProfileArgument(string argument, out bool current)
        {
            string currentProfile = (string)GetSystemVariable("CPROFILE");
            string profile = argument ?? currentProfile;
            current = string.Equals(profile, currentProfile, StringComparison.OrdinalIgnoreCase);
            return profile;
        }

        /// <summary>Resets a profile to the defaults: its stored settings are deleted.</summary>
        private static void ResetProfile(string argument)
        {
            string profile = ProfileArgument(argument, out bool current);
            NotifyProfileReactors(current ? Module1.OnCurrentProfileWillReset : (ProfileCallback)Module1.OnProfileWillReset, profile);
            Registry.CurrentUser.DeleteSubKeyTree(UserRegistryProductRootKey + @"\Profiles\" + profile, false);
            NotifyProfileReactors(current ? Module1.OnCurrentProfileReset : (ProfileCallback)Module1.OnProfileReset, profile);
        }

        /// <summary>
        /// Saves a profile. The stand-in keeps no profile settings of its own (the layer writes
        /// them to the registry directly), so saving only notifies.
        /// </summary>
        private static void SaveProfile(string argument)
        {
            string profile = ProfileArgument(argument, out bool current);
            NotifyProfileReactors(current ? Module1.OnCurrentProfileWillBeSaved : (ProfileCallback)Module1.OnProfileWillBeSaved, profile);
            NotifyProfileReactors(current ? Module1.OnCurrentProfileSaved : (ProfileCallback)Module1.OnProfileSaved, profile);
        }
    }
}
