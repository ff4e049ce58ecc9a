/*
 * Stores a fixed set of Data fields in savedGames.gd in the persistent data folder, writing one
 * object per Serialize call. Load reads them back in exactly the same order with matching casts.
 * Adding, removing or reordering a field must change both methods together and makes older saves
 * unreadable. Reading goes through a binder that accepts only the listed types.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class SaveLoad
{
    /// <summary>
    /// Types the binder lets Load create; a new saved field of any other type must be added here.
    /// </summary>
    private static readonly Type[] AllowedTypes =
    {
        typeof(int), typeof(string), typeof(int[]), typeof(bool[]), typeof(bool[][]),
        typeof(SerializableActor), typeof(SerializableActor[])
    };

    private sealed class SaveBinder : SerializationBinder
    {
        /// <summary>
        /// Resolves the assembly-qualified name and throws SerializationException if it is unknown
        /// or not in AllowedTypes, which stops Load partway.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            var type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !AllowedTypes.Contains(type))
                throw new SerializationException("Unexpected type in save file: " + typeName);
            return type;
        }
    }

    public static void Save()
    {
        var bf = new BinaryFormatter();
        // File.Create truncates any earlier save; an exception before Close leaves a partial file,
        // and the using closes its handle.
        using var file = File.Create(Application.persistentDataPath + "/savedGames.gd");
        
        bf.Serialize(file, Data.Level);
        bf.Serialize(file, Data.SerializablePlayerTemplate);
        bf.Serialize(file, Data.SerializableTeam);
        bf.Serialize(file, Data.SerializableHand);
        bf.Serialize(file, Data.MonstersSlained);
        bf.Serialize(file, Data.Golds);
        bf.Serialize(file, Data.TutorialIndex);
        bf.Serialize(file, Data.TutorialPassed);
        bf.Serialize(file, Data.BestScore);
        bf.Serialize(file, Data.UnlockClass);
        bf.Serialize(file, Data.UnlockBackgrounds);
        bf.Serialize(file, Data.SelectedSkin);
        bf.Serialize(file, Data.SelectedBackground);
        
        file.Close();
    }
    
    public static void Load()
    {
        // With no save file, Data keeps its current values.
        if (!File.Exists(Application.persistentDataPath + "/savedGames.gd"))
            return;
            
        var bf = new BinaryFormatter { Binder = new SaveBinder() };
        using var file = File.Open(Application.persistentDataPath + "/savedGames.gd", FileMode.Open);

        // Fields are assigned one by one, so a failure partway leaves earlier fields loaded and
        // later ones unchanged.
        Data.Level = (int)bf.Deserialize(file);
		Data.SerializablePlayerTemplate = (SerializableActor[])bf.Deserialize(file);
		Data.SerializableTeam = (SerializableActor[])bf.Deserialize(file);
		Data.SerializableHand = (int[])bf.Deserialize(file);
		Data.MonstersSlained = (int[])bf.Deserialize(file);
		Data.Golds = (int)bf.Deserialize(file);
		Data.TutorialIndex = (bool[])bf.Deserialize(file);
		Data.TutorialPassed = (bool[])bf.Deserialize(file);
		Data.BestScore = (string)bf.Deserialize(file);
		Data.UnlockClass = (bool[][])bf.Deserialize(file);
		Data.UnlockBackgrounds = (bool[])bf.Deserialize(file);
		Data.SelectedSkin = (int[])bf.Deserialize(file);
		Data.SelectedBackground = (int[])bf.Deserialize(file);

        file.Close();
    }
}
