/*
 * Runs remote deployment packages against assets. It polls a shared priority queue keyed by due
 * time and, for each package that is due, hands a worker task to the task handler. The worker
 * reads the package's result values from the target's registry through WMI StdRegProv. If no
 * Success value exists yet and fewer than 20 passes have run, the package is put back on both the
 * priority queue and the process list to be checked again Timeout/20 seconds later. Once a result
 * is read, or the pass count reaches 20, the worker deletes the scheduled task, rescans or shuts
 * down the asset, ends the deployment and writes the deployment log. The priority queue and the
 * process list each have their own lock object, and every access to either goes through the
 * matching lock, taken one at a time.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Security.Principal;
using System.Text;
using System.Threading;
using PrineMex.BL;
using PrineMex.BL.Deployment;
using PrineMex.Domain.Deployment;
using PrineMex.Logging;
using PrineMex.Utilities;
using PrineMex.Utilities.BaseClasses;
using PrineMex.Utilities.Data;
using PrineMex.Utilities.Strings;
using PrineMex;
using PrineMex.BaseClasses;
using PrineMex.Deployment;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32.TaskScheduler;
using ScanMethod = PrineMex.Utilities.BaseClasses.ScanMethod;
using Task = System.Threading.Tasks.Task;
using Monitor = System.Threading.Monitor;

/// <summary>
/// Stateless apart from the task handler; all shared deployment state lives in the queues reached
/// through IScanConfig.PackageDeploymentQueues.
/// </summary>
internal static class DeploymentWorker
{
    /// <summary>
    /// Resolved once, when the type is first used; every deployment worker task created by
    /// QueueDeployment is passed to this handler.
    /// </summary>
    private static readonly ITaskHandler ItaskHandler = DiContainer.GetInstance<ITaskHandler>();

    /// <summary>
    /// Runs until the shared process list is empty. Worker tasks re-add packages that still need
    /// polling, and that keeps the list non-empty. An exception is logged and not rethrown, and it
    /// ends the loop.
    /// </summary>
    public static async Task StartPackageQueueMonitor(IDB idb, IScanConfig iscanconfig, IDateTimeService idatetimeservice)
    {
        // Invariant culture keeps number and date text in logs and conversions independent of the
        // machine's regional settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        try
        {
            var queues = iscanconfig.PackageDeploymentQueues;
            int packageCount;
            // The count is read under the list's lock because worker tasks add to the list from
            // other threads.
            lock (queues.PackageProcessListLock)
            {
                packageCount = queues.PackageProcessList.Count;
            }

            // The monitor keeps polling the priority queue while the process list holds entries.
            // Sleeping 10 ms per pass avoids a busy spin between checks.
            while (packageCount > 0)
            {
                // Stays null when the queue has nothing to offer, so the HasValue check below
                // skips the pass.
                var next = default(System.Collections.Generic.KeyValuePair<long, DeploymentPackage>?);
                lock (queues.DeploymentProcessPriorityQueueLock)
                {
                    // Peek leaves the head in place, so an entry that is not yet due is simply
                    // looked at again on the next pass.
                    next = queues.DeploymentProcessPriorityQueue.Peek();
                }

                // Keys are tick counts of the database clock, the same clock used when a package
                // is requeued. For example, a key for 10:00:05 checked at 10:00:07 gives a
                // negative difference, so the entry is due.
                if (next.HasValue && next.Value.Key - idatetimeservice.GetDatabaseDateTime().Ticks <= 0L)
                {
                    lock (queues.DeploymentProcessPriorityQueueLock)
                    {
                        next = queues.DeploymentProcessPriorityQueue.Pop();
                    }

                    // A null package is dropped here; its entry has already been popped and is not
                    // requeued.
                    var package = next.Value.Value;
                    if (package != null)
                    {
                        Logger.LogSection(LogSection._1410_packages, LogLevel.Error, $"Guid: {package.Guid}  Name: {package.PackageName}  Asset: {package.ThisScanningAsset.AssetName}  " + $"Share path: {package.SharePath}  Active threads: {iscanconfig.DeploymentThreads}  Active loops: {package.Loops}");

                        // Removing the package before dispatch means the list holds only packages
                        // waiting in the queue; a worker that must poll again adds it back.
                        lock (queues.PackageProcessListLock)
                        {
                            if (queues.PackageProcessList.Contains(package))
                            {
                                queues.PackageProcessList.Remove(package);
                            }
                        }

                        // Dispatches the package; the actual WMI work happens later on the task
                        // handler's side, not on this loop.
                        QueueDeployment(idb, iscanconfig, idatetimeservice, package);
                    }
                }

                await Task.Delay(10);
                lock (queues.PackageProcessListLock)
                {
                    // Refreshed after every pass; the loop ends as soon as no package is waiting.
                    packageCount = queues.PackageProcessList.Count;
                }
            }
        }
        catch (Exception exception)
        {
            // Reaching here stops the monitor; entries left in the queue are not processed by this
            // call.
            Logger.LogSection(LogSection._1410_packages, LogLevel.Error, exception, "Deployment process: ");
        }
    }

    /// <summary>
    /// Wraps one worker run in an unstarted Task; starting it is left to the task handler.
    /// </summary>
    private static void QueueDeployment(IDB idb, IScanConfig iscanconfig, IDateTimeService idatetimeservice, DeploymentPackage package)
    {
        // The worker receives a new DeploymentPackage built from the popped one, and it is that
        // new instance which gets requeued on retry.
        var packageCopy = new DeploymentPackage(package);
        // Blocking on GetResult makes the Task complete only after the whole async worker has
        // finished.
        var task = new Task(() => RunDeploymentAsync(packageCopy, idb, iscanconfig, idatetimeservice).ConfigureAwait(false).GetAwaiter().GetResult());
        ItaskHandler.AddTask(task);
    }

    /// <summary>
    /// Performs one polling pass for a package. When the Success value exists, the result is
    /// recorded and the deployment is ended. When it is missing under 20 loops, the package is
    /// requeued. At 20 loops the remote executable is stopped and the run is recorded as a timeout.
    /// Any exception from the outer steps goes to DeploymentProcessErrorHandling.
    /// </summary>
    private static async Task RunDeploymentAsync(DeploymentPackage package, IDB idb, IScanConfig iscanconfig, IDateTimeService idatetimeservice)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        var deploymentlog = new DeploymentLogging();
        ManagementBaseObject inParams = null;
        ManagementBaseObject timeoutInParams = null;
        // -2 is kept when the registry has no Errorcode value; FailErrorMessageHandling treats -2
        // as "no return code".
        var errorcode = -2;
        var stringBuilderResult = new StringBuilder("Result: ");
        // Kept as object because it can later hold a string, an int or DBNull.Value before going
        // into the log.
        object laststepid = 0;
        // Becomes true only after the remote Success value parses to a non-zero number.
        var resultNoError = false;
        package.Version = string.Empty;

        try
        {
            Logger.LogSection(LogSection.Threads, LogLevel.Minimal, $"Start worker thread for assetID '{package.ThisScanningAsset.AssetID}'. Deployment thread counter: {iscanconfig.DeploymentThreads}");

            // Convert.ToInt32 throws on a non-numeric asset id, and that exception lands in the
            // outer catch.
            deploymentlog.AssetID = Convert.ToInt32(package.ThisScanningAsset.AssetID);
            deploymentlog.Errorcode = 0;
            deploymentlog.LastStepID = 0;
            deploymentlog.PackageID = package.PackageID;
            deploymentlog.TypeID = Convert.ToInt32(DeploymentConfig.Type.Deployment);
            deploymentlog.Servername = iscanconfig.ThisServer;
            deploymentlog.Ipaddress = package.ThisScanningAsset.IpAddress;
            deploymentlog.Guid = package.Guid;
            deploymentlog.Version = package.Version;
            // This initial text is what gets written when the first pass logs below.
            deploymentlog.Errormessage = $"Preliminary checks complete! Initializing. Credential: ({package.CredShowName}). ShareCredential: ({package.ShareUserName}).";
            deploymentlog.Success = true;
            deploymentlog.IsVisible = package.IsVisible;
            deploymentlog.PackageScheduleID = package.PackageScheduleID;
            deploymentlog.Executor = package.Executor;
            deploymentlog.ScheduleName = package.ScheduleName;
            deploymentlog.Destination = package.Destination;
            deploymentlog.RunMode = (int)package.ExecutionMode;

            // Did the package actually ever run?
            if (package.Loops < 1)
            {
                // Only the first pass, with Loops at 0, writes this initial record; later polling
                // passes skip it, so the database gets one initialization entry per run.
                Logger.LogSection(LogSection._1410_packages, LogLevel.Error, deploymentlog.Errormessage);
                DeploymentConfig.WriteDeploymentLog(deploymentlog, idb, idatetimeservice);
            }

            // Each package has its own key under HKLM, named by its Guid, where the remote run
            // leaves Success, Errorcode, LastStepID, Errormessage and Version.
            var regpath = $@"SOFTWARE\ralvorix\Remote Deployment\{package.Guid}";
            // StdRegProv lives in the root\default namespace. The scan destination is resolved
            // against this server before the UNC-style WMI path is built.
            using var mandisinit = new ManagementScopeDisposer(@"\\" + DeploymentConfig.ProcessScanDestination(package.ThisScanningAsset.ScanDestination, iscanconfig.ThisServer) + @"\root\default", package.ThisScanningAsset.WmiInfo.Options);

            var registryPath = new ManagementPath("StdRegProv");
            // Connecting here makes an unreachable or refused target throw at once. The outer
            // catch then retries or finalizes the package through DeploymentProcessErrorHandling.
            mandisinit.Scope.Connect();

            // The cimv2 scope is used only on the timeout path, to find and stop the deployment
            // process.
            using var manclassreginit = new ManagementScopeDisposer(@"\\" + DeploymentConfig.ProcessScanDestination(package.ThisScanningAsset.ScanDestination, iscanconfig.ThisServer) + @"\root\cimv2", package.ThisScanningAsset.WmiInfo.Options);

            // Retries are spaced Timeout/20 seconds apart, so 20 passes cover about the package
            // Timeout. For example, Timeout 600 gives 30-second gaps and a timeout after about 600
            // seconds.
            if (package.Loops < 20)
            {
                using (var registrytestconnectiontemp = new ManagementClass(mandisinit.Scope, registryPath, null))
                using (inParams = registrytestconnectiontemp.GetMethodParameters("GetStringValue"))
                {
                    // Every value of this package is read from HKLM under regpath; only sValueName
                    // changes between reads.
                    inParams["hDefKey"] = RegHive.KeyLocalMachine;
                    inParams["sSubKeyName"] = regpath;
                    inParams["sValueName"] = "Success";

                    object successString;
                    using (var outParam = registrytestconnectiontemp.InvokeMethod("GetStringValue", inParams, null))
                    {
                        // A missing value or an empty WMI result leaves successString null, which
                        // means the remote run has not finished.
                        successString = outParam?.Properties["sValue"]?.Value;
                    }

                    // The presence of the Success value is the sign that the remote run finished;
                    // its content decides success below.
                    if (successString != null)
                    {
                        try
                        {
                            try
                            {
                                // Success is stored as text. It is parsed to an int and then to a
                                // bool, so "0" means false and any other integer means true.
                                // Non-numeric text throws into the catch below.
                                resultNoError = Convert.ToBoolean(Convert.ToInt32(successString));

                                await Task.Delay(2000);

                                // Check the failure code of the process.
                                inParams["sValueName"] = "Errorcode";
                                // Keeps -2 when Errorcode is missing or blank; non-numeric text
                                // throws into the catch below.
                                errorcode = GetIntFromRegistry(registrytestconnectiontemp, inParams, errorcode);

                                // Get which step has an error, if any error is present.
                                inParams["sValueName"] = "LastStepID";
                                // Falls back to the current "0" when LastStepID is missing.
                                laststepid = GetStringFromRegistry(registrytestconnectiontemp, inParams, laststepid?.ToString());

                                // Get the error message of the failed process.
                                inParams["sValueName"] = "Errormessage";

                                // Read directly rather than through GetStringFromRegistry because
                                // the raw value object is handed to FailErrorMessageHandling.
                                using (var outParams2 = registrytestconnectiontemp.InvokeMethod("GetStringValue", inParams, null))
                                {
                                    var result = outParams2?.Properties["sValue"].Value;
                                    if (result != null)
                                    {
                                        // Skipped when no Errormessage value exists, which leaves
                                        // the result text as just "Result: ".
                                        FailErrorMessageHandling(package, errorcode, laststepid, stringBuilderResult, result, resultNoError);
                                    }
                                }

                                // Get version from registry and add it to the deploymentlog.
                                inParams["sValueName"] = "Version";
                                package.Version = GetStringFromRegistry(registrytestconnectiontemp, inParams, package.Version);

                                // Contains everything appended so far; later appends by task
                                // deletion or rescan go to deploymentlog.Errormessage instead.
                                var text = stringBuilderResult.ToString();

                                // Success needs both a true Success value and no "stop(failure)"
                                // marker in the text, compared case-insensitively.
                                deploymentlog.Success = !text.CaseInsensitiveContains("stop(failure)") & resultNoError;
                                // When the last step reached equals StepCount on a successful run,
                                // LastStepID is logged as DBNull, so no failing step is shown. For
                                // example, StepCount 3 and LastStepID "3" give DBNull.
                                if (Convert.ToInt32(laststepid) == package.StepCount & resultNoError)
                                {
                                    laststepid = DBNull.Value;
                                }

                                deploymentlog.Errorcode = errorcode;
                                deploymentlog.Errormessage = text;
                                deploymentlog.LastStepID = laststepid;
                                deploymentlog.Version = package.Version;

                                // The order matters: task deletion and rescan/shutdown may append
                                // to Errormessage, so the log is written last to include those
                                // notes.
                                DeletePackageDeploymentTask(package, deploymentlog);
                                RescanOrShutdownAsset(package, deploymentlog, idb, iscanconfig);

                                // Update the status of the package task.
                                DeploymentConfig.EndDeployment(package, idb, iscanconfig, idatetimeservice);

                                // Write the result to the DB.
                                DeploymentConfig.WriteDeploymentLog(deploymentlog, idb, idatetimeservice);
                            }
                            catch (Exception exception)
                            {
                                // The exception text becomes part of the message written to the
                                // deployment log below.
                                stringBuilderResult.Append(exception.Message);
                                Logger.LogSection(LogSection._1410_packages,
                                                  LogLevel.Error,
                                                  exception,
                                                  "Error getting the result from the asset.");

                                deploymentlog.Errorcode = errorcode;
                                deploymentlog.Success = resultNoError;
                                deploymentlog.Errormessage = stringBuilderResult.ToString();
                                // TryParse is used so that a non-numeric step id records DBNull
                                // instead of throwing again inside this handler.
                                deploymentlog.LastStepID = int.TryParse(laststepid?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var catchStepId) ? catchStepId : (object)DBNull.Value;
                                deploymentlog.Version = package.Version;

                                DeletePackageDeploymentTask(package, deploymentlog);
                                RescanOrShutdownAsset(package, deploymentlog, idb, iscanconfig);

                                // Update the status of the package task.
                                DeploymentConfig.EndDeployment(package, idb, iscanconfig, idatetimeservice);

                                // Write the result to the DB.
                                DeploymentConfig.WriteDeploymentLog(deploymentlog, idb, idatetimeservice);
                            }
                        }
                        finally
                        {
                            // Runs after the result has been recorded or the record attempt
                            // failed; the requeue path below does not reach it.
                            DeploymentConfig.ServiceReset(package, deploymentlog, iscanconfig);
                        }
                    }
                    else
                    {
                        // Put the package in the priority queue.
                        package.Loops++;

                        // The next check is due at database now plus Timeout/20 seconds; for
                        // example, Timeout 300 puts it 15 seconds ahead. Its tick count becomes
                        // the queue key compared by the monitor.
                        var date = idatetimeservice.GetDatabaseDateTime();
                        date = date.AddSeconds(package.Timeout / 20.0);
                        var taskDelay = date.Ticks;
                        var queues = iscanconfig.PackageDeploymentQueues;
                        var queueLock = queues.DeploymentProcessPriorityQueueLock;
                        var lockTaken = false;

                        try
                        {
                            // Passing lockTaken means Exit runs only when Enter actually acquired
                            // the lock.
                            Monitor.Enter(queueLock, ref lockTaken);
                            queues.DeploymentProcessPriorityQueue.Add(taskDelay, package);
                        }
                        finally
                        {
                            if (lockTaken)
                            {
                                Monitor.Exit(queueLock);
                            }
                        }

                        // The second lock is taken only after the first is released, so the two
                        // shared collections are never locked together here.
                        queueLock = queues.PackageProcessListLock;
                        lockTaken = false;
                        try
                        {
                            Monitor.Enter(queueLock, ref lockTaken);
                            // The Contains check keeps the package from appearing twice in the
                            // process list.
                            if (!queues.PackageProcessList.Contains(package))
                            {
                                queues.PackageProcessList.Add(package);
                            }
                        }
                        finally
                        {
                            if (lockTaken)
                            {
                                Monitor.Exit(queueLock);
                            }
                        }
                    }
                }
            }
            else
            {
                // Timeout path: the package never produced a Success value within 20 passes.
                try
                {
                    try
                    {
                        // The registry connection is rebuilt on the same root\default scope for
                        // the final reads.
                        registryPath = new ManagementPath("StdRegProv");
                        mandisinit.Scope.Connect();

                        using (var registrytestconnectiontemp = new ManagementClass(mandisinit.Scope, registryPath, null))
                        using (timeoutInParams = registrytestconnectiontemp.GetMethodParameters("GetStringValue"))
                        {
                            timeoutInParams["hDefKey"] = RegHive.KeyLocalMachine;
                            timeoutInParams["sSubKeyName"] = regpath;

                            // Get version from registry and add it to the deploymentlog.
                            timeoutInParams["sValueName"] = "Version";
                            package.Version = GetStringFromRegistry(registrytestconnectiontemp, timeoutInParams, package.Version);

                            // A failed LastStepID read is ignored so the executable is still
                            // stopped and the timeout is still logged with the previous step id.
                            try
                            {
                                timeoutInParams["sValueName"] = "LastStepID";
                                laststepid = GetStringFromRegistry(registrytestconnectiontemp, timeoutInParams, laststepid?.ToString());
                            }
                            catch
                            {
                                //Do nothing
                            }
                        }

                        // Appends the outcome of stopping the remote process, or the scheduled
                        // task's last result, to the result text.
                        StopDeploymentExecutableAfterTimout(manclassreginit.Scope, package, stringBuilderResult);

                        // -1 marks a timeout in the log, as opposed to the -2 used for "no return
                        // code".
                        deploymentlog.Errorcode = -1;
                        deploymentlog.Success = false;
                        deploymentlog.Errormessage = stringBuilderResult.ToString();
                        // A non-numeric step id throws here and is handled by the catch below,
                        // which parses with TryParse instead.
                        deploymentlog.LastStepID = Convert.ToInt32(laststepid);
                        deploymentlog.Version = package.Version;

                        DeletePackageDeploymentTask(package, deploymentlog);
                        RescanOrShutdownAsset(package, deploymentlog, idb, iscanconfig);

                        // Update the status of the package task.
                        DeploymentConfig.EndDeployment(package, idb, iscanconfig, idatetimeservice);

                        // Write the result to the DB.
                        DeploymentConfig.WriteDeploymentLog(deploymentlog, idb, idatetimeservice);
                    }
                    catch (Exception exception)
                    {
                        deploymentlog.Errorcode = -1;
                        deploymentlog.Success = false;
                        // This fixed message replaces whatever the result text had accumulated
                        // before the failure.
                        deploymentlog.Errormessage = $"Package timeout reached! Package probably did NOT execute correctly. Verification of deployment needed! Credential: ({package.CredShowName}). ShareCredential: ({package.ShareUserName}).";
                        deploymentlog.LastStepID = int.TryParse(laststepid?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var catchStepId) ? catchStepId : (object)DBNull.Value;
                        deploymentlog.Version = package.Version;

                        DeletePackageDeploymentTask(package, deploymentlog);
                        RescanOrShutdownAsset(package, deploymentlog, idb, iscanconfig);

                        // Update the status of the package task.
                        DeploymentConfig.EndDeployment(package, idb, iscanconfig, idatetimeservice);

                        // Write the result to the DB.
                        DeploymentConfig.WriteDeploymentLog(deploymentlog, idb, idatetimeservice);
                        // The exception is logged after the database record has been written.
                        Logger.LogSection(LogSection._1410_packages, LogLevel.Error, exception,
                                          "Error during exception of worker thread of package process: " + deploymentlog.Errormessage);
                    }
                }
                finally
                {
                    // Resets service state for the package whether the timeout was recorded
                    // normally or through the catch above.
                    DeploymentConfig.ServiceReset(package, deploymentlog, iscanconfig);
                }
            }
        }
        catch (Exception exception)
        {
            // Gathers the worker's state so the handler can either requeue the package or finalize
            // it as a timeout; errorcode and resultNoError carry whatever was read before the
            // failure.
            var context = new DeploymentContext
            {
                Package = package,
                Database = idb,
                ScanConfig = iscanconfig,
                DateTimeService = idatetimeservice,
                Exception = exception,
                DeploymentLog = deploymentlog,
                ErrorCode = errorcode,
                ResultNoError = resultNoError,
                LastStepID = laststepid,
                ConnectionPath = @"\\" + DeploymentConfig.ProcessScanDestination(package.ThisScanningAsset.ScanDestination, iscanconfig.ThisServer) + @"\root\cimv2",
                WmiOptions = package.ThisScanningAsset.WmiInfo.Options,
                StringBuilderResult = stringBuilderResult
            };
            DeploymentProcessErrorHandling(context);
        }
        finally
        {
            inParams?.Dispose();
            timeoutInParams?.Dispose();
            // Logged on every exit from the worker, including requeues and failures.
            Logger.LogSection(LogSection.Threads, LogLevel.Minimal, $"End worker thread for assetID '{package.ThisScanningAsset.AssetID}'. Deployment thread counter: {iscanconfig.DeploymentThreads}");
        }
    }

    /// <summary>
    /// Called when the worker throws outside the inner handlers, for example when the WMI
    /// connection fails. Under 20 loops it requeues the package exactly like a missing Success
    /// value. Otherwise it stops the remote process and records a timeout.
    /// </summary>
    private static void DeploymentProcessErrorHandling(DeploymentContext context)
    {
        var thisPackage = context.Package;
        var iDB = context.Database;
        var iScanConfig = context.ScanConfig;
        var iDatetimeService = context.DateTimeService;
        var exception = context.Exception;
        var packagelog = context.DeploymentLog;
        var errorcode = context.ErrorCode;
        var resultNoError = context.ResultNoError;
        var laststep_id = context.LastStepID;
        var stringBuilderResult = context.StringBuilderResult;

        Logger.LogSection(LogSection._1410_packages, LogLevel.Error, exception, "Deploymentprocess: ");

        // Put the package in the priority queue if timout.
        if (thisPackage.Loops < 20)
        {
            // Counting failures on the same instance that is requeued makes repeated connection
            // errors reach the 20-loop limit.
            thisPackage.Loops++;
            var date = iDatetimeService.GetDatabaseDateTime();
            // Same spacing as the normal retry, Timeout/20 seconds after database now.
            date = date.AddSeconds(thisPackage.Timeout / 20.0);
            var taskDelay = date.Ticks;
            var queues = iScanConfig.PackageDeploymentQueues;
            var queueLock = queues.DeploymentProcessPriorityQueueLock;
            var lockTaken = false;

            try
            {
                Monitor.Enter(queueLock, ref lockTaken);
                queues.DeploymentProcessPriorityQueue.Add(taskDelay, thisPackage);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(queueLock);
                }
            }


            queueLock = queues.PackageProcessListLock;
            lockTaken = false;
                                
            try
            {
                Monitor.Enter(queueLock, ref lockTaken);
                // The package is added back so the monitor keeps running and picks it up once its
                // key becomes due.
                queues.PackageProcessList.Add(thisPackage);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(queueLock);
                }
            }
        }
        else
        {
            // Success here is true only if a Success value had already been read before the
            // failure.
            packagelog.Errorcode = errorcode;
            packagelog.Success = resultNoError;
            // The exception text is embedded so the log shows why the registry key could not be
            // read.
            packagelog.Errormessage = "Package timeout reached! The required registry key wasn't found. " + exception.Message + ". " + "Credential: (" + thisPackage.CredShowName + "). ShareCredential: (" + thisPackage.ShareUserName + ").";
            packagelog.LastStepID = Convert.ToInt32(laststep_id);
            packagelog.Version = thisPackage.Version;
            // The task is deleted first, so its notes are appended to Errormessage before the log
            // is written.
            DeletePackageDeploymentTask(thisPackage, packagelog);
            using (
                ManagementScopeDisposer mandis = new ManagementScopeDisposer(context.ConnectionPath, context.WmiOptions)
            )
            {
                // Create a wmi check to kill the executable.
                StopDeploymentExecutableAfterTimout(mandis.Scope, thisPackage, stringBuilderResult);
                RescanOrShutdownAsset(thisPackage, packagelog, iDB, iScanConfig);
                DeploymentConfig.EndDeployment(thisPackage, iDB, iScanConfig, iDatetimeService);
                DeploymentConfig.WriteDeploymentLog(packagelog, iDB, iDatetimeService);
                // Steps run in this order: rescan/shutdown, end deployment, write log, then reset
                // the service state.
                DeploymentConfig.ServiceReset(thisPackage, packagelog, iScanConfig);
                Logger.LogSection(LogSection._1410_packages, LogLevel.Error, exception, "Error during package loops bigger than 20 of worker thread of package process: " + packagelog.Errormessage);
            }
        }
    }

    /// <summary>
    /// Appends a readable result to stringBuilderResult based on the remote Errorcode. Codes -3 and
    /// -4 use fixed texts and ignore the remote message. Code -2 and all other codes use the remote
    /// message and fill its "{0}" placeholder.
    /// </summary>
    private static void FailErrorMessageHandling(DeploymentPackage package, int errorCode, object lastStepID, StringBuilder stringBuilderResult, object result, bool resultNoError)
    {
        switch (errorCode)
        {
            case -2:
                // TryGetValue leaves stepCommand null when the step id is not in CommandDic, and
                // then no command line is appended.
                string stepCommand;
                package.CommandDic.TryGetValue(Convert.ToInt32(lastStepID), out stepCommand);
                // Line breaks are stripped before "{0}" is replaced. For example, "Failed {0}" at
                // step 2 becomes "Failed No return code. Package was stuck at step #2. Credential:
                // (...)." The step's command is added only on a failed run.
                stringBuilderResult.Append(result.ToString().Replace("\r\n", string.Empty).Replace("{0}", "No return code. Package was stuck at step #" + lastStepID + ".") + " Credential: (" + package.CredShowName + ")." + (!string.IsNullOrWhiteSpace(stepCommand) && !resultNoError ? "\r\nCommand: " + stepCommand : string.Empty));
                Logger.LogSection(LogSection._1410_packages, LogLevel.Error, "Error -2 in worker thread of package process: " + stringBuilderResult);
                break;

            case -3:
                stringBuilderResult.Append("Uninstalling software: The specified software (name/version) was not found. Credential: (" + package.CredShowName + "). ShareCredential: (" + package.ShareUserName + ").");
                Logger.LogSection(LogSection._1410_packages, LogLevel.Error, "Error -3 in worker thread of package process: " + stringBuilderResult);
                break;

            case -4:
                stringBuilderResult.Append("Error executing the command: The specified file was blocked by Windows because it was flagged as coming from an unknown source. Credential: (" + package.CredShowName + "). ShareCredential: (" + package.ShareUserName + ").");
                Logger.LogSection(LogSection._1410_packages, LogLevel.Error, "Error -4 in worker thread of package process: " + stringBuilderResult);
                break;

            // Covers 0 and every code other than -2, -3 and -4; DeploymentConfig.FailErrorMsg
            // supplies the text for "{0}".
            default:
                string stepInfo;
                package.CommandDic.TryGetValue(Convert.ToInt32(lastStepID), out stepInfo);

                // A blank or whitespace-only remote message appends nothing, so the result text
                // stays unchanged.
                if (!string.IsNullOrEmpty(result.ToString().Trim()))
                {
                    stringBuilderResult.Append(result.ToString().Replace("\r\n", string.Empty).Replace("{0}", DeploymentConfig.FailErrorMsg(errorCode).Replace("\r\n", string.Empty) + ".") + " Credential: (" + package.CredShowName + "). ShareCredential: (" + package.ShareUserName + "). " + (!string.IsNullOrWhiteSpace(stepInfo) && !resultNoError ? "\r\nCommand: " + stepInfo : string.Empty));
                }

                // A "stop(success)" marker in the remote message, in any case, suppresses the
                // error log entry.
                if (!result.ToString().ToLowerInvariant().Contains("stop(success)"))
                {
                    Logger.LogSection(LogSection._1410_packages, LogLevel.Error, "Error in worker thread of package process: " + stringBuilderResult);
                }

                break;
        }
    }

    /// <summary>
    /// This function gets the string value from the wmi class.
    /// </summary>
    private static string GetStringFromRegistry(ManagementClass ManageClass, ManagementBaseObject inParams, string pathValue)
    {
        // Returns pathValue when WMI returns nothing or the value is absent. An empty string is
        // returned as it is, not replaced by the fallback.
        using (var outParams = ManageClass.InvokeMethod("GetStringValue", inParams, null))
        {
            if (outParams == null || outParams.Properties["sValue"].Value == null)
            {
                return pathValue;
            }

            var vl = outParams.Properties["sValue"].Value.ToString();
            outParams.Dispose();
            return vl;
        }
    }

    /// <summary>
    /// Thid function gets some int from the wmi class
    /// </summary>
    private static int GetIntFromRegistry(ManagementClass ManageClass, ManagementBaseObject inParams, int? ErrorCode)
    {
        // Reads the value as a string and converts it. Missing or whitespace text returns
        // ErrorCode, or 0 when ErrorCode is null. Text such as "5" returns 5, and non-numeric text
        // makes Convert.ToInt32 throw to the caller.
        using (var outParam = ManageClass.InvokeMethod("GetStringValue", inParams, null))
        {
            if (string.IsNullOrWhiteSpace(outParam?.Properties["sValue"].Value?.ToString()))
            {
                return ErrorCode ?? 0;
            }

            var convertedValue = Convert.ToInt32(outParam.Properties["sValue"].Value);
            outParam.Dispose();
            return convertedValue;
        }
    }

    /// <summary>
    /// Rescan takes precedence over shutdown, and the scan call is given the shutdown settings.
    /// Returns true when nothing is to be done, including a null package. Any exception returns
    /// false and appends a note to the deployment log, which callers write afterwards.
    /// </summary>
    public static bool RescanOrShutdownAsset(DeploymentPackage package, DeploymentLogging deploymentLog, IDB iDB, IScanConfig iScanConfig)
    {
        ManagementBaseObject createParams = null;

        try
        {
            if (package != null)
            {
                if (package.Rescan)
                {
                    using (var connection = iDB.NewDbConnection(iScanConfig.ConnectionString, 471, "PackageOptions"))
                    {
                        iDB.OpenConn(connection);
                        // The asset id is converted to int, so a non-numeric id throws and is
                        // reported through the catch below.
                        AssetScanner.AssetScan(Convert.ToInt32(package.ThisScanningAsset.AssetID), ScanMethod.RunFromDeploymentPackages, true, connection, package.ShutDown, package.ShutDownTime);
                    }
                }
                else if (package.ShutDown != 0)
                {
                    // ShutDown 1 builds a power-off command (/s), and any other non-zero value
                    // builds a restart (/r); /f forces it and /t is the delay in seconds. For
                    // example, ShutDown 2 with ShutDownTime 60 gives "shutdown /r /f /t 60".
                    var shutdowncommand = (package.ShutDown == 1) ? $"shutdown /s /f /t {package.ShutDownTime}" : $"shutdown /r /f /t {package.ShutDownTime}";

                    // The asset counts as local when its name equals this server's name, ignoring
                    // case.
                    var isLocal = string.Equals(package.ThisScanningAsset.AssetName, iScanConfig.ThisServer, StringComparison.InvariantCultureIgnoreCase);
                    var connection = @"\\" + DeploymentConfig.ProcessScanDestination(package.ThisScanningAsset.ScanDestination, iScanConfig.ThisServer) + @"\ROOT\CIMV2";

                    // These settings are written to the asset's own WMI options object, so they
                    // stay on it after this call.
                    if (isLocal)
                    {
                        package.ThisScanningAsset.WmiInfo.Options.Impersonation = ImpersonationLevel.Impersonate;
                        package.ThisScanningAsset.WmiInfo.Options.Authentication = AuthenticationLevel.Default;
                        package.ThisScanningAsset.WmiInfo.Options.EnablePrivileges = true;
                    }

                    // A local target gets a scope without the asset's options; a remote target
                    // uses them.
                    using var mc = isLocal ?
                                   new ManagementScopeDisposer(connection) :
                                   new ManagementScopeDisposer(connection, package.ThisScanningAsset.WmiInfo.Options);

                    var processClassPath = new ManagementPath("Win32_Process");

                    using (var classInstance = new ManagementClass(mc.Scope, processClassPath, null))
                    {
                        using (var startupInfo = new ManagementClass("Win32_ProcessStartup"))
                        {
                            // The scope is connected before being given to the startup object so
                            // that both classes share one live connection.
                            mc.Scope.Connect();
                            startupInfo.Scope = mc.Scope;
                            startupInfo["CreateFlags"] = 16777216;

                            using (createParams = classInstance.GetMethodParameters("Create"))
                            {
                                createParams["CommandLine"] = shutdowncommand;
                                createParams["ProcessStartupInformation"] = startupInfo;
                                // Only exceptions make the method return false; the object
                                // returned by Create is disposed without being read.
                                classInstance.InvokeMethod("Create", createParams, null)?.Dispose();
                            }
                        }
                    }
                }
            }
            return true;
        }
        catch (Exception exception)
        {
            deploymentLog.Errormessage += "Server Error. Couldn't rescan or shutdown the asset. " + exception.Message + ".";
            return false;
        }
        finally
        {
            createParams?.Dispose();
        }
    }

    /// <summary>
    /// Used on timeout when no deployment process is running. It returns the scheduled task's error
    /// text, a message about impersonation or an exception, or an empty string when the task
    /// reports no error.
    /// </summary>
    private static string GetResultFromErrorState(DeploymentPackage items)
    {
        try
        {
            using (var token = Token.Impersonate(items.ThisScanningAsset, items.UserName, items.Password))
            {
                if (token != null)
                {
                    // Task Scheduler is queried under the asset's credentials via the
                    // impersonation token.
                    var result = WindowsIdentity.RunImpersonated(token, () => ValidateSchedule(items));
                    if (result != string.Empty)
                    {
                        return result;
                    }
                }
                else
                {
                    return " Task Error: Couldn't impersonate the user to check the task result";
                }
            }
            Token.RevertToSelfWrapper();
        }
        catch (Exception exception)
        {
            return "Task Running Error: " + exception.Message;
        }

        return string.Empty;
    }

    /// <summary>
    /// This method will validate the schedule to not just do a wait untill timeout.
    /// If the lastResultTask is message then it also return the error.
    /// </summary>
    private static string ValidateSchedule(DeploymentPackage items)
    {
        // Connects to the asset's Task Scheduler as the current, here impersonated, identity. The
        // last argument forces the version 1 interface for assets that are not Vista or later.
        using var taskService = new TaskService(items.ThisScanningAsset.ScanDestination, null, null, null, !items.ThisScanningAsset.IsVistaOrLater);

        // Check if the schedule exists.
        if (taskService.RootFolder.Tasks.Exists(items.Guid))
        {
            // The schedule exist
            var lastResultTask = taskService.GetTask(items.Guid).LastTaskResult;

            // Check the result of the schedule
            if (lastResultTask != 0)
            {
                // A non-zero LastTaskResult of the task named by the package Guid is turned into
                // text by DeploymentConfig.FailErrorMsg.
                return " Task Error: " + DeploymentConfig.FailErrorMsg(lastResultTask);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// This function will delete the scheduled task.
    /// </summary>
    private static void DeletePackageDeploymentTask(DeploymentPackage items, DeploymentLogging deploymentLog)
    {
        // These locals refer to the same objects as the parameters, so messages appended here land
        // in the caller's log.
        DeploymentPackage copiedItems = items;
        DeploymentLogging copieDeploymentLog = deploymentLog;

        try
        {
            using (SafeAccessTokenHandle token = Token.Impersonate(copiedItems.ThisScanningAsset, copiedItems.UserName, copiedItems.Password))
            {
                if (token != null)
                {
                    // Task deletion runs under the asset's credentials, like the result check in
                    // GetResultFromErrorState.
                    WindowsIdentity.RunImpersonated(token, () =>
                    {
                        DeploymentProcessTask(copiedItems, copieDeploymentLog);
                    });
                }
                else
                {
                    copieDeploymentLog.Errormessage += " Couldn't impersonate the user to delete a task.";
                }
            }
            Token.RevertToSelfWrapper();
        }
        catch (Exception)
        {
            // Any failure, including one while impersonating, becomes a note in the log rather
            // than an exception.
            copieDeploymentLog.Errormessage += " Scheduled task couldn't be removed. ";
        }
    }

    /// <summary>
    /// Deletes the task named by the package Guid from the root folder. If the task never ran, a
    /// note saying so is appended first. Every outcome, including exceptions, is reported only by
    /// appending to deploymentLog.Errormessage.
    /// </summary>
    private static void DeploymentProcessTask(DeploymentPackage items, DeploymentLogging deploymentLog)
    {
        try
        {
            using (var taskService = new TaskService(items.ThisScanningAsset.ScanDestination, null, null, null, !items.ThisScanningAsset.IsVistaOrLater))
            {
                Logger.LogSection(LogSection._1410_packages, LogLevel.Error, items.ThisScanningAsset, "Accessing task service successful.");

                if (taskService.RootFolder.Tasks.Exists(items.Guid))
                {
                    // LastRunTime equal to DateTime.MinValue means the scheduler never started the
                    // task.
                    if (taskService.GetTask(items.Guid).LastRunTime == DateTime.MinValue)
                    {
                        deploymentLog.Errormessage += " Schedule didn't run before timeout.";
                    }

                    taskService.RootFolder.DeleteTask(items.Guid);
                }
                else
                {
                    deploymentLog.Errormessage += " Scheduled Task not present.";
                }
            }
        }
        catch (Exception exception)
        {
            deploymentLog.Errormessage += exception.Message;
        }
    }

    /// <summary>
    /// Finds processes whose name matches the deployment executable pattern and terminates those
    /// whose first command-line argument is the package Guid. It appends a Successful or Failed
    /// note for each process found. When no process matches the name pattern at all, it appends the
    /// scheduled task's result instead.
    /// </summary>
    private static void StopDeploymentExecutableAfterTimout(ManagementScope wmiScope, DeploymentPackage thisPackage, StringBuilder resultObject)
    {
        try
        {
            using var currentProcessLogger = new ManagementObjectDisposer();

            // WQL LIKE treats % as any run of characters, so the pattern matches the executable
            // name with any suffix.
            var foundWmiProcesFullPath = currentProcessLogger.Get("SELECT handle FROM Win32_Process Where Name like 'remotedeployment_x%%.exe'", wmiScope);

            var noDeploymentProcessFound = true;
            foreach (ManagementObject m in foundWmiProcesFullPath.OfType<ManagementObject>())
            {
                // Terminate the deployment processes whose command line matches the package guid.
                noDeploymentProcessFound = false;
                // For Win32_Process, Handle holds the process id, so the same process is queried
                // again for its command line.
                var checkCommandId = $"SELECT handle, Commandline FROM Win32_Process WHERE ProcessId = {m["Handle"]}";
                using var currentProcessDetail = new ManagementObjectDisposer();
                var matchFound = currentProcessDetail.Get(checkCommandId, wmiScope);
                var miss = true;
                foreach (ManagementObject j in matchFound.OfType<ManagementObject>())
                {
                    // The command line is split on single spaces, and the Guid is expected as the
                    // second token, right after the executable path.
                    var splitOfProcessLine = j["CommandLine"].ToString().Split(' ');
                    if (splitOfProcessLine.Length > 1 && splitOfProcessLine[1] == thisPackage.Guid)
                    {
                        j.InvokeMethod("Terminate", null);
                        resultObject.Append("Package timeout reached. Stopping deployment executable: Successful. ");
                        resultObject.Append("Timeout: (" + thisPackage.Timeout + "sec). Credential: (" + thisPackage.CredShowName + "). ShareCredential: (" + thisPackage.ShareUserName + ").");
                        Logger.LogSection(LogSection._1410_packages, LogLevel.Error, resultObject.ToString());
                        miss = false;
                    }
                }
                // A matching-named process whose command line carries another Guid still appends a
                // Failed note.
                if (miss)
                {
                    resultObject.Append("Package timeout reached. Stopping deployment executable: Failed. ");
                    resultObject.Append("Timeout: (" + thisPackage.Timeout + "sec). Credential: (" + thisPackage.CredShowName + "). ShareCredential: (" + thisPackage.ShareUserName + ").");
                    Logger.LogSection(LogSection._1410_packages, LogLevel.Error, resultObject.ToString());
                }
            }
            // Only when no deployment process exists at all is the scheduled task consulted for an
            // explanation.
            if (noDeploymentProcessFound)
            {
                var lastResult = GetResultFromErrorState(thisPackage);
                resultObject.Append("Package timeout reached. " + (string.IsNullOrWhiteSpace(lastResult) ? "Unknown last result" : lastResult) + ". " + "Timeout: (" + thisPackage.Timeout + "Sec). Credential: (" + thisPackage.CredShowName + "). ShareCredential: (" + thisPackage.ShareUserName  + ").");
                Logger.LogSection(LogSection._1410_packages, LogLevel.Error, resultObject.ToString());
            }
        }
        catch (Exception ex)
        {
            // Any WMI or impersonation failure is reported in the result text instead of
            // propagating.
            resultObject.Append("Stopping deployment executable after timeout(" + thisPackage.Timeout + "sec): Failed. " + ex.Message + ". " + "Credential: (" + thisPackage.CredShowName + "). ShareCredential: (" + thisPackage.ShareUserName + ").");
            Logger.LogSection(LogSection._1410_packages, LogLevel.Error, ex, resultObject.ToString());
        }
    }
}
