/*
 * Converts iea_fields_v instances to and from XML text through one shared XmlSerializer, and reads
 * and writes them as files. SaveToFile turns the object into a string with Serialize and writes
 * that string out. LoadFromFile reads the whole file and passes the text to Deserialize(string),
 * so files and strings are parsed the same way. Each throwing method also has a bool-returning
 * overload that catches any exception and hands it back through an out parameter. The class also
 * makes shallow clones and raises PropertyChanged for its properties.
 */
namespace Draritix.Producer.Control.RepositoryV18
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using System.IO;
    using System.Xml.Schema;
    using System.ComponentModel;

    #pragma warning disable 1591

    public partial class iea_fields_v
    {
        /// <summary>
        /// One serializer is cached for the type and shared by every instance, because building an
        /// XmlSerializer is costly.
        /// </summary>
        private static XmlSerializer serializer;

        private static XmlSerializer Serializer
        {
            get
            {
                // The serializer is built on first use without a lock, so two threads calling at
                // once can each build one, and the last assignment is the one kept.
                if (Draritix.Producer.Control.RepositoryV18.iea_fields_v.serializer == null)
                {
                    Draritix.Producer.Control.RepositoryV18.iea_fields_v.serializer = new XmlSerializer(typeof(Draritix.Producer.Control.RepositoryV18.iea_fields_v));
                }
                return Draritix.Producer.Control.RepositoryV18.iea_fields_v.serializer;
            }
        }

        public virtual string Serialize()
        {
            StreamReader streamReader=default(StreamReader);
            MemoryStream memoryStream=default(MemoryStream);
            try
            {
                memoryStream = new MemoryStream();
                Serializer.Serialize(memoryStream, this);
                // Serializing leaves the position at the end of the stream, so without this rewind
                // ReadToEnd would return an empty string.
                memoryStream.Seek(0, SeekOrigin.Begin);
                streamReader = new StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally
            {
                // Disposing the reader also closes the memory stream, so the second Dispose is a
                // harmless repeat.
                if ((streamReader != null))
                {
                    streamReader.Dispose();
                }
                if ((memoryStream != null))
                {
                    memoryStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Never throws. On failure it returns false, obj stays null and exception holds the cause.
        /// </summary>
        public static bool Deserialize(
                    string xml, 
                    out Draritix.Producer.Control.RepositoryV18.iea_fields_v obj, 
                    out System.Exception exception)
        {
            // Out parameters must be assigned on every path, including the catch path.
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        /// <summary>
        /// Same as the overload above, but the exception is thrown away and only success or failure
        /// is reported.
        /// </summary>
        public static bool Deserialize(string xml, out Draritix.Producer.Control.RepositoryV18.iea_fields_v obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static Draritix.Producer.Control.RepositoryV18.iea_fields_v Deserialize(string xml)
        {
            StringReader stringReader=default(StringReader);
            try
            {
                // A null xml makes the StringReader constructor throw ArgumentNullException.
                stringReader = new StringReader(xml);
                // Malformed XML, or a root element that does not match this type, makes the
                // serializer throw InvalidOperationException.
                return ((Draritix.Producer.Control.RepositoryV18.iea_fields_v)(Serializer.Deserialize(XmlReader.Create(stringReader))));
            }
            finally
            {
                if ((stringReader != null))
                {
                    stringReader.Dispose();
                }
            }
        }

        /// <summary>
        /// Reports a failed save as false plus the exception, instead of throwing.
        /// </summary>
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName);
                return true;
            }
            catch (System.Exception e)
            {
                exception = e;
                return false;
            }
        }

        public virtual void SaveToFile(string fileName)
        {
            StreamWriter streamWriter=default(StreamWriter);
            try
            {
                string xmlString = Serialize();
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                // CreateText creates the file or overwrites an existing one, and writes UTF-8.
                streamWriter = xmlFile.CreateText();
                // WriteLine adds a line break after the XML text.
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally
            {
                if ((streamWriter != null))
                {
                    streamWriter.Dispose();
                }
            }
        }

        /// <summary>
        /// Catches failures from both opening the file and parsing it.
        /// </summary>
        public static bool LoadFromFile(
                    string fileName, 
                    out Draritix.Producer.Control.RepositoryV18.iea_fields_v obj, 
                    out System.Exception exception)
        {
            exception = null;
            obj = default(Draritix.Producer.Control.RepositoryV18.iea_fields_v);
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out Draritix.Producer.Control.RepositoryV18.iea_fields_v obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }

        public static Draritix.Producer.Control.RepositoryV18.iea_fields_v LoadFromFile(string fileName)
        {
            FileStream fileStream=default(FileStream);
            StreamReader sr=default(StreamReader);
            try
            {
                // FileMode.Open needs the file to exist, otherwise FileNotFoundException is
                // thrown.
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fileStream);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                fileStream.Close();
                return Deserialize(xmlString);
            }
            finally
            {
                // On success both objects are already closed here; these calls release them when a
                // read fails part-way.
                if ((fileStream != null))
                {
                    fileStream.Dispose();
                }
                if ((sr != null))
                {
                    sr.Dispose();
                }
            }
        }

        public virtual Draritix.Producer.Control.RepositoryV18.iea_fields_v Clone()
        {
            // A shallow copy, which also copies the PropertyChanged delegate, so the clone
            // notifies the same subscribers as the source.
            return ((Draritix.Producer.Control.RepositoryV18.iea_fields_v)(this.MemberwiseClone()));
        }

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        
        #pragma warning restore 1591
    }
}
