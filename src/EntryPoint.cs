/*
 * The host creates the plugin, and its constructor sets up Serilog, initializes the view session
 * and the SailPlay context, then starts Main, which receives the shared subscription stack.
 * Dispose undoes this in roughly reverse order: it stops Main, pops and disposes each
 * subscription, shuts down the view session, then flushes Serilog. Each teardown step catches its
 * own exceptions, so one failure does not skip the steps after it. A failure in the constructor is
 * only logged, so the plugin object still exists and Dispose later runs on whatever was set up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Plugin.SailPlay;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;
using Serilog.Events;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Main.Run adds to this stack and Dispose empties it, so subscriptions are disposed in
        /// reverse order of registration.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            
            try
            {
                // The logger is configured before anything else, so the later initialization steps
                // and the start message can write through Log.
                InitializeComponents();
                
                ViewSession.Initialize();
                Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
                
                // Logged at Warning so the start message also reaches Sentry, whose minimum event
                // level is Warning.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
            }
            catch (Exception ex)
            {
                // The host log is used here because the failure may have happened before or during
                // Serilog setup.
                PluginContext.Log.Error(ex.Message, ex);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();

            SailPlay.PluginContext.Initialize();
        }
        
        /// <summary>
        /// Every event goes to the terminal log through IikoSink. Sentry turns Warning and above
        /// into events and keeps Information and above as breadcrumbs, holding at most 100.
        /// </summary>
        private static void InitializeLogger() =>
            Log.Logger = new LoggerConfiguration()
                       .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                       .Enrich.WithProperty("SourceName", Consts.SourceName)
                       .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                       .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                         .WriteTo.Sentry(item =>
                         {
                             item.Dsn = Consts.SentryDsn;
                             item.SendDefaultPii = true;
                             item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                             item.MaxBreadcrumbs = 100;
                             item.Environment = Consts.ReleaseType;
                             item.Release = Consts.ReleaseVersion;
                             item.MinimumBreadcrumbLevel = LogEventLevel.Information;
                             item.MinimumEventLevel = LogEventLevel.Warning;
                             item.DefaultTags.Add("ProjectName", Consts.ProjectName);
                             item.DefaultTags.Add("SourceName", Consts.SourceName);
                             item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                             item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                             
                             AddIikoTags(item);
                         })
                   .WriteTo.IikoSink()
                   .CreateLogger();

        /// <summary>
        /// The terminal and restaurant are read once, when the logger is built, so these tags stay
        /// fixed for the plugin's lifetime. This needs the host Operations API to be available
        /// during construction.
        /// </summary>
        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);
            
            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Main is stopped before its subscriptions are disposed.
                Main.Stop();
            }
            catch (InvalidComObjectException)
            {
                /*не где обрабатывать эту ошибку, все асинхронно и потоки неуправляемые, нужно просто проглотить*/
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }
            
            // A Dispose call that throws is logged and the loop goes on, so each remaining
            // subscription is still popped.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                    /*не где обрабатывать эту ошибку, все асинхронно и потоки неуправляемые, нужно просто проглотить*/
                }
                catch (Exception ex)
                {
                    PluginContext.Log.Error(ex.Message, ex);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Serilog is flushed after all other teardown, so events raised during it can still be
            // sent. The final message uses the host log because Serilog is closed at this point.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
