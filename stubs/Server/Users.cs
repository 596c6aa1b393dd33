// Stand-in backend (see Server.cs): the users it keeps in memory, and their UIDs.
using System;
using System.Collections.Generic;
using System.Text;

namespace Backend
{
    /// <summary>One user and everything the server remembers for them.</summary>
    public sealed class User
    {
        public int Id;
        public string Gmt;
        public string Token;
        public int UserType;            // 0 guest, 1 full reg (gold), 2 mini reg (silver), 3 mini reg, 4 Facebook only
        public string Email;
        public string Password;
        public string FirstName;
        public string LastName;
        public string ZipCode;
        public string City;
        public string State;
        public string AuthTicket;
        public long Credits;

        /// <summary>The RemoteUserDataVO JSON last saved (POST /app/save-user-settings).</summary>
        public string UserSettings;
        /// <summary>The full local user data last saved (GET /app/save-user-settings).</summary>
        public string SavedUserData;
        /// <summary>Tutorial step states saved by /app/save-user-tutorial.</summary>
        public Dictionary<string, bool> Tutorial = new Dictionary<string, bool>();

        /// <summary>Claimed reward zones, as "zoneType:zoneId".</summary>
        public HashSet<string> ClaimedZones = new HashSet<string>();
        public HashSet<string> UsedPromos = new HashSet<string>();
        public HashSet<string> ClaimedTransactions = new HashSet<string>();

        /// <summary>Day (yyyy-MM-dd, UTC) of the last daily bonus claimed, and the run of days up to it.</summary>
        public string LastBonusDay = string.Empty;
        public int BonusStreak;

        /// <summary>Bonus game path: which path, which game on it.</summary>
        public int PathIndex;
        public int GameIndex;
        /// <summary>Checklist item types done on ChecklistDay for the current path.</summary>
        public string ChecklistDay = string.Empty;
        public HashSet<int> ChecklistDone = new HashSet<int>();

        /// <summary>Category tiles the user turned on or off, and the order they put them in.</summary>
        public Dictionary<int, bool> TileActive = new Dictionary<int, bool>();
        public Dictionary<int, int> TilePosition = new Dictionary<int, int>();
        /// <summary>Selected headline category ids; null until the user saves a choice.</summary>
        public HashSet<int> Headlines;
    }

    /// <summary>
    /// The users, found by UID, email or GMT. A UID is what the client decodes (UserUtil,
    /// EPSUtil, AppContent): lowercase hex of Blowfish-ECB("GMT~token~level") with the server key,
    /// where level is the user type's digit.
    /// </summary>
    public sealed class Users
    {
        // Copied from src/DRAVAVAN/Frontpage/Data/Constants/ServerConstants.cs (ENCRYPTION_SERVER_KEY_HEX).
        public const string ENCRYPTION_SERVER_KEY_HEX = "454e4352595054494f4e5f5345525645525f4b45595f504c414345484f4c444552";

        public static readonly Blowfish Cipher = new Blowfish(ENCRYPTION_SERVER_KEY_HEX);

        private readonly List<User> m_Users = new List<User>();

        public User Create(int userType)
        {
            User user = new User();
            user.Id = m_Users.Count + 1;
            user.Gmt = Guid.NewGuid().ToString("D").ToUpperInvariant();
            user.Token = Guid.NewGuid().ToString("N");
            user.UserType = userType;
            m_Users.Add(user);
            return user;
        }

        public static string Uid(User user)
        {
            string plain = user.Gmt + "~" + user.Token + "~" + user.UserType;
            return Convert.ToHexString(Cipher.Encrypt_ECB(Encoding.UTF8.GetBytes(plain))).ToLowerInvariant();
        }

        /// <summary>The user a UID names, or null.</summary>
        public User FindByUid(string uid)
        {
            if (string.IsNullOrEmpty(uid))
            {
                return null;
            }
            string[] parts;
            try
            {
                parts = Cipher.Decrypt_ECB(uid).Split('~');
            }
            catch (FormatException)
            {
                return null;
            }
            if (parts.Length < 3)
            {
                return null;
            }
            User user = FindByGmt(parts[0]);
            return user != null && user.Token == parts[1] ? user : null;
        }

        public User FindByGmt(string gmt)
        {
            return m_Users.Find(u => string.Equals(u.Gmt, gmt, StringComparison.OrdinalIgnoreCase));
        }

        public User FindByEmail(string email)
        {
            return m_Users.Find(u => u.Email != null && string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
        }
    }
}
