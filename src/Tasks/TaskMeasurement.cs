/*
 * Runs a periodic measurement job for NTCIP 1204 assets and buffers its results in a database
 * before publishing them. When the task is enabled, ExecuteAsync hooks up and connects the message
 * broker, starts a store timer and a send timer, and then starts the main timer whose ticks run
 * OnTimerElapsed. Each main tick reads the assets, sets their supported measures and passes them
 * to RetrieveMeasurements. The store timer writes the in-memory measurementToStore list to the
 * repository. The send timer loads stored rows, sends them to the outgoing queue and deletes them
 * once the broker accepts them.
 */
using Braroro.Elvovia.Libs.DependencyInjection;
using Braroro.Elvovia.Libs.Serialization;
using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
using Braroro.Elvovia.TC.Libs.Abstractions.Util;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Libs.Messaging;
using Braroro.Elvovia.TC.Libs.StatusMap;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks
{
    public partial class TaskMeasurement : TaskBase
    {


        private readonly IMessageBroker messageBroker;
        private readonly IMeasurementDbRepository measurementDbRepository;
        private readonly ITaskMeasurementConfig config;
        private readonly ISupportedMeasuresService supportedMeasuresService;
        private readonly IJsonSerializer jsonSerializer;
        /// <summary>
        /// Intervals for the send and store timers, copied from config once in the constructor. The
        /// timers are created from these copies, not from config.
        /// </summary>
        private readonly int recoveryTimerInterval;
        private readonly int storeTimerInterval;

        /// <summary>
        /// In memory store the Measures until it will be sent on Message Broker
        /// </summary>
        private List<Measurement> measurementToStore = new List<Measurement>();
        /// <summary>
        /// Shared by the store and send timer callbacks. Both try it with Monitor.TryEnter and skip
        /// their tick rather than wait when it is already held.
        /// </summary>
        private object locker = new object();

        /// <summary>
        /// Every dependency is required. A null config throws ArgumentNullException before its
        /// intervals are read.
        /// </summary>
        public TaskMeasurement(IStatusMap statusMap, IMessageBroker messageBroker, IMeasurementDbRepository measurementDbRepository, ITaskMeasurementConfig config, ITaskBaseConnectionParametersConfig taskBaseConnectionParametersConfig, ISupportedMeasuresService supportedMeasuresService, IJsonSerializer jsonSerializer, IDependencyResolver dependencyResolver) : base(statusMap, taskBaseConnectionParametersConfig, dependencyResolver)
        {
            this.messageBroker = messageBroker ?? throw new ArgumentNullException(nameof(messageBroker));
            this.measurementDbRepository = measurementDbRepository ?? throw new ArgumentNullException(nameof(measurementDbRepository));
            this.config = config ?? throw new ArgumentNullException(nameof(config));
            this.supportedMeasuresService = supportedMeasuresService ?? throw new ArgumentNullException(nameof(supportedMeasuresService));
            this.jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
            this.recoveryTimerInterval = config.RecoveryTimerInterval;
            this.storeTimerInterval = config.StoreTimerInterval;
        }

        protected override void OnTimerElapsed(object state)
        {
            // An exception from reading assets, setting supported measures or retrieving
            // measurements ends this tick early. It is only logged and does not leave the
            // callback.
            try
            {
                Logger.Info("Work has been started...");

                Logger.Info("Retrieving Assets from StatusMap.");
                var assets = GetNtcip1204Assets();

                // Supported measures are set for all assets first, before any measurement is
                // retrieved.
                assets.ForEach(asset =>
                {
                    supportedMeasuresService.SetSupportedMeasures(asset);
                });

                Logger.Info($"Retrieved {assets.Count} Assets from StatusMap.");

                Logger.Info("Retrieving Measurements from ESS and sending on Message Broker.");

                // Send Measures to Message bus and store it into memory
                RetrieveMeasurements(assets);

                Logger.Info("Work done.");
            }
            catch (Exception e)
            {
                Logger.Error($"Error while accomplishing the task: {e}");
            }
        }

        protected override Task ExecuteAsync(CancellationToken cancellationToken)
        {
            // A disabled task returns at once, so the broker is not connected and no timer is
            // created.
            if (!config.Enabled)
                return Task.CompletedTask;

            try
            {
                // The broker is connected before the timers start because the send timer calls
                // messageBroker.Send on its ticks.
                SetupMessageBroker();
                InitializeTimers();

                StartTimer(config.Timer);
            }
            catch (Exception ex)
            {
                // A failure here is logged and thrown again, so the start fails. Timers created
                // before the failure may already be running, and the main timer is not started.
                Logger.Error(ex.Message ?? "");
                throw;
            }

            return Task.CompletedTask;
        }

       

        #region Message Broker 
        protected void SetupMessageBroker()
        {
            // The handler is attached before Connect and Subscribe, so it is already registered
            // when messages can first arrive.
            messageBroker.MessageReceived += MessageBrokerMessageReceived;
            messageBroker.Connect();

            messageBroker.Subscribe("testSubscribe");
        }

        private void MessageBrokerMessageReceived(object sender, MessageEventArgs e)
        {

        }
        #endregion

        private void TryToSend(object sender)
        {
            // Prevent rentrant call
            if (!Monitor.TryEnter(locker))
            {
                return;
            }

            try
            {
                Logger.Info("Retrieving stored Measurements.");

                // Load Measure stored from last execution
                MeasurementCollection measurements = LoadStoredMeasurement();

                Logger.Info($"Retrieved {measurements.Items.Count} Measurements.");

                // With nothing stored, the broker is not called at all.
                if (measurements.Items.Count > 0)
                {
                    Logger.Info("Trying to send stored Measurements on Message Broker.");

                    // Send Measures to Message Broker
                    if (messageBroker.Send(config.OutcomingQueue, measurements))
                    {
                        Logger.Info("Measurements stored successfully sent. Deleting from DB.");
                        // Deletes every row returned by GetAll, not only the loaded ones.
                        // StoreMeasurementSample needs the same lock to create rows, so it cannot
                        // add any between the load and this delete. If Send returns false, the
                        // rows stay and are tried again on the next send tick.
                        this.measurementDbRepository.Delete(this.measurementDbRepository.GetAll().ToList());
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and the rows are kept. If Delete fails after a successful
                // send, the same rows are sent again on the next tick.
                Logger.Log(e, nameof(TryToSend), this.GetType().Name);
            }
            finally
            {
                // Release the lock
                Monitor.Exit(locker);
            }
        }

        private void StoreMeasurementSample(object sender)
        {
            // Prevent rentrant call

            if (!Monitor.TryEnter(locker))
            {
                return;
            }

            try
            {

                // If there is nothing in memory exit
                if (measurementToStore.Count == 0)
                {
                    // Returning here still runs the finally block, so the lock is released.
                    return;
                }

                // Prepare data to store
                var measurementDbs = new List<MeasurementDb>();

                // Each Measurement becomes one MeasurementDb with one SampleDb per sample. For
                // example, two measurements with 3 and 1 samples give 2 measurement rows holding 4
                // samples in total.
                foreach (Measurement measurement in measurementToStore)
                {
                    MeasurementDb measurementDb = new MeasurementDb()
                    {
                        AssociatedAsset = measurement.AssociatedAsset,
                        MeasurementTime = measurement.MeasurementTime,
                        MeasurementType = measurement.Type,
                        Samples = new List<SampleDb>()
                    };

                    foreach (Sample sample in measurement.Samples)
                    {
                        // The sample value is stored in serialized form via ObjectSerializer. A
                        // null Accuracy is stored as the default value of its type.
                        measurementDb.Samples.Add(new SampleDb()
                        {
                            SampleTime = sample.SampleTime,
                            Accuracy = sample.Accuracy ?? default,
                            Value = ObjectSerializer.Serialize(sample.Value), // serializable object
                            SampleType = sample.Type.Type,
                            SampleUnitType = sample.Type.Unit,
                            Period = sample.Period
                        });
                    }

                    measurementDbs.Add(measurementDb);
                }

                // Store data into DB
                this.measurementDbRepository.Create(measurementDbs);

                // Clean-up
                measurementToStore.Clear();

            }
            catch (Exception e)
            {
                // If Create throws, Clear is not reached, so the same in-memory measurements are
                // written again on the next store tick.
                Logger.Log(e, nameof(StoreMeasurementSample), this.GetType().Name);
            }

            finally
            {
                Monitor.Exit(locker);
            }

            return;
        }

        /// <summary>
        /// Both background timers start here, before the main timer, and run apart from the
        /// measurement ticks. The send timer uses recoveryTimerInterval and the store timer uses
        /// storeTimerInterval.
        /// </summary>
        private void InitializeTimers()
        {
            timerStore = TimerFactory.CreateInstance(StoreMeasurementSample, storeTimerInterval, nameof(StoreMeasurementSample));
            timerStore.Start();

            timerSend = TimerFactory.CreateInstance(TryToSend, recoveryTimerInterval, "RecoveryMeasurementSample");
            timerSend.Start();
        }
    }
}
