/*
 * Polls environmental sensor assets on a timer, turns each one's reply into a diagnostic status
 * and publishes the batch to a message broker queue, keeping batches that fail to send for later.
 * ExecuteAsync connects the broker, starts two helper timers and then the main timer, whose
 * OnTimerElapsed reads assets from the status map and runs GetDataFromEss. A batch the broker
 * refuses, or throws on, goes into an in-memory list. The store timer moves that list into the
 * database. The recovery timer reloads the stored rows, resends them and deletes them once Send
 * succeeds. One lock object is shared by these paths, so the pending list and the table are not
 * worked on by two of them at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Braroro.Elvovia.Libs.DependencyInjection;
using static Braroro.Elvovia.TC.Libs.Abstractions.Clock;
using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Libs.Messaging;
using Braroro.Elvovia.TC.Libs.StatusMap;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks
{
    public class TaskDiagnostic : TaskBase
    {
        private readonly IMessageBroker messageBroker;
        private readonly IDiagnosticStatusDbRepository diagnosticStatusDbRepository;
        private readonly ITaskDiagnosticConfig config;
        /// <summary>
        /// Statuses whose send failed and that are waiting to be written to the database; every
        /// read and write of this list happens under locker. Entries leave it only after Create has
        /// run without throwing.
        /// </summary>
        private List<DiagnosticStatus> diagnosticStatusesToStore = new List<DiagnosticStatus>();
        /// <summary>
        /// Both intervals are copied from config once, at construction, so later config changes do
        /// not alter the running timers.
        /// </summary>
        private readonly int recoveryTimerInterval;
        private readonly int storeTimerInterval;
        /// <summary>
        /// Serializes the store timer, the recovery timer and the queuing of failed batches, so
        /// rows are never loaded, created and deleted at the same time by this instance.
        /// </summary>
        private object locker = new object();

        public TaskDiagnostic(IMessageBroker messageBroker, IStatusMap statusMap, ITaskDiagnosticConfig config,
            IDiagnosticStatusDbRepository diagnosticStatusDbRepository,
            ITaskBaseConnectionParametersConfig taskBaseConnectionParameters,
            IDependencyResolver dependencyResolver) : base(statusMap, taskBaseConnectionParameters, dependencyResolver)
        {
            this.messageBroker = messageBroker ?? throw new ArgumentNullException(nameof(messageBroker));
            this.config = config ?? throw new ArgumentNullException(nameof(config));
            this.diagnosticStatusDbRepository = diagnosticStatusDbRepository ??
                                                throw new ArgumentNullException(nameof(diagnosticStatusDbRepository));

            recoveryTimerInterval = this.config.RecoveryTimerInterval;
            storeTimerInterval = this.config.StoreTimerInterval;
        }

        /// <summary>
        /// Exceptions are caught and logged here and do not leave the timer callback. A failure
        /// while querying any one asset aborts the rest of that run, and nothing from that run is
        /// sent or queued.
        /// </summary>
        protected override void OnTimerElapsed(object state)
        {
            try
            {
                Logger.Info("Work has been started...");
                Logger.Info("Retrieving Assets from StatusMap.");
                List<Asset> assets = GetNtcip1204Assets();
                Logger.Info($"Retrieved {assets.Count} Assets from StatusMap.");
                Logger.Info("Sending Alarms or Diagnostic Statuses.");
                GetDataFromEss(assets);
                Logger.Info("Work done.");
            }
            catch (Exception e)
            {
                Logger.Error($"Error while accomplishing the task: {e.Message}");
                Logger.Debug($"Details: {e.StackTrace}");
            }
        }

        /// <summary>
        /// Returns a completed task at once; all real work runs later on the timers. The broker is
        /// connected before any timer starts, so the first send from either timer runs after
        /// Connect has been called.
        /// </summary>
        protected override Task ExecuteAsync(CancellationToken cancellationToken)
        {
            if (!config.Enabled)
            {
                return Task.CompletedTask;
            }

            try
            {
                SetupMessageBroker();

                InitializeTimers();

                if (messageBroker != null)
                {
                    messageBroker.Name = GetType().Name;
                }

                StartTimer(config.Timer);
            }
            catch (Exception e)
            {
                // Logged and thrown again, so a failed start is not taken for a running task.
                Logger.Error(e.Message ?? "");
                throw;
            }

            return Task.CompletedTask;
        }

        protected void SetupMessageBroker()
        {
            messageBroker.MessageReceived += MessageBrokerMessageReceived;
            messageBroker.Connect();
            messageBroker.Subscribe(@"testSubscribe");
        }

        private void MessageBrokerMessageReceived(object sender, MessageEventArgs e)
        {
        }

        /// <summary>
        /// Recovery timer callback: resends everything in the database as one collection.
        /// </summary>
        private void TryToSend(object sender)
        {
            // Non-blocking: if the store timer holds the lock, this tick is skipped and the next
            // interval tries again. The early return comes before the try, so the finally's Exit
            // only runs when the lock was actually taken.
            if (Monitor.TryEnter(locker) == false)
            {
                return;
            }

            try
            {
                Logger.Info("Retrieving stored Diagnostic Statuses.");
                var diagnosticStatusCollection = LoadStoredDiagnosticStatus();
                Logger.Info($"Retrieved {diagnosticStatusCollection.Items.Count} Diagnostic Statuses.");
                if (diagnosticStatusCollection.Items.Count > 0)
                {
                    Logger.Info("Trying to send stored Diagnostic Statuses on Message Broker.");
                    // If Send returns false or throws, the rows stay in the table and are retried
                    // on the next recovery tick.
                    if (messageBroker.Send(config.OutcomingQueue, diagnosticStatusCollection))
                    {
                        Logger.Info("Diagnostic Statuses stored successfully sent. Deleting from DB.");
                        // The table is read again here rather than reusing the loaded rows. Create
                        // also runs under locker, so no row from this instance can be added
                        // between the load and this delete.
                        diagnosticStatusDbRepository.Delete(diagnosticStatusDbRepository.GetAll().ToList());
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(e, nameof(TryToSend), GetType().Name);
            }
            finally
            {
                Monitor.Exit(locker);
            }
        }

        /// <summary>
        /// Store timer callback: converts pending statuses to database rows in a single Create
        /// call.
        /// </summary>
        private void StoreDiagnosticStatus(object sender)
        {
            if (Monitor.TryEnter(locker) == false)
            {
                return;
            }

            try
            {
                if (diagnosticStatusesToStore.Count == 0)
                {
                    return;
                }

                List<DiagnosticStatusDb> diagnosticStatusesDbToStore = new List<DiagnosticStatusDb>();
                foreach (var stored in diagnosticStatusesToStore)
                {
                    var diagnosticStatusDb = new DiagnosticStatusDb
                    {
                        UId = stored.AssociatedAsset,
                        StatusTime = stored.StatusTime,
                        Status = (int) stored.Parameters.First().Value
                    };
                    diagnosticStatusesDbToStore.Add(diagnosticStatusDb);
                }

                diagnosticStatusDbRepository.Create(diagnosticStatusesDbToStore);

                // Cleared only after Create returns; if Create or a conversion throws, the catch
                // runs and the whole list is retried on the next tick.
                diagnosticStatusesToStore.Clear();
            }
            catch (Exception e)
            {
                Logger.Log(e, nameof(StoreDiagnosticStatus), GetType().Name);
            }
            finally
            {
                Monitor.Exit(locker);
            }
        }

        /// <summary>
        /// Both helper timers start before the main timer is started in ExecuteAsync.
        /// </summary>
        private void InitializeTimers()
        {
            timerStore = TimerFactory.CreateInstance(StoreDiagnosticStatus, storeTimerInterval,
                nameof(StoreDiagnosticStatus) + @"s");
            timerStore.Start();
            timerSend = TimerFactory.CreateInstance(TryToSend, recoveryTimerInterval, @"RecoveryDiagnosticStatuses");
            timerSend.Start();
        }

        private void GetDataFromEss(List<Asset> assets)
        {
            const string essNtcipCategory = @"1.3.6.1.4.1.1206.4.2.5.2.1.1.0";

            // Each entry's Key becomes the status's AssociatedAsset and is passed, together with
            // its Value, to Get.
            var assetsConnectionValue = GetAssetsConnectionValue(assets);

            DiagnosticStatusCollection diagnosticStatusCollection = new DiagnosticStatusCollection
            {
                Items = new List<DiagnosticStatus>()
            };

            foreach (var assetDict in assetsConnectionValue)
            {
                Logger.Info($@"Connecting to {assetDict.Key}.");
                var retryOnFailService = Resolve();

                // The same OID string is requested here and then looked up in the response, so the
                // two must stay identical.
                retryOnFailService.AddVariableForGet("EssNtcipCategory", essNtcipCategory);

                var diagnosticStatus = new DiagnosticStatus
                {
                    StatusTime = Now,
                    AssociatedAsset = assetDict.Key,
                    Parameters = new List<Parameter>(),
                    LastUpdateTime = Now
                };

                var response = retryOnFailService.Get(assetDict.Key, assetDict.Value);

                // Example: if the response has a non-null value under the OID key, the parameter
                // value is 1. If the key is missing or its value is null, the value is 2.
                Parameter parameter = response.GetValueOrDefault(essNtcipCategory) == null
                    ? new Parameter(1.ToString(), 2)
                    : new Parameter(1.ToString(), 1);

                diagnosticStatus.Parameters.Add(parameter);
                diagnosticStatusCollection.Items.Add(diagnosticStatus);
            }

            // All assets of one run go out as a single collection.
            SendOrStoreDiagnosticStatuses(diagnosticStatusCollection);
        }

        private void SendOrStoreDiagnosticStatuses(DiagnosticStatusCollection diagnosticStatusCollection)
        {
            // With no assets, nothing is sent and nothing is queued.
            if (diagnosticStatusCollection.Items.Count > 0)
            {
                Logger.Info($"Sending Diagnostic Statuses on {config.OutcomingQueue} queue.");
                try
                {
                    if (!messageBroker.Send(config.OutcomingQueue, diagnosticStatusCollection))
                    {
                        Logger.Info(
                            @"Error sending Diagnostic Statuses on Message Broker. Storing into DB for a future sending attempts.");
                        // A blocking lock is used here instead of TryEnter, so a failed batch
                        // waits for a running store or send tick to finish rather than being
                        // dropped.
                        lock (locker) diagnosticStatusesToStore.AddRange(diagnosticStatusCollection.Items);
                    }
                }
                catch (Exception e)
                {
                    Logger.Info(
                        @"Error sending Diagnostic Statuses on Message Broker. Storing into DB for a future sending attempts. Reason:");
                    Logger.Error(e.StackTrace ?? "");

                    // An exception from Send is handled the same way as a false return: the batch
                    // is queued for the store timer.
                    lock (locker) diagnosticStatusesToStore.AddRange(diagnosticStatusCollection.Items);
                }
            }
        }

        /// <summary>
        /// Rebuilds statuses from database rows, mirroring the conversion in StoreDiagnosticStatus.
        /// The integer status is cast back to the enum. LastUpdateTime is not kept in the row and
        /// is left unset.
        /// </summary>
        private DiagnosticStatusCollection LoadStoredDiagnosticStatus()
        {
            DiagnosticStatusCollection diagnosticStatusCollection = new DiagnosticStatusCollection
            {
                Items = new List<DiagnosticStatus>()
            };

            foreach (var dbStatus in diagnosticStatusDbRepository.GetAll().ToList())
            {
                diagnosticStatusCollection.Items.Add(new DiagnosticStatus
                {
                    AssociatedAsset = dbStatus.UId,
                    StatusTime = dbStatus.StatusTime,
                    Parameters = new List<Parameter>
                    {
                        new Parameter(1.ToString(),
                            (WellKnownEnvironmentSensorStatusType) dbStatus.Status)
                    }
                });
            }

            return diagnosticStatusCollection;
        }

        /// <summary>
        /// The base class is disposed first. The event handler is detached and the broker disposed
        /// only on explicit disposal, not when called with disposing false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposing)
            {
                return;
            }

            if (messageBroker != null)
            {
                messageBroker.MessageReceived -= MessageBrokerMessageReceived;
                messageBroker.Dispose();
            }
        }
    }
}
