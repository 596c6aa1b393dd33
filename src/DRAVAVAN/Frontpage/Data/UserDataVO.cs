/*
 * Holds the signed-in user's profile, preferences and credit balance, stored in a local file under
 * Application.persistentDataPath and opted in to bindings. DeserializeData fills it from a payload
 * and sets the credit total through the clamping CreditTotal setter. It then either builds
 * AppContent's RemoteUserDataVO from the userSettings string or, when one already exists, starts a
 * SetRemoteUserSettingsService call. SerializeProperties writes fewer keys than DeserializeData
 * reads, and WipeLoginInfo resets identity and preference fields to their defaults and saves at
 * once.
 */
using System;
using Altetia.EventDispatch;
using Altetia.Data;
using System.Collections.Generic;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Net;
using UnityEngine;


namespace DRAVAVAN.Frontpage.Data
{
    public class UserDataVO : BaseNetDataVO
    {
        /// <summary>
        /// Binding name passed to Bindings.Dispatch each time the CreditTotal setter accepts a new
        /// value.
        /// </summary>
        public const string BINDING_TOKENS = "CreditTotal";

        /// <summary>
        /// These initial values match the ones WipeLoginInfo restores, so a wiped user matches a
        /// new instance for these four settings.
        /// </summary>
        public float PreferredReadingSize = 0.3F;
        public bool DisplayMagazineArticlePreview = true;
        public bool IsSFXOn = true;
        public bool HeadlineAlertsOptIn = true;

        public UserLevelingInfoVO CurrentLevelingInfoVO;
        public UserLevelingInfoVO NextLevelingInfoVO;

        /// <summary>
        /// This is the Platinum User ID for each player. This uniquely identifies the user. 
        /// </summary>
        /// If the Device Id is EVER used for identification this could change, breaking the link between the device and user.
        public string UID;
        public string AuthTicket;
        public string Email;
        public string GMT;
        public int UserType;
        public string FirstName;
        public string LastName;
        public string ZipCode;
        public string City;
        public string State;
        public int TokenAmount;
        public UserLevelDataVO LevelData;
        public UserDailyBonusDataVO DailyBonus;

        public long LastSearchTimestamp;

        public RewardDataVO Reward;

        public List<UserSegmentVO> UserSegments;
        public List<UserSegmentVO> UserSubscriptions;

        /// <summary>
        /// The raw JSON string that DeserializeData hands to RemoteUserDataVO.
        /// </summary>
        public string UserSettings;
        public string Gender;
        public int Age;
        public string BirthDay;
        public string BirthMonth;

        /// <summary>
        /// DeserializeData writes m_DailyChecklist directly, bypassing the setter's event.
        /// m_CreditTotal is written only through the CreditTotal setter.
        /// </summary>
        private UserDailyChecklistDataVO m_DailyChecklist;
        private long m_CreditTotal;
        public string UserHoroscopeSign;
        public StateDataVO UserLotteryState;
        public int PreferredDailyForecastAmount;

        //Weather Zip Code
        public string DefaultWeatherZipCode;
        public bool DefaultWeatherToZipCode;

        //SilverPoop Params
        public string SP_Category;
        public string SP_InfoSpaceAccessID;
        public string SP_TSource;
        public string SP_TSource2;
        public string SP_OpenXSegID;
        public string SP_EDialogID;
        public string SP_ExperianTrackingParam;

        public string DefaultUserAgent;
        public bool IsFirstTimeUser;
        public bool ShouldStopRegisterNag;

        /// <summary>
        /// Starts empty so the list is usable before any load. DeserializeData replaces it with
        /// whatever the MessagesSeen key yields.
        /// </summary>
        public List<int> MessagesSeen = new List<int>();

        public UserDataVO() : base()
        {
            this.OptInBinding();
            // The local storage record lives in a file under Application.persistentDataPath.
            // PrepareLocalDataForSave and ReceiveLocalDataFromLoad are the overrides that supply
            // and accept its JSON.
            this.OptInLocalStorage("LOCAL_STORAGE_KEY_PLACEHOLDER", Application.persistentDataPath + "/PROD_LocalUserDataZ09");
        }

