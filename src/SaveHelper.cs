using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveHelper {

    /// <summary>
    /// Resolves only the game's own types, plain values, arrays and generic collections of those.
    /// </summary>
    private sealed class SaveFileBinder : SerializationBinder {
        public override Type BindToType(string assemblyName, string typeName) {
            Type type = Type.GetType($"{typeName}, {assemblyName}");
            if (type == null || !IsAllowedType(type)) {
                throw new SerializationException($"Unexpected type in save file: {typeName}");
            }
            return type;
        }

        private static bool IsAllowedType(Type type) {
            if (type.IsArray) {
                return IsAllowedType(type.GetElementType());
            }
            bool allowed = type.Assembly == typeof(SaveHelper).Assembly
                || type.IsPrimitive || type.IsEnum
                || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || (type.IsGenericType && (type.Namespace == "System.Collections.Generic"
                    || type.GetGenericTypeDefinition() == typeof(Nullable<>)));
            return allowed && (!type.IsGenericType || type.GetGenericArguments().All(IsAllowedType));
        }
    }

    #region PlayerInfoWriteTest

    public static void WriteToBinaryFile<T>(string filePath, T objectToWrite, bool append = false) {
        try {
            string directoryPath = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(directoryPath)) {
                Directory.CreateDirectory(directoryPath);
            }

            using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create)) {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(stream, objectToWrite);
                ToastMessage.Instance.ShowToastOnUiThread(MyStrings.ToastMessages.Saved);
            }
        } catch (DirectoryNotFoundException e) {
            UnityEngine.Debug.Log($"The folder doesn't exist, so you can't save: {e.Message}");
        }
    }

    public static T ReadFromBinaryFile<T>(string filePath) {
        try {

            using (FileStream stream = File.Open(filePath, FileMode.Open)) {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Binder = new SaveFileBinder();
                var objectToReturn = (T)binaryFormatter.Deserialize(stream);
                WriteToBinaryFile(filePath + "old", objectToReturn); //to have a record of a player before they can reset, in case they do want to reset by accident
                return objectToReturn;
            }
        } catch (DirectoryNotFoundException e) {
            UnityEngine.Debug.Log($"The folder doesn't exist: {e.Message}"); // creates a new player normally, could only happen if someone changes paths, I guess. App shouldn't work anyway.
            return default(T);
        } catch (FileNotFoundException e) {
            UnityEngine.Debug.Log($"The file doesn't exist, can't load: {e.Message}"); // creates a new player, will only happen on first startup only.
            return default(T);
        } catch (UnauthorizedAccessException e) {
            UnityEngine.Debug.Log($"Not Authorized to access file: {e.Message}"); // Creates a new player normally, only on first start up after install.
            return default(T);
        } catch (SerializationException e) {
            UnityEngine.Debug.Log($"Trying to read an empty file: {e.Message}"); // Creates a new player normally, only on first start up after install.
            return default(T);
        }
    }
    #endregion PlayerInfoWriteTest
}
