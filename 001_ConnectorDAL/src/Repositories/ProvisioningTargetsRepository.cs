/*
 * Reads and changes the processing database: requests, their provisioning targets, and the status
 * and source lookups. Each data method opens its own ProcessingContext and disposes it before
 * returning, so calls share only the connection string. The status-changing and status-filtered
 * methods first turn a StatusTypes value into its Statuses row through GetStatusByName, and they
 * throw ArgumentException when that name was never seeded. Delete and update methods return true
 * only when at least one row changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using ConnectorDAL.Entity;
using ConnectorDAL.ProcessingDatabase;
using ConnectorDAL.ProcessingDatabase.Models;

namespace ConnectorDAL.Repositories
{
    public class ProvisioningTargetsRepository : IProvisioningTargetsRepository
    {
        private string _connectionString;

        public ProvisioningTargetsRepository(string connectionString)
        {
            _connectionString = connectionString;            
        }

        public bool AddRequestData(Requests request, IEnumerable<ProvisioningTargets> targets)
        {
            using (var context = new ProcessingContext(_connectionString))
            {                
                // One transaction covers the request and all its targets, so either every row is
                // stored or, after Rollback, none is.
                SqlCeTransaction transaction = context.CreateTransaction();

                try
                {
                    // The returned bool reflects only this insert; the target inserts' results are
                    // not checked, and a failure there surfaces as an exception.
                    bool result = context.Add(request, transaction);
                    // A null targets sequence throws here, which rolls back the request insert.
                    foreach (var target in targets)
                    {
                        // Each target is linked through the request's Id as it stands after the
                        // insert above; the foreign key to Requests requires that Id to belong to
                        // an existing row.
                        target.RequestId = request.Id;
                        context.Add(target, transaction);
                    }
                    transaction.Commit();
                    return result;
                }
                catch (Exception ex)
                {                    
                    transaction.Rollback();
                    throw ex;
                }
            }
        }

        public bool RemoveProvisioningTarget(int ID)
        {
            using (var context = new ProcessingContext(_connectionString))
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("@Id", ID);
                // Returns false when no target has that Id.
                return context.ExecuteNonQuery("Delete [ProvisioningTargets] where Id = @Id", parameters) > 0;
            }
        }

        public Requests GetRequest(int id)
        {
            using (var context = new ProcessingContext(_connectionString))
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("@id", id);

                // Id is the numeric key, not the external RequestId text; the result is null when
                // no row matches.
                return context.Select<Requests>(@"SELECT * FROM [Requests] where [Id] = @id", parameters).FirstOrDefault();
            }
        }

        public IEnumerable<Requests> GetRequests(StatusTypes requestStatus)
        {
            using (var context = new ProcessingContext(_connectionString))
            {
                // GetStatusByName uses its own context, separate from the one created above.
                Statuses status = GetStatusByName(requestStatus);
                if (status == null)
                {
                    throw new ArgumentException(string.Format("Unknown Status '{0}'", requestStatus));
                }

                var parameters = new Dictionary<string, object>();
                parameters.Add("@StatusId", status.Id);

                return context.Select<Requests>(@"SELECT * FROM [Requests] where [StatusId] = @StatusId", parameters);
            }
        }

        public bool RemoveRequest(int id)
        {
            using (var context = new ProcessingContext(_connectionString))
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("@id", id);

                // The cascade foreign key that ProcessingDBGenerator creates also deletes this
                // request's ProvisioningTargets rows.
                return context.ExecuteNonQuery(@"DELETE [Requests] where [Id] = @id", parameters) > 0;
            }
        }

        public bool SetProvisioningResponse(int ID, string responseData)
        {
            using (var context = new ProcessingContext(_connectionString))
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("@ResponseData", responseData);
                parameters.Add("@Id", ID);

                // Writes only the response payload; the target's status is changed separately
                // through SetProvisioningTargetStatus.
                return context.ExecuteNonQuery(@"UPDATE [ProvisioningTargets] SET [ResponseData]=@ResponseData where [Id] = @Id", parameters) > 0;
            }           
        }

        public bool SetRequestStatus(int id, StatusTypes requestStatus)
        {
            using (var context = new ProcessingContext(_connectionString))
            {                
                Statuses status = GetStatusByName(requestStatus);
                if (status == null)
                {
                    throw new ArgumentException(string.Format("Unknown Status '{0}'", requestStatus));
                }

                var parameters = new Dictionary<string, object>();
                parameters.Add("@id", id);
                parameters.Add("@StatusId", status.Id);

                // Changes only the request's status; its targets keep their own StatusId values.
                return context.ExecuteNonQuery(@"UPDATE [Requests] SET [StatusId]=@StatusId where [Id] = @id", parameters) > 0;
            }            
        }

        public IEnumerable<ProvisioningTargets> GetProvisioningTargets()
        {
            using (var context = new ProcessingContext(_connectionString))
            {
                return context.Select<ProvisioningTargets>("SELECT * FROM [ProvisioningTargets]", null);                
            }
        }

        public IEnumerable<ProvisioningTargets> GetProvisioningTargets(int id)
        {
            using (var context = new ProcessingContext(_connectionString))
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("@id", id);
                // The id is a Requests.Id. The columns are listed explicitly because both joined
                // tables have Id, RequestId and StatusId columns, and SELECT * would also bring
                // the Requests columns into the mapped result.
                var sql = @"SELECT [ProvisioningTargets].[Id], [ProvisioningTargets].[RequestId], [ProvisioningTargets].[RequestData], [ProvisioningTargets].[ResponseData], [ProvisioningTargets].[StatusId] FROM [ProvisioningTargets], [Requests] where [ProvisioningTargets].[RequestId] = [Requests].[Id] AND [Requests].[Id]= @id";
                return context.Select<ProvisioningTargets>(sql, parameters);
            }
        }

        public IEnumerable<Requests> GetRequests()
        {
            using (var context = new ProcessingContext(_connectionString))
            {
                return context.Select<Requests>("SELECT * FROM [Requests]", null);
            }
        }

        public void TestConnection()
        {
            // Runs a real status-filtered query. It throws if the database cannot be reached or
            // the Completed status row is missing; the rows it returns are ignored.
            GetRequests(StatusTypes.Completed);
        }


        public bool SetProvisioningTargetStatus(int ID, StatusTypes requestStatus)
        {
            using (var context = new ProcessingContext(_connectionString))
            {
                Statuses status = GetStatusByName(requestStatus);
                if (status == null)
                {
                    throw new ArgumentException(string.Format("Unknown Status '{0}'", requestStatus));
                }

                var parameters = new Dictionary<string, object>();
                parameters.Add("@ID", ID);
                parameters.Add("@StatusId", status.Id);

                return context.ExecuteNonQuery(@"UPDATE [ProvisioningTargets] SET [StatusId]=@StatusId where [Id] = @ID", parameters) > 0;
            }    
        }


        /// <summary>
        /// Returns the whole source row, not just its Id, or null when no name matches exactly;
        /// callers pass the upper-case form that the generator seeded.
        /// </summary>
        public ProcessingDatabase.Models.RequestSourceTypes GetSourceIdByName(string name)
        {
            using (var context = new ProcessingContext(_connectionString))
            {
                var parameter = new Dictionary<string, object>();
                parameter.Add("@Name", name);
                return context.Select<ProcessingDatabase.Models.RequestSourceTypes>("SELECT * FROM [RequestSourceTypes] Where [RequestSourceName] = @Name", parameter).FirstOrDefault();
            }
        }

        public Statuses GetStatusByName(StatusTypes name)
        {
            using (var context = new ProcessingContext(_connectionString))
            {
                var parameter = new Dictionary<string, object>();
                // Matches on the enum's name text, which is exactly what ProcessingDBGenerator
                // inserted. For example, StatusTypes.Completed looks up the row named Completed.
                parameter.Add("@StatusName", name.ToString());
                return context.Select<Statuses>("SELECT * From [Statuses] Where StatusName = @StatusName", parameter).FirstOrDefault();
            }
        }
    }
}
