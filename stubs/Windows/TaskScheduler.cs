// Stand-in for the COM type library of the Windows Task Scheduler (taskschd.dll), which does not
// exist off Windows. Only the members FormConfig calls; enum values as in that type library.
// Tasks are kept on disk below LocalApplicationData/TaskScheduler: one directory per task folder,
// one file per task holding the action's path and whether the task is enabled.
using System;
using System.IO;

namespace TaskScheduler
{
    public enum _TASK_RUNLEVEL
    {
        TASK_RUNLEVEL_HIGHEST = 1
    }

    public enum _TASK_TRIGGER_TYPE2
    {
        TASK_TRIGGER_LOGON = 9
    }

    public enum _TASK_ACTION_TYPE
    {
        TASK_ACTION_EXEC = 0
    }

    public enum _TASK_CREATION
    {
        TASK_CREATE_OR_UPDATE = 6
    }

    public enum _TASK_LOGON_TYPE
    {
        TASK_LOGON_INTERACTIVE_TOKEN = 3
    }

    public interface ITaskService
    {
        void Connect(object serverName, object user, object domain, object password);
        ITaskFolder GetFolder(string path);
        ITaskDefinition NewTask(uint flags);
    }

    public interface ITaskFolder
    {
        ITaskFolder GetFolder(string path);
        ITaskFolder CreateFolder(string subFolderName, object sddl);
        IRegisteredTask GetTask(string path);
        void DeleteTask(string name, int flags);
        IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags,
            object userId, object password, _TASK_LOGON_TYPE logonType, object sddl);
    }

    public interface IRegisteredTask
    {
        bool Enabled { get; }
    }

    public interface IRegistrationInfo
    {
        string Author { get; set; }
        string Date { get; set; }
    }

    public interface IPrincipal
    {
        _TASK_RUNLEVEL RunLevel { get; set; }
    }

    public interface ITaskSettings
    {
        bool DisallowStartIfOnBatteries { get; set; }
        bool AllowHardTerminate { get; set; }
        bool StartWhenAvailable { get; set; }
        string ExecutionTimeLimit { get; set; }
    }

    public interface ITrigger
    {
    }

    public interface ITriggerCollection
    {
        ITrigger Create(_TASK_TRIGGER_TYPE2 type);
    }

    public interface IAction
    {
    }

    public interface IExecAction : IAction
    {
        string Path { get; set; }
    }

    public interface IActionCollection
    {
        IAction Create(_TASK_ACTION_TYPE type);
    }

    public interface ITaskDefinition
    {
        IRegistrationInfo RegistrationInfo { get; }
        IPrincipal Principal { get; }
        ITaskSettings Settings { get; }
        ITriggerCollection Triggers { get; }
        IActionCollection Actions { get; }
    }

    public class TaskSchedulerClass : ITaskService
    {
        private static string Root
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskScheduler");
            }
        }

        public void Connect(object serverName, object user, object domain, object password)
        {
            // Only the local machine is served; there is nothing to connect to.
            Directory.CreateDirectory(Root);
        }

        public ITaskFolder GetFolder(string path)
        {
            return new TaskFolder(Root).GetFolder(path);
        }

        public ITaskDefinition NewTask(uint flags)
        {
            return new TaskDefinition();
        }
    }

    internal class TaskFolder : ITaskFolder
    {
        private readonly string _directory;

        public TaskFolder(string directory)
        {
            _directory = directory;
        }

        private string Combine(string path)
        {
            // Task Scheduler paths use backslashes; a leading one is taken from the root folder.
            string relative = path.Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
            return relative == "" ? _directory : Path.Combine(_directory, relative);
        }

        public ITaskFolder GetFolder(string path)
        {
            string directory = Combine(path);
            if (!Directory.Exists(directory))
            {
                throw new DirectoryNotFoundException(path);
            }
            return new TaskFolder(directory);
        }

        /// <summary>
        /// Here an existing folder is just reused. The real Task Scheduler's CreateFolder fails
        /// when the folder already exists.
        /// </summary>
        public ITaskFolder CreateFolder(string subFolderName, object sddl)
        {
            string directory = Combine(subFolderName);
            Directory.CreateDirectory(directory);
            return new TaskFolder(directory);
        }

        public IRegisteredTask GetTask(string path)
        {
            string file = Combine(path);
            if (!File.Exists(file))
            {
                throw new FileNotFoundException(path, file);
            }
            return new RegisteredTask(bool.Parse(File.ReadAllLines(file)[1]));
        }

        public void DeleteTask(string name, int flags)
        {
            string file = Combine(name);
            if (!File.Exists(file))
            {
                throw new FileNotFoundException(name, file);
            }
            File.Delete(file);
        }

        /// <summary>
        /// Only the exec action's path is kept, with the task marked enabled. Triggers, settings,
        /// principal, registration info, flags, user and logon type are all dropped, where the real
        /// service stores the whole definition.
        /// </summary>
        public IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags,
            object userId, object password, _TASK_LOGON_TYPE logonType, object sddl)
        {
            string action = ((IExecAction)definition).Path;
            File.WriteAllLines(Combine(path), new string[] { action, bool.TrueString });
            return new RegisteredTask(true);
        }
    }

    internal class RegisteredTask : IRegisteredTask
    {
        public RegisteredTask(bool enabled)
        {
            Enabled = enabled;
        }

        public bool Enabled { get; private set; }
    }

    internal class TaskDefinition : ITaskDefinition, IRegistrationInfo, IPrincipal, ITaskSettings,
        ITriggerCollection, IActionCollection, ITrigger, IExecAction
    {
        public IRegistrationInfo RegistrationInfo { get { return this; } }
        public IPrincipal Principal { get { return this; } }
        public ITaskSettings Settings { get { return this; } }
        public ITriggerCollection Triggers { get { return this; } }
        public IActionCollection Actions { get { return this; } }

        public string Author { get; set; }
        public string Date { get; set; }
        public _TASK_RUNLEVEL RunLevel { get; set; }
        public bool DisallowStartIfOnBatteries { get; set; }
        public bool AllowHardTerminate { get; set; }
        public bool StartWhenAvailable { get; set; }
        public string ExecutionTimeLimit { get; set; }

        /// <summary>
        /// No trigger is kept; the definition itself is returned. The real collection adds a new
        /// trigger each time.
        /// </summary>
        public ITrigger Create(_TASK_TRIGGER_TYPE2 type)
        {
            return this;
        }

        public IAction Create(_TASK_ACTION_TYPE type)
        {
            return this;
        }

        public string Path { get; set; }
    }
}
