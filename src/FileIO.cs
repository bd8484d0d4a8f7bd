/*
 * Saves data to disk and loads it back in two forms: objects serialized with BinaryFormatter, and
 * UTF-8 text read and written through FileStream. Paths are either passed in full or built under
 * Application.persistentDataPath. PathCombine joins segments with exactly one slash. Load methods
 * return default(T) or null when the file is absent. The text stream methods catch every exception
 * and report failure as false or null.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class FileIO
{
    public FileIO() { }

    public static string PathCombine(string path1, string path2)
    {
        // If either part is null the result is an empty string, not an exception.
        if ((path1 == null) || (path2 == null)) return string.Empty;

        // ("a", "/b") and ("a/", "b") both give "a/b". ("", "/b") gives "b", because an empty
        // first part gets no slash.
        if (path1.Length > 0 && path1[path1.Length - 1] != '/') path1 += "/";
        if (path2.Length > 0 && path2[0] == '/') path2 = path2.Substring(1);

        return path1 + path2;
    }


    private static void CheckDirectory(string path)
    {
        DirectoryInfo di = new DirectoryInfo(path);
        // DirectoryInfo.Create also creates any missing parent directories.
        if (!di.Exists)
        {
            di.Create();
            EFDebug.Log("Directory created!");
        }
    }

    //path에서 directory까지만 골라냄	
    private static string GetDirectoryPath(string fullpath)
    {
        // "data/save/file.bin" splits into three parts. The last part has 8 characters, so 9 are
        // cut, leaving "data/save". A path with no '/' (including one using only backslashes)
        // gives ".".
        string[] fileName = fullpath.Split(new char[] { '/' });
        string rPath = ".";
        if (fileName.Length > 1) rPath = fullpath.Substring(0, fullpath.Length - (fileName[fileName.Length - 1].Length + 1));
        return rPath;
    }
    
#region Undead

    public static void SaveBinary<T>(T objData, string fullpath)
    {
        CheckDirectory(GetDirectoryPath(fullpath));

        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing file at this path.
        using (FileStream file = File.Create(fullpath))
        {
            bf.Serialize(file, objData);
            file.Close();
        }
    }

    public static void SaveBinary<T>(T objData, string path, string filename)
    {
        CheckDirectory(path);

        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Create(PathCombine(path, filename)))
        {
            bf.Serialize(file, objData);
            file.Close();
        }
    }



    public static T LoadBinary<T>(string path)
    {
        // A missing file gives default(T), which is null for reference types. Deserialization
        // errors and a stored type that does not match T throw to the caller.
        if (File.Exists(path))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(path, FileMode.Open))
            {
                T rData = (T)(bf.Deserialize(file));
                file.Close();

                return rData;
            }
        }
        else
        {
            return default(T);
        }
    }

    public static T LoadBinary<T>(string path, string filename)
    {
        string fullpath = PathCombine(path, filename);

        if (File.Exists(fullpath))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(fullpath, FileMode.Open))
            {
                T rData = (T)(bf.Deserialize(file));
                file.Close();

                return rData;
            }
        }
        else
        {
            return default(T);
        }
    }

#endregion

    public static void saveBinary<T>(T objData, string fileName)
    {
        // Unlike SaveBinary, this does not create directories, so any subfolder inside fileName
        // must already exist.
        string path = Application.persistentDataPath;
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = new FileStream(path + "/" + fileName, FileMode.Create))
        {
            bf.Serialize(file, objData);
            file.Close();
        }
    }

    public static T loadBinary<T>(string fileName)
    {
        string path = Application.persistentDataPath;
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;
        // The stream is opened only after the existence check. The using block then disposes it
        // once the object has been read.
        if (File.Exists(path + "/" + fileName))
        {
            file = new FileStream(path + "/" + fileName, FileMode.Open);
        }
        else
        {
            return default(T);
        }
        using (file)
        {
            T rData = (T)(bf.Deserialize(file));
            file.Close();
            return rData;
        }
    }

    public static bool SaveFileStream(string data, string filePath, string fileName)
    {
        // The two parts are joined without a separator, so filePath must end with '/'. ("dir/",
        // "a.txt") gives "dir/a.txt".
        return SaveFileStream(data, filePath + fileName);
    }

    public static bool SaveFileStream(string data, string fullPath)
    {
        try
        {
            // FileMode.Create truncates an existing file. WriteLine adds a line terminator, so the
            // saved text ends with a newline that loadFileStream returns as well.
            FileStream fs = new FileStream(fullPath, FileMode.Create, FileAccess.ReadWrite);
            if (fs != null)
            {
                using (StreamWriter wr = new StreamWriter(fs, System.Text.Encoding.UTF8))
                {
                    wr.WriteLine(data);
                    wr.Close();
                }

                return true;
            }
            else
            {
                EFDebug.Log("FileIO Exception : FileStream is null");
                return false;
            }
        }
        catch
        {
        }
        // A missing directory, a denied access or a write error all end here and return false.
        return false;
    }

    public static string loadFileStream(string fullPath)
    {
        try
        {
            FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read);
            if (fs != null)
            {
                // The whole file is read as UTF-8. A missing or unreadable file makes the caught
                // exception return null.
                StreamReader rd = new StreamReader(fs, System.Text.Encoding.UTF8);
                string text = rd.ReadToEnd();
                rd.Close();
                return text;
            }
        }
        catch
        {
        }
        return null;
    }

    public static string LoadTextFile(string _path, string _fileName, string _fileformat = ".json")
    {
        string msg = null;

        string fullPath = null;
        if (_path != null && _path.Length > 0)
            fullPath = _path + "/" + _fileName;
        else
            fullPath = _fileName;

        string loadMsg = null;

        // The extension is added only if the format text appears nowhere in the name. ("save",
        // "user") reads persistentDataPath + "/save/user.json", while "user.json.bak" is left as
        // it is.
        if (fullPath.IndexOf(_fileformat) < 0)
            fullPath = fullPath + _fileformat;

        fullPath = Application.persistentDataPath + "/" + fullPath;

        loadMsg = loadFileStream(fullPath);

        msg = loadMsg;

        return msg;
    }

    public static bool SaveTextFile(string _path, string _filename, string _text, string _format = null)
    {
        if (_format != null && (_filename.IndexOf(_format) < 0))
            _filename = _filename + _format;

        // A relative folder is placed under persistentDataPath and created if needed.
        // SaveTextFile("save", "user", "{}", ".json") writes "{}" plus a newline to
        // persistentDataPath/save/user.json.
        _path = (_path != null && _path.Length > 0) ? PathCombine(Application.persistentDataPath, _path) : Application.persistentDataPath;
        CheckDirectory(_path);

        string targetPath = null;

        if (_path != null && _path.Length > 0)
            targetPath = _path + "/" + _filename;
        else
            targetPath = _filename;

        return FileIO.SaveFileStream(_text, targetPath);
    }
}
