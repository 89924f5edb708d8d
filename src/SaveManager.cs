/*
 * A singleton that holds a SaveCell and persists it as JSON in data.json under persistentDataPath.
 * Awake loads that file, or writes the current cell when none exists, and keeps the object across
 * scene loads. Other code reads and writes integer fields by name through reflection, sets weapon
 * states and wipes progress. SetCurrentWeapon and ClearData save at once, but SetWeapons and
 * SetIntValueByName do not.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

#region SaveManager

[Serializable]
public class SaveManager : MonoBehaviour
{
    private static SaveManager _instance;

    public SaveCell saveCell;


    public static SaveManager Instance
    {
        get
        {
            // Falls back to a scene search when nothing is cached yet, and caches the first
            // SaveManager found.
            if (!_instance) _instance = FindObjectOfType<SaveManager>();
            return _instance;
        }
    }

    private void Awake()
    {
        LoadData();
        DontDestroyOnLoad(this);
    }

    public void LoadData()
    {
        var path = Path.Combine(Application.persistentDataPath, "data.json");
        if (File.Exists(path))
        {
            saveCell = Load(path);
        }
        else
        {
            SaveData();
        }
    }

    public void SaveData()
    {
        Save(Path.Combine(Application.persistentDataPath, "data.json"));
    }

    private void Save(string path)
    {
        var saveCellAsJson = JsonUtility.ToJson(saveCell);
        File.WriteAllText(path, saveCellAsJson);
    }

    private SaveCell Load(string path)
    {
        // The JSON is written into the existing saveCell object, so fields missing from the file
        // keep their current values.
        JsonUtility.FromJsonOverwrite(File.ReadAllText(path), saveCell);
        return saveCell;
    }

    public int GetValueByName(string fieldName)
    {
        // Returns -1 without a save cell and 0 when no public field has that name. Unboxing throws
        // if the field is not an int.
        if (!saveCell) return -1;

        var field = saveCell.GetType().GetField(fieldName);
        if (field != null) return (int) field.GetValue(saveCell);
        return 0;
    }

    public bool SetIntValueByName(string fieldName, int value)
    {
        if (!saveCell) return false;

        var field = saveCell.GetType().GetField(fieldName);
        if (field != null)
        {
            field.SetValue(saveCell, value);
            return true;
        }

        return false;
    }

    public void SetWeapons(int length)
    {
        saveCell.Weapons = new WeaponData[length];
        for (var i = 0; i < saveCell.Weapons.Length; i++)
        {
            // Weapon 0 starts at state 2 and all others at 0; for example, length 3 gives 2, 0, 0.
            saveCell.Weapons[i].state = i == 0 ? 2 : 0;
        }
    }

    public void SetCurrentWeapon(int id)
    {
        // The chosen weapon becomes 2 and the previous 2 becomes 1. For example, states 2, 0, 0
        // with id 2 become 1, 0, 2.
        for (var i = 0; i < saveCell.Weapons.Length; i++)
        {
            if (i == id)
            {
                saveCell.Weapons[i].state = 2;
            }
            else if (saveCell.Weapons[i].state == 2)
            {
                saveCell.Weapons[i].state = 1;
            }
        }

        saveCell.Heroes[saveCell.CURRENT_HERO].currentWeapon = id;
        SaveData();
    }

    public void ClearData()
    {
        if (!saveCell) return;
        // Heroes becomes an empty array and Weapons and Consumables become null, while the Totems
        // array keeps its length. Its entries are reset to time 0, maxTime 60 and value 100.
        saveCell.CURRENT_HERO = 0;
        saveCell.MONEY = 0;
        saveCell.Heroes = new HeroesData[0];
        saveCell.Weapons = null;
        saveCell.Consumables = null;
        for (var i = 0; i < saveCell.Totems.Length; i++)
        {
            saveCell.Totems[i].time = 0;
            saveCell.Totems[i].maxTime = 60;
            saveCell.Totems[i].value = 100;
        }

        PlayerPrefs.DeleteAll();
        // This path is relative to the working directory. The persistentDataPath file is instead
        // overwritten by the SaveData call below.
        var path = Path.Combine("Assets/", "data.json");
        if (File.Exists(path))
            File.Delete(path);
        SaveData();
    }
}

#endregion
