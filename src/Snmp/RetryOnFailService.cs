/*
 * Queues SNMP get and set requests, then runs them one OID at a time with retries, and records
 * each failed get in a repository of failed requests. Callers add variables with AddVariableForGet
 * or AddVariableForSet and then call Get or Set. Both read and clear the same shared parameter
 * list, so each batch is sent once. Get sends an SNMPv1 request straight through Messenger, using
 * the host, port, community and timeout from the client, and converts the reply; values listed in
 * LogicErrorMap count as failures and are not retried. A failed get is saved with a sensor
 * description found by OID prefix, and a successful one is marked solved, while Set sends through
 * the client's own Set PDU and stops at the first parameter that is not set.
 */
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Braroro.Elvovia.TC.Libs.Abstractions;
using Braroro.Elvovia.TC.Libs.Abstractions.Lextm.SharpSnmpLib.SnmpClient;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using Logger = Braroro.Elvovia.TC.Libs.Abstractions.Logging.Logger;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp
{
    ///<inheritdoc />
    internal class RetryOnFailService : IRetryOnFailService
    {
        private readonly string asset;
        private readonly ISnmpClientLextm snmpClient;
        private readonly IConnectionConfig config;
        private readonly IFailedSnmpRequestDbRepository failedRequests;

        /// <summary>
        /// Pending requests shared by the Add methods and by Get and Set, which read them in
        /// insertion order and then clear them. Gets carry a null third item, and sets carry an
        /// empty name.
        /// </summary>
        private readonly List<(string oidName, string oidValue, string value)> parameters =
            new List<(string oidName, string oidValue, string value)>();
        
        /// <summary>
        /// Maps an OID prefix to the sensor description saved with a failure. It is matched by
        /// substring with a trailing dot, not by exact OID.
        /// </summary>
        private readonly Dictionary<string, string> SensorTypeMap = new Dictionary<string, string>
        {
            { "1.3.6.1.4.1.1206.4.2.5.1.2", "Buffer Instrumentation" },
            { "1.3.6.1.4.1.1206.4.2.5.1.7", "Buffer Location Vertical" },
            { "1.3.6.1.4.1.1206.4.2.5.1.11", "Buffer Wind Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.1.13", "Buffer Precipitation Sensor" },
            { "1.3.6.1.4.1.1206.4.2.5.1.14", "Buffer Radiation Sensor" },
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
            { "1.3.6.1.4.1.1206.4.2.5.2.15", "Instrumentation" }
        };

        /// <summary>
        /// Exact instance OIDs paired with the reading that Get treats as a failed value, compared
        /// only when the reading is an int or uint. For example, if OID ...2.5.2.5.3.0 returns
        /// 1001, Get stores null for it and records a failure instead of keeping the number.
        /// </summary>
        private readonly Dictionary<string, int> LogicErrorMap = new Dictionary<string, int>
        {
        { "1.3.6.1.4.1.1206.4.2.5.1.7.4.0", 65535 }, { "1.3.6.1.4.1.1206.4.2.5.1.11.1.0", 361 },
        { "1.3.6.1.4.1.1206.4.2.5.1.11.2.0", 65535 }, { "1.3.6.1.4.1.1206.4.2.5.1.11.41.0", 65535 },
        { "1.3.6.1.4.1.1206.4.2.5.1.11.43.0", 361 }, { "1.3.6.1.4.1.1206.4.2.5.1.13.3.0", 101 },
        { "1.3.6.1.4.1.1206.4.2.5.1.13.14.0", 65535 }, { "1.3.6.1.4.1.1206.4.2.5.1.13.15.0", 65535 },
        { "1.3.6.1.4.1.1206.4.2.5.1.13.19.0", 65535 }, { "1.3.6.1.4.1.1206.4.2.5.1.13.20.0", 65535 },
        { "1.3.6.1.4.1.1206.4.2.5.1.13.21.0", 65535 }, { "1.3.6.1.4.1.1206.4.2.5.1.13.22.0", 65535 },
        { "1.3.6.1.4.1.1206.4.2.5.1.13.23.0", 65535 }, { "1.3.6.1.4.1.1206.4.2.5.1.14.17.0", 2049 },
        { "1.3.6.1.4.1.1206.4.2.5.1.14.18.0", 2049 }, { "1.3.6.1.4.1.1206.4.2.5.1.14.24.0", 65535 },
        { "1.3.6.1.4.1.1206.4.2.5.1.14.25.0", 2049 }, { "1.3.6.1.4.1.1206.4.2.5.1.14.31.0", 1441 },
        { "1.3.6.1.4.1.1206.4.2.5.2.4.1.0", 361 }, { "1.3.6.1.4.1.1206.4.2.5.2.4.2.0", 65535 },
        { "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.4", 65535 }, { "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.5", 361 },
        { "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.6", 65535 }, { "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.7", 361 },
        { "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.8", 65535 }, { "1.3.6.1.4.1.1206.4.2.5.2.4.8.1.9", 361 },
        { "1.3.6.1.4.1.1206.4.2.5.2.5.2.1.3", 1001 }, { "1.3.6.1.4.1.1206.4.2.5.2.5.3.0", 1001 },
        { "1.3.6.1.4.1.1206.4.2.5.2.5.4.0", 1001 }, { "1.3.6.1.4.1.1206.4.2.5.2.5.5.0", 1001 },
        { "1.3.6.1.4.1.1206.4.2.5.2.5.6.0", 1001 }, { "1.3.6.1.4.1.1206.4.2.5.2.6.1.0", 65535 },
        { "1.3.6.1.4.1.1206.4.2.5.2.6.2.0", 3001 }, { "1.3.6.1.4.1.1206.4.2.5.2.6.3.0", 3001 },
        { "1.3.6.1.4.1.1206.4.2.5.2.6.4.0", 3001 }, { "1.3.6.1.4.1.1206.4.2.5.2.6.7.0", 65535 },
        { "1.3.6.1.4.1.1206.4.2.5.2.6.8.0", 0 }, { "1.3.6.1.4.1.1206.4.2.5.2.6.9.0", 0 },
        { "1.3.6.1.4.1.1206.4.2.5.2.6.12.1.2", 65535 }, { "1.3.6.1.4.1.1206.4.2.5.2.12.1.0", 255 },
        { "1.3.6.1.4.1.1206.4.2.5.2.12.2.0", 65535 }, { "1.3.6.1.4.1.1206.4.2.5.2.12.3.0", 255 },
        { "1.3.6.1.4.1.1206.4.2.5.2.12.4.0", 255 }, { "1.3.6.1.4.1.1206.4.2.5.2.12.5.0", 65535 },
        { "1.3.6.1.4.1.1206.4.2.5.2.12.6.0", 255 }, { "1.3.6.1.4.1.1206.4.2.5.2.12.7.0", 65535 },
        { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.4", 1001 }, { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.5", 101 },
        { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8", 1001 }, { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.9", 1001 },
        { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.10", 255 }, { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.11", 65535 },
        { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.12", 65535 }, { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.13", 1001 },
        { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.16", 65535 }, { "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.17", 65535 },
        { "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.4", 1001 }, { "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.5", 1001 },
        { "1.3.6.1.4.1.1206.4.2.5.2.9.4.1.7", 101 }, { "1.3.6.1.4.1.1206.4.2.5.2.8.1.0", 1000001 }
        };

        /// <summary>
        /// Every dependency is required; a null one throws ArgumentNullException before any field
        /// is assigned a usable value.
        /// </summary>
        public RetryOnFailService(string asset, ISnmpClientLextm snmpClient, IFailedSnmpRequestDbRepository failedRequests, IConnectionConfig config)
        {
            this.asset = asset ?? throw new ArgumentNullException(nameof(asset));
            this.snmpClient = snmpClient ?? throw new ArgumentNullException(nameof(snmpClient));
            this.config = config ?? throw new ArgumentNullException(nameof(config));
            this.failedRequests = failedRequests ?? throw new ArgumentNullException(nameof(failedRequests));
        }

        ///<inheritdoc />
        public void AddVariableForGet(string oidName, string oidValue)
        {
            // The name is kept only for log text and the failure record; Get keys its result by
            // the OID, not by the name.
            parameters.Add((oidName, oidValue, null));
        }

        ///<inheritdoc />
        public void AddVariableForSet(string oidValue, object value)
        {
            // The value must be a string or null, otherwise the cast throws InvalidCastException
            // here rather than when Set runs.
            parameters.Add((string.Empty, oidValue, (string)value));
        }

        ///<inheritdoc />
        public Dictionary<string, object> Get()
        {
            // Keyed by OID, so if the same OID was queued twice, the later read overwrites the
            // earlier one.
            var result = new Dictionary<string, object>();

            foreach (var (oidName, oidValue, _) in parameters)
            {
                var attempts = 0;
                // The lowercased host and the port are used only in log and exception text; the
                // request itself reads the host from the client again.
                var address = snmpClient.GetHost().ToLower();
                var port = snmpClient.GetPort();
                do
                {   
                    try
                    {
                        // Each OID goes out as its own SNMPv1 request. IPAddress.Parse throws for
                        // a host that is not an IP literal, and that exception, like a timeout, is
                        // caught below and counted as an attempt.
                        var responseVariableBindings = (Messenger.Get(
                            VersionCode.V1,
                            new IPEndPoint(IPAddress.Parse(snmpClient.GetHost()), snmpClient.GetPort()),
                            new OctetString(snmpClient.GetCommunity()),
                            new List<Variable> { new Variable(new ObjectIdentifier(oidValue), null) },
                            snmpClient.GetTimeout()
                        ));

                        if (responseVariableBindings == null || !responseVariableBindings.Any())
                        {
                            throw new InvalidOperationException($"Response is null or empty address{address} - port{port}");
                        }

                        // Only the first binding is read, since a single variable was requested.
                        var response = responseVariableBindings.First();
                        var primitiveValue = ConvertToPrimitiveType(response.Data);
                        if (primitiveValue is int || primitiveValue is uint)
                        {
                            if (LogicErrorMap.ContainsKey(oidValue) && LogicErrorMap[oidValue].Equals(primitiveValue))
                            {
                                Logger.Info($"Failed SNMP Get request on OID {oidName}.", nameof(Get));
                                // The error-value reading is keyed by the OID with a null value.
                                // The loop stops without retrying, because a repeat read would
                                // report the same value.
                                result[oidValue] = null;
                                StoreParameters(asset, oidName, oidValue);
                                break;
                            }
                        }
                        
                        result[oidValue] = primitiveValue;
                        // Marks any earlier stored failure for this asset and OID name as solved,
                        // so a recovered OID clears its record.
                        failedRequests.SetAsSolved(asset, oidName);
                        break;
                    }
                    catch (Exception ex) 
                    {
                        // Every exception counts as an attempt, including unsupported value types.
                        attempts++;
                        
                        Logger.Warn($"Attempt {attempts} failed for address{address} - port{port} SNMP Get on OID {oidName}: {ex.Message} ", nameof(Get));
                        
                        // Worked case: with GetAttemptsNumber 3 and GetIntervalAmongAttempts 2, an
                        // OID that never answers is tried three times, with a 2-second sleep after
                        // each failure (6 seconds plus timeouts). It is then stored as null with a
                        // failure record. A setting of 0 or less still makes one attempt.
                        if (attempts >= config.GetAttemptsNumber)
                        {
                            Logger.Error($"Failed SNMP Get address{address} - port{port} request on OID {oidName} after maximum retries.", nameof(Get));
                            result[oidValue] = null;
                            StoreParameters(asset, oidName, oidValue);
                        }
                        
                        Thread.Sleep(config.GetIntervalAmongAttempts * 1000);
                        
                    }
                } while (attempts < config.GetAttemptsNumber);
            }
            
            // Because the list is cleared here, a second Get without new Add calls returns an
            // empty dictionary.
            parameters.Clear();
            
            return result;
        }

        ///<inheritdoc />
        public bool? Set()
        {
            // One Set PDU is created for the whole batch; each parameter is added to it before its
            // sends, and ClearVariable is called after them.
            _ = snmpClient.CreateRequest().CreatePdu(PduTypesLextm.Set);

            bool? result = null;
            // The second and third tuple items are the OID and the string value queued by
            // AddVariableForSet; the empty name is discarded.
            foreach (var (_, value, type) in parameters)
            {
                snmpClient.AddVariable(value, type);
                var attempts = 0;
                result = null;

                // The loop continues only while no result has come back. An exception leaves
                // result null and retries, a false result ends the loop after one wait, and a true
                // one breaks at once; with SetAttemptsNumber 3, three exceptions in a row end it
                // with null.
                do
                {
                    try
                    {
                        result = snmpClient.Set();
                        if (result.HasValue && result.Value)
                        {
                            break;
                        }
                        else
                        {
                            attempts++;
                            Thread.Sleep(config.SetIntervalAmongAttempts * 1000);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn($"SNMP Set retry {attempts} failed: {ex.Message}", nameof(Set));
                        attempts++;
                        Thread.Sleep(config.SetIntervalAmongAttempts * 1000);
                    }
                } while (attempts < config.SetAttemptsNumber && !result.HasValue);

                snmpClient.ClearVariable();
                
                // A null result means every attempt threw or returned nothing, and a false one that
                // the variable was refused. The remaining parameters are skipped and that result
                // is returned.
                if (result != true)
                {
                    Logger.Error($"Failed SNMP Set request after maximum retries.", nameof(Set));
                    break;
                }
                
            }

            // With no queued parameters the loop never runs and null is returned, though the PDU
            // was still created.
            parameters.Clear();
            
            // True only when every parameter was set.
            return result;
        }

        /// <summary>
        /// For example, OID ...2.5.2.4.8.1.5 contains "...2.5.2.4." and gets "Wind Sensor".
        /// </summary>
        private string GetNtcip1204SensorType(string oid)
        {
            // The first key, followed by a dot, contained in the OID wins, so "...2.1" never
            // matches an OID under "...2.12". Returns null when no key matches.
            foreach (var (sensorType, description) in SensorTypeMap)
            {
                if (oid.Contains(sensorType + "."))
                {
                    return description;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Integer32 becomes int, Counter32 becomes uint and OctetString becomes its raw byte
        /// array. A byte array is never checked against LogicErrorMap, because Get compares only
        /// int and uint readings.
        /// </summary>
        internal static object ConvertToPrimitiveType(object value) =>
        value switch
        {
            Integer32 intValue => intValue.ToInt32(),
            Counter32 uintValue => uintValue.ToUInt32(),
            OctetString stringValue => stringValue.GetRaw(),
            _ => throw new ValidationException($"Unsupported SNMP value type {value.GetType()}")
        };
        
        /// <summary>
        /// Each failed get writes a record in the New state, with the current local time as start
        /// and no end time. Description is null when no SensorTypeMap prefix matches the OID.
        /// </summary>
        private void StoreParameters(string asset, string oidName, string oidValue)
        {
            failedRequests.CreateOrUpdate(new FailedSnmpRequestDb
            {
                AssociatedAsset = asset,
                Description = GetNtcip1204SensorType(oidValue),
                OidName = oidName,
                StartTime = DateTime.Now,
                EndTime = null,
                RequestError = RequestError.New
            });
        }
    }
}
