using Braroro.Elvovia.Libs.DependencyInjection;
using Braroro.Elvovia.Libs.Serialization;
using Braroro.Elvovia.TC.Libs.Abstractions;
using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Libs.Messaging;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Bus;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Braroro.Elvovia.TC.Libs.Abstractions.Extensions;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks
{
    public partial class TaskMeasurement : TaskBase
    {
        /// <summary>
        /// Builds one sample, or returns null when the value is null or the station does not
        /// support this OID, so callers must skip null results. Sample time is rounded with
        /// RoundToPeriod(300), using the given time or the clock when none is given.
        /// </summary>
        private Sample CreateSample(string essGuid, string oidValue, object value, SampleType sampleType = SampleType.Undef,
            SampleUnitType sampleUnitType = SampleUnitType.Undef, int accuracy = 100, int period = 0, DateTime? dateTime = null)
        {
            if (value !=null && supportedMeasuresService.IsMeasureSupported(essGuid, oidValue))
            {
                var converted = ConvertValue(value, sampleType);
                return new Sample()
                {
                    Type = new SampleTypeInfo { Type = sampleType, Unit = sampleUnitType },
                    Accuracy = accuracy,
                    Period = period,
                    SampleTime = dateTime == null ? Clock.Now.RoundToPeriod(300) : dateTime.Value.RoundToPeriod(300),
                    Value = Convert.ToDouble(converted.ToString())
                };
            }

            return null;
        }

        /// <summary>
        /// Converte il valore da 0,1 °C  a °C
        /// </summary>
        private object ConvertValue(object value, SampleType sampleType)
        {
            Logger.Info($"Convert: {value.ToString()} - {sampleType}");
            // Only the listed types are divided by 10, e.g. a raw reading of 235 becomes 23.5.
            // Every other type is returned unchanged, so a new tenth-unit type must be added here.
            switch (sampleType)
            {
                case SampleType.AirTemp:
                case SampleType.SurfaceTemp:
                case SampleType.MinimumSurfaceTemp:
                case SampleType.MaximumSurfaceTemp:
                case SampleType.SurfaceInfraRedTemp:
                case SampleType.DewPoint:
                case SampleType.HtsTemp:
                case SampleType.HtsHumidity:
                case SampleType.MinimumAirTemp:
                case SampleType.MaximumAirTemp:
                case SampleType.SubSurfaceTemp:
                {
                    return Convert.ToDouble(value) / 10;
                }
                default:
                    return value;
            }
        }

        /// <summary>
        /// Rebuilds every stored batch into one collection for a retry. It returns an empty
        /// collection, not null, when storage is empty.
        /// </summary>
        private MeasurementCollection LoadStoredMeasurement()
        {
            MeasurementCollection measurementCollection = new MeasurementCollection {Items = new List<Measurement>()};
            var measurementsDb = measurementDbRepository.GetAll().ToList();

            foreach (MeasurementDb measurementDb in measurementsDb)
            {

                Measurement measurement = new Measurement()
                {
                    AssociatedAsset = measurementDb.AssociatedAsset,
                    MeasurementTime = measurementDb.MeasurementTime,
                    Type = measurementDb.MeasurementType,
                    Samples = new List<Sample>()
                };

                foreach (var sampleDb in measurementDb.Samples)
                {
                    measurement.Samples.Add(new Sample
                    {
                        Accuracy = sampleDb.Accuracy,
                        SampleTime = sampleDb.SampleTime,
                        Type = new SampleTypeInfo { Type = sampleDb.SampleType, Unit = sampleDb.SampleUnitType },
                        Value = ObjectSerializer.Deserialize(sampleDb.Value),
                        Period = sampleDb.Period
                    });
                }
                measurementCollection.Items.Add(measurement);
            }

            return measurementCollection;
        }

        private  void SendOrStoreMeasurements(MeasurementCollection measurementCollection)
        {
            // Empty collections are neither sent nor queued for storage.
            if (measurementCollection.Items.Count > 0)
            {
                
                Logger.Info("Sending Measurements on " + config.OutcomingQueue + " queue.");

                
                try
                {
                    Logger.Info("Sending: " + jsonSerializer.Serialize(measurementCollection));
                    // A false result and an exception are handled the same way: the items are
                    // added to measurementToStore and kept for a later attempt.
                    if (!messageBroker.Send(config.OutcomingQueue, measurementCollection))
                    {
                        Logger.Info("Error sending Measurements on Message Broker. Storing into DB for a future sending attempts.");
                        measurementToStore.AddRange(measurementCollection.Items);
                    }

                }
                catch (Exception x)
                {
                    Logger.Info("Error sending Measurements on Message Broker. Storing into DB for a future sending attempts. Reason:");
                    Logger.Error(x.StackTrace ?? string.Empty);
                    measurementToStore.AddRange(measurementCollection.Items);
                }
            }
        }


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The handler is detached before disposing, so the broker never calls back into a
            // disposed task.
            if (disposing && (this.messageBroker != null))
            {
                this.messageBroker.MessageReceived -= this.MessageBrokerMessageReceived;
                this.messageBroker.Dispose();
            }
        }
    }
}