        public UserDailyChecklistDataVO DailyChecklist
        {
            get { return this.m_DailyChecklist; }
            // Every assignment, including null or the same object, issues
            // DAILY_CHECKLIST_ROOT_CREATED.
            set
            {
                this.m_DailyChecklist = value;
                Subscriber.Instance.Issue("DAILY_CHECKLIST_ROOT_CREATED");
            }
        }

        public long CreditTotal
        {
            get { return this.m_CreditTotal; }
            set
            {
                // The change test runs before the clamp. With a total of 0, setting -5 passes the
                // test, is clamped back to 0, and still tracks "0" and dispatches the binding;
                // setting 0 again does nothing.
                if (value != this.m_CreditTotal)
                {
                    this.m_CreditTotal = value;
                    if (this.m_CreditTotal < 0)
                    {
                        this.m_CreditTotal = 0;
                    }

                    // The tracked attribute is the total after clamping, as a string, so it never
                    // reports a negative number.
                    AppContent.Instance.LeanplumManager.TrackUserAttribute("UCurrentTokens", "" + this.m_CreditTotal);
                    Bindings.Dispatch(BINDING_TOKENS);
                }
            }
        }

        /// <summary>
        /// Only positive amounts are added; zero or negative credits are ignored and play no sound.
        /// Adding goes through CreditTotal, so clamping, tracking and the binding dispatch all run;
        /// for example, 100 plus 50 sets 150 and dispatches once.
        /// </summary>
        public void UpdateUserCredit(long credits)
        {
            if(credits > 0)
            {
                AppContent.Instance.AudioManager.Play("collecting-magic-coins.wav", -1, 0);
                CreditTotal += credits;
            }
        }

        /// <summary>
        /// Resets identity and preference fields and saves immediately, so the wiped state also
        /// replaces the stored record. City, State, CreditTotal, TokenAmount, the SP_ fields and
        /// MessagesSeen are left as they are.
        /// </summary>
        public void WipeLoginInfo()
        {
            FPLogger.Log("WipeLoginInfo", "#0080ff");
            this.UID = null;
            this.AuthTicket = null;
            this.Email = null;
            this.GMT = null;
            this.UserType = 0;
            this.FirstName = null;
            this.LastName = null;
            this.ZipCode = null;
            this.PreferredReadingSize = 0.3F;
            this.LastSearchTimestamp = 0;
            this.DefaultWeatherToZipCode = false;
            this.Reward = null;
            this.IsSFXOn = true;
            this.HeadlineAlertsOptIn = true;
            this.DisplayMagazineArticlePreview = true;
            // Muted exactly when sound is off, as the preloader and Settings set it.
            AppContent.Instance.AudioManager.IsMasterMuted = !IsSFXOn;
            // Save runs after every reset, so the stored record reflects all of them.
            this.LocalStorage.Save();
        }

