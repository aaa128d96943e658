// Stand-in for Microsoft.Xna.Framework.GamerServices (the console's system UI, sign-in and
// marketplace; not in MonoGame). Only the members the game calls: the Guide is never on screen,
// the game is always in trial mode unless a test says otherwise, nobody is signed in, message
// boxes go to standard error and the storage device selector hands over a folder at once.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>Icon shown on a message box.</summary>
    public enum MessageBoxIcon
    {
        Warning,
    }

    /// <summary>What a signed-in gamer is shown to be doing.</summary>
    public enum GamerPresenceMode
    {
        Multiplayer,
    }

    /// <summary>The system UI.</summary>
    public static class Guide
    {
        /// <summary>Always false: the system UI never covers the game.</summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>True (unpaid) on every run; only a test's own call sets it otherwise.</summary>
        public static bool IsTrialMode { get; set; } = true;

        /// <summary>Buys nothing: IsTrialMode is left as it is.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>Writes the title and text to standard error and completes at once.</summary>
        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text,
            IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.Error.WriteLine(title);
            Console.Error.WriteLine(text);
            CompletedResult result = new CompletedResult(state, null);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        /// <summary>Calls back at once, on the calling thread, with the storage device ready.</summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            CompletedResult result = new CompletedResult(state, new StorageDevice(StorageDevice.RootFolder()));
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        /// <summary>The storage device chosen by BeginShowStorageDeviceSelector.</summary>
        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Value;
        }
    }

    /// <summary>An operation that finished when it began.</summary>
    class CompletedResult : IAsyncResult
    {
        ManualResetEvent waitHandle;

        public CompletedResult(object state, object value)
        {
            AsyncState = state;
            Value = value;
        }

        /// <summary>What the matching End method hands back.</summary>
        public object Value { get; private set; }

        public object AsyncState { get; private set; }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                if (waitHandle == null)
                {
                    waitHandle = new ManualResetEvent(true);
                }
                return waitHandle;
            }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }
    }

    /// <summary>A player profile.</summary>
    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        /// <summary>The gamers signed in on each pad: nobody, ever.</summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    /// <summary>Gamers by the pad they are signed in on.</summary>
    public sealed class SignedInGamerCollection
    {
        internal SignedInGamerCollection()
        {
        }

        /// <summary>Always null: nobody is signed in.</summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    /// <summary>A gamer signed in on a pad. Never made here, since nobody signs in.</summary>
    public sealed class SignedInGamer : Gamer
    {
        private SignedInGamer()
        {
        }

        public bool IsSignedInToLive
        {
            get { return false; }
        }

        public GamerPresence Presence
        {
            get { return null; }
        }

        public GamerProfile GetProfile()
        {
            return null;
        }
    }

    /// <summary>What the gamer's friends see.</summary>
    public sealed class GamerPresence
    {
        private GamerPresence()
        {
        }

        public int PresenceValue { get; set; }

        public GamerPresenceMode PresenceMode { get; set; }
    }

    /// <summary>A gamer's profile.</summary>
    public sealed class GamerProfile
    {
        private GamerProfile()
        {
        }

        public Texture2D GamerPicture
        {
            get { return null; }
        }
    }
}
