/*
 * Wraps LitJson for the rest of the game: it turns text, resource files and TextAssets into
 * JsonData trees, reads typed values from them with fallback defaults, and writes int lists or
 * key/value pairs back out as JSON text. Each typed getter checks that the key exists and holds a
 * non-null value before parsing, so a missing key yields the default rather than an exception.
 * MakeJsonToIntArray reads back what the array form of MakeIntArrayToJson writes.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System.Xml.Serialization;

public class JsonIO
{
    public static JsonData StringToJson(string text)
    {
        if (text == null)
        {
            return null;
        }

        // Unlike getTextToJsonData, a null string returns null here instead of reaching the
        // parser.
        return JsonMapper.ToObject(text);
    }

    // 파싱한 Json 형식 스트링을 파일로 저장한다.
    public static bool SaveJsonString(string _path, string _filename, string _jsonString)
    {
        // Save File
        return FileIO.SaveTextFile(_path, _filename, _jsonString, ".json");
    }

    /// <summary>
    /// Builds {propertyName: {key0: value0, ...}} with pretty printing, pairing keys and values by
    /// index; each key must be a string and each value a boxed int because of the casts, and the
    /// loop runs over values, so keys needs at least as many entries.
    /// </summary>
    public static string MakeIntArrayToJson(object[] keys, object[] values, string propertyName)
    {
        JsonWriter writer = new JsonWriter();
        writer.PrettyPrint = true;
        writer.WriteObjectStart();
        writer.WritePropertyName(propertyName);
        writer.WriteObjectStart();

        for (int i=0; i<values.Length; i++)
        {
            writer.WritePropertyName((string) keys[i]);
            writer.Write((int)values[i]);
        }

        writer.WriteObjectEnd();
        writer.WriteObjectEnd();
        return writer.TextWriter.ToString();
    }

    /// <summary>
    /// Builds {propertyName: [v0, v1, ...]}; for values {3, 5} and "ids" the result holds the array
    /// [3, 5] under "ids", and each element must be a boxed int.
    /// </summary>
    public static string MakeIntArrayToJson(object[] values, string propertyName)
    {
        JsonWriter writer = new JsonWriter();
        writer.PrettyPrint = true;
        writer.WriteObjectStart();
        writer.WritePropertyName(propertyName);
        writer.WriteArrayStart();

        for (int i = 0; i < values.Length; i++)
        {
            writer.Write((int)values[i]);
        }

        writer.WriteArrayEnd();
        writer.WriteObjectEnd();
        return writer.TextWriter.ToString();

    }

    /// <summary>
    /// Parses the whole string, finds the named property and converts each element through its text
    /// form, so [1,2] and ["1","2"] both give {1, 2}; returns null when the property is missing or
    /// null.
    /// </summary>
    public static int[] MakeJsonToIntArray(string jsonString, string propertyName)
    {
        JsonData jsondata = getTextToJsonData(jsonString);
        if (jsondata == null)
        {
            return null;
        }

        JsonData temp = getJsonData(jsondata, propertyName);
        if (temp != null)
        {
            int[] ints = new int[temp.Count];
            for (int i = 0; i < temp.Count; ++i)
            {
                int tempInt = int.Parse(temp[i].ToString());
                ints[i] = tempInt;
            }

            return ints;

        }

        return null;

    }

    // 파일로 존재한는 Json String 데이터를 JsonData 형식으로 변경
    public static JsonData getFileToJsonData(string path)
    {
        // The path is a Resources path, which Unity expects without a file extension.
        TextAsset jsonData = ResourceTrey.ResourceTrey.Load<TextAsset>(path);

        // 로컬 텍스트 파일이 제대로 존재하지 않을경우
        if (jsonData == null)
        {
            return null;
        }

        JsonReader jsonReader = new JsonReader(jsonData.text);
        JsonData jsonMap = JsonMapper.ToObject(jsonReader);

        return jsonMap;
    }

    // TextAsset 형식으로 존재하는 Json String 데이터를 JsonData 형식으로 변경
    public static JsonData getTextAssetToJsonData(TextAsset jsonData)
    {
        // 로컬 JsonTextAsset 형식이 제대로 존재하지 않을경우
        if (jsonData == null)
        {
            return null;
        }

        JsonReader jsonReader = new JsonReader(jsonData.text);
        JsonData jsonMap = JsonMapper.ToObject(jsonReader);

        return jsonMap;
    }

    public static JsonData getTextToJsonData(string text)
    {
        JsonReader jsonReader = new JsonReader(text);
        JsonData jsonMap = JsonMapper.ToObject(jsonReader);

        return jsonMap;
    }

    // 저장된 string 형식의 값에 access
    public static string getStringValue(JsonData json, string key, string defaultValue = "")
    {

        // The IsString check means a number stored under the key returns the default rather than
        // its text.
        if (json.Keys.Contains(key) == true && json[key] != null && json[key].IsString == true)
        {
            return json[key].ToString();
        }
        else
        {
            return defaultValue;
        }

    }

	// 저장된 int 형식의 값에 access
	public static int getIntValue(JsonData json, string key, int defaultValue = 0)
    {

        // Only values LitJson holds as int pass here; a long or a double under the key falls back
        // to the default.
        if (json.Keys.Contains(key) == true && json[key] != null && json[key].IsInt == true)
        {
			return int.Parse(json[key].ToString());
        }
        else
        {
            return defaultValue;
        }

    }

    public static long getLongValue(JsonData json, string key, long defaultValue = 0)
    {

        // There is no type check here: any non-null value is parsed from its text, so a
        // non-numeric string throws a FormatException.
        if (json.Keys.Contains(key) == true && json[key] != null)
        {
            return long.Parse(json[key].ToString());
        }
        else
        {
            return defaultValue;
        }

    }

    // 저장된 bool 형식의 값에 access
    public static bool getBoolValue(JsonData json, string key, bool defaultValue = false)
    {

        if (json.Keys.Contains(key) == true && json[key] != null && json[key].IsBoolean == true)
        {
            return bool.Parse(json[key].ToString());
        }
        else
        {
            return defaultValue;

        }

    }

	// 저장된 Float 형식의 값에 access
	public static float getFloatValue(JsonData json, string key, float defaultValue = 0F)
    {
        

		if (json.Keys.Contains(key) == true && json[key] != null)
        {
			// Doubles parse as float, and every other non-null value is parsed as an int, so a
			// string such as "1.5" or a bool throws.
			if (json [key].IsDouble) {
				return float.Parse(json [key].ToString ());
			} else {
				return (float)int.Parse(json [key].ToString ());
			}
        }
        else
        {
            return defaultValue;
        }

    }

    // 저장된 json 형식의 값에 access
    public static JsonData getJsonData(JsonData json, string key)
    {

        // A missing key and a key whose value is null both return null, so callers cannot tell the
        // two apart.
        if (json.Keys.Contains(key) == true && json[key] != null)
        {
            return json[key];
        }
        else
        {
            return null;
        }

    }

    // json data에 정보 입력
    public static void WriteKeyValue(JsonWriter writer, string key, string value)
    {
        // Each overload writes a single property, so the caller must already have opened an object
        // on the writer and must close it afterwards.
        writer.WritePropertyName(key);
        writer.Write(value);
    }

    public static void WriteKeyValue(JsonWriter writer, string key, bool value)
    {
        writer.WritePropertyName(key);
        writer.Write(value);
    }

    public static void WriteKeyValue(JsonWriter writer, string key, int value)
    {
        writer.WritePropertyName(key);
        writer.Write(value);
    }
}
