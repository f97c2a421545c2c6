/*
 * Maps alarm records between three shapes: stored alarms (AlarmDb) and recovery records
 * (RecoveryAlarmDb) on one side, and the outgoing Alarm model on the other. Each method copies the
 * identifying fields, the times and the parameter key/value pairs field by field, and sets
 * ExternalId to an empty string on the Alarm side.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data
{
    public static class AlarmConverter
	{
		/// <summary>
		/// Parameters come from customParameters when given, else from the stored alarm's own list,
		/// and newUid replaces the stored Uid only when it is non-null. EndTime is taken from the
		/// argument, not from the record.
		/// </summary>
		public static Alarm FromAlarmDb(AlarmDb alarmDb, DateTime? endTime, string newUid = null, List<AlarmParameterDb> customParameters = null)
		{
			var alarmParameters = customParameters ?? alarmDb.AlarmParameters;
			return new Alarm
			{
				Uid = newUid ?? alarmDb.Uid,
				ExternalId = string.Empty,
				AssociatedAsset = alarmDb.AssociatedAsset,
				Code = alarmDb.Code,
				Description = alarmDb.Description,
				StartTime = alarmDb.StartTime,
				EndTime = endTime,
				Parameters = alarmParameters.Select(p => new Parameter{ Key = p.Key, Value = p.Value }).ToList()
			};
		}

		public static RecoveryAlarmDb ToRecoveryAlarmDb(Alarm alarm)
		{
			return new RecoveryAlarmDb
			{
				Uid = alarm.Uid,
				AssociatedAsset = alarm.AssociatedAsset,
				Code = alarm.Code,
				Description = alarm.Description,
				StartTime = alarm.StartTime,
				EndTime = alarm.EndTime,
				RecoveryAlarmParameters = alarm.Parameters.Select(p => new RecoveryAlarmParameterDb
				{ 
					Key = p.Key, 
					Value = ConvertToString(p.Value) 
				}).ToList()
			};
		}

        private static string ConvertToString(object value)
		{
			if (value is null)
			{
				return null;
			}

			return value.ToString();
		}

		public static Alarm ToAlarm(RecoveryAlarmDb recoveryAlarm)
		{
			return new Alarm
			{
				Uid = recoveryAlarm.Uid,
				ExternalId = string.Empty,
				AssociatedAsset = recoveryAlarm.AssociatedAsset,
				Code = recoveryAlarm.Code,
				Description = recoveryAlarm.Description,
				StartTime = recoveryAlarm.StartTime,
				EndTime = recoveryAlarm.EndTime,
				Parameters = recoveryAlarm.RecoveryAlarmParameters.Select(p => new Parameter
				{
					Key = p.Key,
					Value = p.Value
				}).ToList()
			};
		}

		private static List<RecoveryAlarmParameterDb> DeserializeParameters(string serializedParameters)
		{
			return JsonConvert.DeserializeObject<List<RecoveryAlarmParameterDb>>(serializedParameters);
		}
	}
}
