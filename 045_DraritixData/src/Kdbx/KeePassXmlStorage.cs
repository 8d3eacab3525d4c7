using System;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;
using Draritix.Basics;

namespace Draritix.Data.Kdbx;

[Serializable]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
[XmlRoot(Namespace = "", IsNullable = false, ElementName = "KeePassFile")]
[System.CodeDom.Compiler.GeneratedCodeAttribute("Xsd2Code", "3.4.0.32990")]
public class KeePassXmlStorage
{
    private KeePassFileMeta meta;

    private KeePassFileRoot root;

    private static XmlSerializer serializer;

    public KeePassXmlStorage()
    {
        root = new KeePassFileRoot();
        meta = new KeePassFileMeta();
    }

    public KeePassFileMeta Meta
    {
        get
        {
            return meta;
        }
        set
        {
            meta = value;
        }
    }

    public KeePassFileRoot Root
    {
        get
        {
            return root;
        }
        set
        {
            root = value;
        }
    }

    private static XmlSerializer Serializer
    {
        get
        {
            if (serializer == null)
            {
                serializer = XmlSerializerUtility.GetSerializer(typeof(KeePassXmlStorage));
            }

            return serializer;
        }
    }

    public virtual string Serialize()
    {
        StreamReader streamReader = null;

        MemoryStream xmlStream = null;
        try
        {
            xmlStream = new MemoryStream();
            Serializer.Serialize(xmlStream, this);
            xmlStream.Seek(0, SeekOrigin.Begin);

            streamReader = new StreamReader(xmlStream);
            return streamReader.ReadToEnd();
        }
        finally
        {
            streamReader?.Dispose();

            xmlStream?.Dispose();
        }
    }

    public static bool Deserialize(
        string xml,
        out KeePassXmlStorage obj,
        out Exception exception)
    {
        exception = null;
        obj = null;
        try
        {
            obj = Deserialize(xml);
            return true;
        }
        catch (Exception e)
        {
            exception = e;
            return false;
        }
    }

    public static bool Deserialize(
        string xml,
        out KeePassXmlStorage obj)
    {
        Exception exception = null;

        return Deserialize(
            xml,
            out obj,
            out exception);
    }

    public static KeePassXmlStorage Deserialize(string xml)
    {
        StringReader textReader = null;
        try
        {
            textReader = new StringReader(xml);
            return (KeePassXmlStorage)Serializer.Deserialize(XmlReader.Create(textReader));
        }
        finally
        {
            textReader?.Dispose();
        }
    }

    public virtual bool SaveToFile(
        string fileName,
        out Exception exception)
    {
        exception = null;
        try
        {
            SaveToFile(fileName);
            return true;
        }
        catch (Exception e)
        {
            exception = e;
            return false;
        }
    }

    public virtual void SaveToFile(string fileName)
    {
        StreamWriter objectStreamWriter = null;

        try
        {
            string xmlString = Serialize();
            objectStreamWriter = new FileInfo(fileName).CreateText();
            objectStreamWriter.WriteLine(xmlString);
            objectStreamWriter.Close();
        }
        finally
        {
            objectStreamWriter?.Dispose();
        }
    }

    public static bool LoadFromFile(
        string fileName,
        out KeePassXmlStorage obj,
        out Exception exception)
    {
        exception = null;
        obj = null;
        try
        {
            obj = LoadFromFile(fileName);
            return true;
        }
        catch (Exception e)
        {
            exception = e;
            return false;
        }
    }

    public static bool LoadFromFile(
        string fileName,
        out KeePassXmlStorage obj)
    {
        Exception exception = null;

        return LoadFromFile(
            fileName,
            out obj,
            out exception);
    }

    public static KeePassXmlStorage LoadFromFile(string fileName)
    {
        FileStream fileReader = null;

        StreamReader objectReader = null;
        try
        {
            fileReader = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            objectReader = new StreamReader(fileReader);

            string xml = objectReader.ReadToEnd();

            objectReader.Close();
            fileReader.Close();

            return Deserialize(xml);
        }
        finally
        {
            fileReader?.Dispose();

            objectReader?.Dispose();
        }
    }

    public virtual KeePassXmlStorage Clone()
    {
        return (KeePassXmlStorage)MemberwiseClone();
    }
}
