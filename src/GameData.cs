/*
 * Reads and writes the game's data files under Application.persistentDataPath. The option file is
 * seeded from the defaultOption resource when missing, then read or replaced whole. The per-world
 * level lists named wlist<world>.data hold a levelList array of index, score and star entries.
 * SaveData writes such a file only if it does not exist yet, and UpdateScore and UpdateStar load
 * it, change one entry and rewrite the whole file. Option and the two list classes are
 * serializable data shapes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

[System.Serializable]
public class Option
{
    public bool isMute;

    public bool hasMusicEffect;

    public bool showHalo;

    public bool showFPS;

    public bool isFixedMode;

    public int fixedAngle;
    public double fixedRotationSpeed;

    public double freedomRotationSpeed;
}

// register a search list for option's datas
[System.Serializable]
public class OptionList
{
    /// <summary>
    /// Fully qualified List because only System, System.IO and System.Text are imported here.
    /// </summary>
    public System.Collections.Generic.List<Option> options;
}

public class GameData : MonoBehaviour
{
    /// <summary>
    /// On a first run this copies the bundled defaults to disk, so readers always find a file.
    /// </summary>
    public bool CheckOptionFile()
    {
        FileInfo file = new FileInfo(Application.persistentDataPath + "/option.data");

        if (file.Exists)
        {
            return true;
        }
        else
        {
            TextAsset data = Resources.Load("defaultOption") as TextAsset;

            StreamWriter w = file.CreateText();
            w.WriteLine(data.text);
            w.Dispose();
            return true;
        }

    }

    public string OptionFileToString()
    {
        // After CheckOptionFile the file is read in one go as raw text, and parsing is left to the
        // caller.
        if (CheckOptionFile())
        {
            StreamReader r = new StreamReader(Application.persistentDataPath + "/option.data");

            string result = r.ReadToEnd();

            r.Dispose();

            return result;
        }
        else
        {
            Debug.LogError("_Read_OptionFile_ERROR_");
            return string.Empty;
        }

    }

    public void SaveOptionFile(string data)
    {
        FileInfo file = new FileInfo(Application.persistentDataPath + "/option.data");

        if (file.Exists)
        {
            // The old file is removed and rewritten with Write; a new file gets WriteLine, which
            // adds a trailing newline.
            File.Delete(Application.persistentDataPath + "/option.data");
            StreamWriter wr = file.CreateText();
            wr.Write(data);
            wr.Dispose();
        }
        else
        {
            StreamWriter w = file.CreateText();
            w.WriteLine(data);
            w.Dispose();
        }
    }


    public string LoadData(string path, string fileName)
    {
        // Paths are built as path/fileName.data, so callers pass the name without its extension.
        StreamReader r = new StreamReader(path + '/' + fileName + ".data");

        string result = r.ReadToEnd();

        r.Dispose();

        return result;
    }

    /// <summary>
    /// Rewrites a JSON text that has a levelList array, keeping only index, score and star for each
    /// entry.
    /// </summary>
    public void SaveData(string data, string path, string name)
    {
        string levelList = "\"levelList\"";

        string jsonStart = "{\n\t" + levelList + ": [\n";

        string jsonEnd = "\n]\n}";

        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(data);

        LitJson.JsonData jdd = jd["levelList"];

        string context = string.Empty;

        StreamWriter wr;

        FileInfo file = new FileInfo(path + "//" + name + ".data");

        // An existing file is left untouched, so this only seeds a world's list the first time.
        if (!file.Exists)
        {
            wr = file.CreateText();
            wr.WriteLine(jsonStart);
        }
        else
        {
            return;
        }

        for (int i = 0; i < jdd.Count; i++)
        {

            // Entries are joined with commas, and the last one is closed without a comma to keep
            // the JSON valid.
            if (i != jdd.Count - 1)
            {

                context += "{\n\"index\":" + jdd[i]["index"] + ",\n\"score\":" + jdd[i]["score"] + ",\n\"star\":" + jdd[i]["star"] + "\n},\n";
            }
            else
            {
                context += "{\n\"index\":" + jdd[jdd.Count - 1]["index"] + ",\n\"score\":" + jdd[jdd.Count - 1]["score"] + ",\n\"star\":" + jdd[jdd.Count - 1]["star"] + "\n}\n";
            }
        }
        wr.WriteLine(context);
        wr.WriteLine(jsonEnd);

        wr.Dispose();
    }

    public void UpdateScore(int score, int world, int level)
    {
        // LoadData reads the same file, so it must already exist before the Exists check runs.
        string path = Application.persistentDataPath + "/wlist" + world.ToString() + ".data";

        string data = this.LoadData(Application.persistentDataPath, "wlist" + world.ToString());

        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(data);

        FileInfo file = new FileInfo(path);

        if (file.Exists)
        {
            
            StringBuilder sb = new StringBuilder();   
            
            LitJson.JsonWriter writer = new LitJson.JsonWriter(sb);

            LitJson.JsonData jdd = jd["levelList"];

            writer.WriteObjectStart();

            Debug.Log(jdd[level]["score"]);
            // Only the chosen level's score changes, and level is a zero-based position in
            // levelList.
            jdd[level]["score"] = score;
            Debug.Log(jdd[level]["score"]); 
            writer.WriteObjectEnd();

            LitJson.JsonMapper.ToJson(jdd[level]["score"],writer);

            // The whole parsed document is serialized back, replacing the file's previous text.
            File.WriteAllText(path, jd.ToJson());
        }
        else
        {
            return ;
        }

    }

    public void UpdateStar(int star, int world, int level)
    {
        string path = Application.persistentDataPath + "/wlist" + world.ToString() + ".data";

        string data = this.LoadData(Application.persistentDataPath, "wlist" + world.ToString());

        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(data);

        FileInfo file = new FileInfo(path);

        if (file.Exists)
        {
            LitJson.JsonData jdd = jd["levelList"];

            // The same load, edit and rewrite cycle as UpdateScore, changing star instead.
            jdd[level]["star"] = star;

            File.WriteAllText(path, jd.ToJson());
        }
        else
        {
            return;
        }
    }

    public void DeleteData(string fileName, string path)
    {
        File.Delete(path + "/" + fileName + ".data");
    }

    /// <summary>
    /// Unlike DeleteData, filesName must include its extension, and the result is true only when
    /// the file existed and was deleted.
    /// </summary>
    public bool isDeleteData(string filesName, string path)
    {
        bool result = false;

        try
        {
            //If existed, Delete it!

            if (Directory.Exists(path) && File.Exists(path + "/" + filesName))
            {
                File.Delete(path + "/" + filesName);
                result = true;
            }
        }
        catch
        {
            // Any error during the check or delete is swallowed and reported as false.
            return result;
        }

        return result;

    }
}
