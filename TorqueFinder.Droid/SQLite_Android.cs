using System;
using System.IO;
using Xamarin.Forms;
using TorqueFinder.Droid;

[assembly: Dependency(typeof(SQLite_Android))]

namespace TorqueFinder.Droid
{
    /// <summary>
    /// Copies the bundled database into app storage once per file name; changing FILE_NAME forces a
    /// fresh copy on the next start.
    /// </summary>
    public class SQLite_Android : ISQLite
    {
        const string FILE_NAME = "BoltTorqueAnalysis_v8.db";
        const string OLD_FILE = "BoltTorqueAnalysis_v7.db";
        const string OLD_FILE2 = "BoltTorqueAnalysis_v6.db";
        public SQLite_Android() { }
        public SQLite.SQLiteConnection GetConnection()
        {
            Stream stream;
            try
            {
                // Get the folder to store the database in.
                var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

                string path = Path.Combine(documentsPath, FILE_NAME);

                // If the database file doesn't exist yet, copy/reset the database file from the embedded/raw file
                if (!File.Exists(path))
                {
                    // Retrieve the resource from raw
                    stream = Xamarin.Forms.Forms.Context.Resources.OpenRawResource(Resource.Raw.BoltTorqueAnalysis);
                    // The copy is written beside the database and then moved into place, so a copy
                    // that fails part way leaves no database file and the next start copies again.
                    FileStream outputStream = new FileStream(path + ".tmp", FileMode.Create, FileAccess.Write);
                    ReadWriteStream(stream, outputStream);
                    File.Move(path + ".tmp", path);
                    string oldFilePath = Path.Combine(documentsPath, OLD_FILE);
                    string oldFilePath2 = Path.Combine(documentsPath, OLD_FILE2);

                    // Earlier database copies are deleted only when the current one is first
                    // created.
                    if (File.Exists(oldFilePath))
                    {
                        File.Delete(oldFilePath);
                    }
                    if (File.Exists(oldFilePath2))
                    {
                        File.Delete(oldFilePath2);
                    }
                }
                // Create the connection to the database
                return new SQLite.SQLiteConnection(path);
            }
            catch (Exception ex)
            {
                // Fall back to a connection on the bare file name
                return new SQLite.SQLiteConnection(FILE_NAME);
            }
        }

        /// <summary>
        /// Copies in 256-byte chunks until Read returns 0, then closes both streams, also when the
        /// copy fails; an empty source gives an empty file.
        /// </summary>
        private void ReadWriteStream(Stream readStream, Stream writeStream)
        {
            int Length = 256;
            Byte[] buffer = new Byte[Length];
            try
            {
                int bytesRead = readStream.Read(buffer, 0, Length);
                // write the required bytes
                while (bytesRead > 0)
                {
                    writeStream.Write(buffer, 0, bytesRead);
                    bytesRead = readStream.Read(buffer, 0, Length);
                }
            }
            finally
            {
                readStream.Close();
                writeStream.Close();
            }
        }

        /// <summary>
        /// Overwrites the stored database with the bundled copy on every call, discarding local
        /// changes.
        /// </summary>
        public SQLite.SQLiteConnection ResetConnection()
        {
            try
            {
                // Get the folder to store the database in.
                var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                var path = System.IO.Path.Combine(documentsPath, FILE_NAME);

                // Retrieve the resource from raw
                var resource = Xamarin.Forms.Forms.Context.Resources.OpenRawResource(Resource.Raw.BoltTorqueAnalysis);
                // The bundled copy is written whole beside the stored file and then replaces it,
                // so nothing of the stored file stays after the copy.
                var outStream = new FileStream(path + ".tmp", FileMode.Create, FileAccess.Write);


                ReadWriteStream(resource, outStream);                   
                File.Delete(path);
                File.Move(path + ".tmp", path);
                // Create the connection to the database
                return new SQLite.SQLiteConnection(path);
            }
            catch (Exception ex)
            {                    
                // Fall back to a placeholder connection if we couldn't create or copy the file
                return new SQLite.SQLiteConnection("dummy.db");
            }
        }
    }
}
