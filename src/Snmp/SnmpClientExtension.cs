/*
 * Reads and writes weather-station values over SNMP for one asset at a time, and downloads
 * snapshot images over FTP. SetConfig stores the asset uid and SNMP configuration that every later
 * Get and Set passes on, so it must be called before any other method. Each public method resolves
 * an IRetryOnFailService, adds OIDs with AddVariableForGet or AddVariableForSet, then calls Get or
 * Set, and looks up results by the full OID string including its row suffix such as ".3". A null
 * dictionary from Get, or a Set result without a value, counts as failure, and most methods then
 * return null. Tables are read by fetching a row count first and then making one Get per row from
 * 1 to that count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braroro.Elvovia.Libs.IO;
using Braroro.Elvovia.Libs.Net.Ftp;
using Braroro.Elvovia.TC.Libs.Abstractions.SnmpClient;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService;
using Braroro.Elvovia.Libs.DependencyInjection;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Snmp;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp.SNMPModels;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp
{
    /// <summary>
    /// Every method returns null for a failed read or write, instead of throwing, except where a
    /// missing value is cast to int or a call is left unguarded.
    /// </summary>
    public class SnmpClientExtension : ISnmpClientNtcip1204
    {
        /// <summary>
        /// Supplies the URL, user name and password for the FTP connection that RetrieveSnapshot
        /// opens.
        /// </summary>
        private readonly IFTPConnectionParametersConfig ftpConnectionParametersConfig;
        /// <summary>
        /// Used only by Resolve to obtain the SNMP service each method works with.
        /// </summary>
        private readonly IDependencyResolver dependencyResolver;
        /// <summary>
        /// Holds the asset uid as Key and the SNMP configuration as Value. Until SetConfig runs it
        /// is the default pair, whose Key and Value are both null, and each SetConfig call replaces
        /// it whole.
        /// </summary>
        private KeyValuePair<string, ISnmpClientConfiguration> connectionParameter;

        /// <summary>
        /// Either argument being null throws at construction, so later methods can use both fields
        /// without null checks.
        /// </summary>
        public SnmpClientExtension(IFTPConnectionParametersConfig ftpConnectionParametersConfig, IDependencyResolver dependencyResolver)
        {
            this.ftpConnectionParametersConfig = ftpConnectionParametersConfig ?? throw new ArgumentException(nameof(ftpConnectionParametersConfig));
            this.dependencyResolver = dependencyResolver ?? throw new ArgumentException(nameof(dependencyResolver));
        }

        /// <summary>
        /// Resolves a new IRetryOnFailService reference on every call. Each public method calls
        /// this once and routes all of its Gets and Sets through that one instance.
        /// </summary>
        private IRetryOnFailService Resolve()
        {
            return dependencyResolver.Resolve<IRetryOnFailService>();
        }

        /// <summary>
        /// Only stores the pair and does no validation or device contact. Every other method reads
        /// the stored pair, so a later call switches all following requests to the new asset.
        /// </summary>
        public void SetConfig(string assetUid, ISnmpClientConfiguration snmpConfig)
        {
            connectionParameter = new KeyValuePair<string, ISnmpClientConfiguration>(assetUid, snmpConfig);
        }

        /// <summary>
        /// Starts a capture on camera row essSnapshotCameraIndex and waits for it to finish. The
        /// result stays null when the start Set fails, when a poll fails, or when the closing read
        /// lacks the value it looks up.
        /// </summary>
        public int? CaptureSnapshotCamera(int essSnapshotCameraIndex)
        {
            object cameraState = null;
            // Row suffix appended to each column OID; for example, index 2 gives ".2".
            string key = $".{essSnapshotCameraIndex}";
            IRetryOnFailService snmpClientService = Resolve();
            // Writes the value 2 into the camera's command column to start the capture.
            snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.14.2.1.4" + key, 2);
            // Only a Set result with a value counts as success. On failure the method skips
            // everything else and returns null.
            if (snmpClientService.Set(connectionParameter.Key, connectionParameter.Value).HasValue)
            {
                // The same command column is registered for reading so that its value can be
                // polled after the write.
                snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSnapshotCameraCommand), "1.3.6.1.4.1.1206.4.2.5.2.14.2.1.4" + key);
                object status;
                // Repeats the Get until the command value is no longer 1. There is no delay
                // between polls and no count limit, so only a different value or a failed read
                // ends the loop. A non-int value makes the unboxing cast throw.
                do
                {
                    Dictionary<string, object> vlData = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                    if (vlData == null || !vlData.TryGetValue("1.3.6.1.4.1.1206.4.2.5.2.14.2.1.4" + key, out status)) return (int?)cameraState;
                }
                while ((int)status == 1);

                // After polling, one more Get is made. If that Get returns null, or the key looked
                // up below is absent, the method returns null.
                snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSnapshotCameraError), "1.3.6.1.4.1.1206.4.2.5.2.14.2.1.5" + key);
                Dictionary<string, object> data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                if (data == null || !data.TryGetValue("1.3.6.1.4.1.1206.4.2.5.2.14.2.1.4" + key, out cameraState))
                {
                    cameraState = null;
                }
            }
            // Unboxing a boxed int to int? keeps its value, and a null object gives null.
            return (int?)cameraState;
        }

        /// <summary>
        /// Reads the storage path and file name of one camera row, then downloads that file over
        /// FTP. The result is null if the Get fails or if the download throws.
        /// </summary>
        public SnapshotCamera RetrieveSnapshot(int essSnapshotCameraIndex)
        {
            string key = $".{essSnapshotCameraIndex}";
            SnapshotCamera vlSnapshot = null;

            IRetryOnFailService snmpClientService = Resolve();
            // The path column uses a literal OID. The file-name column is built from
            // SnmpOids.EssSnapshotCameraFilename plus the suffix, and the lookup below uses the
            // same expression so the keys match.
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSnapshotCameraStoragePath), "1.3.6.1.4.1.1206.4.2.5.2.14.2.1.3" + key);
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSnapshotCameraFilename), $"{SnmpOids.EssSnapshotCameraFilename}{key}");
            // A null dictionary skips the FTP part entirely. A missing column gives a null string
            // through GetValueOrDefault instead of throwing.
            Dictionary<string, object> data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
            if (data != null)
            {
                SnapshotCameraEntry vlSnapshotCameraEntry = new SnapshotCameraEntry
                {
                    EssSnapshotCameraIndex = essSnapshotCameraIndex,
                    EssSnapshotCameraStoragePath = (string)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.14.2.1.3" + key),
                    EssSnapshotCameraFilename = (string)data.GetValueOrDefault($"{SnmpOids.EssSnapshotCameraFilename}{key}")
                };
                // A new FTP client and connection are created for each call. Nothing is kept on
                // the instance between snapshots.
                FtpClient _ftpClient = new FtpClient(new FileHelper());
                FtpConnection _ftpConnection = new FtpConnection()
                {
                    Url = ftpConnectionParametersConfig.Url,
                    Username = ftpConnectionParametersConfig.Username,
                    Password = ftpConnectionParametersConfig.Password
                };
                // The connect call sits outside the try, so its exceptions reach the caller. 20000
                // is passed as its timeout argument.
                _ftpClient.Connect(_ftpConnection, 20000);
                try
                {
                    // The remote name is the storage path and file name joined directly, with no
                    // separator added. For example, "/snap/" and "c1.jpg" give "/snap/c1.jpg". The
                    // downloaded object is stored in Image as is.
                    object image = _ftpClient.Download(typeof(System.IO.Stream), vlSnapshotCameraEntry.EssSnapshotCameraStoragePath + vlSnapshotCameraEntry.EssSnapshotCameraFilename);
                    vlSnapshot = new SnapshotCamera
                    {
                        Filename = vlSnapshotCameraEntry.EssSnapshotCameraFilename,
                        Image = image
                    };
                }
                catch (Exception)
                {
                    // Any download exception is swallowed, and vlSnapshot is still null here.
                    return vlSnapshot;
                }
            }
            return vlSnapshot;
        }

        /// <summary>
        /// Builds the stationary treatment configuration from the treatment count, one Get per
        /// treatment row, and a final Get for signal duration and monitoring detectors. Any failed
        /// Get makes the whole result null.
        /// </summary>
        public PaveTreatment RetrieveStationaryPavementTreatmentConfiguration()
        {
            PaveTreatment paveTreatment = null;

            IRetryOnFailService snmpClientService = Resolve();
            // Scalar OID ending in ".0", so it is looked up without a row suffix.
            snmpClientService.AddVariableForGet(nameof(SnmpOids.numEssTreatments), "1.3.6.1.4.1.1206.4.2.5.2.11.1.0");
            Dictionary<string, object> data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
            if (data != null)
            {
                object treatments;
                paveTreatment = new PaveTreatment();

                // When the count is absent, the entry list is left unassigned, but the method
                // still goes on to read the duration and detectors.
                if (data.TryGetValue("1.3.6.1.4.1.1206.4.2.5.2.11.1.0", out treatments))
                {
                    paveTreatment.TreatmentConfigurationEntries = new List<PavementTreatmentEntry>();

                    // Rows run from 1 to the count inclusive. A count of 3, for example, reads
                    // rows ".1", ".2" and ".3", and a count of 0 leaves an empty list. The count
                    // must be boxed as int, or the cast throws.
                    for (int i = 1; i <= (int)treatments; i++)
                    {
                        var key = $".{i}";
                        snmpClientService.AddVariableForGet(nameof(SnmpOids.EssPaveTreatProductType), "1.3.6.1.4.1.1206.4.2.5.2.11.2.1.2" + key);
                        snmpClientService.AddVariableForGet(nameof(SnmpOids.EssPaveTreatProductForm), "1.3.6.1.4.1.1206.4.2.5.2.11.2.1.3" + key);
                        snmpClientService.AddVariableForGet(nameof(SnmpOids.EssPercentProductMix), "1.3.6.1.4.1.1206.4.2.5.2.11.2.1.4" + key);
                        // One Get per row. GetValueOrDefault returns null for a missing column,
                        // and casting null to int throws, which here reaches the caller because
                        // there is no catch.
                        Dictionary<string, object> values = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                        if (values != null)
                        {

                            paveTreatment.TreatmentConfigurationEntries.Add(new PavementTreatmentEntry
                            {
                                EssPavementTreatmentIndex = i,
                                EssPaveTreatProductForm = (int)values.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.3" + key),
                                EssPaveTreatProductType = (int)values.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.2" + key),
                                EssPercentProductMix = (int)values.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.4" + key)
                            });
                        }
                        else
                        {
                            // A single failed row read discards the rows already collected.
                            return null;
                        }
                    }
                }

                // The same service instance is reused for the two scalar treatment settings after
                // the rows.
                snmpClientService.AddVariableForGet(nameof(SnmpOids.PtsSignalDuration), "1.3.6.1.4.1.1206.4.2.5.2.11.9.0");
                snmpClientService.AddVariableForGet(nameof(SnmpOids.PtsMonitoringDetectors), "1.3.6.1.4.1.1206.4.2.5.2.11.17.0");
                data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                if (data != null)
                {
                    // The duration is read as an int and the detectors as a string.
                    paveTreatment.PtsSignalDuration = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.11.9.0");
                    paveTreatment.PtsMonitoringDetectors = (string)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.11.17.0");
                }
                else
                {
                    return null;
                }
            }
            return paveTreatment;
        }

        /// <summary>
        /// Reads the base icing values of one pavement sensor row, then optional extra columns,
        /// then the treatment table. Failed reads in the later steps either return null or leave
        /// fields unset, as described at each step.
        /// </summary>
        public IcingConditions RetrieveIcingConditionsPassive(int essPavementSensorIndex)
        {
            IcingConditions icingConditions = null;

            var key = $".{essPavementSensorIndex}";
            IRetryOnFailService snmpClientService = Resolve();
            // Six sensor columns are read in one Get. If any of them is missing, its int cast
            // throws, and this first read has no catch.
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSurfaceTemperature), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8" + key);
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssPavementTemperature), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.9" + key);
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSurfaceSalinity), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.11" + key);
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSurfaceFreezePoint), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.13" + key);
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSurfaceBlackIceSignal), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.14" + key);
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssPavementSensorError), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.15" + key);
            Dictionary<string, object> data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
            if (data != null)
            {
                // The object is created only after the first Get succeeds. If that Get fails, the
                // method returns null.
                icingConditions = new IcingConditions();

                icingConditions.PavementSensorEntry = new PavementSensorEntry
                {
                    EssPavementSensorIndex = essPavementSensorIndex,
                    EssSurfaceTemperature = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8" + key),
                    EssPavementTemperature = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.9" + key),
                    EssSurfaceSalinity = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.11" + key),
                    EssSurfaceFreezePoint = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.13" + key),
                    EssSurfaceBlackIceSignal = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.14" + key),
                    EssPavementSensorError = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.15" + key)
                };

                #region V2
                // The extra columns sit inside a try. An exception, such as a missing column whose
                // null is cast to int, is swallowed, and the entry keeps only the base values. A
                // null dictionary, however, returns null for the whole result.
                try
                {
                    snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSurfaceIceOrWaterDepth), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.16" + key);
                    snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSurfaceConductivity), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.12" + key);
                    snmpClientService.AddVariableForGet(nameof(SnmpOids.pavementSensorTemperatureDepth), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.19" + key);
                    data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                    if (data != null)
                    {
                        icingConditions.PavementSensorEntry.EssSurfaceIceOrWaterDepth = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.16" + key);
                        icingConditions.PavementSensorEntry.EssSurfaceConductivity = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.12" + key);
                        icingConditions.PavementSensorEntry.PavementSensorTemperatureDepth = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.19" + key);
                    }
                    else
                    {
                        // Returning here drops the base values already read.
                        return null;
                    }
                }
                catch (Exception)
                {
                }
                #endregion

                #region Pavement treatments

                // The treatment count is a scalar, so it is read and looked up without the
                // sensor's ".index" suffix.
                snmpClientService.AddVariableForGet(nameof(SnmpOids.numEssTreatments), "1.3.6.1.4.1.1206.4.2.5.2.11.1.0");
                // If this Get fails or lacks the count, PavementTreatmentEntries is left
                // unassigned and the sensor data is still returned.
                data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                if (data != null)
                {
                    object treatments;
                    if (data.TryGetValue("1.3.6.1.4.1.1206.4.2.5.2.11.1.0", out treatments))
                    {
                        icingConditions.PavementTreatmentEntries = new List<PavementTreatmentEntry>();
                        // The same row loop as RetrieveStationaryPavementTreatmentConfiguration.
                        // Here the suffix is held in index so it does not overwrite the sensor's
                        // key.
                        for (int i = 1; i <= (int)treatments; i++)
                        {
                            var index = $".{i}";
                            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssPaveTreatProductType), "1.3.6.1.4.1.1206.4.2.5.2.11.2.1.2" + index);
                            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssPaveTreatProductForm), "1.3.6.1.4.1.1206.4.2.5.2.11.2.1.3" + index);
                            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssPercentProductMix), "1.3.6.1.4.1.1206.4.2.5.2.11.2.1.4" + index);
                            data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                            if (data != null)
                            {
                                icingConditions.PavementTreatmentEntries.Add(new PavementTreatmentEntry
                                {
                                    EssPavementTreatmentIndex = i,
                                    EssPaveTreatProductForm = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.3" + index),
                                    EssPaveTreatProductType = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.2" + index),
                                    EssPercentProductMix = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.4" + index)
                                });
                            }
                            else
                            {
                                // A failed row read returns null for the whole result, including
                                // the sensor entry. This part is not inside a try, so cast
                                // exceptions propagate.
                                return null;
                            }
                        }
                    }
                }
                #endregion
            }

            return icingConditions;
        }

        /// <summary>
        /// Writes the treatment rows one Set per row, then signal duration and monitoring detectors
        /// in a final Set. Returns null if the mix check fails, if the count cannot be read, or if
        /// any Set fails.
        /// </summary>
        public bool? ConfigureStationaryPavementTreatmentSystem(List<PavementTreatmentEntry> treatments, int signalDuration, string monitoringDetectors)
        {
            // Starts as true. Only failures change it to null before the final Set decides the
            // value.
            bool? state = true;

            // Prozentsatz muss in Summe 100 ergeben
            if (treatments.Sum(a => a.EssPercentProductMix) == 100)
            {
                IRetryOnFailService snmpClientService = Resolve();
                snmpClientService.AddVariableForGet(nameof(SnmpOids.numEssTreatments), "1.3.6.1.4.1.1206.4.2.5.2.11.1.0");
                Dictionary<string, object> data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                object numEssTreatmentsData;
                // The device's treatment count limits how many list entries are written.
                if (data != null && data.TryGetValue("1.3.6.1.4.1.1206.4.2.5.2.11.1.0", out numEssTreatmentsData))
                {
                    int index = 1;
                    foreach (var treatment in treatments)
                    {
                        // Entries are matched to rows by list position. If the device reports 2
                        // rows and the list has 3 entries, rows ".1" and ".2" are written and the
                        // loop stops before the third.
                        if ((int)numEssTreatmentsData >= index)
                        {
                            var key = $".{index}";
                            snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.2" + key, treatment.EssPaveTreatProductType);
                            snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.3" + key, treatment.EssPaveTreatProductForm);
                            snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.4" + key, treatment.EssPercentProductMix);
                            // Each row's three columns go out in their own Set. A failure stops
                            // the loop, and later entries are not written.
                            if (!snmpClientService.Set(connectionParameter.Key, connectionParameter.Value).HasValue)
                            {
                                state = null;
                                break;
                            }
                            index++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Signal duration and monitoring detectors are written even after an entry Set
                    // failed, and that failure's null is kept whatever this last Set returns.
                    snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.11.9.0", signalDuration);
                    snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.11.17.0", monitoringDetectors);
                    bool? finalState = snmpClientService.Set(connectionParameter.Key, connectionParameter.Value);
                    state = state.HasValue ? finalState : null;
                }
                else
                {
                    state = null;
                }
            }
            else
            {
                state = null;
            }

            return state;
        }

        /// <summary>
        /// Same row writes as ConfigureStationaryPavementTreatmentSystem, but with no closing Set
        /// for scalar settings. It returns only true or null, never false.
        /// </summary>
        public bool? ConfigurePassiveIceDetectionLogic(List<PavementTreatmentEntry> treatments)
        {
            // Stays true when every row Set succeeds, and also when the device count is 0 so
            // nothing is written.
            bool? state = true;

            // Prozentsatz muss in Summe 100 ergeben
            if (treatments.Sum(a => a.EssPercentProductMix) == 100)
            {
                IRetryOnFailService snmpClientService = Resolve();
                snmpClientService.AddVariableForGet(nameof(SnmpOids.numEssTreatments), "1.3.6.1.4.1.1206.4.2.5.2.11.1.0");
                Dictionary<string, object> data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                object numEssTreatmentsData;
                if (data != null && data.TryGetValue("1.3.6.1.4.1.1206.4.2.5.2.11.1.0", out numEssTreatmentsData))
                {
                    int index = 1;
                    foreach (var treatment in treatments)
                    {
                        // Stops at the first entry whose position exceeds the device's treatment
                        // count.
                        if ((int)numEssTreatmentsData >= index)
                        {
                            var key = $".{index}";
                            snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.2" + key, treatment.EssPaveTreatProductType);
                            snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.3" + key, treatment.EssPaveTreatProductForm);
                            snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.4" + key, treatment.EssPercentProductMix);
                            // A failed Set ends the loop, and the entries after it are not
                            // written.
                            if (!snmpClientService.Set(connectionParameter.Key, connectionParameter.Value).HasValue)
                            {
                                state = null;
                                break;
                            }
                            index++;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    state = null;
                }
            }
            else
            {
                state = null;
            }

            // Null means the mix check failed, the count could not be read, or a row Set failed.
            return state;
        }

        /// <summary>
        /// Writes the treatment rows, then the treatment amount and width in a final Set. All rows
        /// in range are attempted even after a failure.
        /// </summary>
        public bool? ConfigureMobilePavementTreatmentSystem(List<PavementTreatmentEntry> treatments, int essPaveTreatmentAmount, int essPaveTreatmentWidth)
        {
            // Starts as null, unlike the other configure methods. The final assignment below sets
            // it in every branch where writing happens.
            bool? state = null;

            // Prozentsatz muss in Summe 100 ergeben
            if (treatments.Sum(a => a.EssPercentProductMix) == 100)
            {
                IRetryOnFailService snmpClientService = Resolve();
                snmpClientService.AddVariableForGet(nameof(SnmpOids.numEssTreatments), "1.3.6.1.4.1.1206.4.2.5.2.11.1.0");
                Dictionary<string, object> data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                object numEssTreatmentsData;
                if (data != null && data.TryGetValue("1.3.6.1.4.1.1206.4.2.5.2.11.1.0", out numEssTreatmentsData))
                {
                    int index = 1;
                    bool entryFailed = false;
                    foreach (var treatment in treatments)
                    {
                        // Unlike the stationary variant, entries beyond the device's treatment
                        // count are skipped without stopping, and a failed Set for one entry does
                        // not stop the others but makes the result null.
                        var key = $".{index}";
                        // Entries past the device count are skipped, but index still advances, so
                        // later entries are skipped too.
                        if ((int)numEssTreatmentsData >= index)
                        {
                            snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.2" + key, treatment.EssPaveTreatProductType);
                            snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.3" + key, treatment.EssPaveTreatProductForm);
                            snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.11.2.1.4" + key, treatment.EssPercentProductMix);
                            state = snmpClientService.Set(connectionParameter.Key, connectionParameter.Value);
                            // Latches any row failure so that a later successful Set cannot hide
                            // it.
                            entryFailed |= !state.HasValue;
                        }
                        index++;
                    }

                    // The treatment amount and width are written even when an entry Set failed,
                    // and that failure's null is kept whatever this last Set returns.
                    snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.11.3.0", essPaveTreatmentAmount);
                    snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.11.4.0", essPaveTreatmentWidth);
                    bool? finalState = snmpClientService.Set(connectionParameter.Key, connectionParameter.Value);
                    // With no row failure, the result is whatever the amount and width Set
                    // returns, which can be false.
                    state = entryFailed ? null : finalState;
                }
                else
                {
                    state = null;
                }
            }
            else
            {
                state = null;
            }

            return state;
        }

        /// <summary>
        /// Writes the description and file name of one camera row in one Set and returns its result
        /// unchanged. No row-count check is made.
        /// </summary>
        public bool? ConfigureSnapshotCamera(int essSnapshotCameraIndex, string essSnapshotCameraDescription, string essSnapshotCameraFilename)
        {
            var key = $".{essSnapshotCameraIndex}";
            IRetryOnFailService snmpClientService = Resolve();
            snmpClientService.AddVariableForSet("1.3.6.1.4.1.1206.4.2.5.2.14.2.1.2" + key, essSnapshotCameraDescription);
            snmpClientService.AddVariableForSet($"{SnmpOids.EssSnapshotCameraFilename}{key}", essSnapshotCameraFilename);
            // Null means the write failed. The meaning of true and false comes from the service's
            // Set.
            return snmpClientService.Set(connectionParameter.Key, connectionParameter.Value);
        }

        /// <summary>
        /// Reads the camera count, then description, storage path and file name for each camera
        /// row.
        /// </summary>
        public List<SnapshotCameraEntry> RetrieveSnapshotCameraConfiguration()
        {
            List<SnapshotCameraEntry> snapshotCameraEntryList = null;

            IRetryOnFailService snmpClientService = Resolve();
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSnapshotNumberOfCameras), "1.3.6.1.4.1.1206.4.2.5.2.14.1.0");
            Dictionary<string, object> data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
            if (data != null)
            {
                // The list is created before the count is checked. A missing count therefore gives
                // an empty list, while a failed first Get gives null.
                snapshotCameraEntryList = new List<SnapshotCameraEntry>();
                object snapshotCameras;
                // Rows run from 1 to the count inclusive, so a count of 2 reads ".1" and ".2". A
                // non-int count makes the cast throw.
                if (data.TryGetValue("1.3.6.1.4.1.1206.4.2.5.2.14.1.0", out snapshotCameras))
                {
                    for (int i = 1; i <= (int)snapshotCameras; i++)
                    {
                        var key = $".{i}";
                        snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSnapshotCameraDescription), "1.3.6.1.4.1.1206.4.2.5.2.14.2.1.2" + key);
                        snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSnapshotCameraStoragePath), "1.3.6.1.4.1.1206.4.2.5.2.14.2.1.3" + key);
                        snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSnapshotCameraFilename), $"{SnmpOids.EssSnapshotCameraFilename}{key}");
                        data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                        if (data != null)
                        {
                            snapshotCameraEntryList.Add(new SnapshotCameraEntry
                            {
                                EssSnapshotCameraIndex = i,
                                EssSnapshotCameraDescription = (string)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.14.2.1.2" + key),
                                EssSnapshotCameraFilename = (string)data.GetValueOrDefault($"{SnmpOids.EssSnapshotCameraFilename}{key}"),
                                EssSnapshotCameraStoragePath = (string)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.14.2.1.3" + key)
                            });
                        }
                        else
                        {
                            // A failed row read discards all rows collected so far. The caller
                            // gets null, not a partial list.
                            snapshotCameraEntryList = null;
                            break;
                        }
                    }
                }
            }
            return snapshotCameraEntryList;
        }

        /// <summary>
        /// Tries a full radiation read first and falls back to a single solar radiation value if
        /// that attempt throws.
        /// </summary>
        public global::Ntcip1204Adapter.SnmpWrapper.SnmpEntries.BufrRadiation RetrieveSolarRadiation()
        {
            IRetryOnFailService snmpClientService = Resolve();
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssTotalSun), "1.3.6.1.4.1.1206.4.2.5.1.14.31.0");
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssInstantaneousTerrestrialRadiation), "1.3.6.1.4.1.1206.4.2.5.1.14.17.0");
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssInstantaneousSolarRadiation), "1.3.6.1.4.1.1206.4.2.5.1.14.18.0");
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssTotalRadiation), "1.3.6.1.4.1.1206.4.2.5.1.14.25.0");
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssTotalRadiationPeriod), "1.3.6.1.4.1.1206.4.2.5.2.7.2.0");
            global::Ntcip1204Adapter.SnmpWrapper.SnmpEntries.BufrRadiation vlRadiation = null;
            // The try covers both the Get and the int casts. Any exception, including a missing
            // column cast from null, switches to the fallback read below.
            try
            {
                Dictionary<string, object> data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                if (data != null)
                {
                    vlRadiation = new global::Ntcip1204Adapter.SnmpWrapper.SnmpEntries.BufrRadiation
                    {
                        // Every field needs its column present as an int, or the cast throws and
                        // the catch takes over.
                        TotalSun = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.14.31.0"),
                        InstantaneousTerrestrialRadiation = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.14.17.0"),
                        InstantaneousSolarRadiation = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.14.18.0"),
                        TotalRadiation = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.14.25.0"),
                        TotalRadiationPeriod = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.7.2.0")
                    };
                }
            }
            catch (Exception)
            {
                // The fallback runs outside any try, so an exception from this Get or its cast
                // reaches the caller. It adds one more OID on the same service instance.
                snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSolarRadiation), "1.3.6.1.4.1.1206.4.2.5.1.14.24.0");
                Dictionary<string, object> data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                if (data != null)
                {
                    vlRadiation = new global::Ntcip1204Adapter.SnmpWrapper.SnmpEntries.BufrRadiation
                    {
                        // Only SolarRadiation is filled in the fallback result. The other
                        // properties keep their defaults.
                        SolarRadiation = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.1.14.24.0")
                    };
                }
                else
                {
                    vlRadiation = null;
                }
            }

            return vlRadiation;
        }

        /// <summary>
        /// Reads surface status, temperature and error for one sensor row, then the sensor's model
        /// information, which selects the module row for make, model and version details.
        /// </summary>
        public PavementSensorEntry RetrievePavementSurfaceCondition(int pavementSensorIndex)
        {
            PavementSensorEntry pavementSensorEntry = null;

            var key = $".{pavementSensorIndex}";
            IRetryOnFailService snmpClientService = Resolve();
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSurfaceStatus), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.7" + key);
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSurfaceTemperature), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8" + key);
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssPavementSensorError), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.15" + key);
            Dictionary<string, object> data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
            if (data != null)
            {
                pavementSensorEntry = new PavementSensorEntry
                {
                    EssPavementSensorIndex = pavementSensorIndex,
                    EssSurfaceStatus = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.7" + key),
                    EssSurfaceTemperature = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8" + key),
                    EssPavementSensorError = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.15" + key)
                };
                // Module details are optional. An exception here is swallowed and leaves the base
                // entry, but a null dictionary from either Get discards the whole entry.
                try
                {
                    snmpClientService.AddVariableForGet(nameof(SnmpOids.pavementSensorModelInformation), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.18" + key);
                    data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                    if (data != null)
                    {
                        // The model information value is used both as a field and as the row index
                        // of the module table.
                        object pavementSensorModel = data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.18" + key);
                        pavementSensorEntry.PavementSensorModelInformation = (int)pavementSensorModel;
                        // For example, model information 4 gives the suffix ".4", so all six
                        // module columns below are read from row 4. The cast above runs first, so
                        // a missing value throws before the key is rebuilt.
                        key = $".{pavementSensorModel}";
                        snmpClientService.AddVariableForGet(nameof(SnmpOids.ModuleNumber), "1.3.6.1.4.1.1206.4.2.6.1.3.1.1" + key);
                        snmpClientService.AddVariableForGet(nameof(SnmpOids.ModuleDeviceNode), "1.3.6.1.4.1.1206.4.2.6.1.3.1.2" + key);
                        snmpClientService.AddVariableForGet(nameof(SnmpOids.ModuleMake), "1.3.6.1.4.1.1206.4.2.6.1.3.1.3" + key);
                        snmpClientService.AddVariableForGet(nameof(SnmpOids.ModuleModel), "1.3.6.1.4.1.1206.4.2.6.1.3.1.4" + key);
                        snmpClientService.AddVariableForGet(nameof(SnmpOids.ModuleVersion), "1.3.6.1.4.1.1206.4.2.6.1.3.1.5" + key);
                        snmpClientService.AddVariableForGet(nameof(SnmpOids.ModuleType), "1.3.6.1.4.1.1206.4.2.6.1.3.1.6" + key);
                        data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                        if (data != null)
                        {
                            pavementSensorEntry.ModuleNumber = (int)(data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.6.1.3.1.1" + key));
                            pavementSensorEntry.ModuleDeviceNode = (string)(data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.6.1.3.1.2" + key));
                            pavementSensorEntry.ModuleMake = (string)(data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.6.1.3.1.3" + key));
                            pavementSensorEntry.ModuleModel = (string)(data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.6.1.3.1.4" + key));
                            pavementSensorEntry.ModuleVersion = (string)(data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.6.1.3.1.5" + key));
                            pavementSensorEntry.ModuleType = (string)(data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.6.1.3.1.6" + key));
                        }
                        else
                        {
                            // A failed module read discards the sensor values already read.
                            pavementSensorEntry = null;
                        }
                    }
                    else
                    {
                        pavementSensorEntry = null;
                    }
                }
                catch (Exception)
                {
                }
            }

            return pavementSensorEntry;
        }

        /// <summary>
        /// Reads the icing values of one pavement sensor row, then two optional depth columns.
        /// Unlike RetrieveIcingConditionsPassive, it returns the entry directly and reads no
        /// treatment table.
        /// </summary>
        public PavementSensorEntry RetrieveIcingConditionsActive(int pavementSensorIndex)
        {
            PavementSensorEntry pavementSensorEntry = null;

            var key = $".{pavementSensorIndex}";
            IRetryOnFailService snmpClientService = Resolve();
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSurfaceTemperature), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8" + key);
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssPavementTemperature), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.9" + key);
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSurfaceFreezePoint), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.13" + key);
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSurfaceBlackIceSignal), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.14" + key);
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssPavementSensorError), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.15" + key);
            Dictionary<string, object> data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
            if (data != null)
            {
                pavementSensorEntry = new PavementSensorEntry
                {
                    EssPavementSensorIndex = pavementSensorIndex,
                    EssSurfaceTemperature = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.8" + key),
                    EssPavementTemperature = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.9" + key),
                    EssSurfaceFreezePoint = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.13" + key),
                    EssSurfaceBlackIceSignal = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.14" + key),
                    EssPavementSensorError = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.15" + key)
                };
                #region V2
                // A thrown exception keeps the base entry without the depth values. A null
                // dictionary sets the result to null.
                try
                {
                    snmpClientService.AddVariableForGet(nameof(SnmpOids.EssSurfaceIceOrWaterDepth), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.16" + key);
                    snmpClientService.AddVariableForGet(nameof(SnmpOids.pavementSensorTemperatureDepth), "1.3.6.1.4.1.1206.4.2.5.2.9.2.1.19" + key);
                    data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                    if (data != null)
                    {
                        pavementSensorEntry.EssSurfaceIceOrWaterDepth = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.16" + key);
                        pavementSensorEntry.PavementSensorTemperatureDepth = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.9.2.1.19" + key);
                    }
                    else
                    {
                        // Replaces the base entry with null, so the caller gets nothing from this
                        // sensor.
                        pavementSensorEntry = null;
                    }
                }
                catch (Exception)
                {
                }
                #endregion
            }
            return pavementSensorEntry;
        }

        /// <summary>
        /// Reads precipitation presence and precipitation sensor model information in one Get.
        /// </summary>
        public NtcipPrecipitation RetrievePrecipitationPresence()
        {
            IRetryOnFailService snmpClientService = Resolve();
            snmpClientService.AddVariableForGet(nameof(SnmpOids.EssPrecipYesNo), "1.3.6.1.4.1.1206.4.2.5.2.6.5.0");
            snmpClientService.AddVariableForGet(nameof(SnmpOids.precipitationSensorModelInformation), "1.3.6.1.4.1.1206.4.2.5.2.6.10.0");
            NtcipPrecipitation ntcipPrecipitation = null;
            // A failed Get, or an exception such as a missing value cast to int, returns null.
            try
            {
                Dictionary<string, object> data = snmpClientService.Get(connectionParameter.Key, connectionParameter.Value);
                if (data != null)
                {
                    ntcipPrecipitation = new NtcipPrecipitation
                    {
                        EssPrecipYesNo = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.6.5.0"),
                        PrecipitationSensorModelInformation = (int)data.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.6.10.0")
                    };
                }
            }
            catch (Exception)
            {
            }

            // Non-null only when both values were present and boxed as int.
            return ntcipPrecipitation;
        }
    }
}