        //******************** Serialization/Deserialization ***************
        public override void SerializeProperties()
        {
            // Only these keys are written here. authTicket, tokenAmount, creditTotal,
            // dailyChecklist, userLevel, dailyBonus, userSegments, userSubscriptions,
            // userSettings, gender, age and dob are read by DeserializeData but never written by
            // this method.
            this.Serialization.SerializeElement("uid", this.UID);
            this.Serialization.SerializeElement("email", this.Email);
            this.Serialization.SerializeElement("gmt", this.GMT);
            this.Serialization.SerializeElement("userType", this.UserType);
            this.Serialization.SerializeElement("firstName", this.FirstName);
            this.Serialization.SerializeElement("lastName", this.LastName);
            this.Serialization.SerializeElement("zipCode", this.ZipCode);
            this.Serialization.SerializeElement("city", this.City);
            this.Serialization.SerializeElement("state", this.State);
            this.Serialization.SerializeElement("PreferredReadingSize", this.PreferredReadingSize);
            this.Serialization.SerializeElement("LastSearchTimestamp", this.LastSearchTimestamp);
            Serialization.SerializeElementVO("reward", Reward);
            Serialization.SerializeElement("UserHoroscopeSign", UserHoroscopeSign);
            Serialization.SerializeElement("HeadlineAlertsOptIn", HeadlineAlertsOptIn);
            Serialization.SerializeElement("IsSFXOn", IsSFXOn);
            Serialization.SerializeElementVO("UserLotteryState", UserLotteryState);
            Serialization.SerializeElement("PreferredDailyForecastAmount", PreferredDailyForecastAmount);
            Serialization.SerializeElement("SP_Category", this.SP_Category);
            Serialization.SerializeElement("SP_InfoSpaceAccessID", this.SP_InfoSpaceAccessID);
            Serialization.SerializeElement("SP_TSource", this.SP_TSource);
            Serialization.SerializeElement("SP_TSource2", this.SP_TSource2);
            Serialization.SerializeElement("SP_OpenXSegID", this.SP_OpenXSegID);
            Serialization.SerializeElement("SP_EDialogID", this.SP_EDialogID);
            Serialization.SerializeElement("SP_ExperianTrackingParam", this.SP_ExperianTrackingParam);
            Serialization.SerializeElement("IsFirstTimeUser", IsFirstTimeUser);
            Serialization.SerializeElement("DefaultWeatherZipCode", DefaultWeatherZipCode);
            Serialization.SerializeElement("DefaultUserAgent", DefaultUserAgent);
            Serialization.SerializeElement("ShouldStopRegisterNag", ShouldStopRegisterNag);
            Serialization.SerializeElement("DefaultWeatherToZipCode", DefaultWeatherToZipCode);
            Serialization.SerializeList("MessagesSeen", MessagesSeen);
            // DisplayMagazineArticlePreview is stored under the DisplayCardArticlePreview key, the
            // same key DeserializeData reads, so renaming only one side would lose the setting.
            Serialization.SerializeElement("DisplayCardArticlePreview", DisplayMagazineArticlePreview);


            //      CONFIRM That the base.SerializeProperties is in the last line of the SerializeProperties or DeserializeProperties.
            base.SerializeProperties();
        }

