/*
 * Answers sensor-reading commands that arrive on a message broker by running SNMP GET requests
 * against each command's asset and publishing the results on an outgoing queue. ExecuteAsync
 * connects and subscribes, then starts two timers; after that every incoming message flows through
 * StartTaskControl, ExecuteCommands, one SNMP getter per command, CreateCommandResponse and
 * finally SendOrStoreCommandResponse. Responses that cannot be sent go to the in-memory list
 * commandResponseToStore. One timer moves that list into the database, and the other resends
 * stored rows and deletes them after a successful send. The shared field connectionParameter tells
 * every getter which asset to query, and locker keeps the two timer callbacks and the list updates
 * from interleaving.
 */
using Braroro.Elvovia.Libs.DependencyInjection;
using Braroro.Elvovia.TC.Libs.Messaging;
using Braroro.Elvovia.TC.Libs.StatusMap;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPEnum;
using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks
{
    /// <summary>
    /// Background task built on TaskBase, which supplies Logger, Resolve, GetAssetsConnectionValue,
    /// TimerFactory and the timerStore/timerSend fields assigned here. Nothing happens until
    /// ExecuteAsync has run: the constructor only stores dependencies, and all work is driven by
    /// broker events and the two timers started at the end of startup.
    /// </summary>
    public class TaskControl : TaskBase
    {
        private readonly IMessageBroker messageBroker;
        private readonly ITaskControlConfig config;
        private readonly ICommandResponseDbRepository commandResponseDbRepository;
        /// <summary>
        /// Period for the resend timer (TryToSend), passed unchanged to TimerFactory.CreateInstance
        /// in InitializeTimers.
        /// </summary>
        private readonly int recoveryTimerInterval;
        /// <summary>
        /// Period for the persistence timer (StoreCommandResponse), likewise passed straight to
        /// TimerFactory.
        /// </summary>
        private readonly int storeTimerInterval;
        /// <summary>
        /// Asset key and SNMP client configuration of the asset currently being queried.
        /// ExecuteCommands sets it before each asset's commands run, and every getter reads it
        /// implicitly, so a getter called before that assignment would query whatever asset was set
        /// last.
        /// </summary>
        private KeyValuePair<string, ISnmpClientConfiguration> connectionParameter;
        /// <summary>
        /// Monitor object shared by TryToSend, StoreCommandResponse and SendOrStoreCommandResponse.
        /// It guards commandResponseToStore and keeps the database store and the resend from
        /// running at the same time.
        /// </summary>
        private object locker = new object();
        /// <summary>
        /// Responses that failed to send, waiting for the store timer to write them to the
        /// database. SendOrStoreCommandResponse appends to it under locker, and
        /// StoreCommandResponse empties it only after a successful Create.
        /// </summary>
        private List<CommandResponse> commandResponseToStore = new List<CommandResponse>();

        /// <summary>
        /// Every dependency except the three handed to the base constructor is null-checked here,
        /// so a missing broker, config or repository fails construction immediately rather than at
        /// the first message or timer tick.
        /// </summary>
        public TaskControl(
            IMessageBroker messageBroker,
            IStatusMap statusMap,
            ITaskControlConfig config,
            ICommandResponseDbRepository commandResponseDbRepository,
            ITaskBaseConnectionParametersConfig taskBaseConnectionParameters,
            IDependencyResolver dependencyResolver
        ) : base(statusMap, taskBaseConnectionParameters, dependencyResolver)
        {
            this.messageBroker = messageBroker ?? throw new ArgumentNullException(nameof(messageBroker));
            this.config = config ?? throw new ArgumentNullException(nameof(config));
            this.commandResponseDbRepository = commandResponseDbRepository ?? throw new ArgumentNullException(nameof(commandResponseDbRepository));
            // The intervals are copied from config once, at construction; InitializeTimers later
            // uses these copies, not the config object.
            recoveryTimerInterval = config.RecoveryTimerInterval;
            storeTimerInterval = config.StoreTimerInterval;
        }

        /// <summary>
        /// Returns as soon as setup is done: the returned task completes at once and the real work
        /// then runs in the MessageReceived handler and the timer callbacks. When config.Enabled is
        /// false nothing is connected, subscribed or started, so the task stays idle.
        /// </summary>
        protected override Task ExecuteAsync(CancellationToken cancellationToken)
        {
            if (!config.Enabled)
            {
                return Task.CompletedTask;
            }

            try
            {
                // Connect must come before Subscribe, and the handler is attached before Subscribe
                // so that no message delivered right after subscribing is missed.
                SetupMessageBroker();

                if (messageBroker != null)
                {
                    // The broker is tagged with this class's runtime name, here "TaskControl"
                    // unless a subclass is used.
                    messageBroker.Name = GetType().Name;
                    messageBroker.MessageReceived += MessageBrokerMessageReceived;
                    // An empty or null IncomingQueue skips the subscription, so no commands
                    // arrive. The timers still start, so responses already stored keep being
                    // resent.
                    if (!string.IsNullOrEmpty(config.IncomingQueue))
                    {
                        messageBroker.Subscribe(config.IncomingQueue);
                    }
                }

                // The timers start only after the broker setup succeeded. If Connect or Subscribe
                // throws, this line is skipped and the catch fails the start.
                InitializeTimers();

            }
            catch (Exception ex)
            {
                // Startup failures are logged and thrown again, so the host does not run on
                // without this task's subscription and timers.
                Logger.Error(ex.Message ?? "");
                throw;
            }

            // Reached only after Connect, the optional Subscribe and InitializeTimers have all
            // returned without throwing.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Broker event handler. It runs on whatever thread the broker raises MessageReceived on
        /// and passes the message straight to StartTaskControl.
        /// </summary>
        private void MessageBrokerMessageReceived(object sender, MessageEventArgs e)
        {
            StartTaskControl(e.Message);
        }

        /// <summary>
        /// Opens the broker connection. ExecuteAsync calls it before attaching the handler or
        /// subscribing.
        /// </summary>
        protected void SetupMessageBroker()
        {
            messageBroker.Connect();
        }

        /// <summary>
        /// Wraps ExecuteCommands so that any failure while processing one message is logged
        /// (message at Error, stack at Debug) and swallowed. The broker handler therefore never
        /// sees an exception, and the next message is processed normally.
        /// </summary>
        protected void StartTaskControl(IMessage message)
        {
            try
            {
                Logger.Info($"Message has been received.");
                Logger.Info($"Commands execution has been started.");
                // The as-cast yields null for any message that is not a CommandCollection.
                // ExecuteCommands then throws when it reads Items, the catch below logs it, and no
                // response is produced for that message.
                ExecuteCommands(message as CommandCollection);
                Logger.Info("Work done.");
            }
            catch (Exception ex)
            {
                Logger.Error("Error while accomplishing the task: " + ex.Message);
                Logger.Debug("Details: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Timer callback that republishes every stored response as one collection.
        /// Monitor.TryEnter makes an overlapping tick, or a tick that coincides with
        /// StoreCommandResponse, return at once instead of waiting, so the work is simply done on a
        /// later tick.
        /// </summary>
        private void TryToSend(object sender)
        {
            if (!Monitor.TryEnter(locker))
            {
                return;
            }
            try
            {
                Logger.Info($"Retrieving stored Command Responses from DB.");
                // Loads all stored rows, with their parameters, as a single
                // CommandResponseCollection. With an empty table the count is 0 and nothing is
                // sent.
                var commmandResponseCollection = LoadStoredCommandResponseForResend();
                Logger.Info($"Retrieved {commmandResponseCollection.Items.Count} Command Responses.");
                if (commmandResponseCollection.Items.Count > 0)
                {
                    Logger.Info($"Trying to send stored Command Response on MessageBroker.");
                    // Rows are deleted only when Send returns true. A false return, or an
                    // exception caught below, leaves the table unchanged, so the same rows are
                    // tried again on the next tick.
                    if (messageBroker.Send(config.OutcomingQueue, commmandResponseCollection))
                    {
                        Logger.Info($"Command Response stored successfully sent. Deleting from DB.");
                        // Deletes every row GetAll returns at this moment. StoreCommandResponse
                        // needs the same lock before it can insert, so this class adds no rows
                        // between the load above and this delete.
                        commandResponseDbRepository.Delete(commandResponseDbRepository.GetAll().ToList());
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from loading, sending or deleting are logged with the method and class
                // name and otherwise ignored. The finally block still releases the lock.
                Logger.Log(ex, nameof(TryToSend), GetType().Name);
            }
            finally
            {
                // Runs only on the path where TryEnter succeeded; the early return above never
                // reaches this try block.
                Monitor.Exit(locker);
            }
        }

        /// <summary>
        /// Rebuilds broker-ready CommandResponse objects from the stored rows. It is the inverse of
        /// the mapping in StoreCommandResponse: Uid becomes UId, ResponseStatusType becomes Status,
        /// and each parameter value is deserialized back to an object.
        /// </summary>
        private CommandResponseCollection LoadStoredCommandResponseForResend()
        {
            var retVal = new CommandResponseCollection { Items = new List<CommandResponse>() };
            // Include eagerly loads CommandResponseParameters through Entity Framework Core, so
            // each item's parameter collection is filled when the query runs below.
            var commandResponeDbCollection = commandResponseDbRepository.GetAll().Include(c => c.CommandResponseParameters);

            // ToList runs the query once and materializes all rows before the loop, so the loop
            // works over an in-memory snapshot.
            foreach (var item in commandResponeDbCollection.ToList())
            {
                List<Parameter> paramsList = new List<Parameter>();
                foreach (var param in item.CommandResponseParameters)
                {
                    // Parameter values are stored as strings produced by
                    // ObjectSerializer.Serialize in StoreCommandResponse; Deserialize turns them
                    // back into the objects sent on the broker.
                    paramsList.Add(new Parameter { Key = param.Key, Value = ObjectSerializer.Deserialize(param.Value) });
                }
                retVal.Items.Add(new CommandResponse
                {
                    UId = item.Uid,
                    Message = item.Message,
                    Status = item.ResponseStatusType,
                    Parameters = paramsList
                });
            }
            return retVal;
        }

        /// <summary>
        /// Groups the commands by asset, runs one SNMP query per command against that asset, and
        /// collects all responses into a single collection that is sent or stored at the end.
        /// Responses are added in asset order, then in command order within each asset.
        /// </summary>
        private void ExecuteCommands(CommandCollection commandCollection)
        {
            var commandResponseCollection = new CommandResponseCollection { Items = new List<CommandResponse>() };

            // Distinct removes repeated asset IDs. For example, three commands for assets "A",
            // "B", "A" give the list {"A", "B"}, so the connection lookup below is done once per
            // asset.
            var associatedAssets = commandCollection.Items.Select(a => a.AssociatedAsset).Distinct().ToList();
            // Iterates only the assets for which GetAssetsConnectionValue returns an entry;
            // commands for an asset with no entry get no response at all.
            foreach (var connectionValue in GetAssetsConnectionValue(associatedAssets))
            {
                // Picks out the commands for this asset by comparing AssociatedAsset with the key
                // returned by the connection lookup. For assets {"A", "B"} with commands A1, B1,
                // A2, asset "A" processes A1 then A2.
                var assetCommands = commandCollection.Items.Where(a => a.AssociatedAsset == connectionValue.Key).ToList();
                // Must be set before the inner loop, because every Get* method below queries
                // connectionParameter rather than taking the asset as an argument.
                connectionParameter = new KeyValuePair<string, ISnmpClientConfiguration>(connectionValue.Key, connectionValue.Value);
                foreach (var comando in assetCommands)
                {
                    string AssetId = comando.AssociatedAsset;
                    Parameter parameter;
                    object value;
                    string toString;
                    // Each case calls one getter and adds exactly one response keyed by the
                    // CommandType name. A Type without a case adds nothing, so the reply can hold
                    // fewer responses than there were commands.
                    switch(comando.Type)
                    {
                        // Scalar reading with no command parameters. The returned int? goes
                        // straight into CreateCommandResponse, so null becomes an ERROR response
                        // and a number becomes an OK response carrying that number.
                        case CommandType.EssGetAdjacentSnowDepth:
                            value = GetAdjacentSnowDepth();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetAdjacentSnowDepth), value, AssetId));
                            break;
                        case CommandType.EssGetAirQualityBlock:
                            value = GetAirQualityBlock();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetAirQualityBlock), value, AssetId));
                            break;
                        case CommandType.EssGetAirTemperature:
                            // First throws if the command has no parameter with this exact key,
                            // and the (int) cast throws unless Value holds a boxed int. Either
                            // exception leaves ExecuteCommands before SendOrStoreCommandResponse,
                            // so no response from this message is sent or stored; StartTaskControl
                            // logs the error.
                            parameter = comando.Parameters.First(x => x.Key == "essTemperatureSesorIndex");
                            value = GetAirTemperature((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetAirTemperature), value, AssetId));
                            break;
                        case CommandType.EssGetAtmosphericPressure:
                            value = GetAtmosphericPressure();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetAtmosphericPressure), value, AssetId));
                            break;
                        case CommandType.EssGetAvgWindDirection:
                            value = GetAvgWindDirection();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetAvgWindDirection), value, AssetId));
                            break;
                        case CommandType.EssGetAvgWindSpeed:
                            value = GetAvgWindSpeed();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetAvgWindSpeed), value, AssetId));
                            break;
                        case CommandType.EssGetCloudSituation:
                            value = GetCloudSituation();
                            // Enum-coded readings are sent as the enum member name instead of the
                            // number. If the device returns a value that is not a defined member,
                            // ToString gives the digits as a string, for example "9". A null
                            // reading stays null and becomes an ERROR response.
                            toString = value != null ? ((EssCloudSituationEnum)value).ToString() : null;
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetCloudSituation), toString, AssetId));
                            break;
                        case CommandType.EssGetCo:
                            value = GetCo();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetCo), value, AssetId));
                            break;
                        case CommandType.EssGetCo2:
                            value = GetCo2();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetCo2), value, AssetId));
                            break;
                        case CommandType.EssGetDewpointTemp:
                            value = GetDewpointTemp();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetDewpointTemp), value, AssetId));
                            break;
                        case CommandType.EssGetIceThickness:
                            value = GetIceThickness();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetIceThickness), value, AssetId));
                            break;
                        case CommandType.EssGetInstantaneousSolarRadiation:
                            value = GetInstantaneousSolarRadiation();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetInstantaneousSolarRadiation), value, AssetId));
                            break;
                        case CommandType.EssGetInstantaneousTerrestrialRadiation:
                            value = GetInstantaneousTerrestrialRadiation();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetInstantaneousTerrestrialRadiation), value, AssetId));
                            break;
                        case CommandType.EssGetMaxTemp:
                            value = GetMaxTemp();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetMaxTemp), value, AssetId));
                            break;
                        case CommandType.EssGetMaxWindGustDir:
                            value = GetMaxWindGustDir();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetMaxWindGustDir), value, AssetId));
                            break;
                        case CommandType.EssGetMaxWindGustSpeed:
                            value = GetMaxWindGustSpeed();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetMaxWindGustSpeed), value, AssetId));
                            break;
                        case CommandType.EssGetMinTemp:
                            value = GetMinTemp();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetMinTemp), value, AssetId));
                            break;
                        case CommandType.EssGetNo:
                            value = GetNo();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetNo), value, AssetId));
                            break;
                        case CommandType.EssGetNo2:
                            value = GetNo2();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetNo2), value, AssetId));
                            break;
                        case CommandType.EssGetO3:
                            value = GetO3();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetO3), value, AssetId));
                            break;
                        case CommandType.EssGetPavementElevation:
                            // Pavement-sensor commands all read their table row from the
                            // "essPavementSensorIndex" parameter. The same lookup and cast rules
                            // apply: a missing key or a non-int value aborts the whole message.
                            parameter = comando.Parameters.First(x => x.Key == "essPavementSensorIndex");
                            value = GetPavementElevation((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPavementElevation), value, AssetId));
                            break;
                        case CommandType.EssGetPavementExposure:
                            parameter = comando.Parameters.First(x => x.Key == "essPavementSensorIndex");
                            value = GetPavementExposure((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPavementExposure), value, AssetId));
                            break;
                        case CommandType.EssGetPavementTemperature:
                            parameter = comando.Parameters.First(x => x.Key == "essPavementSensorIndex");
                            value = GetPavementTemperature((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPavementTemperature), value, AssetId));
                            break;
                        case CommandType.EssGetPm10:
                            value = GetPm10();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPm10), value, AssetId));
                            break;
                        case CommandType.EssGetPrecipitation24Hours:
                            value = GetPrecipitation24Hours();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPrecipitation24Hours), value, AssetId));
                            break;
                        case CommandType.EssGetPrecipitationEndTime:
                            value = GetPrecipitationEndTime();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPrecipitationEndTime), value, AssetId));
                            break;
                        case CommandType.EssGetPrecipitationOneHour:
                            value = GetPrecipitationOneHour();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPrecipitationOneHour), value, AssetId));
                            break;
                        case CommandType.EssGetPrecipitationSixHours:
                            value = GetPrecipitationSixHours();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPrecipitationSixHours), value, AssetId));
                            break;
                        case CommandType.EssGetPrecipitationStartTime:
                            value = GetPrecipitationStartTime();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPrecipitationStartTime), value, AssetId));
                            break;
                        case CommandType.EssGetPrecipitationThreeHours:
                            value = GetPrecipitationThreeHours();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPrecipitationThreeHours), value, AssetId));
                            break;
                        case CommandType.EssGetPrecipitationTwelveHours:
                            value = GetPrecipitationTwelveHours();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPrecipitationTwelveHours), value, AssetId));
                            break;
                        case CommandType.EssGetPrecipRate:
                            value = GetPrecipRate();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPrecipRate), value, AssetId));
                            break;
                        case CommandType.EssGetPrecipSituation:
                            value = GetPrecipSituation();
                            toString = value != null ? ((EssPrecipSituationEnum)value).ToString() : null;
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPrecipSituation), toString, AssetId));
                            break;
                        case CommandType.EssGetPrecipYesNo:
                            value = GetPrecipYesNo();
                            toString = value != null ? ((EssPrecipYesNoEnum)value).ToString() : null;
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetPrecipYesNo), toString, AssetId));
                            break;
                        case CommandType.EssGetRelativeHumidity:
                            value = GetRelativeHumidity();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetRelativeHumidity), value, AssetId));
                            break;
                        case CommandType.EssGetRoadwaySnowDepth:
                            value = GetRoadwaySnowDepth();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetRoadwaySnowDepth), value, AssetId));
                            break;
                        case CommandType.EssGetRoadwaySnowPackDepth:
                            value = GetRoadwaySnowPackDepth();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetRoadwaySnowPackDepth), value, AssetId));
                            break;
                        case CommandType.EssGetSnowfallAccumRate:
                            value = GetSnowfallAccumRate();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSnowfallAccumRate), value, AssetId));
                            break;
                        case CommandType.EssGetSo2:
                            value = GetSo2();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSo2), value, AssetId));
                            break;
                        case CommandType.EssGetSolarRadiation:
                            value = GetSolarRadiation();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSolarRadiation), value, AssetId));
                            break;
                        case CommandType.EssGetSpotWindDirection:
                            value = GetSpotWindDirection();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSpotWindDirection), value, AssetId));
                            break;
                        case CommandType.EssGetSpotWindSpeed:
                            value = GetSpotWindSpeed();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSpotWindSpeed), value, AssetId));
                            break;
                        case CommandType.EssGetSurfaceBlackIceSignal:
                            parameter = comando.Parameters.First(x => x.Key == "essPavementSensorIndex");
                            value = GetSurfaceBlackIceSignal((int)parameter.Value);
                            toString = value != null ? ((EssSurfaceBlackIceSignalEnum)value).ToString() : null;
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSurfaceBlackIceSignal), toString, AssetId));
                            break;
                        case CommandType.EssGetSurfaceConductivity:
                            parameter = comando.Parameters.First(x => x.Key == "essPavementSensorIndex");
                            value = GetSurfaceConductivity((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSurfaceConductivity), value, AssetId));
                            break;
                        case CommandType.EssGetSurfaceConductivityV2:
                            parameter = comando.Parameters.First(x => x.Key == "essPavementSensorIndex");
                            value = GetSurfaceConductivityV2((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSurfaceConductivityV2), value, AssetId));
                            break;
                        case CommandType.EssGetSurfaceFreezePoint:
                            parameter = comando.Parameters.First(x => x.Key == "essPavementSensorIndex");
                            value = GetSurfaceFreezePoint((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSurfaceFreezePoint), value, AssetId));
                            break;
                        case CommandType.EssGetSurfaceIceOrWaterDepth:
                            parameter = comando.Parameters.First(x => x.Key == "essPavementSensorIndex");
                            value = GetSurfaceIceOrWaterDepth((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSurfaceIceOrWaterDepth), value, AssetId));
                            break;
                        case CommandType.EssGetSurfaceSalinity:
                            parameter = comando.Parameters.First(x => x.Key == "essPavementSensorIndex");
                            value = GetSurfaceSalinity((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSurfaceSalinity), value, AssetId));
                            break;
                        case CommandType.EssGetSurfaceStatus:
                            parameter = comando.Parameters.First(x => x.Key == "essPavementSensorIndex");
                            value = GetSurfaceStatus((int)parameter.Value);
                            toString = value != null ? ((EssSurfaceStatusEnum)value).ToString() : null;
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSurfaceStatus), toString, AssetId));
                            break;
                        case CommandType.EssGetSurfaceTemperature:
                            parameter = comando.Parameters.First(x => x.Key == "essPavementSensorIndex");
                            value = GetSurfaceTemperature((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSurfaceTemperature), value, AssetId));
                            break;
                        case CommandType.EssGetSurfaceWaterDepth:
                            parameter = comando.Parameters.First(x => x.Key == "essPavementSensorIndex");
                            value = GetSurfaceWaterDepth((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetSurfaceWaterDepth), value, AssetId));
                            break;
                        case CommandType.EssGetTotalRadiation:
                            value = GetTotalRadiation();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetTotalRadiation), value, AssetId));
                            break;
                        case CommandType.EssGetTotalSun:
                            value = GetTotalSun();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetTotalSun), value, AssetId));
                            break;
                        case CommandType.EssGetVisibility:
                            value = GetVisibility();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetVisibility), value, AssetId));
                            break;
                        case CommandType.EssGetVisibilitySituation:
                            value = GetVisibilitySituation();
                            toString = value != null ? ((EssVisibilitySituationEnum)value).ToString() : null;
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetVisibilitySituation), toString, AssetId));
                            break;
                        case CommandType.EssGetWaterDepth:
                            value = GetWaterDepth();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetWaterDepth), value, AssetId));
                            break;
                        case CommandType.EssGetWetbulbTemp:
                            value = GetWetbulbTemp();
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetWetbulbTemp), value, AssetId));
                            break;
                        case CommandType.EssGetWindSituation:
                            value = GetWindSituation();
                            toString = value != null ? ((EssWindSituationEnum)value).ToString() : null;
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetWindSituation), toString, AssetId));
                            break;
                        case CommandType.EssGetWaterLevelSensorReading:
                            // Water level readings use their own index key,
                            // "waterLevelSensorIndex", which becomes the last OID component in
                            // GetWaterLevelSensorReading.
                            parameter = comando.Parameters.First(x => x.Key == "waterLevelSensorIndex");
                            value = GetWaterLevelSensorReading((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetWaterLevelSensorReading), value, AssetId));
                            break;
                        case CommandType.EssGetWindSensorAvgDirection:
                            // Commands in the per-sensor wind group take their row from the
                            // "windSensorIndex" parameter.
                            parameter = comando.Parameters.First(x => x.Key == "windSensorIndex");
                            value = GetWindSensorAvgDirection((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetWindSensorAvgDirection), value, AssetId));
                            break;
                        case CommandType.EssGetWindSensorAvgSpeed:
                            parameter = comando.Parameters.First(x => x.Key == "windSensorIndex");
                            value = GetWindSensorAvgSpeed((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetWindSensorAvgSpeed), value, AssetId));
                            break;
                        // The response key is the CommandType name, here
                        // "GetWindSensorGustDirectionEss", not the name of the getter that is
                        // called.
                        case CommandType.GetWindSensorGustDirectionEss:
                            parameter = comando.Parameters.First(x => x.Key == "windSensorIndex");
                            value =  GetWindSensorGustDirection((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.GetWindSensorGustDirectionEss), value, AssetId));
                            break;
                        case CommandType.GetGustSpeedEss:
                            parameter = comando.Parameters.First(x => x.Key == "windSensorIndex");
                            value =  GetGustSpeed((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.GetGustSpeedEss), value, AssetId));
                            break;
                        case CommandType.GetWindSensorSituation:
                            parameter = comando.Parameters.First(x => x.Key == "windSensorIndex");
                            value =  GetWindSensorSituation((int)parameter.Value);
                            toString = value != null ? ((WindSensorSituationEnum)value).ToString() : null;
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.GetWindSensorSituation), toString, AssetId));
                            break;
                        case CommandType.EssGetWindSensorSpotDirection:
                            parameter = comando.Parameters.First(x => x.Key == "windSensorIndex");
                            value = GetWindSensorSpotDirection((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetWindSensorSpotDirection), value, AssetId));
                            break;
                        case CommandType.EssGetWindSensorSpotSpeed:
                            parameter = comando.Parameters.First(x => x.Key == "windSensorIndex");
                            value = GetWindSensorSpotSpeed((int)parameter.Value);
                            commandResponseCollection.Items.Add(CreateCommandResponse(nameof(CommandType.EssGetWindSensorSpotSpeed), value, AssetId));
                            break;
                    }
                }
            }
            // Called once per message, after every asset has been processed, so all of the
            // message's responses travel in one broker message or are queued together.
            SendOrStoreCommandResponse(commandResponseCollection);
        }

        /// <summary>
        /// Timer callback that writes the in-memory failed responses to the database. Each
        /// CommandResponse becomes one CommandResponseDb row, with one child row per parameter and
        /// each value serialized to a string.
        /// </summary>
        private void StoreCommandResponse(object sender)
        {
            // Count is read before taking the lock, so an empty list costs no locking. If TryEnter
            // fails because TryToSend or another store holds the lock, this tick is skipped and
            // the items wait for the next one.
            if (commandResponseToStore.Count == 0 || !Monitor.TryEnter(locker))
            {
                return;
            }
            try
            {
                Logger.Info($"Saving Command Responses into DB.");

                List<CommandResponseDb> commandResponseDbList = new List<CommandResponseDb>();

                // Reads item.Parameters for every queued response, including ERROR responses built
                // by CreateCommandResponse, which set no Parameters.
                foreach (var item in commandResponseToStore)
                {
                    List<CommandResponseParameterDb> paramsList = new List<CommandResponseParameterDb>();
                    foreach (var param in item.Parameters)
                    {
                        // ObjectSerializer.Serialize produces the string form that
                        // LoadStoredCommandResponseForResend later passes to Deserialize; the two
                        // must stay paired for a resend to reproduce the original values.
                        paramsList.Add(new CommandResponseParameterDb() { Key = param.Key, Value = ObjectSerializer.Serialize(param.Value) });
                    }
                    commandResponseDbList.Add(new CommandResponseDb()
                    {
                        Uid = item.UId,
                        Message = item.Message,
                        ResponseStatusType = item.Status,
                        CommandResponseParameters = paramsList
                    });
                }

                Logger.Info($"Saved {commandResponseDbList.Count} Command Responses into DB.");
                // All queued responses are inserted in one Create call. The log line above is
                // written before this call runs.
                commandResponseDbRepository.Create(commandResponseDbList);
                // The list is cleared only after Create returns. If Create throws, the catch logs
                // it and the items stay queued for the next tick.
                commandResponseToStore.Clear();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, nameof(StoreCommandResponse), GetType().Name);
            }
            finally
            {
                Monitor.Exit(locker);
            }
        }

        /// <summary>
        /// Publishes the responses of one message on OutcomingQueue. When the broker reports
        /// failure, by returning false or throwing, the responses are queued for the store timer
        /// instead of being dropped.
        /// </summary>
        private void SendOrStoreCommandResponse(CommandResponseCollection commandResponseCollection)
        {
            // An empty collection, for example when no command type matched or no asset had a
            // connection entry, sends nothing and stores nothing.
            if (commandResponseCollection.Items.Count > 0)
            {
                Logger.Info($"Sending Command Responses on { config.OutcomingQueue } queue.");
                try
                {
                    // A false return means the broker did not accept the message. The items are
                    // then added to commandResponseToStore rather than retried here.
                    if (!messageBroker.Send(config.OutcomingQueue, commandResponseCollection))
                    {
                        Logger.Info($"Error sending Command Responses on MessageBroker. Storing for a future sending attempt.");
                        // A blocking lock is used here, unlike the TryEnter in the timer
                        // callbacks, so failed responses always enter the list; at worst this
                        // waits for a running store or resend to finish.
                        lock (locker) commandResponseToStore.AddRange(commandResponseCollection.Items);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from Send are treated like a false return: the stack trace is
                    // logged and the same items are queued for storage.
                    Logger.Info($"Error sending Command Response on MessageBroker. Storing for a future sending attempt. Reason:");
                    Logger.Error(ex.StackTrace ?? "");
                    lock (locker) commandResponseToStore.AddRange(commandResponseCollection.Items);
                }
            }
        }

        /// <summary>
        /// Starts both recovery timers. ExecuteAsync calls this only after the broker setup
        /// succeeded; until it runs, failed responses can be queued but are neither stored nor
        /// resent.
        /// </summary>
        private void InitializeTimers()
        {
            // The store timer calls StoreCommandResponse every storeTimerInterval and is named
            // after that method.
            timerStore = TimerFactory.CreateInstance(StoreCommandResponse, storeTimerInterval, nameof(StoreCommandResponse));
            timerStore.Start();
            // The resend timer calls TryToSend every recoveryTimerInterval under the name
            // "RecoveryCommandResponse".
            timerSend = TimerFactory.CreateInstance(TryToSend, recoveryTimerInterval, "RecoveryCommandResponse");
            timerSend.Start();
        }

        /// <summary>
        /// Turns one getter result into a response for the asset. The status depends on the runtime
        /// type of the dynamic result: null is ERROR, a bool is OK with the value when true and
        /// ERROR when false, and any other value is OK with the value as a parameter named by key.
        /// </summary>
        private CommandResponse CreateCommandResponse(string key, dynamic result, string assetUid)
        {
            //verifica se null
            if (result == null)
            {
                // The ERROR response carries the asset ID and an empty message but no Parameters,
                // so the consumer cannot see which command failed.
                return new CommandResponse { UId = assetUid, Status = ResponseStatusType.ERROR, Message = string.Empty };
            }
            try
            {
                // The cast succeeds only when result is a bool. A numeric result such as 215 has
                // no conversion to bool, so the runtime binder throws and control moves to the
                // catch, which builds the OK response.
                if ((bool)result)
                {
                    // True bool results are reported as OK with the parameter (key, true).
                    return new CommandResponse { UId = assetUid, Status = ResponseStatusType.OK, Message = string.Empty, Parameters = new List<Parameter>() { new Parameter(key, (bool)result) } };
                }
                else
                {
                    // False bool results are reported as an ERROR with no parameters.
                    return new CommandResponse { UId = assetUid, Status = ResponseStatusType.ERROR, Message = string.Empty };
                }
            }
            catch (Exception)
            {
                // Normal path for non-bool readings. For example, GetAirTemperature returning 215
                // gives Status OK and one Parameter("EssGetAirTemperature", 215); an enum reading
                // gives the member-name string, and GetAirQualityBlock gives its int array.
                return new CommandResponse
                {
                    UId = assetUid,
                    Status = ResponseStatusType.OK,
                    Message = string.Empty,
                    Parameters = new List<Parameter> { new Parameter(key, result) }
                };
            }



        }

        #region snmp.dlls

        /// <summary>
        /// Every getter in this region follows the same pattern. It resolves a new retry service,
        /// registers one named OID, runs a GET against connectionParameter and returns the value
        /// for that OID, or null when Get returns null. Scalar objects end in the SNMP ".0"
        /// instance suffix.
        /// </summary>
        private int? GetAdjacentSnowDepth()
        {
            // A fresh IRetryOnFailService is resolved on every call, so the variables registered
            // for one reading are not carried into the next.
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssAdjacentSnowDepth", "1.3.6.1.4.1.1206.4.2.5.2.6.2.0");
            // Uses the asset key and SNMP configuration that ExecuteCommands stored for the asset
            // being processed.
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            // The null-conditional makes a null result from Get come out as null, which
            // CreateCommandResponse reports as ERROR.
            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.6.2.0");
        }

        /// <summary>
        /// Reads one OCTET STRING whose first byte is a bit mask of which values follow. It then
        /// decodes the values in bit order 7 down to 1, one or two bytes each, into a list; bit 0
        /// is not read.
        /// </summary>
        private int[] GetAirQualityBlock()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssAirQualityBlock", "1.3.6.1.4.1.1206.4.2.5.2.12.8.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);
            List<int> list = new List<int>();
            if (pair != null)
            {
                // Byte 0 is the presence mask and the data starts at byte 1. The byte count needed
                // depends on which bits are set.
                byte[] value = pair.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.12.8.0");

                // BitArray numbers the bits of a byte from least significant (index 0) to most
                // significant (index 7). With a mask byte of 0xC0, bits 7 and 6 are set and the
                // other Get calls are false.
                BitArray bits = new BitArray(value[..1]);

                // Read position in value. Each decoded field advances it by its width, so later
                // fields depend on which earlier bits were set.
                int index = 1;

                //Particle Values
                if (bits.Get(7))
                {
                    // One-byte fields are widened with a zero high byte for the little-endian
                    // ToInt16, which gives 0 to 255; the byte 0x14 becomes 20.
                    list.Add(BitConverter.ToInt16(new byte[] { value[index++], 0x0 }));
                }

                //NO Values
                if (bits.Get(6))
                {
                    // Two-byte fields are big-endian on the wire. The slice takes value[index] and
                    // value[index+1] and index advances by 2 in the same expression; Reverse then
                    // puts them in little-endian order. Bytes 0x01, 0x2C become 300, and bytes at
                    // or above 0x8000 come out negative because ToInt16 is signed.
                    list.Add(BitConverter.ToInt16(value[index..(index += 2)].Reverse().ToArray(), 0));
                }

                //NO2 Values
                if (bits.Get(5))
                {
                    list.Add(BitConverter.ToInt16(new byte[] { value[index++], 0x0 }));
                }

                //Co2 Values
                if (bits.Get(4))
                {
                    list.Add(BitConverter.ToInt16(new byte[] { value[index++], 0x0 }));
                }

                //Co values
                if (bits.Get(3))
                {
                    list.Add(BitConverter.ToInt16(value[index..(index += 2)].Reverse().ToArray(), 0));
                }

                //So2 Values
                if (bits.Get(2))
                {
                    // Same one-byte widening as the other single-byte fields; index moves forward
                    // by one.
                    list.Add(BitConverter.ToInt16(new byte[] { value[index++], 0x0 }));
                }

                //O3 Values
                if (bits.Get(1))
                {
                    // Last field read. For value {0xC0, 0x14, 0x01, 0x2C} only the particle and NO
                    // fields are present, and the method returns {20, 300}.
                    list.Add(BitConverter.ToInt16(value[index..(index += 2)].Reverse().ToArray(), 0));
                }
            }
            // An empty mask, or a null pair, gives null instead of an empty array, so
            // CreateCommandResponse reports ERROR.
            return list.Count > 0 ? list.ToArray() : null;
        }

        /// <summary>
        /// Table-column getter. The sensor index becomes the OID instance, so
        /// essTemperatureSesorIndex 2 reads the base OID followed by ".2".
        /// </summary>
        private int? GetAirTemperature(int essTemperatureSesorIndex)
        {
            // The leading dot is part of sub, and the same string is appended both when
            // registering and when reading the result, so the two OIDs match.
            string sub = $".{essTemperatureSesorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssAirTemperature", "1.3.6.1.4.1.1206.4.2.5.2.5.2.1.3" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.5.2.1.3" + sub);
        }

        private int? GetAirTemperature()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssAtmosphericPressure", "1.3.6.1.4.1.1206.4.2.5.1.7.4.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.7.4.0");
        }

        private int? GetAvgWindDirection()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssAvgWindDirection", "1.3.6.1.4.1.1206.4.2.5.1.11.1.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.11.1.0");
        }

        private int? GetAvgWindSpeed()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssAvgWindSpeed", "1.3.6.1.4.1.1206.4.2.5.1.11.2.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.11.2.0");
        }

        /// <summary>
        /// Returns the raw integer; ExecuteCommands converts it to an EssCloudSituationEnum name
        /// before building the response.
        /// </summary>
        private int? GetCloudSituation()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssCloudSituation", "1.3.6.1.4.1.1206.4.2.5.2.7.1.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.7.1.0");
        }

        /// <summary>
        /// Single-value gas reading. The same quantity also appears inside the GetAirQualityBlock
        /// byte string, but this getter reads its own scalar OID.
        /// </summary>
        private int? GetCo()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssCO", "1.3.6.1.4.1.1206.4.2.5.2.12.1.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.12.1.0");
        }

        private int? GetCo2()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssCO2", "1.3.6.1.4.1.1206.4.2.5.2.12.2.0");

            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.12.2.0");
        }

        private int? GetDewpointTemp()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssDewpointTemp", "1.3.6.1.4.1.1206.4.2.5.2.5.4.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.5.4.0");
        }

        private int? GetIceThickness()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssIceThickness", "1.3.6.1.4.1.1206.4.2.5.2.6.7.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.6.7.0");
        }

        private int? GetInstantaneousSolarRadiation()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssInstantaneousSolarRadiation", "1.3.6.1.4.1.1206.4.2.5.1.14.18.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.14.18.0");
        }

        private int? GetInstantaneousTerrestrialRadiation()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssInstantaneousTerrestrialRadiation", "1.3.6.1.4.1.1206.4.2.5.1.14.17.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.14.17.0");
        }

        private int? GetMaxTemp()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssMaxTemp", "1.3.6.1.4.1.1206.4.2.5.2.5.5.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.5.5.0");
        }

        private int? GetMaxWindGustDir()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssMaxWindGustDir", "1.3.6.1.4.1.1206.4.2.5.1.11.43.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.11.43.0");
        }

        private int? GetMaxWindGustSpeed()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssMaxWindGustSpeed", "1.3.6.1.4.1.1206.4.2.5.1.11.41.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.11.41.0");
        }

        private int? GetMinTemp()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssMinTemp", "1.3.6.1.4.1.1206.4.2.5.2.5.6.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.5.6.0");
        }

        private int? GetNo()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssNO", "1.3.6.1.4.1.1206.4.2.5.2.12.3.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.12.3.0");
        }

        private int? GetNo2()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssNO2", "1.3.6.1.4.1.1206.4.2.5.2.12.4.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.12.4.0");
        }

        private int? GetO3()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssO3", "1.3.6.1.4.1.1206.4.2.5.2.12.6.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.12.6.0");
        }

        /// <summary>
        /// Pavement-sensor column getter: essPavementSensorIndex selects the row, so index 1
        /// appends ".1" to the column OID.
        /// </summary>
        private int? GetPavementElevation(int essPavementSensorIndex)
        {
            string sub = $".{essPavementSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPavementElevation", "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.4" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.4" + sub);
        }

        private int? GetPavementExposure(int essPavementSensorIndex)
        {
            string sub = $".{essPavementSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPavementExposure", "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.5" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.5" + sub);
        }

        private int? GetPavementTemperature(int essPavementSensorIndex)
        {
            string sub = $".{essPavementSensorIndex}";

            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPavementTemperature", "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.9" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.9" + sub);
        }

        private int? GetPm10()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPM10", "1.3.6.1.4.1.1206.4.2.5.2.12.7.0");

            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.12.7.0");
        }

        private int? GetPrecipitation24Hours()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPrecipitation24Hours", "1.3.6.1.4.1.1206.4.2.5.1.13.23.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.13.23.0");
        }

        private int? GetPrecipitationEndTime()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPrecipitationEndTime", "1.3.6.1.4.1.1206.4.2.5.2.6.9.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.6.9.0");
        }

        private int? GetPrecipitationOneHour()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPrecipitationOneHour", "1.3.6.1.4.1.1206.4.2.5.1.13.19.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.13.19.0");
        }

        private int? GetPrecipitationSixHours()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPrecipitationSixHours", "1.3.6.1.4.1.1206.4.2.5.1.13.21.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.13.21.0");
        }

        private int? GetPrecipitationStartTime()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPrecipitationStartTime", "1.3.6.1.4.1.1206.4.2.5.2.6.8.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.6.8.0");
        }

        private int? GetPrecipitationThreeHours()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPrecipitationThreeHours", "1.3.6.1.4.1.1206.4.2.5.1.13.20.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.13.20.0");
        }

        private int? GetPrecipitationTwelveHours()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPrecipitationTwelveHours", "1.3.6.1.4.1.1206.4.2.5.1.13.22.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.13.22.0");
        }

        private int? GetPrecipRate()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPrecipRate", "1.3.6.1.4.1.1206.4.2.5.1.13.14.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.13.14.0");
        }

        /// <summary>
        /// Raw integer that ExecuteCommands maps to an EssPrecipSituationEnum name.
        /// </summary>
        private int? GetPrecipSituation()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPrecipSituation", "1.3.6.1.4.1.1206.4.2.5.2.6.6.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.6.6.0");
        }

        /// <summary>
        /// Raw integer that ExecuteCommands maps to an EssPrecipYesNoEnum name.
        /// </summary>
        private int? GetPrecipYesNo()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssPrecipYesNo", "1.3.6.1.4.1.1206.4.2.5.2.6.5.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.6.5.0");
        }

        private int? GetRelativeHumidity()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssRelativeHumidity", "1.3.6.1.4.1.1206.4.2.5.1.13.3.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.13.3.0");
        }

        private int? GetRoadwaySnowDepth()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssRoadwaySnowDepth", "1.3.6.1.4.1.1206.4.2.5.2.6.3.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.6.3.0");
        }

        private int? GetRoadwaySnowPackDepth()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssRoadwaySnowPackDepth", "1.3.6.1.4.1.1206.4.2.5.2.6.4.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.6.4.0");
        }

        private int? GetSnowfallAccumRate()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssSnowfallAccumRate", "1.3.6.1.4.1.1206.4.2.5.1.13.15.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.13.15.0");
        }

        private int? GetSo2()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssSO2", "1.3.6.1.4.1.1206.4.2.5.2.12.5.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.12.5.0");
        }

        private int? GetSolarRadiation()
        {
            IRetryOnFailService retry = this.Resolve();//esistono 8 oid piranometro
            retry.AddVariableForGet("EssSolarRadiation", "1.3.6.1.4.1.1206.4.2.5.1.14.24.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.14.24.0");
        }

        private int? GetSpotWindDirection()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssSpotWindDirection", "1.3.6.1.4.1.1206.4.2.5.2.4.1.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.4.1.0");
        }

        private int? GetSpotWindSpeed()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssSpotWindSpeed", "1.3.6.1.4.1.1206.4.2.5.2.4.2.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.4.2.0");
        }

        /// <summary>
        /// Per-pavement-sensor integer that ExecuteCommands converts to an
        /// EssSurfaceBlackIceSignalEnum name.
        /// </summary>
        private int? GetSurfaceBlackIceSignal(int essPavementSensorIndex)
        {
            string sub = $".{essPavementSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssSurfaceBlackIceSignal", "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.14" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.14" + sub);
        }

        private int? GetSurfaceConductivity(int essPavementSensorIndex)
        {
            string sub = $".{essPavementSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssSurfaceConductivity", "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.12" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.12" + sub);
        }

        private int? GetSurfaceConductivityV2(int essPavementSensorIndex)
        {
            string sub = $".{essPavementSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssSurfaceConductivityV2", "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.17" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.17" + sub);
        }

        private int? GetSurfaceFreezePoint(int essPavementSensorIndex)
        {
            string sub = $".{essPavementSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssSurfaceFreezePoint", "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.13" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.13" + sub);
        }

        private int? GetSurfaceIceOrWaterDepth(int essPavementSensorIndex)
        {
            string sub = $".{essPavementSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssSurfaceIceOrWaterDepth", "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.16" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.16" + sub);
        }

        private int? GetSurfaceSalinity(int essPavementSensorIndex)
        {
            string sub = $".{essPavementSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssSurfaceSalinity", "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.11" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.11" + sub);
        }

        /// <summary>
        /// Per-pavement-sensor integer that ExecuteCommands converts to an EssSurfaceStatusEnum
        /// name.
        /// </summary>
        private int? GetSurfaceStatus(int essPavementSensorIndex)
        {
            string sub = $".{essPavementSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssSurfaceStatus", "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.7" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.7" + sub);
        }

        private int? GetSurfaceTemperature(int essPavementSensorIndex)
        {
            string sub = $".{essPavementSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssSurfaceTemperature", "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8" + sub);
        }

        private int? GetSurfaceWaterDepth(int essPavementSensorIndex)
        {
            string sub = $".{essPavementSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssSurfaceWaterDepth", "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.10" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.10" + sub);
        }

        private int? GetTotalRadiation()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssTotalRadiation", "1.3.6.1.4.1.1206.4.2.5.1.14.25.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.14.25.0");
        }

        private int? GetTotalSun()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssTotalSun", "1.3.6.1.4.1.1206.4.2.5.1.14.31.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.14.31.0");
        }

        private int? GetVisibility()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssVisibility", "1.3.6.1.4.1.1206.4.2.5.2.8.1.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.8.1.0");
        }

        /// <summary>
        /// Raw integer converted by ExecuteCommands to an EssVisibilitySituationEnum name.
        /// </summary>
        private int? GetVisibilitySituation()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssVisibilitySituation", "1.3.6.1.4.1.1206.4.2.5.2.8.3.0");

            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.8.3.0");
        }

        private int? GetWaterDepth()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssWaterDepth", "1.3.6.1.4.1.1206.4.2.5.2.6.1.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.6.1.0");
        }

        private int? GetWetbulbTemp()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssWetbulbTemp", "1.3.6.1.4.1.1206.4.2.5.2.5.3.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.5.3.0");
        }

        /// <summary>
        /// Raw integer converted by ExecuteCommands to an EssWindSituationEnum name.
        /// </summary>
        private int? GetWindSituation()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssWindSituation", "1.3.6.1.4.1.1206.4.2.5.2.4.3.0");

            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.4.3.0");
        }

        #endregion

        #region Omnia
        /// <summary>
        /// Water level table getter. waterLevelSensorIndex selects the row, and a null from Get
        /// gives null, which becomes an ERROR response.
        /// </summary>
        private int? GetWaterLevelSensorReading(int waterLevelSensorIndex)
        {
            string sub = $".{waterLevelSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("WaterLevelSensorReading", "1.3.6.1.4.1.1206.4.2.5.2.6.12.1.2" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.6.12.1.2" + sub);
        }


        /// <summary>
        /// Wind-sensor table getters share one column prefix and differ only in the column number
        /// before the ".{windSensorIndex}" instance.
        /// </summary>
        private int? GetWindSensorAvgDirection(int windSensorIndex)
        {
            string sub = $".{windSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("WindSensorAvgDirection", "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.5" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.4.8.1.5" + sub);
        }

        private int? GetWindSensorAvgSpeed(int windSensorIndex)
        {
            string sub = $".{windSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("WindSensorAvgSpeed", "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.4" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.4.8.1.4" + sub);
        }

        private int? GetWindSensorGustDirection(int windSensorIndex)
        {
            string sub = $".{windSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("WindSensorGustDirection", "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.9" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.4.8.1.9" + sub);
        }

        /// <summary>
        /// Registered under the label "WindSensorGustSpeed" and dispatched from
        /// CommandType.GetGustSpeedEss.
        /// </summary>
        private int? GetGustSpeed(int windSensorIndex)
        {
            string sub = $".{windSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("WindSensorGustSpeed", "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.8" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.4.8.1.8" + sub);
        }

        private int? GetWindSensorSpotDirection(int windSensorIndex)
        {
            string sub = $".{windSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("WindSensorSpotDirection", "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.7" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.4.8.1.7" + sub);
        }

        private int? GetWindSensorSpotSpeed(int windSensorIndex)
        {
            string sub = $".{windSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("WindSensorSpotSpeed", "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.6" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.4.8.1.6" + sub);
        }
        #endregion

        #region Omnia nuove

        /// <summary>
        /// Backs CommandType.EssGetAtmosphericPressure in ExecuteCommands and follows the same
        /// pattern as the other scalar getters.
        /// </summary>
        private int? GetAtmosphericPressure()
        {
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("EssAtmosphericPressure", "1.3.6.1.4.1.1206.4.2.5.1.7.4.0");
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.7.4.0");
        }

        /// <summary>
        /// Unlike the other getters it is public, but it still depends on connectionParameter
        /// having been set by ExecuteCommands. ExecuteCommands converts its result to a
        /// WindSensorSituationEnum name.
        /// </summary>
        public int? GetWindSensorSituation(int windSensorIndex)
        {
            string sub = $".{windSensorIndex}";
            IRetryOnFailService retry = this.Resolve();
            retry.AddVariableForGet("WindSensorSituation", "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.10" + sub);
            var pair = retry.Get(connectionParameter.Key, connectionParameter.Value);

            return pair?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.4.8.1.10" + sub);

        }
        #endregion

        /// <summary>
        /// Adds nothing to the base disposal; any stopping of the timers or broker is done by
        /// TaskBase.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
