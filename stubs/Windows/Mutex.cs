// Stand-in for the Windows named mutex that Main uses to refuse a second instance. Mono keeps a
// named mutex inside its own process, so a second process would never see the first. This class
// lies in the program's namespace, so FormMain's "Mutex" names it; the name stands for a lock on
// a file in the temporary folder, held until it is released or the process ends.
using System.IO;

namespace Galbezo.Cherry
{
    public class Mutex
    {
        private readonly FileStream _file;

        public Mutex(bool initiallyOwned, string name)
        {
            _file = new FileStream(Path.Combine(Path.GetTempPath(), name + ".mutex"),
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
        }

        public bool WaitOne(int millisecondsTimeout, bool exitContext)
        {
            // Only an immediate answer is asked for (WaitOne(0, false)).
            try
            {
                _file.Lock(0, 1);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public void ReleaseMutex()
        {
            _file.Unlock(0, 1);
        }
    }
}
