/*
 * Queues SNMP get or set variables and then sends them one at a time, retrying each on failure.
 * The Add methods fill a shared queue. Get or Set then points the client at an asset, builds one
 * request and works through the queue: it adds each variable, sends, retries with a pause, then
 * clears the variable. Get returns each OID's converted value, or null when it fails. Failures are
 * written to the failed-request repository with a sensor label from SensorTypeMap, and successes
 * mark earlier failures as solved. Both calls empty the queue on return, so variables must be
 * added before each call.
 */
using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
using Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using static Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.RetryOnFailService;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.WorkerService
{
    public partial class RetryOnFailService : IRetryOnFailService
    {
        /// <summary>
        /// One queued request: a display name used in logs and failure records, the OID sent to the
        /// device, and the value to write, which is null for gets.
        /// </summary>
        private class RequestParameter
        {
            public string oidName { get; set; }

            public string oidValue { get; set; }

            /// <summary>
            /// Typed dynamic, so the read-back comparison in Set is resolved at run time against
            /// whatever the client returns.
            /// </summary>
            public dynamic setValue { get; set; }
        }
        private readonly ISnmpClient snmpClient;
        private readonly IRetryOnFailServiceConfig config;
        private readonly IFailedSnmpRequestDbRepository failedSnmpRequestDbRepository;
        private readonly ISupportedMeasuresService supportedMeasuresService;
        /// <summary>
        /// The four fields below are read once in the constructor; the intervals are in
        /// milliseconds for Thread.Sleep.
        /// </summary>
        private readonly int snmpGetRequestInterval;
        private readonly int getAttemptsNumber;
        private readonly int snmpSetRequestInterval;
        private readonly int setAttemptsNumber;
        /// <summary>
        /// Set by SetConfig at the start of every Get or Set, and used as the asset key for every
        /// repository call during that run.
        /// </summary>
        private string actualUidAsset;
        /// <summary>
        /// Shared by Get and Set; holds everything added since the last call to either.
        /// </summary>
        private List<RequestParameter> requestParameters = new List<RequestParameter>();

        /// <summary>
        /// OID prefixes mapped to readable sensor labels; GetNtcip1204SensorType searches it to
        /// fill the Description of a stored failure.
        /// </summary>
        private Dictionary<string, string> SensorTypeMap = new Dictionary<string, string>
        {
            // TABLE
            { "1.3.6.1.4.1.1206.4.2.5.1.2", "Buffer Instrumentation" },
            { "1.3.6.1.4.1.1206.4.2.5.1.7", "Buffer Location Vertical" },
            { "1.3.6.1.4.1.1206.4.2.5.1.11", "Buffer Wind Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.1.13", "Buffer Precipitation Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.1.14", "Buffer Radiation Sensor" },
            // OBJECT
            { "1.3.6.1.4.1.1206.4.2.5.2.1", "Identification" },
            { "1.3.6.1.4.1.1206.4.2.5.2.2", "Location" },
            { "1.3.6.1.4.1.1206.4.2.5.2.3", "Height" },
            { "1.3.6.1.4.1.1206.4.2.5.2.4", "Wind Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.2.5", "Temperature Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.2.6", "Precipitation Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.2.7", "Radiation Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.2.8", "Visibility Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.2.9", "Pavement Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.2.10", "Mobile Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.2.11", "Treatment Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.2.12", "Air Quality Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.2.13", "Water Quality Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.2.14", "Snapshot Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.2.15", "Instrumentation" },
        };

        /// <summary>
        /// OID prefixes mapped to the integer reading that Get treats as a failure instead of data;
        /// for example, 65535 read from an OID starting with 1.3.6.1.4.1.1206.4.2.5.1.7.4.0 yields
        /// null and a stored failure.
        /// </summary>
        private Dictionary<string, int> LogicErrorMap = new Dictionary<string, int>
            {
                // For all NtcipDataType.Table requests with flags on bufrSent we need to ignore frequent Snmp error:
                // When you receive a 1001 or 1441 on the bufrProcErrSent, don’t propose a SNMP retry because the NTCIP equipment won’t provide you data while following SNMP request.
                // When you receive a 1001 or 1441 on the bufrProcErrSent, just create the Ntcip_ErrorHandler_Snmp_ResError alarm with this 1001 or 1441 info, and continue
                // When you receive an other error than 1001 or 1441, you can retry the request up to 5 times, then generate the Ntcip_ErrorHandler_Snmp_ResError alarm with 3001, 65535 or valid values.
                // NOTICE: This is needed in any case to be applied to ANY Ntcip 1204 ESS device.
                { "1.3.6.1.4.1.1206.4.2.5.1.7.4.0", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.1.11.1.0", 361 },
                { "1.3.6.1.4.1.1206.4.2.5.1.11.2.0", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.1.11.41.0", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.1.11.43.0", 361 },
                { "1.3.6.1.4.1.1206.4.2.5.1.13.3.0", 101 },
                { "1.3.6.1.4.1.1206.4.2.5.1.13.14.0", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.1.13.15.0", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.1.13.19.0", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.1.13.20.0", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.1.13.21.0", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.1.13.22.0", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.1.13.23.0", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.1.14.17.0", 2049 },
                { "1.3.6.1.4.1.1206.4.2.5.1.14.18.0", 2049 },
                { "1.3.6.1.4.1.1206.4.2.5.1.14.24.0", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.1.14.25.0", 2049 },
                { "1.3.6.1.4.1.1206.4.2.5.1.14.31.0", 1441 },
                { "1.3.6.1.4.1.1206.4.2.5.2.4.1.0", 361},
                { "1.3.6.1.4.1.1206.4.2.5.2.4.2.0", 65535},
                { "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.4", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.5", 361 },
                { "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.6", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.7", 361 },
                { "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.8", 65535 },
                { "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.9", 361 },
                { "1.3.6.1.4.1.1206.4.2.5.2.5.2.1.3", 1001 },
                { "1.3.6.1.4.1.1206.4.2.5.2.5.3.0", 1001 },
                { "1.3.6.1.4.1.1206.4.2.5.2.5.4.0", 1001 },
                { "1.3.6.1.4.1.1206.4.2.5.2.5.5.0", 1001 },
                { "1.3.6.1.4.1.1206.4.2.5.2.5.6.0", 1001 },
                { "1.3.6.1.4.1.1206.4.2.5.2.6.1.0", 65535},
                { "1.3.6.1.4.1.1206.4.2.5.2.6.2.0", 3001},
                { "1.3.6.1.4.1.1206.4.2.5.2.6.3.0", 3001},
                { "1.3.6.1.4.1.1206.4.2.5.2.6.4.0", 3001},
                { "1.3.6.1.4.1.1206.4.2.5.2.6.7.0", 65535},
                { "1.3.6.1.4.1.1206.4.2.5.2.6.8.0", 0},
                { "1.3.6.1.4.1.1206.4.2.5.2.6.9.0", 0},
                { "1.3.6.1.4.1.1206.4.2.5.2.6.12.1.2", 65535},
                { "1.3.6.1.4.1.1206.4.2.5.2.12.1.0", 255},
                { "1.3.6.1.4.1.1206.4.2.5.2.12.2.0", 65535},
                { "1.3.6.1.4.1.1206.4.2.5.2.12.3.0", 255},
                { "1.3.6.1.4.1.1206.4.2.5.2.12.4.0", 255},
                { "1.3.6.1.4.1.1206.4.2.5.2.12.5.0", 65535},
                { "1.3.6.1.4.1.1206.4.2.5.2.12.6.0", 255},
                { "1.3.6.1.4.1.1206.4.2.5.2.12.7.0", 65535},
                { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.4", 1001},
                { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.5", 101},
                { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8", 1001},
                { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.9", 1001},
                { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.10", 255},
                { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.11", 65535},
                { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.12", 65535},
                { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.13", 1001},
                { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.16", 65535},
                { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.17", 65535},
                { "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.4", 1001},
                { "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.5", 1001},
                { "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.7", 101},
                { "1.3.6.1.4.1.1206.4.2.5.2.8.1.0", 1000001},
            };

        /// <summary>
        /// Every dependency is required; the config is read only here, so later config changes have
        /// no effect on an existing instance.
        /// </summary>
        public RetryOnFailService(
            ISnmpClient snmpClient, 
            IRetryOnFailServiceConfig config, 
            ISupportedMeasuresService supportedMeasuresService,
            IFailedSnmpRequestDbRepository failedSnmpRequestDbRepository)
        {
            this.snmpClient = snmpClient ?? throw new ArgumentNullException(nameof(snmpClient));
            this.config = config ?? throw new ArgumentNullException(nameof(config));
            this.failedSnmpRequestDbRepository = failedSnmpRequestDbRepository ?? throw new ArgumentNullException(nameof(failedSnmpRequestDbRepository));
            this.supportedMeasuresService = supportedMeasuresService ?? throw new ArgumentNullException(nameof(supportedMeasuresService));
            // The config gives seconds, so a value of 2 becomes 2000 ms.
            snmpGetRequestInterval = config.GetIntervalAmongAttempts * 1000;
            snmpSetRequestInterval = config.SetIntervalAmongAttempts * 1000;
            getAttemptsNumber = config.GetAttemptsNumber;
            setAttemptsNumber = config.SetAttemptsNumber;
        }

        /// <summary>
        /// Queues the OID unconditionally, with no check against the supported-measures service.
        /// </summary>
        public void AddVariableForGet(string oidName, string oidValue)
        {
            requestParameters.Add(new RequestParameter
            {
                oidName = oidName,
                oidValue = oidValue,
                setValue = null,
            });
        }

        /// <summary>
        /// Queues the OID only when the service reports it supported for this device;
        /// actualOidValueToCheck lets the support check use a different OID from the one sent, and
        /// when it is null the sent OID itself is checked.
        /// </summary>
        public void AddVariableForGet(string essGuid, string oidName, string oidValue, string actualOidValueToCheck = null)
        {
            if (supportedMeasuresService.IsMeasureSupported(essGuid, actualOidValueToCheck == null ? oidValue : actualOidValueToCheck))
            {
                requestParameters.Add(new RequestParameter
                {
                    oidName = oidName,
                    oidValue = oidValue,
                    setValue = null,
                });
            }
        }

        /// <summary>
        /// The name is left empty because Set never logs or stores anything by name.
        /// </summary>
        public void AddVariableForSet(string oidValue, object value)
        {
            requestParameters.Add(new RequestParameter
            {
                oidName = string.Empty,
                oidValue = oidValue,
                setValue = value,
            });
        }

        /// <summary>
        /// Returns one entry per queued OID: the converted value on success, or null on a
        /// logic-error reading or when retries run out. A success is keyed by the OID the client
        /// returns; an exhausted retry is keyed by the requested OID.
        /// </summary>
        public Dictionary<string, dynamic> Get(string assetUid, ISnmpClientConfiguration snmpConfig)
        {
            SetConfig(assetUid, snmpConfig);
            snmpClient.CreateRequest();
            snmpClient.CreatePdu(PduType.Get);
            Dictionary<string, object> dictionaryFailedOid = new Dictionary<string, object>();
            foreach (RequestParameter parameters in requestParameters)
            {
                // Only exceptions raise this counter; any value that comes back ends the loop at
                // once. A logic-error reading is therefore never retried, as the map's comment
                // requires.
                int i = 0;
                snmpClient.AddVariable(parameters.oidValue);
                do
                {
                    try
                    {
                        // The request carries one variable at a time, so only the first returned
                        // pair is used.
                        KeyValuePair<string, dynamic> firstOid = snmpClient.Get().First();
                        dynamic valueReceived = ConvertToPrimitiveType(firstOid.Value);
                        // Logic error map special case check
                        if (valueReceived is int || valueReceived is uint)
                        {
                            // Matching is by prefix, so a table instance such as ...9.2.1.4.1
                            // matches the key ...9.2.1.4; the first matching entry supplies the
                            // failure value.
                            bool keyCheck = LogicErrorMap.Keys.Any((k) => parameters.oidValue.StartsWith(k));
                            // The dynamic comparison means an int reading of 1001 equals the
                            // stored 1001; non-integer readings never reach this check.
                            if (keyCheck && (LogicErrorMap.Where(x => parameters.oidValue.StartsWith(x.Key)).First().Value == valueReceived))
                            {
                                Logger.Info($"Failed Snmp Get request on Oid {parameters.oidName}.");
                                // Null marks the failure for the caller, and the break skips the
                                // SetAsSolved call below.
                                dictionaryFailedOid[firstOid.Key] = null;
                                StoreParameters(parameters);
                                break;
                            }                                
                        }
                        dictionaryFailedOid[firstOid.Key] = valueReceived;
                        // A valid reading clears any open failure stored earlier for this asset
                        // and OID name.
                        failedSnmpRequestDbRepository.SetAsSolved(actualUidAsset, parameters.oidName);
                        break;
                    }
                    catch (Exception e)
                    {
                        Logger.Warn($"Failed Snmp Get request on Oid {parameters.oidName}: {e}");
                        ++i;
                        // The pause also runs after the final attempt, so with 3 attempts and a 2
                        // s interval a dead OID costs 6 s before the alarm is stored.
                        Thread.Sleep(snmpGetRequestInterval);
                        // If getAttemptsNumber is 0 or less, this is never true: a single failing
                        // attempt leaves the loop with no entry and no stored failure.
                        if (i == getAttemptsNumber)
                        {
                            Logger.Info($"Failed Snmp Get request on Oid {parameters.oidName} after {getAttemptsNumber} attempts - generating alarm");
                            dictionaryFailedOid[parameters.oidValue] = null;
                            StoreParameters(parameters);
                        }
                    }
                }
                while (i < getAttemptsNumber);
                // Clearing the variable keeps the next iteration's request to its own OID.
                snmpClient.ClearVariable();
            }
            // The queue is emptied even for OIDs that failed, so a retry on a later call needs
            // them to be added again.
            requestParameters.Clear();
            return dictionaryFailedOid;
        }

        /// <summary>
        /// Returns null when some variable is never confirmed, and then skips the rest of the
        /// queue; otherwise it returns the client's result for the last variable.
        /// </summary>
        public bool? Set(string assetUid, ISnmpClientConfiguration snmpConfig)
        {
            SetConfig(assetUid, snmpConfig);
            snmpClient.CreateRequest();
            snmpClient.CreatePdu(PduType.Set);
            bool? setResult = null;
            foreach (RequestParameter parameters in requestParameters)
            {
                snmpClient.AddVariable(parameters.oidValue, parameters.setValue);
                int i = 0;
                // Reset per variable, so the loop condition and the check after the loop look at
                // this variable only.
                setResult = null;
                do
                {
                    try
                    {
                        // A non-null result, true or false, ends the retries for this variable;
                        // false is not retried and does not stop the remaining variables.
                        setResult = snmpClient.Set();
                        if (setResult == null)
                        {
                            // When Set gives no answer, the value is read back; a match with the
                            // intended value counts as success.
                            if (snmpClient.Get().GetValueOrDefault(parameters.oidValue) == parameters.setValue)
                            {
                                setResult = true;
                                break;
                            }
                            // Only a failed read-back or an exception uses up an attempt.
                            ++i;
                            Thread.Sleep(snmpSetRequestInterval);
                        }
                    }
                    catch (Exception)
                    {
                        ++i;
                        Thread.Sleep(snmpSetRequestInterval);
                    }
                } while (i < setAttemptsNumber && setResult == null);
                snmpClient.ClearVariable();
                // The first unconfirmed variable stops the run; later variables are not sent but
                // are still dropped by the Clear below.
                if (setResult == null)
                {
                    Logger.Info("Failed Snmp Set request.");
                    break;
                }
            }
            requestParameters.Clear();
            return setResult;
        }

        /// <summary>
        /// Must run before CreateRequest so the request targets this asset's client configuration,
        /// and so failure records name the right asset.
        /// </summary>
        private void SetConfig(string assetUid, ISnmpClientConfiguration snmpConfig)
        {
            snmpClient.SetConfig(snmpConfig);
            actualUidAsset = assetUid;
        }

        /// <summary>
        /// Returns the label of the first map entry whose key followed by a dot occurs in the OID,
        /// or null when none does. The dot keeps key ...5.2.1 from matching ...5.2.10.3.0.
        /// </summary>
        private string GetNtcip1204SensorType(string oid)
        {
            string sensorType = null;

            foreach (KeyValuePair<string, string> entry in SensorTypeMap)
            {
                if (oid.Contains(entry.Key + "."))
                {
                    sensorType = entry.Value;
                    break;
                }
            }

            return sensorType;
        }

        /// <summary>
        /// Records an open failure for the current asset, with the sensor label, the OID name, the
        /// current time as start, no end time and the state New.
        /// </summary>
        private void StoreParameters(RequestParameter parameters)
        {
            failedSnmpRequestDbRepository.CreateOrUpdate(new FailedSnmpRequestDb
            {
                AssociatedAsset = actualUidAsset,
                Description = GetNtcip1204SensorType(parameters.oidValue),
                OidName = parameters.oidName,
                StartTime = Libs.Abstractions.Clock.Now,
                EndTime = null,
                RequestError = RequestError.New
            });
        }
    }
}
