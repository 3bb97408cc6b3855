/*
 * Builds the per-game folder layout under Application.persistentDataPath and creates its folders.
 * EnsureLocalStructure computes every path once, on its first call, and then creates the torlara,
 * hermes, prophet and artemis folders. The path fields stay null until that first call. The stub
 * server folder path is computed here but not created.
 */
using UnityEngine;

namespace Torlara.DataAccess
{
    internal class LocalPaths
    {
        //allocation areas on the mobile device
        public static string mainDirectory;
        public static string torlaraDirectory;
        public static string hermesDirectory;
        public static string prophetDirectory;
        public static string artemisDirectory;
        public static string stubServerDirectory;

        #region PATHS WITH FILES
        //these paths point to .txt files
        public static string dataPath;
        public static string logPath;
        public static string berkleyPath;

        #endregion

        /// <summary>
        /// !Path arrangements must be done after Application.persistentDataPath is called!
        /// It is supposedly called before Awake()
        /// </summary>
        static bool isInit;

        /// <summary>
        /// Paths are fixed by the first gameID passed; later calls with another gameID keep the
        /// first layout and only re-create missing folders.
        /// </summary>
        public static void EnsureLocalStructure(string gameID)
        {
            if( !isInit )
            {
                Init(gameID);
            }

            EnsureDirectory(torlaraDirectory);
            EnsureDirectory(hermesDirectory);
            EnsureDirectory(prophetDirectory);
            EnsureDirectory(artemisDirectory);
        }

        private static void EnsureDirectory(string directoryPath)
        {
            // CreateDirectory also creates any missing parent folders.
            if (!System.IO.Directory.Exists(directoryPath))
            {
                System.IO.Directory.CreateDirectory(directoryPath);
            }
        }

        private static void Init(string gameID)
        {
            // For gameID g1 this gives dataPath as the persistent folder plus
            // /g1/torlara/prophet/g1.txt, and logPath as the persistent folder plus
            // /g1/torlara/logs.txt.
            mainDirectory = Application.persistentDataPath + "/";
            torlaraDirectory = mainDirectory + gameID + "/torlara/";
            hermesDirectory = torlaraDirectory + "hermes/";
            prophetDirectory = torlaraDirectory + "prophet/";
            artemisDirectory = torlaraDirectory + "artemis/";
            stubServerDirectory = torlaraDirectory + "stubServer/";
            
            #pragma warning disable
            dataPath = prophetDirectory + gameID + ".txt";
            logPath = torlaraDirectory + "logs.txt";
            berkleyPath = torlaraDirectory + "berkley.txt";
            #pragma warning restore

            isInit = true;
        }
    }
}
