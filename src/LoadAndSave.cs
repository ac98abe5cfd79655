/*
 * Keeps five save slots as the files save1.txt to save5.txt under persistentDataPath, each holding
 * one GameData written with BinaryFormatter. CreateAndCheckSaveGames creates any missing slot file
 * and writes a default record into it. SaveSlot stores the loaded scene index along with the entry
 * point, score and lives from the shared TemporaryData asset, then asks ShowSaveStates to reload.
 * Loading goes through GameDataBinder, which accepts only the GameData type. A missing file gives
 * a GameData with every field zero.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class LoadAndSave : MonoBehaviour
{
    string currentName = "Asd";
    float currentTimePlayed = 5.0f;
    int currentScore;
    ShowSaveStates showSaveStates;
    TemporaryData tmp_Data;

    private void Awake()
    {
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
        showSaveStates = FindObjectOfType(typeof(ShowSaveStates)) as ShowSaveStates;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public GameData[] GetAllSaveGames()
    {
        // Slots are numbered from 1, so array index i holds slot i+1, and index 0 is save1.txt.
        GameData[] tmp_GameDatas = new GameData[5];
        for(int i = 0; i < tmp_GameDatas.Length; i++)
        {
            tmp_GameDatas[i] = LoadFile(i+1);
        }
        return tmp_GameDatas;
    }

    public void CreateAndCheckSaveGames()
    {
        // i runs from 1 to 5, the same slots that GetAllSaveGames reads.
        for (int i = 1; i < 6; i++)
        {
            string tmp_savePath = Application.persistentDataPath + "/save" + i.ToString() + ".txt";
            if (!File.Exists(tmp_savePath))
            {
                // SaveFile opens this path itself, so the handle from File.Create is closed before
                // that call.
                FileStream file = File.Create(tmp_savePath);
                Debug.Log("Created New Dat: " + tmp_savePath);
                file.Close();
                SaveFile(i, 8, 1, 1, 1.0f, 1);
            }
            else
            {
                Debug.Log("Found: " + tmp_savePath);
            }
        }
    }

    public void SaveSlot(int _slotNumber)
    {
        if(tmp_Data == null)
        {
            Debug.Log("No DATA");
        }
        // Application.loadedLevel is the build index of the loaded scene, and the lives count goes
        // in as _gameState.
        SaveFile(_slotNumber, Application.loadedLevel, tmp_Data.EntryPoint, tmp_Data.Score, 100.0f, tmp_Data.Leben);
        if(showSaveStates != null)
        {
            showSaveStates.loadSaveData();
        }
    }

    public void SaveFile(int _saveSlot, int _levelNumber, int _entryPoint, int _currentScore, float _timePlayed, int _gameState)
    {
        string savePath = Application.persistentDataPath + "/save" + _saveSlot.ToString() + ".txt";
        FileStream file;
        if (File.Exists(savePath))
        {
            file = File.OpenWrite(savePath);
        }
        else
        {
            file = File.Create(savePath);
        }
        GameData gameData = new GameData(_levelNumber, _entryPoint, _currentScore, _timePlayed, _gameState);

        Debug.Log("InSaveData LN: " + _levelNumber);
        Debug.Log("InSaveData Sc: " + _currentScore);

        Debug.Log("SaveData LN: " + gameData.levelNumber);
        Debug.Log("SaveData Sc: " + gameData.score);
        BinaryFormatter bf = new BinaryFormatter();
        bf.Serialize(file, gameData);
        file.Close();
    }

    public GameData LoadFile(int _saveSlot)
    {
        string savePath = Application.persistentDataPath + "/save" + _saveSlot.ToString() + ".txt";
        FileStream file;

        if (File.Exists(savePath))
        {
            file = File.OpenRead(savePath);
        }
        else
        {
            Debug.LogError("File not found");
            GameData tmp_data = new GameData(0, 0, 0, 0.0f, 0);
            return tmp_data;
        }

        BinaryFormatter bf = new BinaryFormatter();
        // The binder rejects every type name except GameData, so a file holding anything else
        // makes Deserialize throw a SerializationException.
        bf.Binder = new GameDataBinder();
        GameData gameData;
        // The finally block closes the file even when Deserialize throws, and the exception still
        // reaches the caller.
        try
        {
            gameData = (GameData)bf.Deserialize(file);
        }
        finally
        {
            file.Close();
        }

        Debug.Log("LoadLevel: " + gameData.levelNumber);
        Debug.Log("Score: " + gameData.score);

        return gameData;
    }
}

/// <summary>
/// Returns the GameData type only when the requested type name is GameData's full name, whatever
/// the assembly name, and throws for every other name.
/// </summary>
sealed class GameDataBinder : SerializationBinder
{
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(GameData).FullName)
        {
            return typeof(GameData);
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}
