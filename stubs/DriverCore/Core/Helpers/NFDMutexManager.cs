// Stand-in for the fiscal register core (instance locks part): keeps one copy of the program per
// KKM, and one copy without an initialized KKM. A named Mutex under Mono is private to its process,
// so each lock is a locked file named after it in the temp folder, which other processes see.
using System;
using System.IO;
using System.Linq;
using com.aldalin.neofiscaldriver.FRCore.Classes.DataBase;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities;

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Helpers.Mutexes
{
    public enum NFDMutexObtainError
    {
        NO_ERROR,
        OTHER_COPY_WITH_SAME_KKM,
        OTHER_COPIES_WITHOUT_KKM_INIT
    }

    // One lock is held at a time: taking one releases the other.
    public static class NFDMutexManager
    {
        private static readonly object Sync = new object();
        private static Func<string> baseMutexNameProvider;
        private static string heldName;
        private static FileStream heldFile;

        // The KKM read from the fiscal memory by ObtainStartupMutex (null when not initialized).
        public static KKMInfo KkmInfo { get; private set; }

        public static void AssignBaseMutexNameProvider(Func<string> provider)
        {
            baseMutexNameProvider = provider;
        }

        // Takes the lock of the stored KKM, or the not-initialized lock when there is none.
        public static NFDMutexObtainError ObtainStartupMutex()
        {
            KkmInfo = DbContext.Filter<KKMInfo>().SingleOrDefault();
            return KkmInfo != null ? ObtainInitializedMutex(KkmInfo.RNM) : ObtainNotInitializedMutex();
        }

        public static NFDMutexObtainError ObtainNotInitializedMutex()
        {
            return Obtain(baseMutexNameProvider() + "_NOT_INITIALIZED", NFDMutexObtainError.OTHER_COPIES_WITHOUT_KKM_INIT);
        }

        public static NFDMutexObtainError ObtainInitializedMutex(string rnm)
        {
            return Obtain(baseMutexNameProvider() + "_" + rnm, NFDMutexObtainError.OTHER_COPY_WITH_SAME_KKM);
        }

        // On a refusal the lock held before is kept.
        private static NFDMutexObtainError Obtain(string name, NFDMutexObtainError refusal)
        {
            lock (Sync)
            {
                if (name == heldName)
                    return NFDMutexObtainError.NO_ERROR;

                var fileName = new string(name.Select(x => Path.GetInvalidFileNameChars().Contains(x) || x == '\\' ? '_' : x).ToArray()) + ".lock";
                var file = new FileStream(Path.Combine(Path.GetTempPath(), fileName), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                try
                {
                    file.Lock(0, 1);
                }
                catch (IOException)
                {
                    file.Dispose();
                    return refusal;
                }

                if (heldFile != null)
                    heldFile.Dispose();
                heldName = name;
                heldFile = file;
                return NFDMutexObtainError.NO_ERROR;
            }
        }
    }
}
