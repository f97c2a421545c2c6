/*
 * Persists alarms and their parameters through an Entity Framework context shared with the base
 * repository. UpdateAfterSending moves parameter states on after a send: New becomes Sent, Solved
 * parameters are dropped, and alarms whose parameters are all Solved are deleted. Update merges
 * incoming alarms into stored ones by Id, and UpdateAlarmParameters merges each alarm's parameter
 * list, saving in two stages. A concurrency conflict on a parameter is settled by taking the
 * database values, while a conflict on any other entity type raises NotSupportedException.
 */
namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data
{
    using Microsoft.EntityFrameworkCore;
    using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Data.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class AlarmDbRepository : Repository<AlarmDb>, IAlarmDbRepository, Abstractions.Data.IAlarmDbRepository
    {
        public AlarmDbRepository(Ntcip1204AdapterDbContext context) : base(context) { }

        /// <summary>
        /// The Delete has finished when this returns, and its exceptions reach the caller.
        /// </summary>
        public void UpdateAfterSending(Dictionary<string, string> uidToUpdate)
        {
            var alarmsToUpdate = GetAll().ToList();
            foreach (var alarmDb in alarmsToUpdate)
            {
                // The map may cover only some alarms, and a missing or empty entry leaves the Uid
                // unchanged.
                var newUid = uidToUpdate.GetValueOrDefault(alarmDb.Uid);

                if (!string.IsNullOrEmpty(newUid))
                {
                    alarmDb.Uid = newUid;
                }
                foreach (var parameter in alarmDb.AlarmParameters)
                {
                    if(parameter.RequestError == RequestError.New) parameter.RequestError = RequestError.Sent;
                }
                context.Update(alarmDb);
            }
            // This second pass runs after every Uid and state has been set. Iterating a ToList
            // copy lets Solved parameters be removed from the collection during the loop.
            foreach (var alarm in alarmsToUpdate)
            {
                foreach (var parameter in alarm.AlarmParameters.ToList())
                {
                    if (parameter.RequestError == RequestError.Solved)
                    {
                        alarm.AlarmParameters.Remove(parameter);
                    }
                }
                context.Update(alarm);
            }

            // All() is true for an alarm with no parameters, so such alarms match the filter and
            // are deleted too.
            Delete(GetAll().Where(a => a.AlarmParameters.All(r => r.RequestError == RequestError.Solved)).ToList()).GetAwaiter().GetResult();
        }
        public void Update(List<AlarmDb> alarms)
        {
            foreach (var alarm in alarms)
            {
                // An incoming alarm whose Id is not stored is skipped, and nothing is inserted for
                // it.
                var existingAlarm = context.Alarms.Include(a => a.AlarmParameters)
                    .FirstOrDefault(a => a.Id == alarm.Id);

                if (existingAlarm != null)
                {
                    // Update alarm properties
                    context.Entry(existingAlarm).CurrentValues.SetValues(alarm);

                    // Update AlarmParameters
                    UpdateAlarmParameters(existingAlarm, alarm.AlarmParameters);
                }
            }

            // Saves the scalar changes of all alarms in one call, after each alarm's parameter
            // changes have already been saved.
            context.SaveChanges();
        }
        private void UpdateAlarmParameters(AlarmDb existingAlarm, ICollection<AlarmParameterDb> newParameters)
        {
            // Update or add new parameters
            foreach (var newParam in newParameters)
            {
                var existingParam = existingAlarm.AlarmParameters
                    .FirstOrDefault(p => p.Id == newParam.Id);

                if (existingParam != null)
                {
                    // Update existing parameter
                    context.Entry(existingParam).CurrentValues.SetValues(newParam);
                }
                else
                {
                    // Add new parameter
                    existingAlarm.AlarmParameters.Add(newParam);
                }
            }
            // Save to resolve concurrency conflict (there may be more new parameters created for the same alarm)
            try
            {
                context.SaveChanges();
            }
            catch (DbUpdateConcurrencyException ex)
            {
                HandleConcurrencyException(ex);
            }

            // Remove parameters not present in the new list (delete from database)
            var newParamIds = newParameters.Select(p => p.Id).ToList();
            // The ids are read after the save, so parameters added above carry any key that the
            // save assigned and are not counted as absent.
            var parametersToRemove = existingAlarm.AlarmParameters
                .Where(p => !newParamIds.Contains(p.Id)).ToList();

            foreach (var param in parametersToRemove)
            {
                // Removing through the AlarmParametersDb set marks each row for deletion on the
                // next save.
                context.AlarmParametersDb.Remove(param);
            }

            context.SaveChanges();
        }

        /// <summary>
        /// A second conflict raised by the resave at the end is not caught here and reaches the
        /// caller of UpdateAlarmParameters.
        /// </summary>
        private void HandleConcurrencyException(DbUpdateConcurrencyException ex)
        {
            foreach (var entry in ex.Entries)
            {
                if (entry.Entity is AlarmParameterDb)
                {
                    // Overwrite client values with values from DB
                    var currentValues = entry.CurrentValues;
                    // Queries the database for the row's current values.
                    var databaseValues = entry.GetDatabaseValues();
                    if (databaseValues == null)
                    {
                        // Another writer deleted the parameter: it stays deleted and is no longer tracked.
                        entry.State = EntityState.Detached;
                        continue;
                    }

                    // The database values replace the client's. Copying them into OriginalValues
                    // as well means the retried save sees no conflict for this row.
                    foreach (var property in currentValues.Properties)
                    {
                        currentValues[property] = databaseValues[property];
                    }
                    entry.OriginalValues.SetValues(databaseValues);
                }
                else
                {
                    // A conflict on any entity other than a parameter stops the resolution before
                    // the resave, and entries handled earlier in the loop keep their reloaded
                    // values.
                    throw new NotSupportedException(
                        "Don't know how to handle concurrency conflicts for "
                        + entry.Metadata.Name);
                }
            }

            // Resave changes after resolving the conflict
            context.SaveChanges();
        }
    }

}
