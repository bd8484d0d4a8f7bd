/*
 * Converts objects to and from XML text with XmlSerializer, resolving the type from a name string,
 * and stores that text either as a plain file in Application.persistentDataPath or through ES2
 * with encryption options in the path. Each save and load pair must use the same file name and
 * type name. Loads return null when the file is absent or empty, and callers cast the result.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System;
using System.Text;
using System.Xml;

public class XMLIO
{
    // UTF8 Byte스트림을 문자열로 변환
    public static string UTF8ByteArrayToString(byte[] characters)
    {
        // A default UTF8Encoding replaces invalid byte sequences with replacement characters
        // rather than throwing.
        UTF8Encoding encoding = new UTF8Encoding();
        string str = encoding.GetString(characters);
        return str;
    }

    // 문자열을 UTF8 Byte스트림으로 변환
    public static byte[] StringToUTF8ByteArray(string pXmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] array = encoding.GetBytes(pXmlString);
        return array;
    }

    // XML 형식으로 Serialize
    public static string serializeXml(object objData, string typeName)
    {
        string xmlData = null;
        // typeName must resolve through Type.GetType, which needs an assembly-qualified name for
        // types outside the calling assembly and mscorlib.
        Type type = Type.GetType(typeName);
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer serializer = new XmlSerializer(type);
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
        serializer.Serialize(xmlTextWriter, objData);
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
        xmlData = UTF8ByteArrayToString(memoryStream.ToArray());
        return xmlData;
    }

    // Xml데이터 Deserialize
    public static System.Object deserializeObject(string xmlData, string typeName)
    {
        Type type = Type.GetType(typeName);
        XmlSerializer serializer = new XmlSerializer(type);
        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(xmlData));
        XmlReaderSettings settings = new XmlReaderSettings();
        // DTDs are rejected and no external resources are resolved while reading.
        settings.DtdProcessing = DtdProcessing.Prohibit;
        settings.XmlResolver = null;
        return serializer.Deserialize(XmlReader.Create(memoryStream, settings));
    }

    // Xml 데이터를 오브젝트로 저장하기
    public static void saveXML(object objData, string typeName, string fileName)
    {
        string xmlData = serializeXml(objData, typeName);
        if (string.IsNullOrEmpty(xmlData))
            return;

        string path = Application.persistentDataPath;

        StreamWriter writer;
        FileInfo file = new FileInfo(path + "/" + fileName);

        // An existing file is deleted first, so a save replaces the whole file.
        if (!file.Exists)
            writer = file.CreateText();
        else
        {
            file.Delete();
            writer = file.CreateText();
        }

        writer.Write(xmlData);
        writer.Close();
    }

    // Xml 데이터를 로드하기
    public static System.Object loadXML(string fileName, string typeNam)
    {
        string path = Application.persistentDataPath;

        StreamReader reader;
        if (File.Exists(path + "/" + fileName))
        {
            reader = File.OpenText(path + "/" + fileName);
        }
        else
        {
            return null;
        }
        string xmlString = reader.ReadToEnd();
        reader.Close();

        // An empty file is treated like a missing one instead of being passed to the deserializer.
        if (string.IsNullOrEmpty(xmlString))
            return null;

        return deserializeObject(xmlString, typeNam);
    }

    // Binary 파일로 저장하기
    public static void ES2EncryptSaveXML(object objData, string fileName, string typeName, string password)
    {
        string xmlData = serializeXml(objData, typeName);
        // The encryption flag and password are passed as query parameters on the ES2 path, so
        // loading needs the same password.
        ES2.Save(xmlData, fileName + "?encrypt=true&password=" + password);
    }

    // 저장된 바이너리 파일 로드하기
    public static System.Object ES2EncryptloadXML(string fileName, string typeNam, string password)
    {
        // Existence is checked on the bare file name, before the query parameters are appended.
        if (ES2.Exists(fileName) == true)
        {
            string xmlData = ES2.Load<string>(fileName + "?encrypt=true&password=" + password);
            return deserializeObject(xmlData, typeNam);

        }
        else
        {
            return null;
        }

    }
}
