// Stand-in for the PlayFab client SDK (sign-in and game server, not rebuilt): an in-memory backend
// that answers in a later frame through the callbacks, as the SDK does after its web request. Where
// the setting PLAYFAB_DATA names a file, the accounts are kept in that file too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab.SharedModels
{
    public class PlayFabRequestCommon { }
    public class PlayFabResultCommon { }
}

namespace PlayFab
{
    public enum PlayFabErrorCode { InvalidParams = 1000, AccountNotFound = 1001, AccountBanned = 1002, InvalidUsernameOrPassword = 1003, UsernameNotAvailable = 1009, NotAuthenticated = 1074 }

    public class PlayFabError
    {
        public int HttpCode;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
    }

    public static class PlayFabSettings
    {
        /// <summary>
        /// The title id is never checked here; the real SDK fails a call when no title id is set.
        /// </summary>
        public static string TitleId;
    }

    public static class PlayFabClientAPI
    {
        class Account
        {
            public string PlayFabId { get; set; }
            public string DeviceId { get; set; }
            public string Username { get; set; }
            public string Password { get; set; }
            public string Email { get; set; }
            public string DisplayName { get; set; }
            public Dictionary<string, string> UserData { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, string> PublisherData { get; set; } = new Dictionary<string, string>();
        }

        static List<Account> s_Accounts;
        static Account s_Current;

        static PlayFabClientAPI() { Engine.ResetServices += () => { s_Accounts = null; s_Current = null; }; }

        static string DataFile => Environment.GetEnvironmentVariable("PLAYFAB_DATA");
        static List<Account> Accounts
        {
            get
            {
                if (s_Accounts != null) return s_Accounts;
                string file = DataFile;
                s_Accounts = !string.IsNullOrEmpty(file) && File.Exists(file)
                    ? JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(file)) : new List<Account>();
                return s_Accounts;
            }
        }
        static void Save()
        {
            string file = DataFile;
            if (!string.IsNullOrEmpty(file)) File.WriteAllText(file, JsonSerializer.Serialize(Accounts, new JsonSerializerOptions { WriteIndented = true }));
        }

        // Every call answers in a later frame, on success or with the backend's error.
        static void Answer<T>(Func<(T result, PlayFabError error)> work, Action<T> onSuccess, Action<PlayFabError> onError)
        {
            Engine.NextFrame(() =>
            {
                var (result, error) = work();
                if (error != null) onError?.Invoke(error); else onSuccess?.Invoke(result);
            });
        }
        static PlayFabError Fail(PlayFabErrorCode code, string message, Dictionary<string, List<string>> details = null) =>
            new PlayFabError { HttpCode = 400, Error = code, ErrorMessage = message, ErrorDetails = details ?? new Dictionary<string, List<string>>() };
        static PlayFabError NotLoggedIn() => new PlayFabError { HttpCode = 401, Error = PlayFabErrorCode.NotAuthenticated, ErrorMessage = "Must be logged in to call this method", ErrorDetails = new Dictionary<string, List<string>>() };

        static LoginResult LogIn(Account a)
        {
            s_Current = a;
            return new LoginResult { PlayFabId = a.PlayFabId, SessionTicket = a.PlayFabId + "-" + Guid.NewGuid().ToString("N") };
        }
        static Account NewAccount()
        {
            var a = new Account { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() };
            Accounts.Add(a);
            return a;
        }

        // The register fields' rules: username 3 to 20 characters, password 6 to 100, email shape.
        static Dictionary<string, List<string>> CheckFields(string username, string password, string email, bool withEmail)
        {
            var d = new Dictionary<string, List<string>>();
            if (username == null || username.Length < 3 || username.Length > 20) d["Username"] = new List<string> { "String length must be between 3 and 20." };
            if (password == null || password.Length < 6 || password.Length > 100) d["Password"] = new List<string> { "String length must be between 6 and 100." };
            if (withEmail && (email == null || !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))) d["Email"] = new List<string> { "Email address is not valid." };
            return d;
        }

        public static bool IsClientLoggedIn() => s_Current != null;

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(() =>
            {
                var a = Accounts.FirstOrDefault(x => x.DeviceId == request.AndroidDeviceId);
                if (a == null)
                {
                    if (!request.CreateAccount) return (null, Fail(PlayFabErrorCode.AccountNotFound, "User not found"));
                    a = NewAccount(); a.DeviceId = request.AndroidDeviceId; Save();
                }
                return (LogIn(a), null);
            }, resultCallback, errorCallback);

