/*
 * Holds application-wide state as static members of the Xamarin.Forms application class: server
 * and API settings, reader settings, provisioning flags, Geiger search options, session timing and
 * lists shared between pages. Other code writes these values, for example CoreAppStart during
 * startup, and any code can read them through App. A few helpers derive answers from this state:
 * the reader-model check, the EF version gate for Geiger, and session expiry and remaining minutes
 * computed from the login time and timeout.
 */
using System;
using System.Collections.Generic;
using PelteRix.Models;
using PelteRix.Models.ListItem;
using PelteRix.Models.Geiger;
using PelteRix.Utils.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelteRix.Models.Encoding;
using PelteRix.Models.TagMovements;

namespace PelteRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
	{
		public static bool IS_FIRST_VISIT_POST_LOGIN { get; set; } = false;
		public static string MINIMUN_EF_VERSION = "1.113.9270.15568";
		public static string MINIMUN_GEIGER_EF_VERSION = "1.84.8699.18959";
		public static string ACTUAL_EF_VERSION { get; set; }
		public static string LOGGEDIN_EMPLOYEE_ID { get; set; }
		public static int COMMISSIONING_RSSI_FLOOR { get; set; } = -55;
		public static string API_BASE_URL { get; set; }
		public static string API_KEY { get; set; }
		public static string DEVICE_ID { get; set; }
		public static int API_REQUEST_TIMEOUT { get; set; }
		public static int READER_TRANSMISSION_POWER { get; set; }
		public static string USER_NAME { get; set; }
		public static string BADGE_NUMBER { get; set; }
		public static string USER_IMAGE { get; set; }
		public static bool APP_SETTING_USE_PARTID { get; set; }
		public static bool APP_SETTING_USE_DEVICEID { get; set; }
		public static string APP_SETTING_DEVICEID { get; set; }
		public static Location APP_LAST_LOCATION_SELECTED { get; set; }
		public static string APP_LAST_LOCATION_SELECTED_TEXT { get; set; } = string.Empty;
		public static bool APP_SETTING_USE_GROUP_LIST { get; set; }
		public static bool APP_SETTING_SHOW_UNMAPPED_TAGS { get; set; }
		public static bool APP_USE_EF_APIS { get; set; }
		public static List<string> APP_COMMISSIONED_TAGS = new List<string>();
		public static List<ListItem> APP_RECENT_PRODUCTS { get; set; } = new List<ListItem>();
		public static List<ScannedItem> APP_SCANNED_LOCATIONS = new List<ScannedItem>();
		public const int APP_RECENT_PRODUCTS_MAX = 8;
		public static string CURRENT_PAGE = string.Empty;
		public static bool APP_OVERRIDE_TAG_DETAILS_FETCH = false;
		public static bool APP_IS_INVENTORY_COMMISSIONING_ALLOWED = true;
		public static bool IS_BARCODE_MODE { get; set; } = false;
		public static bool HAS_PROVISIONING_PAGE = false;
		public static bool IS_READER_CONNECTED = false;
		public static string LATEST_ENCODED_TAGID_ID = string.Empty;
		public static string ASSET_FILTER_TEXT = string.Empty;
		public static bool IsSoundOn = false;
		public static List<EncodedTagMap> APP_ENCODED_TAGS = new List<EncodedTagMap>();
		public static string APP_GEIGER_DISPLAY_ATTRIBUTE { get; set; }
		public static int APP_GEIGER_TAG_LIMIT { get; set; }
		public static GeigerQuickSearchMode APP_GEIGER_QUICK_SEARCH_MODE { get; set; }
		public static string APP_GEIGER_QUICK_SEARCH_MODE_NAME { get; set; }
		public static string APP_GEIGER_LOCATE_MODE_NAME { get; set; }
		public static string APP_GEIGER_VALIDATE_MODE_NAME { get; set; }
		public static bool APP_GEIGER_HIDE_LOCATE_MODE { get; set; }
		public static bool APP_GEIGER_HIDE_VALIDATE_MODE { get; set; }
		public static bool APP_GEIGER_SHOW_UNEXPECTED_VALIDATION_ITEMS { get; set; }
		public static string APP_GEIGER_DEFAULT_SEARCH_FIELD_KEY { get; set; }
		public static GeigerSearchField APP_GEIGER_DEFAULT_SEARCH_FIELD { get; set; }
		public static string APP_GEIGER_QUICK_SEARCH_REGEX_PATTERN { get; set; }
		public static DateTime? APP_LOGIN_TIME { get; set; }
		public static int APP_SESSION_TIMEOUT { get; set; }
		public static string APP_MOBILE_DEVICE_PROFILE_NAME { get; set; }
		public static string APP_LAST_SELECTED_COMMISSIONING_TAG_TYPE { get; set; }
		public static bool IsRequestFromSessionDetails { get; set; }
		public static string ObjectID { get; set; }
		public static string TagID { get; set; }
		public static string Status { get; set; }
		public static bool AlreadySynced { get; set; }
		public static GeigerSearchField LastSelectedGeigerSearchField { get; set; }
		public static GeigerSearchValueResult LastSelectedGeigerSearchValue { get; set; }
		public static string READER_HOST_NAME { get; set; }
		public static string READER_CONNECTION_TYPE { get; set; }
		public static string READER_MODEL { get; set; }
		/// <summary>
		/// True only when a reader model is set and its upper-cased text contains either of the two
		/// model substrings, so a lower-case model name also matches. Both Contains calls are
		/// always evaluated because the non-short-circuit | operator is used.
		/// </summary>
		public static bool READER_IS_ZEBRA_RFD_PREMIUM {
			get {
				return READER_MODEL != null && (READER_MODEL.ToUpper().Contains("RFD4031") | READER_MODEL.ToUpper().Contains("RFD90"));
			}
		}

		public App()
        {
            InitializeComponent();
			// The sound flag is copied once from the persisted settings when the app is
			// constructed, so this field does not follow later changes to Settings.IsSoundOn
			// unless it is reassigned.
			IsSoundOn = Settings.IsSoundOn; 
			// Default value for reader transion power
			READER_TRANSMISSION_POWER = 100;
		}

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Resets the three detail values to empty strings rather than null, so code that reads
        /// ObjectID, TagID and Status afterwards gets a non-null string.
        /// </summary>
        public static void cleanDetails()
		{

			ObjectID = string.Empty;
			TagID = string.Empty;
			Status = string.Empty;
		}

		public static string GetCurrentAuthPage()
		{
			return CURRENT_PAGE;
		}

		/// <summary>
		/// No check is made on the value, so a null page is stored as given and GetCurrentAuthPage
		/// then returns null.
		/// </summary>
		public static void SetCurrentAuthPage(string _page)
		{
			CURRENT_PAGE = _page;
		}

		/// <summary>
		/// Compares versions with System.Version, which orders them component by component (major,
		/// minor, build, revision) rather than as text. It throws if either string is null or
		/// empty, and the Version constructor also throws on a string it cannot parse.
		/// </summary>
		public static bool AtRequiredEfVersionForGeiger()
		{
			if (string.IsNullOrEmpty(MINIMUN_GEIGER_EF_VERSION))
			{
				throw new Exception("Minimum EF version has not been defined.");
			}
			if (string.IsNullOrEmpty(ACTUAL_EF_VERSION))
			{
				throw new Exception("Current EF version has not been defined.");
			}

			Version minimum = new Version(MINIMUN_GEIGER_EF_VERSION);
			Version actual = new Version(ACTUAL_EF_VERSION);

			// A comparison of zero means the versions are equal, so an exact match passes. For
			// example, an actual version equal to MINIMUN_GEIGER_EF_VERSION returns true, while
			// one that differs only by a lower build number returns false.
			var versionComparison = actual.CompareTo(minimum);
			if (versionComparison > 0 || versionComparison == 0)
			{
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// A timeout of zero means no timeout is enforced. Any other value, including a negative
		/// one, counts as enforced.
		/// </summary>
		public static bool EnforceUserSessionTimeout()
		{
			return APP_SESSION_TIMEOUT != 0;
		}

		/// <summary>
		/// Expired only when a login time exists, the timeout is non-zero and the elapsed
		/// fractional minutes exceed the timeout. For example, with a timeout of 30, a login 30.5
		/// minutes ago gives true, while exactly 30.0 minutes gives false because the comparison is
		/// strict.
		/// </summary>
		public static bool UserSessionExpired()
		{
			if (!APP_LOGIN_TIME.HasValue)
			{
				return false;
			}
			if (APP_SESSION_TIMEOUT == 0)
			{
				return false;
			}
			return (DateTime.Now - APP_LOGIN_TIME.Value).TotalMinutes > APP_SESSION_TIMEOUT;
		}

		/// <summary>
		/// Rounds the remaining minutes up and clamps the result at zero. For example, a timeout of
		/// 30 with 12.4 minutes elapsed gives ceil(17.6) = 18. Unlike UserSessionExpired, it does
		/// not treat a zero timeout specially, so with timeout 0 it returns 0 once any time has
		/// passed.
		/// </summary>
		public static double MinutesRemainingInSession()
		{
			if (!APP_LOGIN_TIME.HasValue)
			{
				return 0;
			}
			double timeRemaining = Math.Ceiling(APP_SESSION_TIMEOUT - (DateTime.Now - APP_LOGIN_TIME.Value).TotalMinutes);
			if (timeRemaining > 0)
			{
				return timeRemaining;
			}
			return 0;
		}
	}
}
