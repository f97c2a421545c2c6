/*
 * Maps the adapter's stored records to tables in a SQLite database through Entity Framework Core.
 * The connection string comes from appsettings.json in the application's base directory, which is
 * read each time a context instance is configured. OnModelCreating gives every entity a table
 * named after its class and an Id key. It links four parent-child pairs one-to-many: alarms to
 * their parameters, recovery alarms to theirs, measurements to samples, and command responses to
 * their parameters. Assets, diagnostic statuses and failed SNMP requests stand alone.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
using System;

namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data
{
    /// <summary>
    /// EF datacontext class
    /// </summary>
    public class Ntcip1204AdapterDbContext : DbContext
    {
        /// <summary>
        /// DbSet for Alarms table
        /// </summary>
        public DbSet<AlarmDb> Alarms { get; set; }

        /// <summary>
        /// DbSet for AlarmParameters table
        /// </summary>
        public DbSet<AlarmParameterDb> AlarmParametersDb { get; set; }

        /// <summary>
        /// DbSet for RecoveryAlarms table
        /// </summary>
        public DbSet<RecoveryAlarmDb> RecoveryAlarms { get; set; }

        /// <summary>
        /// DbSet for RecoveryAlarmParameters table
        /// </summary>
        public DbSet<RecoveryAlarmParameterDb> RecoveryAlarmParametersDb { get; set; }

        /// <summary>
        /// DbSet for DiagnosticStatuses table
        /// </summary>
        public DbSet<DiagnosticStatusDb> DiagnosticStatusesDb { get; set; }

        /// <summary>
        /// DbSet for Samples table
        /// </summary>
        public DbSet<SampleDb> Samples { get; set; }

        /// <summary>
        /// DbSet for Measurements table
        /// </summary>
        public DbSet<MeasurementDb> Measurements { get; set; }

        /// <summary>
        /// DbSet for Assets table
        /// </summary>
        public DbSet<AssetDb> AssetsDb { get; set; }

        /// <summary>
        /// DbSet for CommandResponses table
        /// </summary>
        public DbSet<CommandResponseDb> CommandResponses { get; set; }

        /// <summary>
        /// DbSet for CommandResponseParamters table
        /// </summary>
        public DbSet<CommandResponseParameterDb> CommandResponseParameters { get; set; }

        /// <summary>
        /// DbSet for FailedSnmpRequests table
        /// </summary>
        public DbSet<FailedSnmpRequestDb> FailedSnmpRequests { get; set; }

        /// <summary>
        /// Initializes DbContextOptionsBuilder
        /// </summary>
        /// <param name="optionsBuilder">Options builder instance</param>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // The configuration is rebuilt for every new context rather than cached, so edits to
            // appsettings.json apply to contexts created afterwards. AddJsonFile is not marked
            // optional, so a missing file makes configuration throw instead of falling back to
            // defaults.
            IConfigurationRoot configuration = new ConfigurationBuilder()
                .SetBasePath(AppDomain.CurrentDomain.BaseDirectory)
                .AddJsonFile("appsettings.json")
                .Build();
            // GetConnectionString reads the "ConnectionStrings:DefaultConnection" entry, so that
            // section and key must exist in appsettings.json. The provider is always SQLite
            // because it is set here, not supplied by the caller.
            optionsBuilder.UseSqlite(configuration.GetConnectionString("DefaultConnection"));
        }

        /// <summary>
        /// Method to configure database
        /// </summary>
        /// <param name="modelBuilder">Model builder instcance</param>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            #region Alarm
            // The explicit table name overrides EF's default of naming a table after its DbSet
            // property. The table is therefore "AlarmDb", not "Alarms"; the same holds for every
            // entity below. Calling Entity<AlarmDb>() twice adds to one configuration of the same
            // type.
            modelBuilder.Entity<AlarmDb>().ToTable("AlarmDb");
            modelBuilder.Entity<AlarmDb>(entity =>
            {
                // The Property calls that follow add no constraints; they only name columns that
                // EF would map by convention anyway.
                entity.HasKey(e => e.Id);
                entity.Property(e => e.AssociatedAsset);
                entity.Property(e => e.Uid);
                entity.Property(e => e.Code);
                entity.Property(e => e.Description);
                entity.Property(e => e.StartTime);
            });
            modelBuilder.Entity<AlarmParameterDb>().ToTable("AlarmParameterDb");
            modelBuilder.Entity<AlarmParameterDb>(entity =>
            {
                entity.HasKey(e => e.Id);
                entity.Property(e => e.Key);
                entity.Property(e => e.Value);
                entity.Property(e => e.StartTime);
                entity.Property(e => e.EndTime);
                entity.Property(e => e.RequestError);
                // One alarm owns many parameter rows, joined through AlarmFk. EF's default delete
                // behaviour for these rows depends on whether AlarmFk is nullable, since nothing
                // here sets it.
                entity.HasOne(e => e.Alarm)
                    .WithMany(e => e.AlarmParameters)
                    .HasForeignKey(e => e.AlarmFk);
            });
            #endregion

            #region RecoveryAlarm
            // Recovery alarms mirror alarms but also store EndTime, while their parameters keep
            // only Key and Value, without the times and RequestError that alarm parameters carry.
            modelBuilder.Entity<RecoveryAlarmDb>().ToTable("RecoveryAlarmDb");
                modelBuilder.Entity<RecoveryAlarmDb>(entity =>
                {
                    entity.HasKey(e => e.Id);
                    entity.Property(e => e.AssociatedAsset);
                    entity.Property(e => e.Uid);
                    entity.Property(e => e.Code);
                    entity.Property(e => e.Description);
                    entity.Property(e => e.StartTime);
                    entity.Property(e => e.EndTime);
                });
                modelBuilder.Entity<RecoveryAlarmParameterDb>().ToTable("RecoveryAlarmParameterDb");
                modelBuilder.Entity<RecoveryAlarmParameterDb>(entity =>
                {
                    entity.HasKey(e => e.Id);
                    entity.Property(e => e.Key);
                    entity.Property(e => e.Value);
                    // RecoveryAlarmFk ties each recovery parameter to exactly one recovery alarm,
                    // kept separate from the alarm parameter table.
                    entity.HasOne(e => e.RecoveryAlarm)
                        .WithMany(e => e.RecoveryAlarmParameters)
                        .HasForeignKey(e => e.RecoveryAlarmFk);
                });
                #endregion

            #region Asset
            // No relationship is configured between assets and the AssociatedAsset columns of
            // alarms, measurements and failed requests. Those columns are plain values, so the
            // database does not enforce that they match an asset.
            modelBuilder.Entity<AssetDb>().ToTable("AssetDb");
            modelBuilder.Entity<AssetDb>(entity =>
            {
                entity.HasKey(e => e.Id);
                entity.Property(e => e.Code);
                entity.Property(e => e.Description);
            });
            #endregion

            #region Measurement
            // A measurement holds only its asset, time and type; its values live in SampleDb rows
            // that point back to it.
            modelBuilder.Entity<MeasurementDb>().ToTable("MeasurementDb");
            modelBuilder.Entity<MeasurementDb>(entity =>
            {
                entity.HasKey(e => e.Id);
                entity.Property(e => e.AssociatedAsset);
                entity.Property(e => e.MeasurementTime);
                entity.Property(e => e.MeasurementType);
            });
            #endregion

            #region Sample
            modelBuilder.Entity<SampleDb>().ToTable("SampleDb");
            modelBuilder.Entity<SampleDb>(entity => {
                entity.HasKey(e => e.Id);
                entity.Property(e => e.Accuracy);
                entity.Property(e => e.Period);
                entity.Property(e => e.SampleTime);
                entity.Property(e => e.SampleType);
                entity.Property(e => e.SampleUnitType);
                entity.Property(e => e.Value);
                // Each sample belongs to one measurement through MeasurementFk, giving the
                // Measurement.Samples collection used for navigation.
                entity.HasOne(e => e.Measurement)
                .WithMany(e => e.Samples)
                .HasForeignKey(e => e.MeasurementFk);
            });
            #endregion

            #region Commands

            #region CommandResponse
            // Command responses record a Uid, message and status type; their key/value details are
            // stored as child rows in CommandResponseParameterDb.
            modelBuilder.Entity<CommandResponseDb>().ToTable("CommandResponseDb");
            modelBuilder.Entity<CommandResponseDb>(entity =>
            {
                entity.HasKey(e => e.Id);
                entity.Property(e => e.Uid);
                entity.Property(e => e.Message);
                entity.Property(e => e.ResponseStatusType);
            });
            #endregion

            #region CommandResponseParameter
            modelBuilder.Entity<CommandResponseParameterDb>().ToTable("CommandResponseParameterDb");
            modelBuilder.Entity<CommandResponseParameterDb>(entity =>
            {
                entity.HasKey(e => e.Id);
                entity.Property(e => e.Key);
                entity.Property(e => e.Value);
                // The foreign key property is spelled CommandResponseFK, and the expression must
                // match that property name exactly.
                entity.HasOne(e => e.CommandResponse)
                .WithMany(e => e.CommandResponseParameters)
                .HasForeignKey(e => e.CommandResponseFK);
            });
            #endregion

            #endregion

            #region DiagnosticStatus
            // The key property here is spelled UId, unlike the Uid used by alarms and command
            // responses.
            modelBuilder.Entity<DiagnosticStatusDb>().ToTable("DiagnosticStatusDb");
            modelBuilder.Entity<DiagnosticStatusDb>(entity => {
                entity.HasKey(e => e.Id);
                    entity.Property(e => e.UId);
                    entity.Property(e => e.StatusTime);
                    entity.Property(e => e.Status);
            });
            #endregion

            #region FailedSnmpRequest
            // Failed SNMP requests are stored independently of alarms, with their own time range
            // and RequestError column and no foreign keys.
            modelBuilder.Entity<FailedSnmpRequestDb>().ToTable("FailedSnmpRequestDb");
                modelBuilder.Entity<FailedSnmpRequestDb>(entity => {
                    entity.HasKey(e => e.Id);
                    entity.Property(e => e.AssociatedAsset);
                    entity.Property(e => e.Description);
                    entity.Property(e => e.OidName);
                    entity.Property(e => e.StartTime);
                    entity.Property(e => e.EndTime);
                    entity.Property(e => e.RequestError);
                });
            #endregion

            // Called last, so any configuration in the base class is applied after the mappings
            // above.
            base.OnModelCreating(modelBuilder);
        }
    }
}