        public static void LoginWithPlayFab(LoginWithPlayFabRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(() =>
            {
                var bad = CheckFields(request.Username, request.Password, null, false);
                if (bad.Count > 0) return (null, Fail(PlayFabErrorCode.InvalidParams, "Invalid input parameters", bad));
                var a = Accounts.FirstOrDefault(x => x.Username != null && string.Equals(x.Username, request.Username, StringComparison.OrdinalIgnoreCase));
                if (a == null) return (null, Fail(PlayFabErrorCode.AccountNotFound, "User not found"));
                if (a.Password != request.Password) return (null, Fail(PlayFabErrorCode.InvalidUsernameOrPassword, "Invalid username or password"));
                return (LogIn(a), null);
            }, resultCallback, errorCallback);

        public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(() =>
            {
                var bad = CheckFields(request.Username, request.Password, request.Email, true);
                if (bad.Count > 0) return (null, Fail(PlayFabErrorCode.InvalidParams, "Invalid input parameters", bad));
                if (Accounts.Any(x => x.Username != null && string.Equals(x.Username, request.Username, StringComparison.OrdinalIgnoreCase)))
                    return (null, Fail(PlayFabErrorCode.UsernameNotAvailable, "Username not available"));
                var a = NewAccount();
                a.Username = request.Username; a.Password = request.Password; a.Email = request.Email;
                Save();
                LogIn(a);
                return (new RegisterPlayFabUserResult { Username = a.Username }, null);
            }, resultCallback, errorCallback);

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(() =>
            {
                if (s_Current == null) return (null, NotLoggedIn());
                // Any display name is stored here, where the real service rejects one outside its
                // allowed length.
                s_Current.DisplayName = request.DisplayName; Save();
                return (new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName }, null);
            }, resultCallback, errorCallback);

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(() => Read(a => a.UserData), resultCallback, errorCallback);
        public static void GetUserPublisherData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(() => Read(a => a.PublisherData), resultCallback, errorCallback);
        static (GetUserDataResult, PlayFabError) Read(Func<Account, Dictionary<string, string>> which)
        {
            if (s_Current == null) return (null, NotLoggedIn());
            var data = which(s_Current).ToDictionary(p => p.Key, p => new UserDataRecord { Value = p.Value });
            return (new GetUserDataResult { Data = data }, null);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(() => Write(request, a => a.UserData), resultCallback, errorCallback);
        public static void UpdateUserPublisherData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(() => Write(request, a => a.PublisherData), resultCallback, errorCallback);
        static (UpdateUserDataResult, PlayFabError) Write(UpdateUserDataRequest request, Func<Account, Dictionary<string, string>> which)
        {
            if (s_Current == null) return (null, NotLoggedIn());
            var data = which(s_Current);
            // No limit on the number of keys or value sizes here, where PlayFab rejects a request
            // that exceeds its limits.
            if (request.Data != null) foreach (var p in request.Data) data[p.Key] = p.Value;
            if (request.KeysToRemove != null) foreach (var k in request.KeysToRemove) data.Remove(k);
            Save();
            return (new UpdateUserDataResult(), null);
        }

        public static void GetPhotonAuthenticationToken(GetPhotonAuthenticationTokenRequest request, Action<GetPhotonAuthenticationTokenResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(() => s_Current == null ? (null, NotLoggedIn()) : (new GetPhotonAuthenticationTokenResult(), (PlayFabError)null), resultCallback, errorCallback);

        // No advertising id on this machine.
        public static void GetAdvertisingId(out string advertisingIdType, out string advertisingIdValue, ref bool disableAdvertising)
        {
            advertisingIdType = null; advertisingIdValue = null;
        }
    }
}

namespace PlayFab.ClientModels
{
    using PlayFab.SharedModels;

    public class LoginWithAndroidDeviceIDRequest : PlayFabRequestCommon
    {
        public string AndroidDeviceId, OS, AndroidDevice;
        public bool CreateAccount;
    }
    public class LoginWithPlayFabRequest : PlayFabRequestCommon { public string Username, Password, TitleId; }
    public class LoginResult : PlayFabResultCommon { public string SessionTicket, PlayFabId; }
    public class RegisterPlayFabUserRequest : PlayFabRequestCommon { public string Username, Password, Email, TitleId; }
    public class RegisterPlayFabUserResult : PlayFabResultCommon { public string Username; }
    public class UpdateUserTitleDisplayNameRequest : PlayFabRequestCommon { public string DisplayName; }
    public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon { public string DisplayName; }
    public class GetUserDataRequest : PlayFabRequestCommon { }
    public class UserDataRecord { public string Value; }
    public class GetUserDataResult : PlayFabResultCommon { public Dictionary<string, UserDataRecord> Data; }
    public class UpdateUserDataRequest : PlayFabRequestCommon { public Dictionary<string, string> Data; public List<string> KeysToRemove; }
    public class UpdateUserDataResult : PlayFabResultCommon { }
    public class GetPhotonAuthenticationTokenRequest : PlayFabRequestCommon { }
    public class GetPhotonAuthenticationTokenResult : PlayFabResultCommon { }
    public class ItemInstance { }
}
