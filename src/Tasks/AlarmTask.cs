/*
 * Turns failed SNMP requests recorded in the database into alarms and publishes them on a message
 * broker. Two timers started by ExecuteAsync drive the work. StoreAlarm merges the failed requests
 * into the stored alarm rows and rewrites the alarm table. TryToSend turns those rows into alarm
 * messages, resends any earlier batch that failed, and marks rows as sent. Both callbacks take the
 * same lock, and alarms that fail to send are kept as recovery rows and retried on the next send
 * tick.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.EntityFrameworkCore;
    using Braroro.Elvovia.Libs.DependencyInjection;
    using Braroro.Elvovia.Libs.Serialization;
    using Braroro.Elvovia.TC.Libs.Abstractions;
    using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
    using Braroro.Elvovia.TC.Libs.Abstractions.ServiceHosting;
    using Braroro.Elvovia.TC.Libs.Abstractions.Util;
    using ITimer = Braroro.Elvovia.TC.Libs.Abstractions.Util.ITimer;
    using Braroro.Elvovia.TC.Libs.DataModels;
    using Braroro.Elvovia.TC.Libs.Messaging;
    using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config;
    using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data;
    using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
    using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic;

    /// <summary>
    /// Hosted service whose work is done entirely by the two timer callbacks; state between ticks
    /// lives in the repositories, not in fields.
    /// </summary>
    internal sealed class AlarmTask : HostedServiceBase
    {
        private readonly IMessageBroker messageBroker;

        private readonly IAlarmTaskConfig config;

        private readonly IAlarmDbRepository alarmRepository;

        private readonly IRepository<AlarmParameterDb> alarmParameterRepository;

        private readonly IRepository<RecoveryAlarmDb> recoveryAlarmRepository;

        private readonly IFailedSnmpRequestDbRepository failedSnmpRequestRepository;

        private readonly IJsonSerializer serializer;

        /// <summary>
        /// Shared by StoreAlarm and TryToSend, so a send never reads the alarm table while
        /// StoreAlarm is deleting and recreating it.
        /// </summary>
        private readonly object locker = new object();

        /// <summary>
        /// Assigned only by ExecuteAsync when the task is enabled; otherwise both timers stay null.
        /// </summary>
        private ITimer timerStore;

        private ITimer timerSend;

        public AlarmTask(
            IMessageBroker messageBroker,
            IAlarmDbRepository alarmRepository,
            IRepository<AlarmParameterDb> alarmParameterRepository,
            IRepository<RecoveryAlarmDb> recoveryAlarmRepository,
            IFailedSnmpRequestDbRepository failedSnmpRequestRepository,
            IJsonSerializer serializer,
            IAlarmTaskConfig config)
        {
            // Every dependency is required; a null fails at construction instead of on the first
            // timer tick.
            this.messageBroker = messageBroker ?? throw new ArgumentNullException(nameof(messageBroker));
            this.alarmRepository = alarmRepository ?? throw new ArgumentNullException(nameof(alarmRepository));
            this.recoveryAlarmRepository = recoveryAlarmRepository ?? throw new ArgumentNullException(nameof(recoveryAlarmRepository));
            this.failedSnmpRequestRepository = failedSnmpRequestRepository ?? throw new ArgumentNullException(nameof(failedSnmpRequestRepository));
            this.alarmParameterRepository = alarmParameterRepository ?? throw new ArgumentNullException(nameof(alarmParameterRepository));
            this.serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
            this.config = config ?? throw new ArgumentNullException(nameof(config));
        }

        protected override Task ExecuteAsync(CancellationToken cancellationToken)
        {
            // When disabled, no timer is started, so neither callback ever runs and the broker
            // name is never set.
            if (!this.config.Enabled)
            {
                return Task.CompletedTask;
            }

            this.messageBroker.Name = this.GetType().Name;
            // The two intervals are independent, so store and send ticks can fire in any order or
            // overlap; the lock handles the overlap.
            this.timerStore = this.TimerFactory.CreateInstance(this.StoreAlarm, this.config.StoreTimerInterval, "StoreAlarm");
            this.timerStore.Start();

            this.timerSend = this.TimerFactory.CreateInstance(this.TryToSend, this.config.SendTimerInterval, "SendAlarm");
            this.timerSend.Start();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Timer callback that publishes pending alarms in one message, retrying earlier failed
        /// batches alongside the fresh ones.
        /// </summary>
        private void TryToSend(object sender)
        {
            lock (this.locker)
            {
                try
                {
                    Logger.Info("Loading Alarms stored into DB.");
                    var alarms = this.LoadStoredAlarms(out var uidToUpdate);
                    Logger.Info($"Retrieved {alarms.Count} Alarms.");

                    Logger.Info("Loading Alarms not yet correctly sent on Message Broker.");
                    // Recovery rows are batches whose earlier send failed; they are sent again
                    // together with the fresh alarms.
                    var recoveryAlarmDb = this.recoveryAlarmRepository.GetAll().ToArray();
                    Logger.Info($"Retrieved {recoveryAlarmDb.Length} unsent Alarms.");

                    var sendAlarms = new List<Alarm>();
                    // Recovery alarms go first, then the fresh ones, all in a single
                    // AlarmCollection.
                    sendAlarms.AddRange(recoveryAlarmDb.ToAlarms());
                    sendAlarms.AddRange(alarms);

                    if (sendAlarms.Count > 0)
                    {
                        Logger.Info("Trying to send retrieved Alarms on Message Broker.");
                        if (this.messageBroker.Send(this.config.OutcomingQueue, new AlarmCollection(sendAlarms)))
                        {
                            Logger.Info("Alarms retrieved from DB successfully sent. Deleting from DB.");
                            // Only the recovery rows loaded above are deleted; the fresh alarms
                            // are marked through UpdateAfterSending below.
                            this.recoveryAlarmRepository.Delete(recoveryAlarmDb);
                        }
                        else
                        {
                            Logger.Info("An error occurred during sending Alarms on Message Broker. Saving into DB for future sent.");
                            // Only the fresh alarms are saved; older recovery rows were never
                            // deleted, so the next tick resends both sets.
                            this.recoveryAlarmRepository.Create(alarms.ToRecoveryAlarmsDb());
                        }

                        // Runs whether or not the send succeeded, passing the old-to-new uid map
                        // built for alarms that LoadStoredAlarms split in two.
                        this.alarmRepository.UpdateAfterSending(uidToUpdate);
                        this.failedSnmpRequestRepository.UpdateAfterSending();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged and swallowed, including a duplicate uid from
                    // LoadStoredAlarms, so that tick sends nothing and the timer keeps firing.
                    Logger.Log(ex, class_: this.GetType().Name);
                }
            }
        }

        /// <summary>
        /// Builds outgoing alarms from each stored alarm based on its parameters' RequestError
        /// states, and fills uidToUpdate for alarms split into a closed part and a continuing part.
        /// </summary>
        private List<Alarm> LoadStoredAlarms(out Dictionary<string, string> uidToUpdate)
        {
            var alarms = new List<Alarm>();
            uidToUpdate = new Dictionary<string, string>();

            var alarmsDb = this.alarmRepository.GetAll().ToList();
            var alarmParameterDb = this.alarmParameterRepository.GetAll().ToList();

            foreach (var stored in alarmsDb)
            {
                // The parameter list is filled from the separately loaded parameter table when the
                // alarm came without one, matching AlarmFk to the alarm's Id.
                if (stored.AlarmParameters == null || !stored.AlarmParameters.Any())
                {
                    stored.AlarmParameters = alarmParameterDb.Where(p => p.AlarmFk == stored.Id).ToList();
                }
            }

            foreach (var alarm in alarmsDb)
            {
                // All() is true on an empty list, so an alarm with no parameters is sent as an
                // open alarm with no end time.
                if (alarm.AlarmParameters.All(a => a.RequestError == RequestError.New))
                {
                    alarms.Add(new Alarm
                    {
                        Uid = alarm.Uid,
                        ExternalId = string.Empty,
                        AssociatedAsset = alarm.AssociatedAsset,
                        Code = alarm.Code,
                        Description = alarm.Description,
                        StartTime = alarm.StartTime,
                        EndTime = null,
                        Parameters = alarm.AlarmParameters.Select(p => new Parameter(p.Key, p.Value)).ToList(),
                    });
                }
                else
                if (alarm.AlarmParameters.All(a => a.RequestError == RequestError.Solved))
                {
                    // Every parameter solved: the alarm is sent as closed, ending at the latest
                    // parameter EndTime.
                    alarms.Add(new Alarm
                    {
                        Uid = alarm.Uid,
                        ExternalId = string.Empty,
                        AssociatedAsset = alarm.AssociatedAsset,
                        Code = alarm.Code,
                        Description = alarm.Description,
                        StartTime = alarm.StartTime,
                        EndTime = alarm.AlarmParameters.Select(a => a.EndTime).Max(),
                        Parameters = alarm.AlarmParameters.Select(p => new Parameter(p.Key, p.Value)).ToList(),
                    });
                }
                else
                if (alarm.AlarmParameters.Any(a => a.RequestError != RequestError.Sent))
                {
                    // Mixed states with at least one parameter not yet Sent: the alarm is split.
                    // For example, parameter A Solved at 10:05 and B New from 10:02 give a closed
                    // alarm ending at 10:05 with A and B, plus a new alarm starting at 10:02 with
                    // only B. With no solved parameter, the end time falls back to Clock.Now.
                    alarms.Add(new Alarm
                    {
                        Uid = alarm.Uid,
                        ExternalId = string.Empty,
                        AssociatedAsset = alarm.AssociatedAsset,
                        Code = alarm.Code,
                        Description = alarm.Description,
                        StartTime = alarm.StartTime,
                        EndTime = alarm.AlarmParameters.Where(a => a.RequestError == RequestError.Solved).Select(a => a.EndTime).Max() ?? Clock.Now,
                        Parameters = alarm.AlarmParameters.Where(a => a.RequestError != RequestError.NoError).Select(p => new Parameter(p.Key, p.Value)).ToList(),
                    });

                    // The continuing alarm gets a fresh uid. Add throws if two stored alarms share
                    // a Uid.
                    var uidAlarm = Guid.NewGuid().ToString();
                    uidToUpdate.Add(alarm.Uid, uidAlarm);

                    // The all-Solved branch did not match, so at least one non-solved parameter
                    // exists and the StartTime Max has input.
                    alarms.Add(new Alarm
                    {
                        Uid = uidAlarm,
                        ExternalId = string.Empty,
                        AssociatedAsset = alarm.AssociatedAsset,
                        Code = alarm.Code,
                        Description = alarm.Description,
                        StartTime = alarm.AlarmParameters.Where(a => a.RequestError != RequestError.Solved).Select(a => a.StartTime).Max(),
                        EndTime = null,
                        Parameters = alarm.AlarmParameters.Where(a => a.RequestError != RequestError.Solved).Select(p => new Parameter(p.Key, p.Value)).ToList(),
                    });
                }
            }

            // Alarms whose parameters are all Sent produce nothing.
            return alarms;
        }

        /// <summary>
        /// Timer callback that folds failed SNMP requests into the stored alarms and writes the
        /// whole alarm set back.
        /// </summary>
        private void StoreAlarm(object sender)
        {
            lock (this.locker)
            {
                try
                {
                    var alarmsDb = new List<AlarmDb>();

                    // Loaded without change tracking, as the requests are only read here.
                    var failedSnmpRequest = this.failedSnmpRequestRepository.GetAll().AsNoTracking().ToList();
                    Logger.Debug("Retrieved failed SNMP requests: " + this.serializer.Serialize(failedSnmpRequest));

                    // GetAll is called twice: this result is kept for the delete at the end, and
                    // the second call is materialized for editing.
                    var storedAlarms = this.alarmRepository.GetAll();
                    if (storedAlarms != null)
                    {
                        alarmsDb = this.alarmRepository.GetAll().ToList();
                    }

                    var alarmParameterDb = this.alarmParameterRepository.GetAll().ToList();

                    foreach (var stored in alarmsDb)
                    {
                        // Same parameter fill as in LoadStoredAlarms, but into a fresh list so
                        // parameters can be appended below.
                        if (stored.AlarmParameters == null || !stored.AlarmParameters.Any())
                        {
                            stored.AlarmParameters = new List<AlarmParameterDb>();
                            foreach (var p in alarmParameterDb.Where(p => p.AlarmFk == stored.Id).ToList())
                            {
                                stored.AlarmParameters.Add(p);
                            }
                        }
                    }

                    var newFailedSnmpRequest = new List<FailedSnmpRequestDb>();
                    var solvedFailedSnmpRequest = new List<FailedSnmpRequestDb>();
                    foreach (var newFailedRequest in failedSnmpRequest.Where(a => a.RequestError == RequestError.New).ToList())
                    {
                        // No alarm with the same description and asset exists, so the request will
                        // become a new alarm.
                        if (!alarmsDb.Any(a => a.Description == newFailedRequest.Description && a.AssociatedAsset == newFailedRequest.AssociatedAsset))
                        {
                            newFailedSnmpRequest.Add(newFailedRequest);
                        }
                        else if (!alarmsDb.Any(a => a.AssociatedAsset == newFailedRequest.AssociatedAsset && a.AlarmParameters.Any(p => p.Key == newFailedRequest.OidName)))
                        {
                            // Joins the existing alarm, unless an alarm of the asset already holds it.
                            solvedFailedSnmpRequest.Add(newFailedRequest);
                        }
                    }

                    // A solved request closes every matching parameter of any alarm of the same
                    // asset, matched by OidName, and copies its EndTime.
                    var alreadySolvedFailedSnmpRequest = failedSnmpRequest.Where(a => a.RequestError == RequestError.Solved).ToList();

                    foreach (var storedAlarm in alarmsDb)
                    {
                        foreach (var solvedParameter in storedAlarm.AlarmParameters.ToList())
                        {
                            var solvedRequest = alreadySolvedFailedSnmpRequest.FirstOrDefault(a => a.AssociatedAsset == solvedParameter.Alarm.AssociatedAsset && a.OidName == solvedParameter.Key);
                            if (solvedRequest != null)
                            {
                                solvedParameter.RequestError = RequestError.Solved;
                                solvedParameter.EndTime = solvedRequest.EndTime;
                            }
                        }

                        // Queued requests are attached to the alarm with the same asset and
                        // description, keeping their New state so the next send splits that alarm.
                        foreach (var fr in solvedFailedSnmpRequest.Where(a => a.AssociatedAsset == storedAlarm.AssociatedAsset && a.Description == storedAlarm.Description).ToList())
                        {
                            storedAlarm.AlarmParameters.Add(new AlarmParameterDb()
                            {
                                Key = fr.OidName,
                                Value = "Error in getting the " + fr.Vervose() + ", or the value is missing.",
                                StartTime = fr.StartTime,
                                EndTime = null,
                                RequestError = fr.RequestError,
                            });
                        }
                    }

                    // Requests with no matching alarm are turned into new alarm rows and added to
                    // the set being written.
                    alarmsDb.AddRange(newFailedSnmpRequest.CreateNewAlarm());

                    // Each tick replaces the whole alarm set: the rows read at the start are
                    // deleted and the edited list plus the new alarms are created.
                    this.alarmRepository.Delete(storedAlarms);
                    this.alarmRepository.Create(alarmsDb);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, class_: this.GetType().Name);
                }
            }
        }

        /// <summary>
        /// The broker is disposed here along with the task, after the base class has been disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                this.messageBroker.Dispose();
            }
        }
    }
}
