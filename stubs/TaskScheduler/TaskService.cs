// Stand-in for the TaskScheduler library (Microsoft.Win32.TaskScheduler), which talks to the
// Task Scheduler of a remote Windows computer. Here the computer is the stand-in of
// stubs/WindowsComputer: an unknown host does not answer, a task runs by starting its command in
// the computer's process list, and tasks live as long as this process. Only the members that the
// service calls are here.
using StandIn.Windows;

namespace Microsoft.Win32.TaskScheduler;

public enum TaskCreation
{
    Create = 2,
    Update = 4,
    Disable = 8,
    DontAddPrincipalAce = 16,
    IgnoreRegistrationTriggers = 32,
    CreateOrUpdate = 6,
}

public enum TaskLogonType
{
    None = 0,
    Password = 1,
    S4U = 2,
    InteractiveToken = 3,
    Group = 4,
    ServiceAccount = 5,
    InteractiveTokenOrPassword = 6,
}

public abstract class Action
{
}

public class ExecAction : Action
{
    public ExecAction(string path, string arguments = null, string workingDirectory = null)
    {
        Path = path;
        Arguments = arguments;
        WorkingDirectory = workingDirectory;
    }

    public string Path { get; set; }
    public string Arguments { get; set; }
    public string WorkingDirectory { get; set; }
}

public class ActionCollection
{
    private readonly List<Action> items = new();

    public Action Add(Action action)
    {
        items.Add(action);
        return action;
    }

    internal IEnumerable<Action> Items => items;
}

public class TaskSettings
{
    public bool DisallowStartIfOnBatteries { get; set; } = true;
    public bool StopIfGoingOnBatteries { get; set; } = true;
}

public class TaskRegistrationInfo
{
    public string Description { get; set; }
}

public class TaskDefinition : IDisposable
{
    internal TaskDefinition() { }

    public ActionCollection Actions { get; } = new();
    public TaskSettings Settings { get; } = new();
    public TaskRegistrationInfo RegistrationInfo { get; } = new();

    public void Dispose()
    {
    }
}

public class Task : IDisposable
{
    private readonly StandInComputer computer;
    private readonly StandInTask task;

    internal Task(StandInComputer computer, StandInTask task)
    {
        this.computer = computer;
        this.task = task;
    }

    public string Name => task.Name;

    public DateTime LastRunTime => task.LastRunTime;

    public int LastTaskResult => task.LastTaskResult;

    /// <summary>
    /// Starts the task's command on the computer. The last result is the program's exit code
    /// once it has ended, SCHED_S_TASK_RUNNING while it runs.
    /// </summary>
    public void Run(params string[] parameters)
    {
        var exitCode = string.IsNullOrWhiteSpace(task.Command) ? 0 : computer.StartProcess(task.Command).ExitCode;
        task.LastRunTime = DateTime.Now;
        task.LastTaskResult = exitCode ?? 0x41301;
    }

    public void Dispose()
    {
    }
}

public class TaskCollection
{
    private readonly TaskService service;

    internal TaskCollection(TaskService service)
    {
        this.service = service;
    }

    public bool Exists(string taskName) => service.Computer.GetTask(taskName) != null;
}

public class TaskFolder
{
    private readonly TaskService service;

    internal TaskFolder(TaskService service)
    {
        this.service = service;
        Tasks = new TaskCollection(service);
    }

    public TaskCollection Tasks { get; }

    public Task RegisterTaskDefinition(string path, TaskDefinition definition, TaskCreation createType, string userId,
        string password = null, TaskLogonType logonType = TaskLogonType.S4U, string sddl = null)
    {
        var existing = service.Computer.GetTask(path);
        if (existing != null && (createType & TaskCreation.Update) == 0)
            throw new System.Runtime.InteropServices.COMException("Cannot create a file when that file already exists. (Exception from HRESULT: 0x800700B7)", unchecked((int)0x800700B7));
        var exec = definition.Actions.Items.OfType<ExecAction>().FirstOrDefault();
        var task = new StandInTask
        {
            Name = path,
            Description = definition.RegistrationInfo.Description ?? string.Empty,
            Command = exec == null ? string.Empty : (exec.Path + " " + exec.Arguments).Trim(),
        };
        service.Computer.PutTask(task);
        return new Task(service.Computer, task);
    }

    public void DeleteTask(string name, bool exceptionOnNotExists = true)
    {
        if (!service.Computer.DeleteTask(name) && exceptionOnNotExists)
            throw new FileNotFoundException("The system cannot find the file specified. (Exception from HRESULT: 0x80070002)");
    }
}

public class TaskService : IDisposable
{
    /// <summary>
    /// Connects to the Task Scheduler of targetServer: an unknown host gives the RPC-unavailable
    /// COMException, refused credentials an UnauthorizedAccessException. Without a user name the
    /// caller's (impersonated) account is used.
    /// </summary>
    public TaskService(string targetServer = null, string userName = null, string accountDomain = null, string password = null, bool forceV1 = false)
    {
        Computer = StandInComputer.Reach(string.IsNullOrEmpty(targetServer) ? "." : targetServer);
        Computer.Logon(string.IsNullOrEmpty(userName) ? userName : string.IsNullOrEmpty(accountDomain) ? userName : accountDomain + "\\" + userName, password);
        RootFolder = new TaskFolder(this);
    }

    internal StandInComputer Computer { get; }

    public TaskFolder RootFolder { get; }

    public TaskDefinition NewTask() => new();

    public Task GetTask(string taskPath)
    {
        var t = Computer.GetTask(taskPath);
        return t == null ? null : new Task(Computer, t);
    }

    public void Dispose()
    {
    }
}
