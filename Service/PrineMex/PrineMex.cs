/*
 * Hosts the service: the constructor loads log4net settings from Log4Net.config beside the
 * assembly. Start resolves a start-up component from the DI container, launches its sweeper and
 * keeps the returned web application. Stop shuts both down and clears the component.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using log4net;
using Microsoft.AspNetCore.Builder;
using PrineMex.IBL;
using PrineMex.Logging;
using PrineMex.Interfaces;

namespace PrineMex;

public class PrineMex : IPrineMex
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ILog _Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IServiceStart _serviceStart;

	private WebApplication _scanningDataApi;

	public PrineMex()
	{
		log4net.Config.XmlConfigurator.Configure(new FileInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Log4Net.config")));
		_Log.Info("Logging initialized");
		global::PrineMex.Logging.Logger.Initialize();
	}

	private void OnUnhandledException(object sender, UnhandledExceptionEventArgs args)
	{
		_Log.Error("Unhandled exception", (Exception)args.ExceptionObject);
	}

	public async Task Start()
	{
		AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
		// The component is resolved only when missing, so a Start after Stop gets a fresh
		// instance.
		if (_serviceStart == null)
		{
			try
			{
				_serviceStart = DiContainer.GetInstance<IServiceStart>();
			}
			catch (Exception ex)
			{
				_Log.Error("Error: " + ex.Message);
				throw;
			}
		}
		try
		{
			// An empty argument list is passed, and the returned application is kept so Stop can
			// shut it down.
			_scanningDataApi = await _serviceStart.StartSweeper(Array.Empty<string>());
		}
		catch (Exception ex2)
		{
			_Log.Error("Error: " + ex2.Message);
			throw;
		}
	}

	public void Stop()
	{
		// The sweeper stops before the web application, and each wait blocks, so Stop returns only
		// after both finish.
		_serviceStart?.StopSweeper().Wait();
		_scanningDataApi?.StopAsync().Wait();
		_serviceStart = null;
	}
}
