/*
 * Static extension methods on ISnmpClientLextm that read measurement values from an SNMP agent
 * over SNMP v1 and raise alarms for readings that fail. Most public methods build a list of
 * request Variables, usually only for OIDs that ISupportedMeasures reports as supported for the
 * client's host. For table columns they append a row index from 1 to a caller-given count, then
 * pass the list to PerformSnmpGetAsync. That helper runs the blocking Messenger.Get on the thread
 * pool and returns the agent's variables. When the Get throws, the reply is empty or a variable
 * has null Data, it calls OpenAlarm, which writes one Alarm per affected OID into IAlarmCache,
 * named from IAlarmGroupConfig. GetDataFromEssAsync and RetrieveEssNtcipAirQualityAsync send their
 * own Get calls and open no alarms, and nothing is kept between calls apart from what the passed
 * cache stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Braroro.Elvovia.TC.Libs.Abstractions;
using Braroro.Elvovia.TC.Libs.Abstractions.Lextm.SharpSnmpLib.SnmpClient;
using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Logic;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.WorkerCache;
using static Lextm.SharpSnmpLib.Messaging.Messenger;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp
{
	/// <summary>
	/// The class holds no mutable fields, only string constants, so concurrent calls share nothing
	/// except the client, supportedMeasures, alarmCache and alarmGroupConfig instances the callers
	/// pass in.
	/// </summary>
	public static class SnmpLextmClientExtensions
	{
		/// <summary>
		/// The fixed Description on every Alarm that OpenAlarm creates, whether the cause was a
		/// thrown error, an empty reply or a variable with null Data.
		/// </summary>
		private const string MEASUREMENT_ALARM_DESCRIPTION = "Error condition or missing value.";

		private const string MEASUREMENT_ALARM_DETAILS = "Details";

		/// <summary>
		/// Requests one fixed OID directly instead of going through PerformSnmpGetAsync, so there
		/// is no support check, no log line and no alarm. Any exception, including a host string
		/// that IPAddress.Parse rejects, is swallowed and turned into an empty list. On success the
		/// caller gets the reply exactly as Get returned it and must still check each variable's
		/// Data.
		/// </summary>
		public static async Task<List<Variable>> GetDataFromEssAsync(this ISnmpClientLextm client, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
            try
            {
                // Only the identifier matters in a Get request; the values come back in the
                // Variables of the agent's reply.
                var essSwVersionOid = new List<Variable>
                {
                    new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.1.1.0")),
                };
                
                // Messenger.Get blocks until the agent answers or the timeout elapses, so it is
                // moved to the thread pool to keep the async caller from holding its thread.
                return await Task.Run(() => Get(
                    VersionCode.V1,
                    new IPEndPoint(IPAddress.Parse(client.GetHost()), client.GetPort()),
                    new OctetString(client.GetCommunity()),
                    essSwVersionOid,
                    timeout: client.GetTimeout()).ToList());
            }
            catch (Exception)
            {
                // An empty list is the only failure signal here, so the caller cannot tell a
                // timeout from an unparsable address or an agent error.
                return new List<Variable>();
            }
        }

        /// <summary>
        /// Builds zero, one or two OIDs depending on what is supported for the client's host. If
        /// neither is supported the list stays empty, and PerformSnmpGetAsync logs a warning and
        /// returns an empty list without sending anything. GetAssetToAlign asks for the same two
        /// OIDs without any support check.
        /// </summary>
        public static async Task<List<Variable>> GetAssetToAlignAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>();

            // Support is looked up with the client's host string and the exact OID text that will
            // be requested, so the supportedMeasures data has to use the same host form that
            // GetHost returns.
            if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_SW_VERSION_ALIGN))
                requestOids.Add(new Variable(new ObjectIdentifier((EssConstants.ESS_SW_VERSION_ALIGN))));
			
			// Checked independently of the first OID, so the request can hold either OID alone,
			// both or none, always in this order.
			if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_DEVICE_TYPE_ALIGN))
                requestOids.Add(new Variable(new ObjectIdentifier((EssConstants.ESS_DEVICE_TYPE_ALIGN))));

			// The alarm parameters pass through unchanged; the helper uses asset and
			// alarmGroupConfig only when it opens alarms for failed OIDs.
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		}  
		
		/// <summary>
		/// Single scalar request gated on support; an unsupported OID gives an empty list with a
		/// warning log and no network call.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssBuffLocationVerticalAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>();

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_VERT_POS_NUM))
                requestOids.Add(new Variable(new ObjectIdentifier((EssConstants.ESS_VERT_POS_NUM))));

			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		} 
		/// <summary>
		/// Up to four scalars in one Get. Two come from EssConstants and two are literal strings,
		/// and each literal is used in identical text for both the check and the request. The
		/// support table and the alarm group configuration therefore have to list those literals
		/// character for character.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssBufrWindAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>();

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_WIND_AVG_SPEED))
                requestOids.Add(new Variable(new ObjectIdentifier((EssConstants.ESS_WIND_AVG_SPEED))));

             if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_WIND_AVG_DIRECTION))
                requestOids.Add(new Variable(new ObjectIdentifier((EssConstants.ESS_WIND_AVG_DIRECTION))));

             // The same literal appears in the condition and in the ObjectIdentifier; editing only
             // one of them would request an OID whose support was never checked.
             if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.11.41.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.11.41.0")));

             if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.11.43.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.11.43.0")));

			// Reply positions are not fixed, because an unsupported entry leaves no gap in the
			// request. Callers that need a particular value should match on Variable.Id rather
			// than index.
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		}

        /// <summary>
        /// Up to eight literal scalar OIDs in one Get, each included only when supported. For
        /// example, if only the second and fifth are supported, the request and the result hold
        /// just those two, at positions 0 and 1.
        /// </summary>
        public static async Task<List<Variable>> RetrieveEssBufrPrecipDataAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>();

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.13.3.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.13.3.0")));
            
            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.13.14.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.13.14.0")));
            
            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.13.15.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.13.15.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.13.19.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.13.19.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.13.20.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.13.20.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.13.21.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.13.21.0")));
            
            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.13.22.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.13.22.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.13.23.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.13.23.0")));

			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		}

        /// <summary>
        /// Same pattern with five literal OIDs; when none is supported the empty list
        /// short-circuits in PerformSnmpGetAsync, so no packet is sent and no alarm opens.
        /// </summary>
        public static async Task<List<Variable>> RetrieveEssBufrRadiationAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>();

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.14.17.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.14.17.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.14.18.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.14.18.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.14.24.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.14.24.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.14.25.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.14.25.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.1.14.31.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.1.14.31.0")));

			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		}  
		
        /// <summary>
        /// Requests up to seven table columns for each row index from 1 to retrieveNumWindSensors,
        /// grouped by row. For 2 rows with all seven supported, the list is the seven .1 OIDs
        /// followed by the seven .2 OIDs: 14 variables in one Get. With the default of 0 the loop
        /// never runs, so nothing is sent.
        /// </summary>
        public static async Task<List<Variable>> RetrieveWindSensorsAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset, int retrieveNumWindSensors=0)
        {
            var requestOids = new List<Variable>();

            // Indices start at 1 and include the count itself; a count of zero or below produces
            // no OIDs at all.
            for(var i = 1; i <= retrieveNumWindSensors; i++)
            {
                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindAvgSpeed
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_AVG_SPEED))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_AVG_SPEED + "." + i)));

                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindAvgDirection
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_AVG_DIRECTION))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_AVG_DIRECTION + "." + i)));

                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindSpotSpeed
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_SPOT_SPEED))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_SPOT_SPEED + "." + i)));
                
                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindSpotDirection
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_SPOT_DIRECTION))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_SPOT_DIRECTION + "." + i)));

                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindGustSpeed
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_GUST_SPEED))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_GUST_SPEED + "." + i)));
                
                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindGustDirection
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_GUST_DIRECTION))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_GUST_DIRECTION + "." + i)));

                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindSituation
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_SITUATION))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_SITUATION + "." + i)));
            }
			
			// All rows and columns travel in one Get, so a single thrown error or an empty reply
			// opens an alarm for every one of the requested OIDs.
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		}

       /// <summary>
       /// Same row loop as RetrieveWindSensorsAsync but for one column, and the result is a
       /// dictionary keyed by the text of each returned variable's Id. Column C with 2 rows gives
       /// keys C.1 and C.2 when the agent answers both. On failure or when nothing was requested
       /// the dictionary is empty, so a lookup for a given row can miss.
       /// </summary>
       public static async Task<Dictionary<string, Variable>> RetrieveWindSensorAvgSpeedAsync(this ISnmpClientLextm client,
        ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset, int retrieveNumWindSensors = 0)
        {
            var oidsList = new List<Variable>();

            // The support check takes the same arguments on every pass. When it returns false
            // nothing is added, and the method ends with an empty dictionary without a network
            // call.
            for (int i = 1; i <= retrieveNumWindSensors; i++)
            {
                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindAvgSpeed
                if (supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_AVG_SPEED))
                    oidsList.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_AVG_SPEED + "." + i)));

                
            }

            var results = await PerformSnmpGetAsync(client, alarmCache, alarmGroupConfig, asset, oidsList);
            // ToDictionary throws ArgumentException if the reply carries the same OID twice, while
            // the request itself lists each index once. Variables with null Data are still stored
            // as values.
            return results.ToDictionary(v => v.Id.ToString());
        }

        /// <summary>
        /// Same shape as RetrieveWindSensorAvgSpeedAsync for the average direction column; keys are
        /// the full indexed OID strings as rendered by Id.ToString.
        /// </summary>
        public static async Task<Dictionary<string, Variable>> RetrieveWindSensorAvgDirectionAsync(this ISnmpClientLextm client, 
        ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset, int retrieveNumWindSensors = 0)
        {
            var oidsList = new List<Variable>();

            for (int i = 1; i <= retrieveNumWindSensors; i++)
            {
                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindAvgDirection
                if (supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_AVG_DIRECTION))
                    oidsList.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_AVG_DIRECTION + "." + i)));

               
            }

            var results = await PerformSnmpGetAsync(client, alarmCache, alarmGroupConfig, asset, oidsList);
            return results.ToDictionary(v => v.Id.ToString());
        }

        /// <summary>
        /// Spot speed column per row, keyed by indexed OID text. Rows whose variable came back with
        /// null Data are present in the dictionary, and an alarm was already opened for them.
        /// </summary>
        public static async Task<Dictionary<string, Variable>> RetrieveWindSensorSpotSpeedAsync(this ISnmpClientLextm client, 
        ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset, int retrieveNumWindSensors = 0)
        {
            var oidsList = new List<Variable>();

            for (int i = 1; i <= retrieveNumWindSensors; i++)
            {
                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindSpotSpeed
                if (supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_SPOT_SPEED))
                    oidsList.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_SPOT_SPEED + "." + i)));
            }

            var results = await PerformSnmpGetAsync(client, alarmCache, alarmGroupConfig, asset, oidsList);
            return results.ToDictionary(v => v.Id.ToString());
        }

        /// <summary>
        /// Spot direction column per row. Only rows 1 to retrieveNumWindSensors are asked for, so
        /// rows beyond the count the caller passes are never read.
        /// </summary>
        public static async Task<Dictionary<string, Variable>> RetrieveWindSensorSpotDirectionAsync(this ISnmpClientLextm client, 
        ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset, int retrieveNumWindSensors = 0)
        {
            var oidsList = new List<Variable>();

            for (int i = 1; i <= retrieveNumWindSensors; i++)
            {
                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindSpotDirection
                if (supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_SPOT_DIRECTION))
                    oidsList.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_SPOT_DIRECTION + "." + i)));
            }

            var results = await PerformSnmpGetAsync(client, alarmCache, alarmGroupConfig, asset, oidsList);
            return results.ToDictionary(v => v.Id.ToString());
        }

        /// <summary>
        /// Gust speed column per row. An empty dictionary can mean zero rows, an unsupported column
        /// or a failed request; only the logs and alarms distinguish these.
        /// </summary>
        public static async Task<Dictionary<string, Variable>> RetrieveWindSensorGustSpeedAsync(this ISnmpClientLextm client, 
        ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset, int retrieveNumWindSensors = 0)
        {
            var oidsList = new List<Variable>();

            for (int i = 1; i <= retrieveNumWindSensors; i++)
            {
                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindGustSpeed
                if (supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_GUST_SPEED))
                    oidsList.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_GUST_SPEED + "." + i)));
            }

            var results = await PerformSnmpGetAsync(client, alarmCache, alarmGroupConfig, asset, oidsList);
            return results.ToDictionary(v => v.Id.ToString());
        }

        /// <summary>
        /// Gust direction column per row. It is built and converted exactly like the other
        /// single-column wind methods, only with a different EssConstants column.
        /// </summary>
        public static async Task<Dictionary<string, Variable>> RetrieveWindSensorGustDirectionAsync(this ISnmpClientLextm client, 
        ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset, int retrieveNumWindSensors = 0)
        {
            var oidsList = new List<Variable>();

            for (int i = 1; i <= retrieveNumWindSensors; i++)
            {
                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindGustDirection
                if (supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_GUST_DIRECTION))
                    oidsList.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_GUST_DIRECTION + "." + i)));
            }

            var results = await PerformSnmpGetAsync(client, alarmCache, alarmGroupConfig, asset, oidsList);
            return results.ToDictionary(v => v.Id.ToString());
        }

        /// <summary>
        /// Situation column per row, returned keyed by the indexed OID so each row's value can be
        /// fetched by its full identifier.
        /// </summary>
        public static async Task<Dictionary<string, Variable>> RetrieveWindSensorSituationAsync(this ISnmpClientLextm client, 
        ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset, int retrieveNumWindSensors = 0)
        {
            var oidsList = new List<Variable>();

            for (int i = 1; i <= retrieveNumWindSensors; i++)
            {
                // NTCIP 1204 Section 5.2.4.8 Spot Wind Sensor Table - mmWindSituation
                if (supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_MMWIND_SITUATION))
                    oidsList.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_MMWIND_SITUATION + "." + i)));
            }

            var results = await PerformSnmpGetAsync(client, alarmCache, alarmGroupConfig, asset, oidsList);
            return results.ToDictionary(v => v.Id.ToString());
        }

        /// <summary>
        /// Requests the air temperature OID without consulting supportedMeasures, so a Get is
        /// always sent and any failure for this OID goes through the helper's alarm path.
        /// </summary>
        public static async Task<List<Variable>> RetrieveEssNtcipTemperatureAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>();

            requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_AIR_TEMPERATURE)));

			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		}  

        /// <summary>
        /// Requests the pavement temperature column for rows 1 to retrieveNumWindSensors, each
        /// gated on support for the unindexed column OID. A count of 3 with support yields C.1, C.2
        /// and C.3.
        /// </summary>
        public static async Task<List<Variable>> RetrieveEssNtcipTemperatureSensorsAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset, int retrieveNumWindSensors=0)
        {
			var requestOids = new List<Variable>();

            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                // NTCIP 1204 Section 5.2.5.2 Pavement Temperature
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_PAVEMENT_TEMP))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_TEMP + "." + i)));
            }

			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
    }

        /// <summary>
        /// Four literal scalars, each gated on support and returned as a dictionary keyed by the
        /// text of each returned variable's Id. An unsupported or failed OID is simply absent as a
        /// key.
        /// </summary>
        public static async Task<Dictionary<string, Variable>> GetOtherEssNtcipTemperatureAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>();

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.2.5.3.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.5.3.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.2.5.4.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.5.4.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.2.5.5.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.5.5.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.2.5.6.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.5.6.0")));

            // A failure inside the helper yields an empty list, which becomes an empty dictionary
            // rather than an exception.
            var results = await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
            return results.ToDictionary(v => v.Id.ToString());
			
		} 

        /// <summary>
        /// Nine literal scalars, each included only when supported, all sent in one Get. A thrown
        /// error therefore alarms every included OID together.
        /// </summary>
        public static async Task<List<Variable>> RetrieveEssNtcipPrecipAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>();

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.2.6.1.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.6.1.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.2.6.2.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.6.2.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.2.6.3.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.6.3.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.2.6.4.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.6.4.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.2.6.5.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.6.5.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.2.6.6.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.6.6.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.2.6.7.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.6.7.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.2.6.8.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.6.8.0")));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), "1.3.6.1.4.1.1206.4.2.5.2.6.9.0"))
                requestOids.Add(new Variable(new ObjectIdentifier("1.3.6.1.4.1.1206.4.2.5.2.6.9.0")));

			return await PerformSnmpGetAsync(client, alarmCache,alarmGroupConfig,asset,requestOids);
			
		}  

        /// <summary>
        /// Single scalar gated on support; the result is either that one variable, an empty list
        /// when unsupported, or an empty list after an alarmed failure.
        /// </summary>
        public static async Task<List<Variable>> RetrieveEssNtcipRadiationAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>();

            // NTCIP 1204 Section 5.2.7.1 Solar Radiation
            if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_SOLAR_RADIATION))
                requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_SOLAR_RADIATION)));
           
			return await PerformSnmpGetAsync(client, alarmCache,alarmGroupConfig,asset,requestOids);
			
		}  

         /// <summary>
         /// Two scalars checked separately, so either can be requested alone; when both are, they
         /// share one Get and fail or succeed together.
         /// </summary>
         public static async Task<List<Variable>> RetrieveEssNtcipVisibilityAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>();

            // NTCIP 1204 Section 5.2.8.1 Visibility Situation
            if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_VISIBILITY))
                requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_VISIBILITY)));

            if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_VISIBILITY_5_MIN_AVG))
                requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_VISIBILITY_5_MIN_AVG)));

            return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		} 

        /// <summary>
        /// Pavement status is requested without a support check, like the air temperature method,
        /// so this Get is sent on every call.
        /// </summary>
        public static async Task<List<Variable>> RetrieveEssNtcipPavementAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>();

            // NTCIP 1204 Section 5.2.9.1 Pavement Status
            requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_STATUS)));
            
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		} 

        /// <summary>
        /// Builds the same request as RetrieveEssNtcipTemperatureSensorsAsync: one pavement
        /// temperature OID per row from 1 to retrieveNumWindSensors, each gated on support for the
        /// column.
        /// </summary>
        public static async Task<List<Variable>> RetrieveNumPavementSensorsAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset, int retrieveNumWindSensors=0)
        {
			var requestOids = new List<Variable>();

            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                // NTCIP 1204 Section 5.2.5.2 Pavement Temperature
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_PAVEMENT_TEMP))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_TEMP + "." + i)));
            }

			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		} 

        /// <summary>
        /// Returns at most one variable, the subsurface sensor count scalar, or an empty list when
        /// it is unsupported or the request failed.
        /// </summary>
        public static async Task<List<Variable>> RetrieveNumEssSubSurfaceSensorsAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>();

            // NTCIP 1204 Section 5.2.9.3 Total Number of Subsurface (9.2.4) Sensors
            if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_NUM_SUBSURF_SENSORS))
                requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_NUM_SUBSURF_SENSORS)));

            return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		} 

        /// <summary>
        /// Two columns per row, interleaved by index: for 3 rows with both supported the request is
        /// depth.1, status.1, depth.2, status.2, depth.3, status.3, six OIDs in one Get.
        /// </summary>
        public static async Task<List<Variable>> RetrieveNumEssSubSurfaceSensorsSensorsAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset, int retrieveNumWindSensors=0)
        {
			var requestOids = new List<Variable>();

            for(var i = 1; i <= retrieveNumWindSensors; i++)
            {
                // Each column is checked on its own, so when only one is supported the request
                // holds one OID per row.
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_SUB_PAVEMENT_DEPTH))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_SUB_PAVEMENT_DEPTH + "." + i)));
                
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_SUB_SENSOR_STATUS))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_SUB_SENSOR_STATUS + "." + i)));
            }

            return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		} 

        /// <summary>
        /// Unlike the other methods, this one returns raw bytes instead of variables, opens no
        /// alarms, and throws on failure. Any exception from parsing the host or from Get is logged
        /// and rethrown wrapped in InvalidOperationException. It returns null when the reply is
        /// empty or when no returned variable has data.
        /// </summary>
        public static async Task<byte[]?> RetrieveEssNtcipAirQualityAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
            var requestOids = new List<Variable>();

            // NTCIP 1204 Section 5.2.12.8 Road Weather Special Sensors - Air quality
            if (supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_AIR_QUALITY))
                requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_AIR_QUALITY)));

            try
            {
                // Called directly rather than through PerformSnmpGetAsync, so the empty-request
                // guard and the alarm handling of that helper do not apply here.
                var result = await Task.Run(() => Get(
                    VersionCode.V1,
                    new IPEndPoint(IPAddress.Parse(client.GetHost()), client.GetPort()),
                    new OctetString(client.GetCommunity()),
                    requestOids,
                    timeout: client.GetTimeout()).ToList());

                // An empty reply gives null with a warning, not an exception, so callers have to
                // handle both a null result and a thrown InvalidOperationException.
                if (result == null || result.Count == 0)
                {
                    Logger.Warn("SNMP Get request returned no data for RetrieveEssNtcipAirQuality.");
                    return null;
                }

                // Since we only requested one OID (EssConstants.ESS_AIR_QUALITY), we should have one result
                foreach (var variable in result)
                {
                    // A null Data is only logged and the loop moves on. With a single requested
                    // OID that means falling through to the final null return.
                    if (variable.Data == null)
                    {
                        Logger.Warn($"No response or null data for OID {variable.Id} from host {client.GetHost()}");
                    }
                    else
                    {
                        // Convert the SNMP octet string to byte array
                        return variable.Data.ToBytes();
                    }
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept both in the log entry and as InnerException of
                // the thrown wrapper, so its stack trace survives for the caller.
                Logger.Error($"Failed to execute SNMP Get request for RetrieveEssNtcipAirQuality: {ex.Message}", ex);
                throw new InvalidOperationException("Failed to execute SNMP Get request for RetrieveEssNtcipAirQuality.", ex);
            }

            // Reached when the reply had variables but every one of them had null Data.
            return null;
        }
        	/// <summary>
        	/// Unlike the other methods, support checks here use the explicit host argument, while
        	/// the Get and the alarms still use client.GetHost(). The checks apply to the agent
        	/// actually queried only when host equals what GetHost returns. Every unsupported OID
        	/// writes a warning on every call.
        	/// </summary>
        	public static async Task<List<Variable>> RetrieveEssCOtAsync(this ISnmpClientLextm client, string host, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>();

            if(supportedMeasures.IsMeasureSupported(host, EssConstants.ESS_COT_CARBON_MONOXIDE))
                requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_COT_CARBON_MONOXIDE)));
            else{
                // The message is the OID, then " oid ", then the host; for OID X and host H it
                // reads "X oid H is not supported".
                Logger.Warn(EssConstants.ESS_COT_CARBON_MONOXIDE + " oid " + host + " is not supported");
            }

            if(supportedMeasures.IsMeasureSupported(host, EssConstants.ESS_COT_NITROGEN_OXIDE))
                requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_COT_NITROGEN_OXIDE)));
            else{
                Logger.Warn(EssConstants.ESS_COT_NITROGEN_OXIDE + " oid " + host + " is not supported");
            }

            if(supportedMeasures.IsMeasureSupported(host, EssConstants.ESS_COT_NITROGEN_DIOXIDE))
                requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_COT_NITROGEN_DIOXIDE)));
            else{
                Logger.Warn(EssConstants.ESS_COT_NITROGEN_DIOXIDE + " oid " + host + " is not supported");
            }

            if(supportedMeasures.IsMeasureSupported(host, EssConstants.ESS_COT_OXYGEN))
                requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_COT_OXYGEN)));
            else{
                Logger.Warn(EssConstants.ESS_COT_OXYGEN + " oid " + host + " is not supported");
            }

            if(supportedMeasures.IsMeasureSupported(host, EssConstants.ESS_COT_OZONE))
                requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_COT_OZONE)));
            else{
                Logger.Warn(EssConstants.ESS_COT_OZONE + " oid " + host + " is not supported");
            }

            if(supportedMeasures.IsMeasureSupported(host, EssConstants.ESS_COT_SULFUR_DIOXIDE))
                requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_COT_SULFUR_DIOXIDE)));
            else{
                Logger.Warn(EssConstants.ESS_COT_SULFUR_DIOXIDE + " oid " + host + " is not supported");
            }

            if(supportedMeasures.IsMeasureSupported(host, EssConstants.ESS_COT_PARTICULATE_MATTER))
                requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_COT_PARTICULATE_MATTER)));
            else{
                Logger.Warn(EssConstants.ESS_COT_PARTICULATE_MATTER + " oid " + host + " is not supported");
            }

            // Only the supported OIDs reach the helper. If all seven are unsupported, the caller
            // gets seven warnings followed by the helper's empty-request warning.
            return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		} 

        /// <summary>
        /// Unconditional single request; the reply variable or an empty list after an alarmed
        /// failure is returned as is.
        /// </summary>
        public static async Task<List<Variable>> RetrieveEssSpotWindDirectionAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>
			{
				new Variable(new ObjectIdentifier(EssConstants.ESS_SPOT_WIND_DIRECTION)),
			};

			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		}

		/// <summary>
		/// Same as the spot direction method but for spot speed, again without a support check.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssSpotWindSpeedAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>
			{
				new Variable(new ObjectIdentifier(EssConstants.ESS_SPOT_WIND_SPEED)),
			};

			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		}

		/// <summary>
		/// Unconditional single request for the wind situation scalar.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssWindSituationAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>
			{
				new Variable(new ObjectIdentifier(EssConstants.ESS_WIND_SITUATION)),
			};

			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		}

		/// <summary>
		/// Unconditional single request for the wind sensor count scalar; the count comes back as
		/// the variable's Data, not as a parsed number.
		/// </summary>
		public static async Task<List<Variable>> RetrieveWindSensorTableNumSensorsAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>
			{
				new Variable(new ObjectIdentifier(EssConstants.ESS_NUM_WIND_SENSORS)),
			};

			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		}

		/// <summary>
		/// Requests both alignment OIDs without checking support, unlike GetAssetToAlignAsync. Both
		/// share one Get, so an error alarms both.
		/// </summary>
		public static async Task<List<Variable>> GetAssetToAlign(this ISnmpClientLextm client, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset)
        {
			var requestOids = new List<Variable>
			{
				new Variable(new ObjectIdentifier(EssConstants.ESS_SW_VERSION_ALIGN)),
				new Variable(new ObjectIdentifier(EssConstants.ESS_DEVICE_TYPE_ALIGN)),
			};

			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
			
		}
		
		/// <summary>
		/// Elevation column per row from 1 to retrieveNumWindSensors, gated on support for the
		/// unindexed column.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssPavementElevationAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset,int retrieveNumWindSensors=0)
        {
            var requestOids = new List<Variable>();
            
            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                // The support check repeats on each pass with the same arguments; if it is false,
                // no row is added and no request is sent.
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_ELEVATION_BENDING_WAVE))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_ELEVATION_BENDING_WAVE + "." + i)));
            }
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		}

		/// <summary>
		/// Exposure condition column per row; with count 2 and support the request is C.1 and C.2
		/// in one Get.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssPavementExposureAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset,int retrieveNumWindSensors=0)
        {
            var requestOids = new List<Variable>();
            
            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                // NTCIP 1204 Section 5.2.9.2 Pavement Sensor Table - pavementExposureCondition
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_PAVEMENT_EXPOSURE_CONDITION))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_EXPOSURE_CONDITION + "." + i)));
            }
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		}  

		/// <summary>
		/// Sensor status column per row, built the same way; the order of the result follows the
		/// agent's reply.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssSurfaceStatusAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset,int retrieveNumWindSensors=0)
        {
            var requestOids = new List<Variable>();
            
            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                // NTCIP 1204 Section 5.2.9.2 Pavement Sensor Table - pavementSenorStatus
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_PAVEMENT_SENSOR_STATUS))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_SENSOR_STATUS + "." + i)));
            }
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		}  

		/// <summary>
		/// Requests the column named by ESS_PAVEMENT_SENSOR_TEMP, which is a different constant
		/// from the ESS_PAVEMENT_SENSOR_SURFACE_TEMP used by RetrieveEssPavementTemperatureAsync.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssSurfaceTemperatureAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset,int retrieveNumWindSensors=0)
        {
            var requestOids = new List<Variable>();
            
            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_PAVEMENT_SENSOR_TEMP))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_SENSOR_TEMP + "." + i)));
            }
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		}

		/// <summary>
		/// Uses ESS_PAVEMENT_SENSOR_SURFACE_TEMP per row; swapping it with the surface temperature
		/// method's constant would change which column each method reads.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssPavementTemperatureAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset,int retrieveNumWindSensors=0)
        {
            var requestOids = new List<Variable>();
            
            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                // NTCIP 1204 Section 5.2.9.2 Pavement Sensor Table - pavementPchTemperature
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_PAVEMENT_SENSOR_SURFACE_TEMP))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_SENSOR_SURFACE_TEMP + "." + i)));
            }
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		} 

		/// <summary>
		/// Ponding water depth column per row, gated and indexed like the other pavement table
		/// methods.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssSurfaceWaterDepthAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset,int retrieveNumWindSensors=0)
        {
            var requestOids = new List<Variable>();
            
            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                // NTCIP 1204 Section 5.2.9.2 Pavement Sensor Table - pavementPondingWaterDepth
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_PAVEMENT_POND_WATER_DEPTH))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_POND_WATER_DEPTH + "." + i)));
            }
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		} 

		/// <summary>
		/// Salinity column per row; a zero count or an unsupported column returns an empty list
		/// after the helper's warning.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssSurfaceSalinityAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset,int retrieveNumWindSensors=0)
        {
            var requestOids = new List<Variable>();
            
            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                // NTCIP 1204 Section 5.2.9.2 Pavement Sensor Table - pavementSalinity
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_PAVEMENT_SALINITY))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_SALINITY + "." + i)));
            }
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		}  

		/// <summary>
		/// Uses ESS_PAVEMENT_CONDUCTIVITY, while RetrieveEssSurfaceConductivityV2Async uses
		/// ESS_PAVEMENT_CONDUC, so the two methods request different constants.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssSurfaceConductivityAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset,int retrieveNumWindSensors=0)
        {
            var requestOids = new List<Variable>();
            
            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                // Gated on the unindexed column; the index suffix is added only to the requested
                // identifier.
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_PAVEMENT_CONDUCTIVITY))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_CONDUCTIVITY + "." + i)));
            }
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		} 

		/// <summary>
		/// Chemical freeze point column per row, one OID per index in a single Get.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssSurfaceFreezePointAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset,int retrieveNumWindSensors=0)
        {
            var requestOids = new List<Variable>();
            
            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                // NTCIP 1204 Section 5.2.9.2 Pavement Sensor Table - pavementChemicalFreezePoint
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_PAVEMENT_CHEM_FREEZE_POINT))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_CHEM_FREEZE_POINT + "." + i)));
            }
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		} 

		/// <summary>
		/// Requests the column named by ESS_PAVEMENT_BLACK_ICE_SIG per row; the same constant is
		/// used for the check and the request.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssSurfaceBlackIceSignalAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset,int retrieveNumWindSensors=0)
        {
            var requestOids = new List<Variable>();
            
            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                // NTCIP 1204 Section 5.2.9.2 Pavement Sensor Table - pavementIceOrWaterType
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_PAVEMENT_BLACK_ICE_SIG))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_BLACK_ICE_SIG + "." + i)));
            }
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		} 

		/// <summary>
		/// Ice or water depth column per row; any failure alarms every row requested in this call.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssSurfaceIceOrWaterDepthAsync(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset,int retrieveNumWindSensors=0)
        {
            var requestOids = new List<Variable>();
            
            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                // NTCIP 1204 Section 5.2.9.2 Pavement Sensor Table - pavementIceOrWaterDepth
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_PAVEMENT_ICE_OR_WATER_DEPTH))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_ICE_OR_WATER_DEPTH + "." + i)));
            }
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		}

		/// <summary>
		/// Conductivity per row using the ESS_PAVEMENT_CONDUC constant, otherwise identical to
		/// RetrieveEssSurfaceConductivityAsync.
		/// </summary>
		public static async Task<List<Variable>> RetrieveEssSurfaceConductivityV2Async(this ISnmpClientLextm client, ISupportedMeasures supportedMeasures, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset,int retrieveNumWindSensors=0)
        {
            var requestOids = new List<Variable>();
            
            for(var i = 1; i <= retrieveNumWindSensors; i++) {
                // NTCIP 1204 Section 5.2.9.2 Pavement Sensor Table - pavementConductivity
                if(supportedMeasures.IsMeasureSupported(client.GetHost(), EssConstants.ESS_PAVEMENT_CONDUC))
                    requestOids.Add(new Variable(new ObjectIdentifier(EssConstants.ESS_PAVEMENT_CONDUC + "." + i)));
            }
			return await PerformSnmpGetAsync(client,alarmCache,alarmGroupConfig,asset,requestOids);
		}

		/// <summary>
		/// Shared request path for most public methods. With no OIDs it warns and returns an empty
		/// list without touching the network or the alarms. Otherwise it runs Get with SNMP v1 and
		/// the client's host, port, community and timeout. A thrown error or an empty reply alarms
		/// every requested OID, and each null-Data variable alarms only its matching request OID.
		/// </summary>
		private static async Task<List<Variable>> PerformSnmpGetAsync(this ISnmpClientLextm client, IAlarmCache alarmCache, IAlarmGroupConfig alarmGroupConfig, Asset asset, List<Variable> oids)
        {
			try
			{
				// An empty list means every candidate was unsupported or the row count was zero or
				// below, so no request is worth sending.
				if(oids.Count > 0)
				{
                    // The endpoint and community are rebuilt from the client's getters on every
                    // call. IPAddress.Parse accepts only a literal address, so a hostname makes it
                    // throw, which lands in the catch below and alarms every OID.
                    var result = await Task.Run(() => Get(
                                VersionCode.V1,
                                new IPEndPoint(IPAddress.Parse(client.GetHost()), client.GetPort()),
                                new OctetString(client.GetCommunity()),
                                oids,
                                timeout: client.GetTimeout()).ToList());

                    // Check if the result is null or empty
                    if (result == null || !result.Any())
                    {
                        // No variable came back to single out, so the whole request list is
                        // alarmed.
                        Logger.Info("SNMP Get request returned no data.");
                        // The alarm uses the request variables rather than reply data, so each
                        // alarm's parameter shows the OID's measure name with the request
                        // variable's Data text.
                        OpenAlarm(asset, alarmCache, oids, client, alarmGroupConfig);
						// A fresh empty list, the same result shape as for a thrown error or an
						// empty request.
						return new List<Variable>();
                    }
                    // Check each variable for null or undefined data
                    foreach (var variable in result)
                    {
                        // Each variable with null Data opens an alarm for its own requested OID
                        // only.
                        if (variable.Data == null)
                        {
                            // Matching is by OID text. If C.1 and C.2 are requested and C.2 comes
                            // back with null Data, the filter yields only the request variable C.2
                            // and one alarm is opened. If no request OID matches, the filtered
                            // list is empty and OpenAlarm creates nothing.
                            OpenAlarm(asset, alarmCache, oids.Where(oid => oid.Id.ToString() == variable.Id.ToString()).ToList(), client, alarmGroupConfig);
                            Logger.Warn($"No response or null data for OID {variable.Id} from host {client.GetHost()}");
                        }
                        else
                        {
                            // Every successful value is logged at Info level, once per variable
                            // per call.
                            Logger.Info($"Successfully retrieved {variable.Id} from host {client.GetHost()}: {variable.Data}");
                        }
                    }
                    // The reply is returned as received, null-Data entries included, so callers
                    // must check Data before use; alarms for those entries were already raised
                    // above.
                    return result;
                }
                else
				{
					// Only a warning is written here; nothing is sent and no alarm opens, because
					// there was nothing to fail.
					Logger.Warn("No oid's requested from host " + client.GetHost());
					return new List<Variable>();
				}
			}
			catch (Exception ex)
            {
				// The log lists every requested id joined by ", ", for example "A, B", so a failed
				// multi-OID request can be traced to its full contents.
				var host = client.GetHost();
				// Every requested OID is alarmed, because a thrown error is not tied to one
				// variable.
				OpenAlarm(asset, alarmCache, oids, client, alarmGroupConfig);
				var oidList = string.Join(", ", oids.Select(oid => oid.Id.ToString()));
				Logger.Error($"Failed to execute SNMP Get request for host {host} with OIDs {oidList}: {ex.Message}", ex);
				// Callers see the same empty list as for "nothing requested"; only the logs and
				// alarms tell the two cases apart.
				return new List<Variable>();
			}
        }

		/// <summary>
		/// Returns the GroupName of the first AlarmGroupMeasures entry whose MeasureOIDValue equals
		/// the given text exactly, case-sensitive and untrimmed. It returns an empty string when no
		/// entry matches or the match has a null GroupName.
		/// </summary>
		public static string GetAlarmGroupNameByOIDValue(string OIDValue, IAlarmGroupConfig alarmGroupConfig)
		{
			var measureItem = alarmGroupConfig.AlarmGroupMeasures.Where(x => x.MeasureOIDValue == OIDValue).FirstOrDefault();
			return measureItem?.GroupName ?? string.Empty;
		}

		/// <summary>
		/// Same lookup, but returns MeasureName, falling back to the OID text when no entry matches
		/// or its name is null, empty or whitespace. An entry whose MeasureName is blank for OID X
		/// yields "X".
		/// </summary>
		public static string GetAlarmESSOIDDescriptionByOIDValue(string OIDValue, IAlarmGroupConfig alarmGroupConfig)
		{
			var measureItem = alarmGroupConfig.AlarmGroupMeasures.Where(x => x.MeasureOIDValue == OIDValue).FirstOrDefault();
			var measureName = measureItem?.MeasureName;
			if (string.IsNullOrWhiteSpace(measureName))
				measureName = OIDValue;

			return measureName;
		}

		/// <summary>
		/// Creates one Alarm per variable in oidsList and stores each with alarmCache.SetAlarm; an
		/// empty list creates none. The whole loop shares one try, so an exception on any OID is
		/// logged once and the OIDs after it get no alarm.
		/// </summary>
		private static void OpenAlarm(Asset device, IAlarmCache alarmCache, List<Variable> oidsList, ISnmpClientLextm client, IAlarmGroupConfig alarmGroupConfig)
		{

			try
			{
				string measured = string.Empty;
				string groupName = string.Empty;
				string measureName = string.Empty;
				var host = client.GetHost();

				foreach (var oid in oidsList)
				{
					// Both configuration lookups are keyed by the variable's Id text, the same
					// form used when matching reply variables to request OIDs.
					groupName = GetAlarmGroupNameByOIDValue(oid.Id.ToString(), alarmGroupConfig);
                    measureName = GetAlarmESSOIDDescriptionByOIDValue(oid.Id.ToString(), alarmGroupConfig);

                    if (String.IsNullOrWhiteSpace(measureName)) 
                        measureName = oid.Id.ToString();

					// Every caller passes variables from the request list, so this is the text of
					// the Data they were built with, not a reading from the agent.
					measured = oid?.Data.ToString();

                    // Group "Wind" gives the code "Wind Commnication Failure". With no matching
                    // group the code is " Commnication Failure" with a leading space, so alarms
                    // for unconfigured OIDs all share one code.
                    string code1 = groupName + " Commnication Failure";

					// Uid is a new GUID each time, so repeated failures of the same OID produce
					// alarms with different Uids. StartTime is taken from Clock.Now, and EndTime
					// is left null.
					var alarm = new Alarm()
					{
						Uid = Guid.NewGuid().ToString(),
						AssociatedAsset = device.Uid,
						Code = code1,
						Description = MEASUREMENT_ALARM_DESCRIPTION,
						StartTime = Clock.Now,
						EndTime = null,
						ExternalId = device.ExternalId,
						Parameters = new List<Parameter>
						{
							new Parameter(measureName, measured ?? ""),
						}
					};

					// One SetAlarm call per OID inside the loop; a request that fails for ten OIDs
					// writes ten alarms.
					alarmCache.SetAlarm(alarm);
					Logger.Debug($"Alarm MEASUREMENT added to device Id={device.Id}");
				}

			}
			catch (Exception ex)
			{
				// Errors are logged and not rethrown, so a failing alarm write never breaks the
				// SNMP call path that invoked it.
				Logger.Error($"Failed to open alarm for device Id={device.Id}: {ex.Message}", ex);
			}
		}
	}
}