        /// <summary>
        /// Reads the payload in a fixed order. userSettings must be read before the
        /// RemoteUserDataVO branch below, which depends on it.
        /// </summary>
        public override void DeserializeData()
        {
            // WARNING: ANYTHING NOT DESERIALIZED BELOW WILL BE IGNORED AND NOT INSTANTIATED. THIS WILL ALSO IGNORE IT ON SERIALIZATION
            this.UID = Serialization.DeserializeElement<string>("uid");
            this.AuthTicket = Serialization.DeserializeElement<string>("authTicket");
            this.Email = Serialization.DeserializeElement<string>("email");
            this.GMT = Serialization.DeserializeElement<string>("gmt");
            this.UserType = Serialization.DeserializeElement<int>("userType");
            this.FirstName = Serialization.DeserializeElement<string>("firstName");
            this.LastName = Serialization.DeserializeElement<string>("lastName");
            this.ZipCode = Serialization.DeserializeElement<string>("zipCode");
            this.City = Serialization.DeserializeElement<string>("city");
            this.State = Serialization.DeserializeElement<string>("state");
            this.TokenAmount = Serialization.DeserializeElement<int>("tokenAmount");
            // Assigned through the property, so a differing value is clamped at zero, tracked and
            // dispatched during load.
            this.CreditTotal = Serialization.DeserializeElement<long>("creditTotal");
            // Writes the backing field directly, so loading does not issue
            // DAILY_CHECKLIST_ROOT_CREATED.
            m_DailyChecklist = Serialization.DeserializeElementVO<UserDailyChecklistDataVO>("dailyChecklist");
            this.LevelData = Serialization.DeserializeElementVO<UserLevelDataVO>("userLevel");
            this.DailyBonus = Serialization.DeserializeElementVO<UserDailyBonusDataVO>("dailyBonus");
            this.PreferredReadingSize = Serialization.DeserializeElement<float>("PreferredReadingSize");
            this.LastSearchTimestamp = Serialization.DeserializeElement<long>("LastSearchTimestamp");
            this.Reward = Serialization.DeserializeElementVO<RewardDataVO>("reward");
            this.UserSegments = Serialization.DeserializeListVO<UserSegmentVO>("userSegments");
            this.UserSubscriptions = Serialization.DeserializeListVO<UserSegmentVO>("userSubscriptions");
            this.UserSettings = Serialization.DeserializeElement<string>("userSettings");
            this.UserHoroscopeSign = Serialization.DeserializeElement<string>("UserHoroscopeSign");
            this.DisplayMagazineArticlePreview = Serialization.DeserializeElement<bool>("DisplayCardArticlePreview");

            // Three cases follow. If settings are present and no RemoteUserDataVO exists, one is
            // created and registered on AppContent first, then parsed, because
            // RemoteUserDataVO.DeserializeProperties reads the registered instance. If a
            // RemoteUserDataVO already exists, a SetRemoteUserSettingsService call is made
            // whatever UserSettings holds. Empty settings with none registered does nothing.
            if (!String.IsNullOrEmpty(this.UserSettings) && AppContent.Instance.RemoteUserDataVO == null)
            {
                AppContent.Instance.RemoteUserDataVO = new RemoteUserDataVO();
                AppContent.Instance.RemoteUserDataVO.Serialization.DeserializeFromJSONString(UserSettings);
            }
            else if (AppContent.Instance.RemoteUserDataVO != null)
            {
                SetRemoteUserSettingsService setRemoteUserSettingsService = new SetRemoteUserSettingsService();
                setRemoteUserSettingsService.Call();
            }

            // These preferences are read after the remote settings step, so they still hold their
            // earlier values while that step runs.
            this.HeadlineAlertsOptIn = Serialization.DeserializeElement<bool>("HeadlineAlertsOptIn");
            this.IsSFXOn = Serialization.DeserializeElement<bool>("IsSFXOn");
            this.DefaultWeatherZipCode = Serialization.DeserializeElement<string>("DefaultWeatherZipCode");
            this.DefaultWeatherToZipCode = Serialization.DeserializeElement<bool>("DefaultWeatherToZipCode");
            this.UserLotteryState = Serialization.DeserializeElementVO<StateDataVO>("UserLotteryState");
            this.PreferredDailyForecastAmount = Serialization.DeserializeElement<int>("PreferredDailyForecastAmount");

            this.SP_Category = Serialization.DeserializeElement<string>("SP_Category");
            this.SP_InfoSpaceAccessID = Serialization.DeserializeElement<string>("SP_InfoSpaceAccessID");
            this.SP_TSource = Serialization.DeserializeElement<string>("SP_TSource");
            this.SP_TSource2 = Serialization.DeserializeElement<string>("SP_TSource2");
            this.SP_OpenXSegID = Serialization.DeserializeElement<string>("SP_OpenXSegID");
            this.SP_EDialogID = Serialization.DeserializeElement<string>("SP_EDialogID");
            this.SP_ExperianTrackingParam = Serialization.DeserializeElement<string>("SP_ExperianTrackingParam");
            this.DefaultUserAgent = Serialization.DeserializeElement<string>("DefaultUserAgent");
            this.IsFirstTimeUser = Serialization.DeserializeElement<bool>("IsFirstTimeUser");
            this.ShouldStopRegisterNag = Serialization.DeserializeElement<bool>("ShouldStopRegisterNag");

            this.MessagesSeen = Serialization.DeserializeList<int>("MessagesSeen");

            this.Gender = Serialization.DeserializeElement<string>("gender");
            this.Age = Serialization.DeserializeElement<int>("age");
            // The value is divided by 1000 before the int cast, so 86400000 becomes 86400. A zero
            // or negative result leaves BirthDay and BirthMonth as they were before the load.
            int dob = (int)(Serialization.DeserializeElement<long>("dob") / 1000);
            if(dob > 0)
            {
                var dateTime = AppContent.Instance.ConvertUnixTimeToDateTime(dob, true);
                this.BirthDay = dateTime.Day.ToString();
                // The MMMM format gives the full month name in the current culture, so the text
                // depends on the device locale.
                this.BirthMonth = dateTime.ToString("MMMM");
            }
        }

        //************** Serialization/Deserialization wrapup function that are needed to be overrideen or called depending on situation
        public override String PrepareLocalDataForSave()
        {
            // Returns the whole object as a JSON string for local storage.
            return this.Serialization.SerializeToJSONString();
        }

        public override bool ReceiveLocalDataFromLoad(String _localDataPayload)
        {
            // Deserializes the loaded JSON into this object first, then returns whatever the base
            // override reports for the same payload.
            this.Serialization.DeserializeFromJSONString(_localDataPayload);
            return base.ReceiveLocalDataFromLoad(_localDataPayload);
        }

        //****************** Clean up and Resource Release *********************
        //**********************************************************************
        /*We really dont destroy user data vo except at the end of the app's life*/
        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }

    }

 }
