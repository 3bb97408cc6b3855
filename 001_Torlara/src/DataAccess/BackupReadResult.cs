/*
 * Carries the outcome of reading the stored session backup as a scenario value plus the file's
 * lines. Success results hold content and the failure factories set content to null, so callers
 * check resultScenario before reading content.
 */
namespace Torlara.DataAccess
{
    internal enum BackupReadResultScenario
    {
        FileParsingSuccess, //File successfuly read or created/Unknown Error
        FileReadFailed,     //Cannot Read file
        FileNotFound,       //What's on the name
        FileCorrupted,      //File contents are wrong
    }

    internal class BackupReadResult
    {
        public BackupReadResultScenario resultScenario;
        public string[] content;

        public BackupReadResult(){}

        public static BackupReadResult CreateFrom(string content)
        {
            // A single string is wrapped in a one-element array so that content is an array for
            // every success result.
            BackupReadResult ret = new BackupReadResult();
            ret.resultScenario = BackupReadResultScenario.FileParsingSuccess;
            ret.content = new string[]{ content };
            return ret;
        }

        public static BackupReadResult CreateFrom(string[] content)
        {
            return new BackupReadResult()
            {
                resultScenario = BackupReadResultScenario.FileParsingSuccess,
                content = content
            };
        }

        /// <summary>
        /// The failure factories differ only in the scenario they set.
        /// </summary>
        public static BackupReadResult ReadFailure()
        {
            return new BackupReadResult()
            {
                content = null,
                resultScenario = BackupReadResultScenario.FileReadFailed
            };
        }

        public static BackupReadResult FileNotFound()
        {
            return new BackupReadResult()
            {
                content = null,
                resultScenario = BackupReadResultScenario.FileNotFound
            };
        }

        public static BackupReadResult FileCorrupted()
        {
            return new BackupReadResult()
            {
                content = null,
                resultScenario = BackupReadResultScenario.FileCorrupted
            };
        }
    }
}
