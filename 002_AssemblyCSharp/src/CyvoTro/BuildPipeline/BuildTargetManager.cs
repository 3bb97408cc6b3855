/*
 * Defines closed sets of build options (stores, platforms, build types, ad providers, payment
 * providers and game services) as sealed classes whose only instances are their static readonly
 * fields. Each option pairs a display name with a scripting define symbol. The DefineSymbol setter
 * prepends the class's prefix, so the value it stores is already the full symbol. BuildPlatform
 * ties each platform to the stores it can ship to, and most classes expose an array of all their
 * options. The private backing fields carry SerializeField so Unity can save a chosen option
 * together with its name and symbol.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CyvoTro.BuildPipeline {
    #region Build Store
    /// <summary>
    /// Class for Usage Of Different Stores Streams ...
    /// </summary>
    [System.Serializable]
    public sealed class BuildStore {

        /// <summary>
        /// Private, so the static fields below are the only BuildStore instances that code can
        /// create with new.
        /// </summary>
        private BuildStore() {
        }

        #region Store Types 
        /// <summary>
        /// Must stay above the instances. Static initializers run in textual order, and if this
        /// came later each setter would see null and store only the bare word, such as PLAYSTORE
        /// instead of STORE_PLAYSTORE.
        /// </summary>
        public static readonly string DefinePrefix = "STORE_";

        public static readonly BuildStore AppStore = new BuildStore() {
            Name = "App Store",
            DefineSymbol = "APPSTORE"
        };

        /// <summary>
        /// The object initializer goes through the setter, so DefineSymbol ends up as
        /// STORE_PLAYSTORE.
        /// </summary>
        public static readonly BuildStore PlayStore = new BuildStore() {
            Name = "Google Play Store",
            DefineSymbol = "PLAYSTORE"
        };

        public static readonly BuildStore Amazon = new BuildStore() {
            Name = "Amazon Appstore",
            DefineSymbol = "AMAZON"
        };

        public static readonly BuildStore Opera = new BuildStore() {
            Name = "Opera Mobile Store",
            DefineSymbol = "OPERA"
        };

        public static readonly BuildStore AppBazaar = new BuildStore() {
            Name = "App Bazaar",
            DefineSymbol = "APPBAZAAR"
        };

        public static readonly BuildStore Syska = new BuildStore() {
            Name = "Syska",
            DefineSymbol = "SYSKA"
        };

        public static readonly BuildStore AppsDaily = new BuildStore() {
            Name = "Apps Daily",
            DefineSymbol = "APPSDAILY"
        };

        public static readonly BuildStore SpeedFetch = new BuildStore() {
            Name = "Speed Fetch",
            DefineSymbol = "SPEEDFETCH"
        };

        public static readonly BuildStore Disney = new BuildStore() {
            Name = "Disney",
            DefineSymbol = "DISNEY"
        };

        /// <summary>
        /// The word starts with a digit, and the prefix turns it into STORE_9GAMES, which is a
        /// valid identifier for a define.
        /// </summary>
        public static readonly BuildStore NineGames = new BuildStore() {
            Name = "9 Games",
            DefineSymbol = "9GAMES"
        };
        public static readonly BuildStore Vodafone = new BuildStore() {
            Name = "Vodafone",
            DefineSymbol = "VODAFONE"
        };

        public static readonly BuildStore Cygnus = new BuildStore() {
            Name = "Cygnus",
            DefineSymbol = "CYGNUS"
        };

        public static readonly BuildStore OpenMobile = new BuildStore() {
            Name = "OpenMobile",
            DefineSymbol = "OPENMOBILE"
        };

        public static readonly BuildStore WinPhone8 = new BuildStore() {
            Name = "Windows Phone Store",
            DefineSymbol = "WINPHONE8"
        };

        public static readonly BuildStore WinStore = new BuildStore() {
            Name = "Windows Store",
            DefineSymbol = "WINSTORE"
        };

        public static readonly BuildStore GetJar = new BuildStore() {
            Name = "Get Jar",
            DefineSymbol = "GETJAR"
        };

        public static readonly BuildStore SlideMe = new BuildStore() {
            Name = "Slide Me",
            DefineSymbol = "SLIDEME"
        };

        public static readonly BuildStore MobanGo = new BuildStore() {
            Name = "Moban Go",
            DefineSymbol = "MOBANGO"
        };
        /// <summary>
        /// Kept apart from Amazon above: the two symbols differ (STORE_AMAZONSTORE and
        /// STORE_AMAZON), so each can be chosen and tested on its own.
        /// </summary>
        public static readonly BuildStore AmazonStore = new BuildStore() {
            Name = "Amazon",
            DefineSymbol = "AMAZONSTORE"
        };
        public static readonly BuildStore TelenorPakistan = new BuildStore() {
            Name = "Telenor Pakistan",
            DefineSymbol = "TELENORPAKISTAN"
        };
        /// <summary>
        /// DefineSymbol is never set, so it stays null and adds no STORE_ symbol.
        /// </summary>
        public static readonly BuildStore Unknown = new BuildStore() {
            Name = "Unknown",

        };
        #endregion


        /// <summary>
        /// Unity writes this field directly when it deserializes, bypassing the setter, so a loaded
        /// symbol does not get the prefix twice.
        /// </summary>
        [SerializeField]
        private string _Name;
        /// <summary>
        /// The Name.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        [SerializeField]
        private string _DefineSymbol;
        /// <summary>
        /// The Define Symbol such as STORE_PLAYSTORE
        /// </summary>
        public string DefineSymbol
        {
            get { return _DefineSymbol; }
            // Takes the bare word and stores prefix plus word. Assigning the getter's result back
            // would double the prefix, for example STORE_STORE_PLAYSTORE.
            set { _DefineSymbol = DefinePrefix + value; }
        }




    }
    #endregion

    #region Build Platform
    [System.Serializable]
    public sealed class BuildPlatform
    {

        /// <summary>
        /// Private, so only the platforms below exist.
        /// </summary>
        private BuildPlatform() {
        }

        #region Platform Types
        /// <summary>
        /// Each store appears in exactly one platform list: AppStore here, seventeen stores under
        /// Android, the two Windows stores under WinRT, and Unknown under Unknown.
        /// </summary>
        public static readonly BuildPlatform iOS = new BuildPlatform() {
            Name = "Apple iOS", Stores = new List<BuildStore>() { BuildStore.AppStore }
        };

        /// <summary>
        /// Reading BuildStore fields here triggers BuildStore's static initialization first, so
        /// none of these list entries is null.
        /// </summary>
        public static readonly BuildPlatform Android = new BuildPlatform() {
            Name = "Google Android",
            Stores = new List<BuildStore>() { 
				BuildStore.PlayStore, 
				BuildStore.Amazon, 
				BuildStore.Opera, 
				BuildStore.AppBazaar,
				BuildStore.Syska,
                BuildStore.AmazonStore,
                BuildStore.TelenorPakistan,
				BuildStore.MobanGo, 
				BuildStore.SlideMe,
				BuildStore.AppsDaily,
				BuildStore.SpeedFetch,
				BuildStore.Disney,
				BuildStore.NineGames,
				BuildStore.Vodafone,
				BuildStore.GetJar,
				BuildStore.Cygnus,
				BuildStore.OpenMobile,
				
			}
        };

        public static readonly BuildPlatform WinRT = new BuildPlatform() {
            Name = "Windows RT", Stores = new List<BuildStore>() { BuildStore.WinStore, BuildStore.WinPhone8 }
        };

        /// <summary>
        /// Holds BuildStore.Unknown, whose symbol is null.
        /// </summary>
        public static readonly BuildPlatform Unknown = new BuildPlatform() {
            Name = "Unknown", Stores = new List<BuildStore>() { BuildStore.Unknown }
        };

        /// <summary>
        /// All platforms.
        /// </summary>
        public static readonly BuildPlatform[] AllPlatforms = new BuildPlatform[] {
			BuildPlatform.iOS, BuildPlatform.Android, BuildPlatform.WinRT, BuildPlatform.Unknown
		};

        #endregion

        [SerializeField]
        private string _Name;
        /// <summary>
        /// The Name.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// These lists are mutable and reached through shared static fields, so changing a
        /// platform's Stores changes it for every reader.
        /// </summary>
        [SerializeField]
        private List<BuildStore> _Stores;
        /// <summary>
        /// Development Stores
        /// </summary>
        public List<BuildStore> Stores
        {
            get { return _Stores; }
            set { _Stores = value; }
        }
    }

    #endregion 

    #region Build Type
    /// <summary>
    /// Class for Usage of Different Types of Builds
    /// </summary>
    [System.Serializable]
    public sealed class BuildType
    {

        /// <summary>
        /// Private, so the build types below are the only instances.
        /// </summary>
        private BuildType() {
        }

        #region Build Type Constant
        /// <summary>
        /// Same ordering rule as BuildStore.DefinePrefix: it must be initialized before the
        /// instances below call the setter.
        /// </summary>
        public static readonly string DefinePrefix = "TYPE_";

        /// <summary>
        /// Gives TYPE_FREE; Description is plain display text and gets no prefix.
        /// </summary>
        public static readonly BuildType Free = new BuildType() {

            Name = "Free",
            Description = "ADS & NO IAP ",
            DefineSymbol = "FREE"
        };

        public static readonly BuildType Fremium = new BuildType() {

            Name = "Fremium",
            Description = "ADS & IAP",
            DefineSymbol = "FREMIUM"
        };

        public static readonly BuildType Paid = new BuildType() {

            Name = "Paid",
            Description = "NO ADS & NO IAP",
            DefineSymbol = "PAID"
        };
        public static readonly BuildType Premium = new BuildType() {

            Name = "Premium",
            Description = "IAP & NO ADS",
            DefineSymbol = "PREMIUM"
        };
        public static readonly BuildType Trial = new BuildType() {

            Name = "Trial",
            Description = "With limited content only",
            DefineSymbol = "TRIAL"
        };

        public static readonly BuildType TrialWithFull = new BuildType() {

            Name = "Trial with Full",
            Description = "Convertible to full with in-app purchases",
            DefineSymbol = "TRIALWITHFULL"
        };

        /// <summary>
        /// Has no DefineSymbol, so choosing None defines no TYPE_ symbol.
        /// </summary>
        public static readonly BuildType None = new BuildType() {
            Name = "None",
            Description = "Freebee, you are the boss!"
        };

        /// <summary>
        /// None comes last in this array, while the mediation classes put None first.
        /// </summary>
        public static readonly BuildType[] AllTypes = new BuildType[] {
			BuildType.Free, BuildType.Fremium, BuildType.Paid, BuildType.Premium, BuildType.Trial, BuildType.TrialWithFull, BuildType.None
		};


        #endregion


        [SerializeField]
        private string _Name;
        /// <summary>
        /// The Name.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        [SerializeField]
        private string _Description;
        /// <summary>
        /// The Description.
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        [SerializeField]
        private string _DefineSymbol;
        /// <summary>
        /// The Define Symbol such as TYPE_FREE
        /// </summary>
        public string DefineSymbol
        {
            get { return _DefineSymbol; }
            // Same prefixing as BuildStore, so TRIAL becomes TYPE_TRIAL.
            set { _DefineSymbol = DefinePrefix + value; }
        }

    }
    #endregion

    #region Ads Mediation
    /// <summary>
    /// Class for adding mulitple ads with your builds, such as ADS_ADMOFI, ADS_HEYZAP, ADS_ADMARVEL etc
    /// </summary>
    [System.Serializable]
    public sealed class AdsMediation
    {

        private AdsMediation()
        {
        }

        #region Ad Mediation
        /// <summary>
        /// Declared before the instances for the same reason as BuildStore.DefinePrefix.
        /// </summary>
        public static readonly string DefinePrefix = "ADS_";

        /// <summary>
        /// Yields ADS_ADMOFI.
        /// </summary>
        public static readonly AdsMediation AdMofi = new AdsMediation()
        {

            Name = "AdMofi",
            DefineSymbol = "ADMOFI"
        };
        public static readonly AdsMediation HeyZap = new AdsMediation()
        {

            Name = "HeyZap",
            DefineSymbol = "HEYZAP"
        };

        public static readonly AdsMediation Admarvel = new AdsMediation()
        {

            Name = "Admarvel",
            DefineSymbol = "ADMARVEL"
        };

        /// <summary>
        /// Has no symbol, so this option adds no ADS_ define.
        /// </summary>
        public static readonly AdsMediation None = new AdsMediation()
        {
            Name = "None"
        };

        public static readonly AdsMediation[] AllTypes = new AdsMediation[] { None, AdMofi, HeyZap, Admarvel };

        #endregion

        [SerializeField]
        private string _Name;
        /// <summary>
        /// The Name.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }


        [SerializeField]
        private string _DefineSymbol;
        /// <summary>
        /// The Define Symbol such as ADS_ADMOFI
        /// </summary>
        public string DefineSymbol
        {
            get { return _DefineSymbol; }
            // For example, HEYZAP becomes ADS_HEYZAP.
            set { _DefineSymbol = DefinePrefix + value; }
        }
    }
    #endregion

    #region Payment Mediation
    /// <summary>
    /// Class for adding mulitple payment mediation with your builds, such as IAP_UNIBILL IAP_NINEGAME  etc
    /// </summary>
    [System.Serializable]
    public sealed class PaymentMediation
    {

        private PaymentMediation()
        {
        }

        #region Payment Mediations 
        /// <summary>
        /// Declared before the instances so their setters see it.
        /// </summary>
        public static readonly string DefinePrefix = "IAP_";

        /// <summary>
        /// Yields IAP_UNIBILL.
        /// </summary>
        public static readonly PaymentMediation UniBill = new PaymentMediation()
        {

            Name = "UniBill",
            DefineSymbol = "UNIBILL"
        };
        public static readonly PaymentMediation NineGame = new PaymentMediation()
        {

            Name = "NineGame",
            DefineSymbol = "NINEGAME"
        };

        /// <summary>
        /// Has no symbol, so this option adds no IAP_ define.
        /// </summary>
        public static readonly PaymentMediation None = new PaymentMediation()
        {
            Name = "None"
        };

        public static readonly PaymentMediation[] AllTypes = new PaymentMediation[] { None, UniBill, NineGame };

        #endregion

        [SerializeField]
        private string _Name;
        /// <summary>
        /// The Name.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        [SerializeField]
        private string _DefineSymbol;
        /// <summary>
        /// The Define Symbol such as IAP_UNIBILL
        /// </summary>
        public string DefineSymbol
        {
            get { return _DefineSymbol; }
            // For example, NINEGAME becomes IAP_NINEGAME.
            set { _DefineSymbol = DefinePrefix + value; }
        }
    }
    #endregion

    #region Game Services
    [System.Serializable]
    public sealed class GameServicesMediation
    {

        private GameServicesMediation() {
        }

        #region Game Services
        /// <summary>
        /// The prefix is used as spelled here, so GooglePlayGameServices yields GAMESEVICES_GPGS,
        /// and any code testing the define must match that spelling.
        /// </summary>
        public static readonly string DefinePrefix = "GAMESEVICES_";

        public static readonly GameServicesMediation GooglePlayGameServices = new GameServicesMediation() {

            Name = "GooglePlayGameServices",
            DefineSymbol = "GPGS"
        };
        public static readonly GameServicesMediation GameCenter = new GameServicesMediation() {

            Name = "GameCenter",
            DefineSymbol = "GAMECENTER"
        };

        /// <summary>
        /// Has no symbol, so selecting None defines nothing for game services.
        /// </summary>
        public static readonly GameServicesMediation None = new GameServicesMediation() {
            Name = "None"
        };

        public static readonly GameServicesMediation[] AllTypes = new GameServicesMediation[] {
			GameServicesMediation.None, 			 
            GameServicesMediation.GooglePlayGameServices, 
            GameServicesMediation.GameCenter
		};

        #endregion

        [SerializeField]
        private string _Name;
        /// <summary>
        /// The Name.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        [SerializeField]
        private string _DefineSymbol;
        /// <summary>
        /// The Define Symbol such as GAMESEVICES_GPGS 
        /// </summary>
        public string DefineSymbol
        {
            get { return _DefineSymbol; }
            // For example, GAMECENTER becomes GAMESEVICES_GAMECENTER.
            set { _DefineSymbol = DefinePrefix + value; }
        }
    }
    #endregion
}
