/*
 * Polls each device known to the status map for two OID values, turns the decoded name and site
 * description into assets, and sends the ones not already in the status map as one collection on
 * the configured outgoing queue. ExecuteAsync connects the broker, starts a store timer and a
 * recovery timer, then the main timer whose ticks run OnTimerElapsed. A failed send puts the
 * assets in the in-memory pending list. The store timer moves that list into the repository, and
 * the recovery timer resends every stored row and deletes the rows once the send succeeds. The
 * locker object guards the pending list and keeps the store and recovery ticks from overlapping.
 */
using Braroro.Elvovia.Libs.DependencyInjection;
using Braroro.Elvovia.TC.Libs.Abstractions.Logging;
using Braroro.Elvovia.TC.Libs.DataModels;
using Braroro.Elvovia.TC.Libs.Messaging;
using Braroro.Elvovia.TC.Libs.StatusMap;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Config;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.Data;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Abstractions.WorkerService;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Timer = System.Threading.Timer;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Tasks
{
	/// <summary>
	/// Implements a task that reads code and description from each configured device, detects Assets not yet known
	/// and sends them on the message broker, storing them in the DB when sending fails.
	/// </summary>
	public class TaskAssetAlignment : TaskBase
	{
		#region Private Fields

		private readonly IMessageBroker messageBroker;
		private readonly ITaskAssetsAlignmentConfig config;
		private readonly IAssetDbRepository assetDbRepository;
		private readonly int recoveryTimerInterval;
		private readonly int storeTimerInterval;
		/// <summary>
		/// Assets whose send failed, waiting for StoreAssets to write them to the repository. Every
		/// access goes through locker except the unlocked Count check in StoreAssets.
		/// </summary>
		private List<Asset> assetsToStore = new List<Asset>();
		object locker = new object();

		#endregion

		#region Constructors

		public TaskAssetAlignment(IStatusMap statusMap, IMessageBroker messageBroker, ITaskAssetsAlignmentConfig config,
			IAssetDbRepository assetDbRepository, ITaskBaseConnectionParametersConfig taskBaseConnectionParameters, IDependencyResolver dependencyResolver) : base(statusMap, taskBaseConnectionParameters, dependencyResolver)
		{
			this.messageBroker = messageBroker ?? throw new ArgumentNullException(nameof(messageBroker));
			this.config = config ?? throw new ArgumentNullException(nameof(config));
			this.assetDbRepository = assetDbRepository ?? throw new ArgumentNullException(nameof(assetDbRepository));
			// Both intervals are read once here, so later changes to config do not change the
			// timers built in InitializeTimers.
			recoveryTimerInterval = config.RecoveryTimerInterval;
			storeTimerInterval = config.StoreTimerInterval;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Handles the timer elapses, triggering the asset alignment
		/// </summary>
		/// <param name="state"></param>
		protected override void OnTimerElapsed(object state)
		{
			// Any failure in reading the status map or in alignment is logged and handled here, so
			// it does not escape the timer callback.
			try
			{
				Logger.Info("Work has been started...");
				Logger.Info("Retrieving Detection Unit Assets from StatusMap.");
				var assets = GetNtcip1204Assets();
				Logger.Info($"Retrieved {assets.Count} Assets from StatusMap.");
				Logger.Info("Execution of Asset Alignment.");
				AssetAlignment(assets);
				Logger.Info("Work done.");
			}
			catch (Exception e)
			{
				Logger.Error("Error while accomplishing the task: " + e.Message);
				Logger.Debug("Details: " + e.StackTrace);
			}
		}

		/// <summary>
		/// Initializes and starts operations
		/// </summary>
		/// <param name="cancellationToken">Token used to control task cancelation</param>
		protected override Task ExecuteAsync(CancellationToken cancellationToken)
		{
			// When the task is disabled, no broker connection is made and no timer is started.
			if (!config.Enabled) return Task.CompletedTask;
			try
			{
				SetupMessageBroker();
				InitializeTimers();
				if (messageBroker != null) messageBroker.Name = GetType().Name;

				StartTimer(config.Timer);
			}
			catch (Exception e)
			{
				// Logged and thrown again, so a failed start is not taken for a running task.
				Logger.Error(e.Message);
				throw;
			}

			return Task.CompletedTask;
		}

		protected void SetupMessageBroker()
		{
			messageBroker.MessageReceived += MessageBrokerMessageReceived;
			messageBroker.Connect();
			messageBroker.Subscribe("testSubscribe");
		}

		private void MessageBrokerMessageReceived(object sender, MessageEventArgs e)
		{
		}

		private void TryToSend(object sender)
		{
			// TryEnter does not wait. If StoreAssets holds the lock, this tick is skipped and the
			// next recovery interval tries again.
			if (!Monitor.TryEnter(locker)) return;

			try
			{
				Logger.Info("Retrieving stored Assets.");
				// All stored rows are sent as one collection, so one failed send leaves every row
				// in place for the next attempt.
				var assets = GenerateAssetCollection(assetDbRepository.GetAll().ToList());
				Logger.Info($"Retrieved {assets.Items.Count} Assets.");
				if (assets.Items.Count > 0)
				{
					Logger.Info("Trying to send stored Assets on Message Broker.");
					bool sent = messageBroker.Send(config.OutcomingQueue, assets);
					if (sent)
					{
						Logger.Info("Assets stored successfully sent. Deleting from DB.");
						// Because locker is still held, StoreAssets cannot add rows between this
						// read and the delete, so the rows deleted are the ones just sent.
						assetDbRepository.Delete(assetDbRepository.GetAll().ToList());
					}
				}
			}
			catch (Exception e)
			{
				Logger.Log(e, nameof(TryToSend), this.GetType().Name);
			}
			finally
			{
				Monitor.Exit(locker);
			}
		}

		private void StoreAssets(object sender)
		{
			// Verify if there are assets to be stored and if timer can enter the lock
			if (assetsToStore.Count == 0 || !Monitor.TryEnter(locker)) return;

			try
			{
				Logger.Info("Saving Assets into DB.");
				// Rows are read once and each pending asset is matched by Code alone. For example,
				// pending {A, "Y"} against row {A, "X"} changes that row object, and pending {B,
				// "Z"} becomes a new row.
				List<AssetDb> assetsDb = assetDbRepository.GetAll().ToList();
				List<AssetDb> assetsToStoreList = new List<AssetDb>();
				foreach (var asset in assetsToStore)
				{
					// If the asset is not already in the DB, add it; a stored one takes the new description
					var stored = assetsDb.FirstOrDefault(a => a.Code == asset.Code);
					if (stored == null)
					{
						assetsToStoreList.Add(new AssetDb() { Code = asset.Code, Description = asset.Description });
					}
					else
					{
						stored.Description = asset.Description;
					}
				}
				Logger.Info($"Saved {assetsToStoreList.Count} Assets into DB.");
				assetDbRepository.Create(assetsToStoreList);
				// The list is cleared only after Create returns. If Create throws, the pending
				// assets stay and the next store tick retries them.
				assetsToStore.Clear();
			}
			catch (Exception e)
			{
				Logger.Log(e, nameof(StoreAssets), this.GetType().Name);
			}
			finally
			{
				Monitor.Exit(locker);
			}
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Both helper timers start before the main timer, so retries of earlier failures run on
		/// their own schedule, independent of alignment runs.
		/// </summary>
		private void InitializeTimers()
		{
			// Timer to store Asset not sent
			timerStore = TimerFactory.CreateInstance(StoreAssets, storeTimerInterval, "StoreAssets");
			timerStore.Start();

			// Timer to verify if there are Assets to be sent
			timerSend = TimerFactory.CreateInstance(TryToSend, recoveryTimerInterval, "RecoveryAssets");
			timerSend.Start();
		}

		private void AssetAlignment(List<Asset> assets)
		{
			List<AssetDb> assetsToSend = new List<AssetDb>();
			var assetsConnectionValue = GetAssetsConnectionValue(assets);
			Logger.Info("Retrieving code and description from each Asset.");
			foreach (var assetConnectionValue in assetsConnectionValue)
			{
				Logger.Info($"Connecting to {assetConnectionValue.Key}.");
				var service = Resolve();

				// Both OIDs are requested in one Get. The first value becomes the asset
				// Description and the sysName value its Code.
				service.AddVariableForGet("EssNtcipSiteDescription", "1.3.6.1.4.1.1206.4.2.5.2.1.2.0");
				service.AddVariableForGet("sysName", "1.3.6.1.2.1.1.5.0");
				var result = service.Get(assetConnectionValue.Key, assetConnectionValue.Value);
				// A device that returns no site description or no sysName is passed over, and the
				// run goes on with the other devices.
				if (result?.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.1.2.0") != null && result.GetValueOrDefault("1.3.6.1.2.1.1.5.0") != null)
				{
                    // The null checks above justify the null-forgiving operators, and both raw
                    // values are decoded as UTF-8 text.
                    string description = Encoding.UTF8.GetString(result.GetValueOrDefault("1.3.6.1.4.1.1206.4.2.5.2.1.2.0")!);
					string code = Encoding.UTF8.GetString(result.GetValueOrDefault("1.3.6.1.2.1.1.5.0")!);

					// A device counts as new unless some status-map asset matches both fields. For
					// example, code "A" with a new description "Y" against a status-map asset {A,
					// "X"} is sent again.
					if (!assets.Any(a => a.Description == description && a.Code == code))
					{
						assetsToSend.Add(new AssetDb { Code = code, Description = description });
					}
				}
			}
			Logger.Info($"The alignment process found {assetsToSend.Count} new Assets.");
			// An empty result still reaches SendOrStoreAssets, which does nothing when Items is
			// empty.
			SendOrStoreAssets(GenerateAssetCollection(assetsToSend));
		}

		private void SendOrStoreAssets(AssetCollection assetCollection)
		{
			if (assetCollection.Items.Count > 0)
			{
				Logger.Info("Sending Assets on " + config.OutcomingQueue + " queue.");
				try
				{
					bool sent = messageBroker.Send(config.OutcomingQueue, assetCollection);
					if (!sent)
					{
						Logger.Info("Error sending assets. Storing into DB for a future sending attempt.");
						// This uses a blocking lock rather than TryEnter, so a failed batch is
						// always queued even while a timer tick holds locker.
						lock (locker) assetsToStore.AddRange(assetCollection.Items);
					}
				}
				catch (Exception ex)
				{
					Logger.Info("Error sending assets. Storing into DB for a future sending attempt. Reason:");
					Logger.Error(ex.StackTrace ?? "");
					// An exception during Send is handled the same way as a false result: the
					// batch is queued for storage.
					lock (locker) assetsToStore.AddRange(assetCollection.Items);
				}
			}
		}

		private AssetCollection GenerateAssetCollection(List<AssetDb> assets)
		{
			AssetCollection assetCollection = new AssetCollection();
			// Items is always a new list, so an empty input gives an empty collection and the
			// Count checks by callers never see null.
			assetCollection.Items = new List<Asset>();
			foreach (var asset in assets)
			{
				assetCollection.Items.Add(new Asset()
				{
					Code = asset.Code,
					Description = asset.Description,
					Uid = string.Empty,
					SystemUid = string.Empty,
					ExternalId = string.Empty
				});
			}
			return assetCollection;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// The handler is detached before the broker is disposed, and only on explicit
			// disposal, after the base timers have been released.
			if (disposing && messageBroker != null)
			{
				messageBroker.MessageReceived -= MessageBrokerMessageReceived;
				messageBroker.Dispose();
			}
		}
	}
}
