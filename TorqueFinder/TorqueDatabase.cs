/*
 * Wraps the SQLite connection obtained from the platform ISQLite service and exposes reads and
 * bulk writes for the torque lookup tables. Readers run SELECT * queries and map rows onto model
 * types; a few filter to IsActive = 1 or to a single id. Writers each open a transaction, write
 * their records, then commit; any exception rolls back and is rethrown. The Insert methods upsert
 * with INSERT OR REPLACE and write IsActive as 1. The release-date, version and clearance HTML
 * tables are emptied before inserting, so they hold only what the last write put there.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace TorqueFinder
{
	public class TorqueDatabase
	{
		/// <summary>
		/// Shared by every method; each transaction is begun and committed on this one connection
		/// with raw SQL statements.
		/// </summary>
		public SQLite.SQLiteConnection database;

		public TorqueDatabase()
		{
			// The platform implementation of ISQLite supplies the connection, so construction
			// depends on that service being available.
			database = DependencyService.Get <ISQLite>().GetConnection();
		}

		/// <summary>
		/// Finds the converted value for a torque result by exact match on unit id and stored US
		/// value; for example, unit 2 and value 35 build the clause WHERE MeasurementUnitId = 2 AND
		/// MeasurementUsValue = 35.
		/// </summary>
		public double GetMetricConversion(TorqueResult result)
		{
			var rowString = "SELECT * FROM tblMeasurementConversion WHERE " +
				"MeasurementUnitId = " + result.MeasurementUnitId.ToString() + 
				" AND MeasurementUsValue = " + result.TorqueResultValue.ToString();

			// sqlite-net maps each returned row onto a MeasurementConversion by matching column
			// names to properties.
			List<MeasurementConversion> queryResults = database.Query<MeasurementConversion>(rowString);

			// Zero or several matches both return -1; callers must treat a negative
			// result as not found.
			if (queryResults.Count != 1)
				return -1;

			return queryResults[0].MeasurementConversionValue;
		}

        public void UpdateTimestamp()
        {
            try
            {
                // The delete and insert run in one transaction, so the table keeps a single row
                // holding the current local time in the "s" pattern
                // (year-month-dayThour:minute:second), which DateTime.Parse in GetReleaseDate
                // reads back.
                database.Execute("begin");
				database.Execute("DELETE FROM tblReleaseDate;");
                // After the delete there is nothing for OR REPLACE to conflict with, so the row
                // count ends at one.
                var objectString = "INSERT OR REPLACE INTO tblReleaseDate VALUES(?);";
                database.Execute(objectString, DateTime.Now.ToString("s"));
                database.Execute("COMMIT");
            }
            catch (Exception ex)
            {
                // Rolling back restores the previous row if the insert failed. Missing-table
                // errors keep their original text; any other failure surfaces only as a generic
                // message, with the original exception not attached as inner.
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error updating database timestamp");
            }
        }

        public String GetReleaseDateString()
        {
            var queryResults = database.Query<DataReleaseDate>("SELECT * FROM tblReleaseDate;");
            if (queryResults.Count > 0)
            {
                // Only 1 entry ever, select first at 0
                return queryResults[0].ReleaseDate;
            }
           // An empty table yields an empty string rather than an error, unlike GetReleaseDate.
           return ""; 
        }

        public DateTime GetReleaseDate()
        {
            var queryResults = database.Query<DataReleaseDate>("SELECT * FROM tblReleaseDate;");
            // Assumes a row exists: with an empty table the [0] index throws before parsing, and
            // the stored text must be in a form DateTime.Parse accepts, as UpdateTimestamp's is.
            return DateTime.Parse(queryResults[0].ReleaseDate);
        }

        public void UpdateErVersion(String version)
        {
            try
            {
                // Same single-row replace pattern as UpdateTimestamp, storing the given version
                // text instead of a time.
                database.Execute("begin");
                database.Execute("DELETE FROM tblErVersion;");
                var objectString = "INSERT OR REPLACE INTO tblErVersion VALUES(?);";
                database.Execute(objectString, version);
                database.Execute("COMMIT");
            }
            catch (Exception ex)
            {
                // Rollback first, so the delete is undone and the old version row survives a
                // failed insert.
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error updating ER-63 version number");
            }
        }

        /// <summary>
        /// Returns the first stored version, or a fixed error text when the table is empty.
        /// </summary>
        public String GetErVersion()
        {
            try
            {
                var queryResults = database.Query<ErVersion>("SELECT * FROM tblErVersion;");
                if (queryResults.Count > 0)
                {
                    return queryResults[0].versionNumber;
                }
                return "ERROR FINDING VERSION";
            }
            catch (Exception ex)
            {
                // Only a missing-table error is handled here. The connection is reset through a
                // fresh ISQLite lookup, and the query is retried on this instance's database
                // field; an empty result or any failure on retry returns the literal "63". All
                // other exceptions are rethrown.
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                {
                    try
                    {
                        DependencyService.Get<ISQLite>().ResetConnection();
                        var queryResults = database.Query<ErVersion>("SELECT * FROM tblErVersion;");
                        return queryResults.Count > 0 ? queryResults[0].versionNumber : "63";
                    }
                    catch (Exception)
                    {
                        return "63";
                    }
                }
                throw ex;
            }
        }

        /// <summary>
        /// Exactly one row must match; none or several throw with the id in the message. For
        /// example, id 7 queries WHERE BoltSizeId =7;.
        /// </summary>
        public BoltSize GetBoltSizeById(int id)
        {
            var queryResults = database.Query<BoltSize>("SELECT * FROM tblBoltSize " +
                "WHERE BoltSizeId =" +
                id.ToString() + ";");
            if (queryResults.Count != 1)
                throw new Exception("Error finding bolt size with ID of " + id.ToString());

            return queryResults[0];
        }

        /// <summary>
        /// Same one-row rule as GetBoltSizeById, applied to thread-per-inch rows.
        /// </summary>
        public BoltThreadPerInch GetBoltTpiById(int id)
        {
            var queryResults = database.Query<BoltThreadPerInch>("SELECT * FROM tblBoltThreadPerInch WHERE BoltThreadPerInchId =" + id.ToString() + ";");
            if (queryResults.Count != 1)
                throw new Exception("Error finding bolt tpi with ID of " + id.ToString());

            return queryResults[0];
        }

        /// <summary>
        /// Returns all rows, active or not; only the bolt, bolt-use and torque-result getters
        /// filter to IsActive = 1.
        /// </summary>
        public List<Compressor> GetCompressors()
        {
            return database.Query<Compressor>("SELECT * FROM tblCompressorModel;");
        }

        public List<BoltApplication> GetBoltApplications()
        {
            return database.Query<BoltApplication>("SELECT * FROM tblBoltUse WHERE IsActive = 1;");
        }

        public List<BoltGroup> GetBoltGroups()
        {
            return database.Query<BoltGroup>("SELECT * FROM tblBoltGroup;");
        }

        public List<Bolt> GetBolts()
        {
            return database.Query<Bolt>("SELECT * FROM tblBolt WHERE IsActive = 1;");
        }

        public List<BoltType> GetBoltTypes()
        {
            return database.Query<BoltType>("SELECT * FROM tblBoltType;");
        }

        public List<BoltSize> GetBoltSizes()
        {
            return database.Query<BoltSize>("SELECT * FROM tblBoltSize;");
        }

        public List<BoltThreadPerInch> GetBoltThreadPerInches()
        {
            return database.Query<BoltThreadPerInch>("SELECT * FROM tblBoltThreadPerInch;");
        }

        public List<TorqueNote> GetTorqueNotes()
        {
            return database.Query<TorqueNote>("SELECT * FROM tblNote;");
        }

        public List<TorqueLubrication> GetTorqueLubrications()
        {
            return database.Query<TorqueLubrication>("SELECT * FROM tblLubrication;");
        }

        public List<MeasurementUnit> GetMeasurementUnits()
        {
            return database.Query<MeasurementUnit>("SELECT * FROM tblMeasurementUnit;");
        }

        public List<TorqueModifier> GetTorqueModifiers()
        {
            return database.Query<TorqueModifier>("SELECT * FROM tblTorqueModifier;");
        }

        public List<TorqueResult> GetTorqueResults()
        {
            return database.Query<TorqueResult>("SELECT * FROM tblTorqueResult WHERE IsActive = 1;");
        }

        public List<MeasurementConversion> GetMeasurementConversions()
        {
            return database.Query<MeasurementConversion>("SELECT * FROM tblMeasurementConversion;");
        }

        /// <summary>
        /// Each compressor is upserted with its ids concatenated into the SQL, so a new statement
        /// is built per record rather than reused; IsActive is written as 1 for every record.
        /// </summary>
        public void InsertCompressors(List<Compressor> compressors)
        {
            try
            {
                database.Execute("begin");

                foreach (var compressor in compressors)
                {
					var objectString = "INSERT OR REPLACE INTO tblCompressorModel (" +
						"CompressorModelId," +
						"EngineeringChangeId," +
	                    "CompressorModelDescription," +
						"CompressorModelImage, " +
	                    "IsActive) VALUES (" +
					compressor.CompressorModelId.ToString() + "," +
						compressor.EngineeringChangeId.ToString() + "," +
					"?, @img" + ", " + "1);";
					// CreateCommand binds the description to the positional ? marker; Bind then
					// adds the image under the @img name before the single ExecuteNonQuery.
					SQLite.SQLiteCommand stmt = database.CreateCommand(objectString, compressor.CompressorModelDescription);
					stmt.Bind("@img", compressor.CompressorModelImage);
					stmt.ExecuteNonQuery();
                }

                // Commit runs only after every record succeeded; one failure rolls back the whole
                // batch.
                database.Execute("COMMIT");
            }
            catch (Exception ex)
            {
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error inserting into database");
            }
        }

        public void InsertBolts(List<Bolt> bolts)
        {
            try
            {
                database.Execute("begin");

                foreach (var bolt in bolts)
                {
                    // Only active bolts are written; an inactive one is skipped, so a row already
                    // stored under its id is left as it was rather than removed or marked
                    // inactive.
                    if (bolt.IsActive == 1)
                    {   
                        // All values are numeric and concatenated directly, so no parameters are
                        // bound for this statement.
                        var objectString = "INSERT OR REPLACE INTO tblBolt (BoltId, BoltTypeId, BoltSizeId, BoltThreadPerInchId, EngineeringChangeId, IsActive) VALUES (" +
                            bolt.BoltId.ToString() + "," +
                            bolt.BoltTypeId.ToString() + "," +
                            bolt.BoltSizeId.ToString() + "," +
                            bolt.BoltThreadPerInchId.ToString() + "," +
                            bolt.EngineeringChangeId.ToString() + "," +
                            "1);";
                        database.Execute(objectString);
                    }
                }

                database.Execute("COMMIT");
            }
            catch (Exception ex)
            {
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error inserting into database");
            }
        }

        public void InsertBoltGroups(List<BoltGroup> boltGroups)
        {
            try
            {
                database.Execute("begin");

                // Every group is written whatever its active flag, with the description bound as a
                // parameter.
                foreach (var bg in boltGroups)
                {
                    var objectString = "INSERT OR REPLACE INTO tblBoltGroup (BoltGroupId, EngineeringChangeId, BoltGroupDescription, IsActive) VALUES (" +
                        bg.BoltGroupId.ToString() + "," +
                        bg.EngineeringChangeId.ToString() + "," +
                        "?" + ",1)";
                    database.Execute(objectString, bg.BoltGroupDescription);
                }

               database.Execute("COMMIT");
            }
            catch (Exception ex)
            {
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error inserting into database");
            }
        }

        /// <summary>
        /// Empties tblClearanceHTMLData and inserts each record through the ORM's Insert, which
        /// maps properties to columns, so after commit the table holds exactly this list; an empty
        /// list leaves it empty.
        /// </summary>
        internal void InsertClearanceHtmlContent(List<ClearanceHtmlContent> clearanceContentRecords)
        {
            try
            {
                database.Execute("BEGIN;");
                database.Execute("DELETE FROM tblClearanceHTMLData;");
                foreach (var ch in clearanceContentRecords)
                {
                    database.Insert(ch);
                }
                database.Execute("COMMIT;");
            }
            catch (Exception ex)
            {
                // Unlike most writers, any failure that is not a missing table is rethrown as the
                // original exception after rollback.
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw ex;
            }
        }

        internal string GetClearanceHtmlByCompressorID(int id)
        {
            try
            {
                // Takes the HTML of the first row for the compressor; with no match the [0] index
                // throws, and the catch passes that exception on.
                var queryResults = database.Query<ClearanceHtmlContent>("SELECT * FROM tblClearanceHTMLData WHERE CompressorModelId=" + id.ToString() + ";");
                return queryResults[0].EktronContentHtml;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void InsertBoltSizes(List<BoltSize> boltSizes)
        {
            try
            {
                database.Execute("BEGIN;");

                foreach (var bs in boltSizes)
                {
                    // Double quotes in the description become hyphens before the insert, for
                    // example 1/2" becomes 1/2-; this also changes the caller's object.
                    bs.BoltSizeDescription = bs.BoltSizeDescription.Replace('"', '-');
                    
                    var objectString = "INSERT OR REPLACE INTO tblBoltSize (BoltSizeId, EngineeringChangeId, BoltSizeDescription, IsActive) VALUES (" +
                        bs.BoltSizeId.ToString() + "," +
                        bs.EngineeringChangeId.ToString() + "," +
                        "?" +
                        ",1);";

                    database.Execute(objectString, bs.BoltSizeDescription);
                }

                database.Execute("COMMIT;");
            }
            catch (Exception ex)
            {
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error inserting into database");
            }
        }

        public void InsertBoltThreadPerInch(List<BoltThreadPerInch> boltTpis)
        {
            try
            {
                database.Execute("begin");

                // Every record is written regardless of its active flag.
                foreach (var tpi in boltTpis)
                {
                    var objectString = "INSERT OR REPLACE INTO tblBoltThreadPerInch (BoltThreadPerInchId, EngineeringChangeId, BoltThreadPerInchDescription, IsActive) VALUES (" +
                        tpi.BoltThreadPerInchId.ToString() + "," +
                        tpi.EngineeringChangeId.ToString() + "," +
                        "?" +
                        ",1);";
                    database.Execute(objectString, tpi.BoltThreadPerInchDescription);
                }

                database.Execute("COMMIT");
            }
            catch (Exception ex)
            {
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error inserting into database");
            }
        }

        public void InsertBoltTypes(List<BoltType> boltTypes)
        {
            try
            {
                database.Execute("begin");
                        
                foreach (var bt in boltTypes)
                {
                    // Only active types are written; grade, description and image are bound to the
                    // three ? markers in that order.
                    if (bt.IsActive == 1)
                    {   
                        var objectString = "INSERT OR REPLACE INTO tblBoltType (BoltTypeId, EngineeringChangeId, BoltTypeGradeValue, BoltTypeDescription, BoltTypeImage, IsActive) VALUES (" +
                        bt.BoltTypeId.ToString() + "," +
                        bt.EngineeringChangeId.ToString() + "," +
                        "?" + "," +
                        "?" + "," +
                        "?" +
                        ",1);";
                        database.Execute(objectString, bt.BoltTypeGradeValue, bt.BoltTypeDescription, bt.BoltTypeImage);
                    }
                }

                database.Execute("COMMIT;");
            }
            catch (Exception ex)
            {
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                // Other failures propagate as the original exception here, not as the generic
                // message.
                throw ex;
            }
        }

        public void InsertBoltApplications(List<BoltApplication> boltApplications)
        {
            try
            {
                database.Execute("begin");
                                        
                foreach (var bu in boltApplications)
                {
                    // Skips inactive uses; BoltGroupId is stored alongside the use's own id and
                    // description.
                    if (bu.IsActive == 1)
                    {   
                        var objectString = "INSERT OR REPLACE INTO " +
                            "tblBoltUse (BoltUseId, BoltGroupId, EngineeringChangeId, BoltUseDescription, IsActive) VALUES (" +
                            bu.BoltUseId.ToString() + "," +
                            bu.BoltGroupId.ToString() + "," +
                            bu.EngineeringChangeId.ToString() + "," +
                            "?,1);";
                        database.Execute(objectString, bu.BoltUseDescription);
                    }
                }

                database.Execute("COMMIT");
            }
            catch (Exception ex)
            {
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error inserting into database");
            }
        }

        public void InsertLubrications(List<TorqueLubrication> lubrications)
        {
            try
            {
                database.Execute("begin");
                        
                foreach (var lub in lubrications)
                {
                    // Only active lubrications are written; inactive ones leave any stored row
                    // untouched.
                    if (lub.IsActive == 1)
                    {   
                        var objectString = "INSERT OR REPLACE INTO tblLubrication (LubricationId, EngineeringChangeId, LubricationDescription,IsActive) VALUES (" +
                        lub.LubricationId.ToString() + "," +
                        lub.EngineeringChangeId.ToString() + "," +
                        "?" + ",1);";
                        database.Execute(objectString, lub.LubricationDescription);
                    }

                }           
                
                database.Execute("COMMIT");
            }
            catch (Exception ex)
            {
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error inserting into database");
            }
        }
        

        public void InsertMeasurementUnit(List<MeasurementUnit> measurementUnits)
        {
            try
            {
                database.Execute("begin");
                                                
                    // All units are written whatever their active flag.
                    foreach (var mu in measurementUnits)
                    {
                        var objectString = "INSERT OR REPLACE INTO tblMeasurementUnit (MeasurementUnitId, EngineeringChangeId, MeasurementUnitDescription, IsActive) VALUES (" +
                        mu.MeasurementUnitId.ToString() + "," +
                        mu.EngineeringChangeId.ToString() + "," +
                        "?" + ",1);";
                        database.Execute(objectString, mu.MeasurementUnitDescription);
                }
                database.Execute("COMMIT");
            }
            catch (Exception ex)
            {
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error inserting into database");
            }
        }

        public void InsertNotes(List<TorqueNote> notes)
        {
            try
            {
                database.Execute("begin");

                foreach (var note in notes)
                {
                    // Only active notes are written; inactive ones leave any stored row untouched.
                    if (note.IsActive == 1)
                    {
                        var objectString = "INSERT OR REPLACE INTO tblNote (NoteId, EngineeringChangeId, NoteDescription,IsActive) VALUES (" +
                        note.NoteId.ToString() + "," +
                        note.EngineeringChangeId.ToString() + "," +
                        "?" + ",1);";
                        database.Execute(objectString, note.NoteDescription);
                    }
                }
                database.Execute("COMMIT");
            }
            catch (Exception ex)
            {
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error inserting into database");
            }
        }

        public void InsertTorqueModifiers(List<TorqueModifier> modifiers)
        {
            try
            {
                database.Execute("begin");

                // Every modifier is written, and unlike the other tables no EngineeringChangeId
                // column is set.
                foreach (var modifier in modifiers)
                {
                    {
                        var objectString = "INSERT OR REPLACE INTO tblTorqueModifier (TorqueModifierId, TorqueModifierDescription,IsActive) VALUES (" +
                        modifier.TorqueModifierId.ToString() + "," +
                        "?" + ",1);";
                        database.Execute(objectString, modifier.TorqueModifierDescription);
                    }
                }

                database.Execute("COMMIT");
            }
            catch (Exception ex)
            {
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error inserting into database");
            }
        }

        public void InsertTorqueResults(List<TorqueResult> results)
        {
            try
            {
                database.Execute("begin");

                foreach (var result in results)
                {
                    // Only active results are written. All eleven columns are filled by
                    // concatenation, with TorqueResultValue passed through ToString;
                    // GetMetricConversion later builds its match from this same value.
                    if (result.IsActive == 1)
                    {
                        var objectString = "INSERT OR REPLACE INTO tblTorqueResult " +
                            "(TorqueResultId, BoltId, BoltUseId, CompressorModelId, LubricationId, MeasurementUnitId, NoteId, " +
                        "TorqueModifierId, TorqueResultValue,EngineeringChangeId,IsActive) VALUES (" +
                        result.TorqueResultId.ToString() + "," +
                        result.BoltId.ToString() + "," +
                        result.BoltUseId.ToString() + "," +
                        result.CompressorModelId.ToString() + "," +
                        result.LubricationId.ToString() + "," +
                        result.MeasurementUnitId.ToString() + "," +
                        result.NoteId.ToString() + "," +
                        result.TorqueModifierId.ToString() + "," +
                        result.TorqueResultValue.ToString() + "," +
                        result.EngineeringChangeId.ToString() + ",1);";
                        database.Execute(objectString);
                    }

                }

                database.Execute("COMMIT");
            }
            catch (Exception ex)
            {
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error inserting into database");
            }
        }

        public void InsertMeasurementConversions(List<MeasurementConversion> conversions)
        {
            try
            {
                database.Execute("begin");

                foreach (var conversion in conversions)
                {
                    // Every conversion is written. SQLite column names ignore case, so
                    // MeasurementUSValue here is the column GetMetricConversion queries as
                    // MeasurementUsValue.
                    var objectString = "INSERT OR REPLACE INTO tblMeasurementConversion (" +
                    "MeasurementConversionId, EngineeringChangeId, MeasurementUnitId, MeasurementUSValue, MeasurementConversionValue, isActive) VALUES (" +
                    conversion.MeasurementConversionId.ToString() + "," +
                    conversion.EngineeringChangeId.ToString() + "," +
                    conversion.MeasurementUnitId.ToString() + "," +
                    conversion.MeasurementUSValue.ToString() + "," +
                    conversion.MeasurementConversionValue.ToString() + ",1);";
                    database.Execute(objectString);
                }

                database.Execute("COMMIT");
            }
            catch (Exception ex)
            {
                database.Execute("ROLLBACK;");
                if (ex.Message.ToUpper().Contains("NO SUCH TABLE"))
                    throw new Exception(ex.Message);
                throw new Exception("error inserting into database");
            }
        }


    }
}
