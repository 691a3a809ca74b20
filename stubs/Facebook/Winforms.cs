// Stand-in for the Facebook Developer Toolkit's WinForms parts: the service component that
// ValtaRix's form holds, and a plain stand-in for the sign-in window.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Facebook.Rest;
using Facebook.Schema.Enums;
using Facebook.Utility;
using Facebook.Winforms.Controls;

namespace Facebook.Winforms.Controls
{
    /// <summary>
    /// In place of the sign-in window: FACEBOOK_STUB_ACCOUNT names the account that signs in.
    /// Unset or empty, nobody signs in, as when the window is closed.
    /// </summary>
    public static class SignInWindow
    {
        public static string SignIn()
        {
            return Environment.GetEnvironmentVariable("FACEBOOK_STUB_ACCOUNT");
        }
    }
}

namespace Facebook.Winforms.Components
{
    public class FacebookService : Component
    {
        private UserSession session = new UserSession();

        public string ApplicationKey;
        public Api Api;
        public Users Users;
        public Photos Photos;

        public FacebookService(IContainer container)
        {
            container.Add(this);
            Api = new Api(session);
            Users = new Users(session);
            Photos = new Photos(session);
        }

        public string SessionKey
        {
            get { return session.SessionKey; }
            set { session.SessionKey = value; }
        }

        public long uid
        {
            get { return session.uid; }
            set { session.uid = value; }
        }

        /// <summary>
        /// Signs in the account of the sign-in window and records a new session in the store.
        /// Nobody signing in leaves uid as it was.
        /// </summary>
        public void ConnectToFacebook(List<ExtendedPermissions> permissions)
        {
            string account = SignInWindow.SignIn();
            if (string.IsNullOrEmpty(account))
                return;
            session.uid = LocalStore.UserId(account);
            session.SessionKey = Guid.NewGuid().ToString("N");
            session.SessionSecret = Guid.NewGuid().ToString("N");
            session.SessionExpires = false;
            Api.AuthToken = Guid.NewGuid().ToString("N");
            LocalStore.AddSession(session.SessionKey, session.uid, session.SessionSecret, Api.AuthToken);
        }
    }
}
