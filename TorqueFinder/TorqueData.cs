/*
 * Keeps the app's torque reference tables in static lists that are read lazily from a local
 * TorqueDatabase and refreshed from a web service. Load checks connectivity and asks the server
 * for changes since the stored release date. It writes any returned tables into the database, and
 * retries once after resetting the SQLite connection when a table is missing. It then rebuilds the
 * compressor list and adds one extra bolt application. The getters read a table from the database
 * on first access and then hand every caller the same list object. onApplicationResume uses
 * appOpenDate to offer a fresh sync after 30 days.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using TorqueFinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using Microsoft.AppCenter.Analytics;
using System.Collections;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System.Threading.Tasks;
using System.Threading;
using Microsoft.AppCenter.Crashes;

namespace TorqueFinder
{
    public static class TorqueData
    {
		/// <summary>
		/// Set to now after each successful sync and by onApplicationResume; until then it holds
		/// DateTime's default minimum value, so the resume check sees a very long elapsed time.
		/// </summary>
		public static DateTime appOpenDate;

        /// <summary>
        /// Backing caches for the properties below; null means the table has not been read yet, and
        /// the next getter call fills it from Database.
        /// </summary>
        private static List<BoltType> boltTypes;
		private static List<BoltApplication> boltApplications;
        private static List<BoltGroup> boltGroups;
        private static List<BoltSize> boltSizes;
        private static List<BoltThreadPerInch> boltTpis;
        private static List<Bolt> bolts;
        private static List<Compressor> compressors;
        private static List<TorqueNote> torqueNotes;
		private static List<TorqueModifier> torqueModifiers;
        private static List<MeasurementUnit> measurementUnits;
        private static List<TorqueLubrication> lubrications;

		private static List<TorqueResult> torqueResults;
		private static List<MeasurementConversion> measurementConversions;

		public static List<Bolt> filteredBolts;
		public static List<BoltApplication> filteredApplications;
		public static List<BoltType> filteredBoltTypes;
		public static List<TorqueResult> filteredTorqueResults;

		/// <summary>
		/// Public so callers can reach the same instance the Database property creates on first use
		/// or receives through its setter.
		/// </summary>
		public static TorqueDatabase _database;


        /// <summary>
        /// Each getter of this kind returns the cached list object itself, so a caller that adds or
        /// removes items changes what every other caller sees.
        /// </summary>
        public static List<BoltType> BoltTypes
        {
            get
            {
                if (boltTypes == null) {
                    boltTypes = Database.GetBoltTypes();
                }
                return boltTypes;
            }
        }

        public static List<BoltApplication> BoltApplications
        {
            get
            {
				if (boltApplications == null) {
					// OrderBy with the default string comparer is culture-aware, like the
					// string.Compare used when Load inserts its extra entry, so that insert lands
					// at the sorted position.
					boltApplications = Database.GetBoltApplications().OrderBy(x => x.BoltUseDescription).ToList();
				}
				// The cached list itself is returned, sorted once, so Load's insert is kept.
				return boltApplications;
            }
        }

        public static List<BoltGroup> BoltGroups
        {
            get
            {
                if (boltGroups == null) {
                    boltGroups = Database.GetBoltGroups();
                }
                return boltGroups;
            }
        }

        public static List<BoltSize> BoltSizes
        {
            get
            {
                if (boltSizes == null) {
                    boltSizes = Database.GetBoltSizes();
                }
                return boltSizes;
            }
        }

        public static List<BoltThreadPerInch> BoltTpis
        {
            get
            {
                if (boltTpis == null) {
                    boltTpis = Database.GetBoltThreadPerInches();
                }
                return boltTpis;
            }
        }

        public static List<Bolt> Bolts
        {
            get
            {
                if (bolts == null) {
                    bolts = Database.GetBolts();
                }
                return bolts;
            }
        }

        /// <summary>
        /// Compressors has a private setter so that SeparateCompressorModels can replace the
        /// database rows with the split, per-model list.
        /// </summary>
        public static List<Compressor> Compressors
        {
            get
            {
                if (compressors == null) {
                    compressors = Database.GetCompressors();
                }
                return compressors;
            }
            private set
            {
                compressors = value;
            }
        }

		public static List<TorqueNote> TorqueNotes
        {
            get
            {
                if (torqueNotes == null) {
                    torqueNotes= Database.GetTorqueNotes();
                }
                return torqueNotes;
            }
        }

		public static List<TorqueModifier> TorqueModifiers
		{
			get
			{
				if (torqueModifiers == null)
				{
					torqueModifiers = Database.GetTorqueModifiers();
				}
				return torqueModifiers;
			}
		}


        public static List<MeasurementUnit> MeasurementUnits
        {
            get
            {
                if (measurementUnits == null) {
                    measurementUnits = Database.GetMeasurementUnits();
                }
                return measurementUnits;
            }
        }

        public static List<TorqueLubrication> Lubrications
        {
            get
            {
                if (lubrications == null) {
                    lubrications = Database.GetTorqueLubrications();
                }
                return lubrications;
            }
        }

        public static List<TorqueResult> TorqueResults
        {
            get
            {
                if (torqueResults == null) {
                    torqueResults = Database.GetTorqueResults();
                }
                return torqueResults;
            }
        }



        public static List<MeasurementConversion> MeasurementConversions
        {
            get
            {
                if (measurementConversions == null) {
                    measurementConversions = Database.GetMeasurementConversions();
                }
                return measurementConversions;
            }
        }

        /// <summary>
        /// Created lazily, so a database exists as soon as any table is requested; the setter swaps
        /// the instance, but lists already cached keep what they read before.
        /// </summary>
        public static TorqueDatabase Database
        {
            get
            {
                if (_database == null) {
                    _database = new TorqueDatabase();
                }
                return _database;
            }
            set {
                _database = value;
            }
        }

        /// <summary>
        /// Returns true only when LoadFromServer finished without throwing, on the first try or
        /// after the reset retry. With no network it skips the server and returns false, but still
        /// rebuilds compressors and the extra application from local data. A caught exception is
        /// kept in e and not rethrown.
        /// </summary>
        public async static Task<bool> Load()
        {
            Exception e = null;
            var isSuccessful = false;
            var httpClientHandler = new HttpClientHandler();
            // TORQUE_API_URL, when set, points the sync at another address (as a local service).
            var uri = new Uri(Environment.GetEnvironmentVariable("TORQUE_API_URL") ?? "https://www.torqueservice.example/api/");

            // When the platform's NetworkConnectivity service reports no connection, no HttpClient
            // is created and the server is not contacted.
            if(DependencyService.Get<NetworkConnectivity>().HasNetworkConnection()){
                using (var client = new HttpClient(httpClientHandler))
                {
                    client.BaseAddress = uri;
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    // HttpClient.Timeout applies to each request sent through this client,
                    // separately from the 30-second timer that LoadFromServer starts.
                    client.Timeout = TimeSpan.FromSeconds(15);
                    try {
                        await LoadFromServer(client);
                        // The timestamp and appOpenDate are updated on a full sync and on a "No
                        // Update Needed" reply alike.
                        Database.UpdateTimestamp();
                        appOpenDate = DateTime.Now;
                        isSuccessful = true;

                    } catch (Exception ex) {
                        e = ex;

                        //check if the exception is table not created, then clear out the db and try to resync
                        if (e.Message.Contains("no such table")) {
                            // delete the SqliteConnection so we can setup the tables properly
                            TorqueData.Database.database = DependencyService.Get<ISQLite>().ResetConnection();
                            // A second failure is kept like the first, so the rest of Load still runs.
                            try {
                                await LoadFromServer(client);
                                Database.UpdateTimestamp();
                                appOpenDate = DateTime.Now;
                                isSuccessful = true;
                            } catch (Exception retryEx) {
                                e = retryEx;
                            }
                        }
                    } 
                }
            }
       
            // Runs on every Load, online or not, so after Load returns, Compressors holds the
            // split list rather than the raw rows.
            SeparateCompressorModels();

            // This entry is never written to the database; it exists only in the cached
            // application list.
            var customApplication = new BoltApplication {BoltUseId = 999999, BoltUseDescription = "ANSI Flange to Cylinder Nozzle", BoltGroupId = 2, IsActive = 1, EngineeringChangeId = 999999}; // fake bolt use for torque recommendation page

            // The locations are read again, so the entry is inserted once into the cached,
            // sorted list, also when Load runs again.
            boltApplications = null;
            // Finds the first description that sorts at or after the new one and inserts before
            // it. With Anchor and Bearing, the new text sorts after Anchor and before Bearing, so
            // it goes to index 1. The break matters because, after the insert, the next index
            // holds the old item, which would pass the test again.
            for (int i = 0; i < TorqueData.BoltApplications.Count; i++) {
                if (string.Compare(customApplication.BoltUseDescription, TorqueData.BoltApplications[i].BoltUseDescription) <= 0) {
                    TorqueData.BoltApplications.Insert(i, customApplication);
                    break;
                }
            }

            return isSuccessful;
        }


        /// <summary>
        /// Throws on a non-success status or on any processing error, and Load catches it; returns
        /// normally both after a full import and after a "No Update Needed" reply.
        /// </summary>
        private async static Task LoadFromServer(HttpClient client)
        {
            var cancellationToken = new CancellationTokenSource();
            bool finishedCall = false;
            // The release date string from the database is appended as is as the date query value.
            var lastUpdate = Database.GetReleaseDateString();
            try {
                // The timer fires once because its callback returns false. If finishedCall is
                // still false after 30 seconds, it cancels the client's pending requests, disposes
                // the client and alerts the user. Every exit path below sets finishedCall, so a
                // finished or failed call shows no alert.
                Device.StartTimer(TimeSpan.FromSeconds(30), () =>
                {
                    if (!finishedCall) {
                        client.CancelPendingRequests();
                        client.Dispose();
                        Application.Current.MainPage.DisplayAlert("Request Timeout", "The update request took too long. Please try again when you have a better connection.", "OK");
                    }
                    return false;
                });
                var response = await client.GetAsync("reference/torques?date=" + lastUpdate);

                if (response.IsSuccessStatusCode)
                {
                    finishedCall = true;
                    // With ConfigureAwait(false) the rest of this method, including the inserts,
                    // may continue off the UI thread.
                    var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // A body containing this text anywhere counts as the no-change reply.
                    if(content.Contains("No Update Needed"))
                    {
                        Database.UpdateTimestamp();
                        // No new data: the inserts are skipped and Load counts the sync as done.
                        return;
                    }
          
                    //To parse http response to objects of same type
                    List<AllData> data = convertJson<AllData>(content);

                    // Only the first AllData element is used, so the data array must hold at least
                    // one. Tables are inserted in this fixed order, then the ER version and the
                    // clearance HTML records.
                    Database.InsertCompressors (data[0].Compressors);
                    Database.InsertBoltSizes (data[0].BoltSizes);
                    Database.InsertBoltTypes (data[0].BoltTypes);
                    Database.InsertBoltThreadPerInch (data[0].BoltThreadPerInches);
                    Database.InsertBolts (data[0].Bolts);
                    Database.InsertBoltApplications (data[0].BoltApplications);
                    Database.InsertBoltGroups (data[0].BoltGroups);
                    Database.InsertNotes (data[0].TorqueNotes);
                    Database.InsertLubrications (data[0].TorqueLubrications);
                    Database.InsertMeasurementUnit (data[0].MeasurementUnits);
                    Database.InsertTorqueModifiers (data[0].TorqueModifiers);
                    Database.InsertTorqueResults (data[0].TorqueResults);
                    Database.InsertMeasurementConversions (data[0].MeasurementConversions);
                    Database.UpdateErVersion(data[0].CurrentErVersion.versionNumber);
					Database.InsertClearanceHtmlContent(data[0].ClearanceContentRecords);
				}
                else // Non 2xx response
                {
                    finishedCall = true;
                    throw new Exception("API call failed");


                }
            }
            catch (Exception ex)
            {
                finishedCall = true;
                // Rethrows the caught object, including the one built for a non-success status. A
                // "no such table" error raised by any insert above therefore reaches Load, whose
                // message check triggers the reset and retry.
                throw ex;
            }

        }

        /// <summary>
        /// Reads raw rows from Database instead of the cache, so a repeated Load splits the stored
        /// descriptions again rather than the already split ones.
        /// </summary>
        private static void SeparateCompressorModels()
        {
            var newList = new List<Compressor>();
            foreach (var compressor in Database.GetCompressors())
            {
                // The first two characters are the prefix, so descriptions shorter than two
                // characters make Substring throw. Example: "AB12:34" gives prefix AB and parts
                // AB12 and 34. The 34 becomes AB34, so one row yields two compressors.
                var delim = compressor.CompressorModelDescription.Substring(0, 2);
                foreach (var model in compressor.CompressorModelDescription.Split(':'))
                {
                    var updatedModel = model;
                    // Contains looks anywhere in the part, so a part holding the prefix in its
                    // middle is left unchanged.
                    if(!model.Contains(delim))
                    {
                        updatedModel = delim + model;
                    }
                    var newComp = new Compressor(compressor) { CompressorModelDescription = updatedModel };
                    newList.Add(newComp);
                }
            }

            // string.CompareTo is culture-aware, and split models from different rows interleave
            // by description.
            newList.Sort(delegate (Compressor x, Compressor y)
            {
                return x.CompressorModelDescription.CompareTo(y.CompressorModelDescription);
            });
            

            // Goes through the private setter, replacing the cached list that the Compressors
            // getter returns.
            TorqueData.Compressors = newList;
        }

        /// <summary>
        /// Looks up the clearance HTML for one compressor model id; any exception from the lookup
        /// goes to the caller.
        /// </summary>
        internal static string GetClearanceHtmlByCompressorId(int compressorModelId)
        {
            try { 
                if (Database == null)
                {
                    Database = new TorqueDatabase();
                }
                return Database.GetClearanceHtmlByCompressorID(compressorModelId);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

		/// <summary>
		/// Declared async void, so callers cannot await it, and an exception after the await is not
		/// returned to them. Choosing No sets appOpenDate 23 days back, so the 30-day test passes
		/// again 7 days later. Choosing Yes calls TorqueFinderController.UpdateData and restarts
		/// the full 30 days.
		/// </summary>
		public static async void onApplicationResume()
		{
			var numberOfDays = DateTime.Now.Subtract(TorqueData.appOpenDate);
			// See if torques have been updated after 30 days of having app open in background
			if(numberOfDays.TotalDays >= 30 && DependencyService.Get<NetworkConnectivity>().HasNetworkConnection()){
				if(await Application.Current.MainPage.DisplayAlert("Check For Updated Torques","The apps been open for a while, check for updated torque values now?","Yes","No"))
				{
				    TorqueFinderController.UpdateData();
                    appOpenDate = DateTime.Now;
				}else{
					appOpenDate = DateTime.Now.AddDays(-23);
				}
			}
		}

		//http://www.dotnetperls.com/convert-byte-array-string-net
		public static byte[] StringToAscii(string s)
		{
			// Convert from the string to a byte array
			byte[] array = new byte[s.Length];
			// Writes one byte per UTF-16 char, so the array length equals s.Length. Any char above
			// 127, including each half of a surrogate pair, becomes 63. Example: "é1" yields 63,
			// 49.
			for (int i = 0; i < s.Length; i++)
			{
				// Get the ascii number for each character
				char c = s[i];
				if (c <= 127)
				{
					array[i] = (byte)c;
				}
				else
				{
					// Ascii 63 = '?'
					array[i] = 63;
				}
			}
			return array;
		}

        /// <summary>
        /// Expects a JSON object whose data property holds an array. A body that is not a JSON
        /// object makes JObject.Parse throw, and that exception reaches Load through
        /// LoadFromServer.
        /// </summary>
        private static List<T> convertJson<T>(string jsonString) 
        {
            var jObject = JObject.Parse(jsonString);
            return jObject.GetValue("data").ToObject<List<T>> ();
        }
    }
}
