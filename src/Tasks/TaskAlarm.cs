/*
 * Turns failed SNMP requests recorded in the database into stored alarms, and periodically
 * publishes those alarms to a message broker queue. Two timers drive the work. The store pass
 * reads failed requests, folds them into AlarmDb rows with one parameter per OID, marks parameters
 * solved, and rewrites the alarm table. The send pass builds outgoing Alarm messages from those
 * rows plus any earlier unsent batch, sends them as one collection, and then either clears the
 * recovery table or saves the batch there for a retry. Both passes take the same lock, and nothing
 * runs until an enabled ExecuteAsync connects the broker and starts the timers.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Braroro.Elvovia.TC.Libs.Abstractions;
using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Libs.Messaging;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using Braroro.Elvovia.Libs.Serialization;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks
{
    /// <summary>
    /// Background task whose work happens entirely in timer callbacks; the shared lock below keeps
    /// the store and send passes from running at the same time.
    /// </summary>
    public class TaskAlarm : TaskBase
    {
        private readonly IMessageBroker messageBroker;
        private readonly ITaskAlarmConfig config;
        private readonly IAlarmDbRepository alarmDbRepository;
        private readonly IAlarmParameterDbRepository alarmParameterDbRepository;
        private readonly IRecoveryAlarmDbRepository recoveryAlarmDbRepository;
        private readonly IFailedSnmpRequestDbRepository failedSnmpRequestDbRepository;
        private readonly IJsonSerializer jsonSerializer;
        /// <summary>
        /// Read once from the config in the constructor, so a later change to the config object
        /// does not alter timers that are already created.
        /// </summary>
        private readonly int sendTimerInterval;
        private readonly int storeTimerInterval;
        /// <summary>
        /// Both timer callbacks lock on this object, so a store pass and a send pass never
        /// interleave their reads and rewrites of the alarm tables.
        /// </summary>
        private object locker = new object();
        /// <summary>
        /// Maps an OID name (the Key of an alarm parameter) to readable text for the parameter
        /// Value message. It is looked up with First, which throws InvalidOperationException when
        /// an OID name has no entry here.
        /// </summary>
        private Dictionary<string,string> AlarmParameter = new Dictionary<string, string>
        {
#region Mapping
             {"EssAtmosphericPressure","atmospheric pressure"},
             {"EssAvgWindDirection","wind direction average"},
             {"EssAvgWindSpeed","wind speed average"},
             {"EssMaxWindGustSpeed","maximum wind gust speed"},
             {"EssMaxWindGustDir","maximum wind gust direction"},
             {"EssSpotWindDirection","wind direction"},
             {"EssSpotWindSpeed","wind speed"},
             {"EssWindSituation","wind situation"},
             {"EssRelativeHumidity","relaitive humidity"},
             {"EssPrecipRate","precipitation rate"},
             {"EssSnowfallAccumRate","snowfall accumulation rate"},
             {"EssPrecipitationOneHour","water precipitation over one hour"},
             {"EssPrecipitationThreeHours","water precipitation over three hours"},
             {"EssPrecipitationSixHours","water precipitation over six hours"},
             {"EssPrecipitationTwelveHours","water precipitation over twelve hours"},
             {"EssPrecipitation24Hours","water precipitation over 24 hours"},
             {"EssInstantaneousTerrestrialRadiation","istantaneous terrestrial radiation"},
             {"EssInstantaneousSolarRadiation","istantaneous solar radiation"},
             {"EssSolarRadiation","solar radiation"},
             {"EssTotalRadiation","average total radiation"},
             {"EssTotalSun","total amount of sunshine"},
             {"WindSensorAvgSpeed","wind speed average"},
             {"WindSensorAvgDirection","wind direction average"},
             {"WindSensorSpotSpeed","wind speed"},
             {"WindSensorSpotDirection","direction from which thw wind is blowing"},
             {"WindSensorGustSpeed","maximum wind gust speed"},
             {"WindSensorGustDirection","maximum wind gust direction"},
             {"WindSensorSituation","wheather and travel situation on terms of wind"},
             {"EssAirTemperature","air temeperature"},
             {"EssWetbulbTemp","wet-bulb temeperature"},
             {"EssDewpointTemp","dewpoint temeperature"},
             {"EssMaxTemp","maximum temeperature"},
             {"EssMinTemp","minimum temeperature"},
             {"EssWaterDepth","water depth"},
             {"EssAdjacentSnowDepth","snow depth"},
             {"EssRoadwaySnowDepth","current snow depth on the diving surface"},
             {"EssRoadwaySnowPackDepth","current packed snow depth on the diving surface"},
             {"EssPrecipYesNo","humidity detection"},
             {"EssPrecipSituation","wheather situation in terms of precipitation"},
             {"EssIceThickness","ice thickness"},
             {"EssPrecipitationStartTime","start time of the most recent precipitation"},
             {"EssPrecipitationEndTime","end time of the most recent precipitation"},
             {"WaterLevelSensorReading","depth of the water"},
             {"EssCloudSituation","amount cloud cover"},
             {"EssVisibility","surface visibility"},
             {"EssVisibilitySituation","travel evironment in terms of visibility"},
             {"EssCO","concentration of carbon monoxide in the air"},
             {"EssCO2","concentration of carbon dioxide in the air"},
             {"EssNO","concentration of nitrous oxide in the air"},
             {"EssNO2","concentration of nitrogen dioxide in the air"},
             {"EssSO2","concentration of sulfur dioxide in the air"},
             {"EssO3","concentration of ozone in the air"},
             {"EssPM10","concentration of small particulate"},
             {"EssPavementElevation","street surface elevation"},
             {"EssPavementExposure","solar energy which directly hit the sensor"},
             {"EssSurfaceStatus","pavement surface status"},
             {"EssSurfaceTemperature","current pavement surface temeperature"},
             {"EssPavementTemperature","current pavement temeperature"},
             {"EssSurfaceWaterDepth","current water depth on the surface"},
             {"EssSurfaceSalinity","pavement salinity"},
             {"EssSurfaceConductivity","conductance of the ice/liquid mixture on the pavement"},
             {"EssSurfaceFreezePoint","temperature which the existing solution on the roadway will freeze"},
             {"EssSurfaceBlackIceSignal","black ice signal detection"},
             {"EssSurfaceIceOrWaterDepth","thickness of ice or water depth on the roadway surface"},
             {"EssSurfaceConductivityV2","conductivity of the ice/liquid mixture on the pavement"},
             {"EssSubSurfaceTemperature","current subsurface temperature"},
             {"EssSubSurfaceMoisture","subsurface moisture"},
             {"EssNumTemperatureSensors","number of entries in the temperature sensor table"},
             {"WindSensorTableNumSensors","number of entries in the wind sensor table"},
             {"WaterLevelSensorTableNumSensors","number of entries in the water level sensor table"},
             {"NumEssPavementSensors","number of entries in the pavement sensor table"},
             {"NumEssSubSurfaceSensors","number of entries in the subsurface sensor table"},
             {"EssAirQualityBlock","air quality block"},
             {"sysName","system name"},
             {"EssNtcipSiteDescription","textual description of the station's location"},
             {"EssNtcipCategory","category of station"}
#endregion Mapping
        };
        /// <summary>
        /// Every dependency is required, and a null one throws ArgumentNullException at
        /// construction instead of failing later inside a timer callback.
        /// </summary>
        public TaskAlarm(
            IMessageBroker messageBroker,
            ITaskAlarmConfig config,
            IAlarmDbRepository alarmDbRepository,
            IAlarmParameterDbRepository alarmParameterDbRepository,
            IRecoveryAlarmDbRepository recoveryAlarmDbRepository,
            IFailedSnmpRequestDbRepository failedSnmpRequestDbRepository,
            IJsonSerializer jsonSerializer)

        {
            this.config = config ?? throw new ArgumentNullException(nameof(config));
            this.messageBroker = messageBroker ?? throw new ArgumentNullException(nameof(messageBroker));
            this.alarmDbRepository = alarmDbRepository ?? throw new ArgumentNullException(nameof(alarmDbRepository));
            this.recoveryAlarmDbRepository = recoveryAlarmDbRepository ?? throw new ArgumentNullException(nameof(recoveryAlarmDbRepository));
            this.failedSnmpRequestDbRepository = failedSnmpRequestDbRepository ?? throw new ArgumentNullException(nameof(failedSnmpRequestDbRepository));
            this.jsonSerializer = jsonSerializer ?? throw new ArgumentNullException(nameof(jsonSerializer));
            this.alarmParameterDbRepository = alarmParameterDbRepository ?? throw new ArgumentNullException(nameof(alarmParameterDbRepository));
            
            // The intervals are copied here; InitializeTimers uses these copies, not the live
            // config values.
            sendTimerInterval = config.SendTimerInterval;
            storeTimerInterval = config.StoreTimerInterval;
        }

        protected override Task ExecuteAsync(CancellationToken cancellationToken)
        {
            // A disabled task returns at once, without connecting to the broker or starting any
            // timer.
            if (!config.Enabled)
            {
                return Task.CompletedTask;
            }

            try
            {
                // The broker is connected and subscribed before the timers start, so the first
                // send pass already has a connected broker.
                SetupMessageBroker();
  
                if (messageBroker != null)
                {
                    messageBroker.Name = GetType().Name;
                }
                InitializeTimers();
            }
            catch (Exception e)
            {
                // Setup errors are logged and thrown again, so the start fails rather than the
                // task running without its broker or timers.
                Logger.Error(e.Message ?? "");
                throw;
            }

            // Returns a completed task right after setup; all later work runs on the timer
            // callbacks.
            return Task.CompletedTask;
        }

        /// <summary>
        /// connection to the message broker and subscription to its messages.
        /// </summary>
        protected void SetupMessageBroker()
        {
            // The handler is attached before Connect so that no message arriving right after
            // connection is missed.
            messageBroker.MessageReceived += MessageBrokerMessageReceived;

            messageBroker.Connect();
            messageBroker.Subscribe("testSubscribe");
        }


        private void MessageBrokerMessageReceived(object sender, MessageEventArgs e)
        {
        }

        /// <summary>
        /// initializing the timers.
        /// </summary>
        protected void InitializeTimers()
        {
            // The store timer turns failed requests into alarm rows, and the send timer publishes
            // those rows. The two run independently on their own intervals and are serialized only
            // by the lock.
            timerStore = TimerFactory.CreateInstance(StoreAlarm, storeTimerInterval, nameof(StoreAlarm));
            timerStore.Start();

            timerSend = TimerFactory.CreateInstance(TryToSend, sendTimerInterval, "SendAlarm");
            timerSend.Start();
        }


        /// <summary>
        /// read the stored alarm in the db, send it into the topic and delete it
        /// </summary>
        /// <param name="sender"></param>
        private void TryToSend(object sender)
        {
            // Holding the lock keeps StoreAlarm from rewriting the alarm table between loading the
            // alarms here and updating them after the send.
            lock (locker)
            {
                try
                {
                    Logger.Info("Loading Alarms stored into DB.");
                    // uidToUpdate receives old-to-new uid pairs for alarms that were split into a
                    // closing alarm and a still-open follow-up.
                    var allAlarmSent = LoadStoredAlarms(out var uidToUpdate);
                    Logger.Info($"Retrieved {allAlarmSent.Items.Count} Alarms.");

                    Logger.Info("Loading Alarms not yet correctly sent on Message Broker.");
                    var allRecoveryAlarmSent = LoadStoredRecoveryAlarm();
                    Logger.Info($"Retrieved {allRecoveryAlarmSent.Items.Count} unsent Alarms.");

                    // Recovery alarms from an earlier failed send go first, followed by the alarms
                    // built from the current table. All of them go out as one message.
                    AlarmCollection allAlarm = new AlarmCollection { Items = new List<Alarm>() };
                    allAlarm.Items.AddRange(allRecoveryAlarmSent.Items);
                    allAlarm.Items.AddRange(allAlarmSent.Items);

                    // With nothing to send, no message goes out and neither table is touched.
                    if (allAlarm.Items.Count > 0)
                    {
                        Logger.Info($"Trying to send retrieved Alarms on Message Broker.");
                        if (messageBroker.Send(config.OutcomingQueue, allAlarm))
                        {
                            Logger.Info("Alarms retrieved from DB successfully sent. Deleting from DB.");
                            // After a successful send, every row now in the recovery table is
                            // deleted, including those just loaded. No other code in this class
                            // writes that table while the lock is held.
                            recoveryAlarmDbRepository.Delete(recoveryAlarmDbRepository.GetAll().ToList());
                        }
                        else
                        {
                            Logger.Info("An error occurred during sending Alarms on Message Broker. Saving into DB for future sent.");
                            // Only the freshly built alarms are saved for retry. The recovery rows
                            // already loaded were not deleted, so they stay in place and are
                            // loaded again next time.
                            StoreRecoveryAlarm(allAlarmSent.Items);
                        }
                        // Runs whether or not the send succeeded, with the uid map built by
                        // LoadStoredAlarms. On failure the batch has already been copied into the
                        // recovery table by this point.
                        alarmDbRepository.UpdateAfterSending(uidToUpdate);
                        failedSnmpRequestDbRepository.UpdateAfterSending();
                    }
                }
                catch (Exception e)
                {
                    // Any exception is logged and swallowed, so the timer keeps firing and the
                    // next pass retries from the tables.
                    Logger.Log(e, nameof(TryToSend), GetType().Name);
                }
            }
        }

        /// <summary>
        /// retrieve and create all Alarm to send from 2 Stored Alarms types.
        /// </summary>
        /// <param name="uidToUpdate">The uids of the stored alarms to replace with the new ones</param>
        /// <returns></returns>
        private AlarmCollection LoadStoredAlarms(out Dictionary<string,string> uidToUpdate)
        {
            // Builds outgoing alarms from AlarmDb rows according to the states of their
            // parameters. Alarms whose parameters are all Sent produce nothing.
            AlarmCollection allAlarm = new AlarmCollection() { Items = new List<Alarm>() };
            uidToUpdate = new Dictionary<string, string>();

            var allAlarmDb = alarmDbRepository.GetAll().ToList();
            var allAlarmParameter = alarmParameterDbRepository.GetAll().ToList();

            foreach (var stored in allAlarmDb)
            {
                // When an alarm was read without its parameters, they are attached from the
                // parameter table by matching AlarmFk to the alarm Id. An alarm that already holds
                // parameters is left as it is.
                if (stored.AlarmParameters == null || !stored.AlarmParameters.Any())
                {
                    stored.AlarmParameters = new List<AlarmParameterDb>();
                    foreach (var parameter in allAlarmParameter.Where(p => p.AlarmFk == stored.Id).ToList())
                    {
                        stored.AlarmParameters.Add(parameter);
                    }
                  

                }
            }
            foreach (var alarmDb in allAlarmDb)
            {
                // All returns true on an empty list, so an alarm with no parameters also takes
                // this branch and is sent as an open alarm with an empty parameter list.
                if (alarmDb.AlarmParameters.All(a => a.RequestError == RequestError.New))
                {
                    var alarm = new Alarm
                    {
                        Uid = alarmDb.Uid,
                        ExternalId = string.Empty,
                        AssociatedAsset = alarmDb.AssociatedAsset,
                        Code = alarmDb.Code,
                        Description = alarmDb.Description,
                        StartTime = alarmDb.StartTime,
                        EndTime = null,
                        Parameters = alarmDb.AlarmParameters.Select(p => new Parameter { Key = p.Key, Value = p.Value }).ToList()
                    };

                    allAlarm.Items.Add(alarm);
                }
                else if (alarmDb.AlarmParameters.All(a => a.RequestError == RequestError.Solved))
                {
                    var alarm = new Alarm
                    {
                        Uid = alarmDb.Uid,
                        ExternalId = string.Empty,
                        AssociatedAsset = alarmDb.AssociatedAsset,
                        Code = alarmDb.Code,
                        Description = alarmDb.Description,
                        StartTime = alarmDb.StartTime,
                        EndTime = alarmDb.AlarmParameters.Select(a => a.EndTime).Max(),
                        Parameters = alarmDb.AlarmParameters.Select(p => new Parameter { Key = p.Key, Value = p.Value }).ToList()

                    };

                    allAlarm.Items.Add(alarm);
                }
                else if (alarmDb.AlarmParameters.Any(a => a.RequestError != RequestError.Sent))
                {
                    var alarm = new Alarm
                    {
                        Uid = alarmDb.Uid,
                        ExternalId = string.Empty,
                        AssociatedAsset = alarmDb.AssociatedAsset,
                        Code = alarmDb.Code,
                        Description = alarmDb.Description,
                        StartTime = alarmDb.StartTime,
                        EndTime = alarmDb.AlarmParameters.Where(a => a.RequestError == RequestError.Solved).Select(a=>a.EndTime).Max() ?? Clock.Now,
                        Parameters = alarmDb.AlarmParameters.Where(a => a.RequestError != RequestError.Sent).Select(p => new Parameter { Key = p.Key, Value = p.Value }).ToList()

                    };
                    

                    allAlarm.Items.Add(alarm);

                    // The fresh uid is recorded against the old one so that UpdateAfterSending can
                    // relate the stored row to the follow-up alarm.
                    var uid = Guid.NewGuid().ToString();
                    uidToUpdate.Add(alarmDb.Uid, uid);

                    var newAlarm = new Alarm
                    {
                        Uid = uid,
                        ExternalId = string.Empty,
                        AssociatedAsset = alarmDb.AssociatedAsset,
                        Code = alarmDb.Code,
                        Description = alarmDb.Description,
                        StartTime = alarmDb.AlarmParameters.Where(a => a.RequestError != RequestError.Solved).Select(a => a.StartTime).Max(),
                        EndTime = null,
                        Parameters = alarmDb.AlarmParameters.Where(a => a.RequestError != RequestError.Solved).Select(p => new Parameter { Key = p.Key, Value = p.Value }).ToList()

                    };

                    allAlarm.Items.Add(newAlarm);

                }
                
            }

            // Each call builds new objects from the tables and does not write to the database
            // itself; persisting happens in TryToSend.
            return allAlarm;
        }


        /// <summary>
        /// new alarm and parameters created from the failed requests stored inside the db.
        /// solved parameters marked as solved
        /// </summary>
        /// <param name="sender"></param>
        private void StoreAlarm(object sender)
        {
            // Takes the same lock as TryToSend, so the alarm table is never replaced while a send
            // pass is reading or updating it.
            lock (locker)
            {
                try
                {
                    // The failed requests are read with AsNoTracking and are only used as input to
                    // compare and copy from.
                    List<FailedSnmpRequestDb> allFailedSnmpRequest = failedSnmpRequestDbRepository.GetAll().AsNoTracking().ToList();
                    Logger.Debug("Retrieved failed SNMP requests: " + jsonSerializer.Serialize(allFailedSnmpRequest));
                    List<AlarmDb> allStoredAlarm = new List<AlarmDb>();
                    // The query kept here is passed to Delete at the end, so the rows that existed
                    // at the start of the pass are the ones removed before the list is written
                    // back.
                    var storedAlarms = alarmDbRepository.GetAll();
                    if (storedAlarms != null)
                    {
                        allStoredAlarm = alarmDbRepository.GetAll().ToList();
                    }
                    var allAlarmParameter = alarmParameterDbRepository.GetAll().ToList();

                    foreach (var stored in allStoredAlarm)
                    {
                        // Same lazy attachment as in LoadStoredAlarms: alarms without loaded
                        // parameters get them by matching AlarmFk to Id.
                        if (stored.AlarmParameters == null || !stored.AlarmParameters.Any())
                        {
                            stored.AlarmParameters = new List<AlarmParameterDb>();
                            foreach (var parameter in allAlarmParameter.Where(p => p.AlarmFk == stored.Id).ToList())
                            {
                                stored.AlarmParameters.Add(parameter);
                            }


                        }
                    }

                    List<FailedSnmpRequestDb> failedRequest = new List<FailedSnmpRequestDb>();
                    List<FailedSnmpRequestDb> solvedFailedRequest = new List<FailedSnmpRequestDb>();


                    // Only requests in state New can create or extend alarms here. A New request
                    // whose OID already appears on an alarm of the same asset lands in neither
                    // list and is dropped.
                    foreach (FailedSnmpRequestDb newFailedRequest in allFailedSnmpRequest.Where(a => a.RequestError == RequestError.New).ToList())
                    {
                        // Group by asset and description: a New request with no matching stored
                        // alarm starts a new alarm; otherwise it is added as a parameter to the
                        // existing one, unless an alarm of the asset already holds it.
                        if (!allStoredAlarm.Any(a => a.Description == newFailedRequest.Description && a.AssociatedAsset == newFailedRequest.AssociatedAsset))
                        {

                            failedRequest.Add(newFailedRequest);

                        }
                        else if (!allStoredAlarm.Any(a => a.AssociatedAsset == newFailedRequest.AssociatedAsset && a.AlarmParameters.Any(p => p.Key == newFailedRequest.OidName)))
                        {
                            solvedFailedRequest.Add(newFailedRequest);
                        }
                    }

                    // Requests in state Solved only close existing parameters. They never create
                    // an alarm or add a parameter.
                    var newSolvedFailedRequest = allFailedSnmpRequest.Where(a => a.RequestError == RequestError.Solved).ToList();

                    foreach (var storedAlarm in allStoredAlarm)
                    {
                        foreach (var solvedParameter in storedAlarm.AlarmParameters.ToList())
                        {
                            // Matches on the asset read through the parameter's Alarm navigation
                            // and on the OID name. The first solved request found supplies the
                            // EndTime.
                            var newSolvedRequest = newSolvedFailedRequest.FirstOrDefault(a => a.AssociatedAsset == solvedParameter.Alarm.AssociatedAsset && a.OidName == solvedParameter.Key);
                            if (newSolvedRequest != null)
                            {
                                solvedParameter.RequestError = RequestError.Solved;
                                solvedParameter.EndTime = newSolvedRequest.EndTime;
                            }
                        }

                        // Adds the requests kept in solvedFailedRequest to the stored alarm with
                        // the same asset and description. Each new parameter carries the request's
                        // own state, which is New here.
                        foreach (var newParameter in solvedFailedRequest.Where(a => a.AssociatedAsset == storedAlarm.AssociatedAsset && a.Description == storedAlarm.Description).ToList())
                        {
                            // If the OID name is not a key in AlarmParameter, First throws, the
                            // catch below logs the error, and this pass saves nothing.
                            storedAlarm.AlarmParameters.Add(new AlarmParameterDb { Key = newParameter.OidName, Value = $"Error in getting the {AlarmParameter.First(x=>x.Key==newParameter.OidName).Value}, or the value is missing.", StartTime = newParameter.StartTime, EndTime = null, RequestError = newParameter.RequestError });

                        }
                    }

                    // Requests that matched no stored alarm become new AlarmDb rows, grouped by
                    // asset and description.
                    allStoredAlarm.AddRange(CreateNewAlarm(failedRequest));

                    // The table is replaced wholesale: the rows read at the start are deleted,
                    // then the in-memory list with updated parameters and new alarms is created.
                    // If Delete throws, Create does not run.
                    alarmDbRepository.Delete(storedAlarms);
                    alarmDbRepository.Create(allStoredAlarm);
                }
                catch (Exception e)
                {
                    // Errors are logged and swallowed, so the next timer tick retries the whole
                    // pass from the current tables.
                    Logger.Log(e, nameof(StoreAlarm), GetType().Name);
                }
            }
        }

        /// <summary>
        /// retrieve and create the new alarm, adding parameters
        /// </summary>
        /// <param name="failedRequests"> contains the alarm description and parameter to be created or updated </param>
        /// <returns></returns>
        private List<AlarmDb> CreateNewAlarm(List<FailedSnmpRequestDb> failedRequests)
        {
            // An empty input returns an empty list, so the caller can always AddRange the result.
            List<AlarmDb> listValue = new List<AlarmDb>();
            if (failedRequests.Count == 0)
            {
                return listValue;
            }

            // One alarm is created per distinct pair of asset and description. For example,
            // requests (A, d1, oid1), (A, d1, oid2) and (B, d1, oid1) give two alarms: A/d1 with
            // two parameters and B/d1 with one.
            foreach (var asset in failedRequests.Select(a => a.AssociatedAsset).Distinct().ToList())
            {
                foreach (var description in failedRequests.Where(a => a.AssociatedAsset == asset).Select(a => a.Description).Distinct().ToList())
                {
                    var parameters = failedRequests.Where(a => a.AssociatedAsset == asset && a.Description == description).ToList();
                    AlarmDb alarm = new AlarmDb
                    {
                        Uid = Guid.NewGuid().ToString(),
                        AssociatedAsset = asset,
                        Code = $"ESS Alarm", 
                        Description = description,
                        StartTime = parameters.Select(a => a.StartTime).ToList().Max(),
                        AlarmParameters = parameters.Select(a => new AlarmParameterDb { Key = a.OidName,Value = $"Error in getting the {AlarmParameter.First(x => x.Key == a.OidName).Value}, or the value is missing." , StartTime = a.StartTime, EndTime = null, RequestError = RequestError.New }).ToList()
                    };
                    listValue.Add(alarm);
                }
            }

            return listValue;
        }

        /// <summary>
        /// store the failed alarm
        /// </summary>
        /// <param name="recoveryAlarms">Alarm List</param>
        private void StoreRecoveryAlarm(List<Alarm> recoveryAlarms)
        {
            // Copies each unsent Alarm into a RecoveryAlarmDb row under the same uid. Parameter
            // values that are not strings become null through the as cast.
            recoveryAlarmDbRepository.Create(recoveryAlarms.Select(a => new RecoveryAlarmDb
            {
                Uid = a.Uid,
                AssociatedAsset = a.AssociatedAsset,
                Code = a.Code,
                Description = a.Description,
                StartTime = a.StartTime,
                EndTime = a.EndTime,
                RecoveryAlarmParameters = a.Parameters.Select(p => new RecoveryAlarmParameterDb { Key = p.Key, Value = p.Value as string }).ToList()
            }).ToList());
        }

        /// <summary>
        /// recover the failed alarm stored in the db
        /// </summary>
        /// <returns></returns>
        private AlarmCollection LoadStoredRecoveryAlarm()
        {
            // Rebuilds Alarm messages from the recovery rows with an empty ExternalId, keeping the
            // end time that was stored with each one.
            AlarmCollection recoveryAlarms = new AlarmCollection
            {
                Items = recoveryAlarmDbRepository.GetAll().Select(a => new Alarm
                {
                    Uid = a.Uid,
                    ExternalId = string.Empty,
                    AssociatedAsset = a.AssociatedAsset,
                    Code = a.Code,
                    Description = a.Description,
                    StartTime = a.StartTime,
                    EndTime = a.EndTime,
                    Parameters = a.RecoveryAlarmParameters.Select(p => new Parameter { Key = p.Key, Value = p.Value }).ToList()
                }).ToList()
            };
            return recoveryAlarms;
        }

        /// <summary>
        /// close the message broker
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first. The handler is removed and the broker disposed
            // only on an explicit dispose, not when disposing is false.
            base.Dispose(disposing);

            if (disposing && messageBroker != null)
            {
                messageBroker.MessageReceived -= MessageBrokerMessageReceived;
                messageBroker.Dispose();
            }
        }
    }
}
