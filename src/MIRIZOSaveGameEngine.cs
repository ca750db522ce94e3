#region Using Statements
using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

using System.Xml.Serialization;
#endregion
namespace Guppy_Collects
{
    // Singleton that handles Input and Output of Save Game Storage
    public class MIRIZOSaveGameEngine
    {
        /// <summary>
        /// This is the storage container name. Changing it makes earlier saves unreachable.
        /// </summary>
        private const string GAME_NAME = "Guppy Collects! 2 Save Data";
        private const string SAVE_FILE_NAME = "savegame.sav";

        private StorageDevice storageDevice;
        private static MIRIZOSaveGameEngine instance;

        public static MIRIZOSaveGameEngine GetInstance()
        {
            if (instance == null)
                instance = new MIRIZOSaveGameEngine();
            return instance;
        }
        private bool saveGamesLoaded = false;
        private MIRIZOSaveGameEngine() { }

        public bool SaveGamesLoaded { get { return saveGamesLoaded; } }

        // Finds and stores the storage unit
        private void findStorageDevice(IAsyncResult result)
        {
            // This runs on the selector's callback. If the user cancels, it returns null and no
            // load or save happens, so SaveGamesLoaded can stay false.
            storageDevice = StorageDevice.EndShowSelector(result);
            if (storageDevice != null)
            {
                if (result.AsyncState.Equals("loadRequest"))
                    load();
                else if (result.AsyncState.Equals("saveRequest"))
                    save();
            }
        }

        // Loads the players game info from the save data
        public void Load()
        {
            // The device selector opens again if the remembered device was removed.
            if (storageDevice == null || !storageDevice.IsConnected)
                StorageDevice.BeginShowSelector(new AsyncCallback(findStorageDevice), "loadRequest");
            else
                load();
        }

        // Saves the players game info to the save data
        public void Save()
        {
            if (storageDevice == null || !storageDevice.IsConnected)
                StorageDevice.BeginShowSelector(new AsyncCallback(findStorageDevice), "saveRequest");
            else
                save();
        }

        // Performs the actual loading
        private void load()
        {
            try
            {
                IAsyncResult result = storageDevice.BeginOpenContainer(GAME_NAME, null, null);
                // This blocks the calling thread until the container opens.
                result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = storageDevice.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();

                string fileName = SAVE_FILE_NAME;

                // If no save file exists yet, defaults are used and the load still counts as done.
                if (!container.FileExists(fileName))
                {
                    Game1.CurrentData = new SaveGameData();
                    saveGamesLoaded = true;
                    return;
                }

                // Both are closed on leaving, also when a corrupt file makes deserializing throw.
                using Stream stream = container.OpenFile(fileName, FileMode.Open);
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                SaveGameData data = (SaveGameData)serializer.Deserialize(stream);

                Game1.CurrentData = data;

                saveGamesLoaded = true;
            }
            catch
            {
                // Any failure, including a corrupt file, falls back to defaults, so CurrentData is
                // never left null after a load.
                Game1.CurrentData = new SaveGameData();
                saveGamesLoaded = true;
            }
        }

        // Performs the actual saving
        private void save()
        {
            try
            {
                IAsyncResult result = storageDevice.BeginOpenContainer(GAME_NAME, null, null);
                result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = storageDevice.EndOpenContainer(result);
                result.AsyncWaitHandle.Close();

                string fileName = SAVE_FILE_NAME;

                // The save is serialized into memory first, so if that fails the earlier save is
                // kept; only then is the old file deleted and the new one written.
                MemoryStream buffer = new MemoryStream();
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));

                serializer.Serialize(buffer, Game1.CurrentData);

                if (container.FileExists(fileName))
                    container.DeleteFile(fileName);

                using Stream stream = container.CreateFile(fileName);
                buffer.WriteTo(stream);
            }
            catch { }
        }
    }
}
