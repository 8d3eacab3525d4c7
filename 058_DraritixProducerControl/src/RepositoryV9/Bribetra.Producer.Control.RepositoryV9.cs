using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using CastHelpers;

namespace Draritix.Producer.Control.RepositoryV9
{
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = true)]
    [DesignerCategory("code")]
    [GeneratedCode("Xsd2Code", "3.4.0.38968")]
    public class iea_models_v_collection : INotifyPropertyChanged
    {
        public iea_models_v_collection()
        {
            this.modelField = new List<iea_models_v>();
        }

        [XmlElement("model", Form = XmlSchemaForm.Unqualified, Order = 0)]
        public List<iea_models_v> model
        {
            get
            {
                return this.modelField;
            }
            set
            {
                bool flag = this.modelField != null;
                if (flag)
                {
                    bool flag2 = this.modelField.Equals(value);
                    if (!flag2)
                    {
                        this.modelField = value;
                        this.OnPropertyChanged(StringTable.GetString(7277));
                    }
                }
                else
                {
                    this.modelField = value;
                    this.OnPropertyChanged(StringTable.GetString(7277));
                }
            }
        }

        private static XmlSerializer Serializer
        {
            get
            {
                bool flag = iea_models_v_collection.serializer == null;
                if (flag)
                {
                    iea_models_v_collection.serializer = new XmlSerializer(typeof(iea_models_v_collection));
                }
                return iea_models_v_collection.serializer;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            bool flag = propertyChanged != null;
            if (flag)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual string Serialize()
        {
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            string result;
            try
            {
                memoryStream = new MemoryStream();
                iea_models_v_collection.Serializer.Serialize(memoryStream, this);
                long num = memoryStream.Seek(0L, SeekOrigin.Begin);
                streamReader = new StreamReader(memoryStream);
                result = streamReader.ReadToEnd();
            }
            finally
            {
                bool flag = streamReader != null;
                if (flag)
                {
                    ((IDisposable)streamReader).Dispose();
                }
                bool flag2 = memoryStream != null;
                if (flag2)
                {
                    ((IDisposable)memoryStream).Dispose();
                }
            }
            return result;
        }

        public static bool Deserialize(string xml, out iea_models_v_collection obj, out Exception exception)
        {
            exception = null;
            obj = null;
            bool result;
            try
            {
                obj = iea_models_v_collection.Deserialize(xml);
                result = true;
            }
            catch (Exception ex)
            {
                exception = ex;
                result = false;
            }
            return result;
        }

        public static bool Deserialize(string xml, out iea_models_v_collection obj)
        {
            Exception ex = null;
            return iea_models_v_collection.Deserialize(xml, out obj, out ex);
        }

        public static iea_models_v_collection Deserialize(string xml)
        {
            StringReader stringReader = null;
            iea_models_v_collection result;
            try
            {
                stringReader = new StringReader(xml);
                result = (iea_models_v_collection)iea_models_v_collection.Serializer.Deserialize(XmlReader.Create(stringReader));
            }
            finally
            {
                bool flag = stringReader != null;
                if (flag)
                {
                    ((IDisposable)stringReader).Dispose();
                }
            }
            return result;
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            exception = null;
            bool flag;
            try
            {
                this.SaveToFile(fileName);
                flag = true;
            }
            catch (Exception ex)
            {
                exception = ex;
                flag = false;
            }
            return flag;
        }

        public virtual void SaveToFile(string fileName)
        {
            StreamWriter streamWriter = null;
            try
            {
                string text = this.Serialize();
                FileInfo fileInfo = new FileInfo(fileName);
                streamWriter = fileInfo.CreateText();
                streamWriter.WriteLine(text);
                streamWriter.Close();
            }
            finally
            {
                bool flag = streamWriter != null;
                if (flag)
                {
                    ((IDisposable)streamWriter).Dispose();
                }
            }
        }

        public static bool LoadFromFile(string fileName, out iea_models_v_collection obj, out Exception exception)
        {
            exception = null;
            obj = null;
            bool result;
            try
            {
                obj = iea_models_v_collection.LoadFromFile(fileName);
                result = true;
            }
            catch (Exception ex)
            {
                exception = ex;
                result = false;
            }
            return result;
        }

        public static bool LoadFromFile(string fileName, out iea_models_v_collection obj)
        {
            Exception ex = null;
            return iea_models_v_collection.LoadFromFile(fileName, out obj, out ex);
        }

        public static iea_models_v_collection LoadFromFile(string fileName)
        {
            FileStream fileStream = null;
            StreamReader streamReader = null;
            iea_models_v_collection result;
            try
            {
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                streamReader = new StreamReader(fileStream);
                string xml = streamReader.ReadToEnd();
                streamReader.Close();
                fileStream.Close();
                result = iea_models_v_collection.Deserialize(xml);
            }
            finally
            {
                bool flag = fileStream != null;
                if (flag)
                {
                    ((IDisposable)fileStream).Dispose();
                }
                bool flag2 = streamReader != null;
                if (flag2)
                {
                    ((IDisposable)streamReader).Dispose();
                }
            }
            return result;
        }

        public virtual iea_models_v_collection Clone()
        {
            return (iea_models_v_collection)this.MemberwiseClone();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private List<iea_models_v> modelField;

        private static XmlSerializer serializer;
    }

    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = true)]
    [DesignerCategory("code")]
    [GeneratedCode("Xsd2Code", "3.4.0.38968")]
    public class iea_parameters_v : INotifyPropertyChanged
    {
        [XmlElement("prr_id", Form = XmlSchemaForm.Unqualified, Order = 0)]
        public long ParameterId
        {
            get
            {
                return this.prr_idField;
            }
            set
            {
                bool flag = !this.prr_idField.Equals(value);
                if (flag)
                {
                    this.prr_idField = value;
                    this.OnPropertyChanged(StringTable.GetString(6865));
                }
            }
        }

        [XmlElement("mdl_id", Form = XmlSchemaForm.Unqualified, Order = 1)]
        public long ModelId
        {
            get
            {
                return this.mdl_idField;
            }
            set
            {
                bool flag = !this.mdl_idField.Equals(value);
                if (flag)
                {
                    this.mdl_idField = value;
                    this.OnPropertyChanged(StringTable.GetString(132));
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public string prr_code
        {
            get
            {
                return this.prr_codeField;
            }
            set
            {
                bool flag = this.prr_codeField != null;
                if (flag)
                {
                    bool flag2 = this.prr_codeField.Equals(value);
                    if (!flag2)
                    {
                        this.prr_codeField = value;
                        this.OnPropertyChanged(StringTable.GetString(6878));
                    }
                }
                else
                {
                    this.prr_codeField = value;
                    this.OnPropertyChanged(StringTable.GetString(6878));
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 3)]
        public string prr_description
        {
            get
            {
                return this.prr_descriptionField;
            }
            set
            {
                bool flag = this.prr_descriptionField != null;
                if (flag)
                {
                    bool flag2 = this.prr_descriptionField.Equals(value);
                    if (!flag2)
                    {
                        this.prr_descriptionField = value;
                        this.OnPropertyChanged(StringTable.GetString(6895));
                    }
                }
                else
                {
                    this.prr_descriptionField = value;
                    this.OnPropertyChanged(StringTable.GetString(6895));
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 4)]
        public string prr_default_value
        {
            get
            {
                return this.prr_default_valueField;
            }
            set
            {
                bool flag = this.prr_default_valueField != null;
                if (flag)
                {
                    bool flag2 = this.prr_default_valueField.Equals(value);
                    if (!flag2)
                    {
                        this.prr_default_valueField = value;
                        this.OnPropertyChanged(StringTable.GetString(6926));
                    }
                }
                else
                {
                    this.prr_default_valueField = value;
                    this.OnPropertyChanged(StringTable.GetString(6926));
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, IsNullable = true, Order = 5)]
        public string prr_current_value
        {
            get
            {
                return this.prr_current_valueField;
            }
            set
            {
                bool flag = this.prr_current_valueField != null;
                if (flag)
                {
                    bool flag2 = this.prr_current_valueField.Equals(value);
                    if (!flag2)
                    {
                        this.prr_current_valueField = value;
                        this.OnPropertyChanged(StringTable.GetString(6961));
                    }
                }
                else
                {
                    this.prr_current_valueField = value;
                    this.OnPropertyChanged(StringTable.GetString(6961));
                }
            }
        }

        private static XmlSerializer Serializer
        {
            get
            {
                bool flag = iea_parameters_v.serializer == null;
                if (flag)
                {
                    iea_parameters_v.serializer = new XmlSerializer(typeof(iea_parameters_v));
                }
                return iea_parameters_v.serializer;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            bool flag = propertyChanged != null;
            if (flag)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual string Serialize()
        {
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            string result;
            try
            {
                memoryStream = new MemoryStream();
                iea_parameters_v.Serializer.Serialize(memoryStream, this);
                long num = memoryStream.Seek(0L, SeekOrigin.Begin);
                streamReader = new StreamReader(memoryStream);
                result = streamReader.ReadToEnd();
            }
            finally
            {
                bool flag = streamReader != null;
                if (flag)
                {
                    ((IDisposable)streamReader).Dispose();
                }
                bool flag2 = memoryStream != null;
                if (flag2)
                {
                    ((IDisposable)memoryStream).Dispose();
                }
            }
            return result;
        }

        public static bool Deserialize(string xml, out iea_parameters_v obj, out Exception exception)
        {
            exception = null;
            obj = null;
            bool result;
            try
            {
                obj = iea_parameters_v.Deserialize(xml);
                result = true;
            }
            catch (Exception ex)
            {
                exception = ex;
                result = false;
            }
            return result;
        }

        public static bool Deserialize(string xml, out iea_parameters_v obj)
        {
            Exception ex = null;
            return iea_parameters_v.Deserialize(xml, out obj, out ex);
        }

        public static iea_parameters_v Deserialize(string xml)
        {
            StringReader stringReader = null;
            iea_parameters_v result;
            try
            {
                stringReader = new StringReader(xml);
                result = (iea_parameters_v)iea_parameters_v.Serializer.Deserialize(XmlReader.Create(stringReader));
            }
            finally
            {
                bool flag = stringReader != null;
                if (flag)
                {
                    ((IDisposable)stringReader).Dispose();
                }
            }
            return result;
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            exception = null;
            bool flag;
            try
            {
                this.SaveToFile(fileName);
                flag = true;
            }
            catch (Exception ex)
            {
                exception = ex;
                flag = false;
            }
            return flag;
        }

        public virtual void SaveToFile(string fileName)
        {
            StreamWriter streamWriter = null;
            try
            {
                string text = this.Serialize();
                FileInfo fileInfo = new FileInfo(fileName);
                streamWriter = fileInfo.CreateText();
                streamWriter.WriteLine(text);
                streamWriter.Close();
            }
            finally
            {
                bool flag = streamWriter != null;
                if (flag)
                {
                    ((IDisposable)streamWriter).Dispose();
                }
            }
        }

        public static bool LoadFromFile(string fileName, out iea_parameters_v obj, out Exception exception)
        {
            exception = null;
            obj = null;
            bool result;
            try
            {
                obj = iea_parameters_v.LoadFromFile(fileName);
                result = true;
            }
            catch (Exception ex)
            {
                exception = ex;
                result = false;
            }
            return result;
        }

        public static bool LoadFromFile(string fileName, out iea_parameters_v obj)
        {
            Exception ex = null;
            return iea_parameters_v.LoadFromFile(fileName, out obj, out ex);
        }

        public static iea_parameters_v LoadFromFile(string fileName)
        {
            FileStream fileStream = null;
            StreamReader streamReader = null;
            iea_parameters_v result;
            try
            {
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                streamReader = new StreamReader(fileStream);
                string xml = streamReader.ReadToEnd();
                streamReader.Close();
                fileStream.Close();
                result = iea_parameters_v.Deserialize(xml);
            }
            finally
            {
                bool flag = fileStream != null;
                if (flag)
                {
                    ((IDisposable)fileStream).Dispose();
                }
                bool flag2 = streamReader != null;
                if (flag2)
                {
                    ((IDisposable)streamReader).Dispose();
                }
            }
            return result;
        }

        public virtual iea_parameters_v Clone()
        {
            return (iea_parameters_v)this.MemberwiseClone();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private long prr_idField;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private long mdl_idField;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string prr_codeField;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string prr_descriptionField;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string prr_default_valueField;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string prr_current_valueField;

        private static XmlSerializer serializer;
    }

    [Serializable]
    [GeneratedCode("Xsd2Code", "3.4.0.38968")]
    [XmlRoot(Namespace = "", IsNullable = true)]
    [DesignerCategory("code")]
    public class iea_parameters_v_collection : INotifyPropertyChanged
    {
        public iea_parameters_v_collection()
        {
            this.parameterField = new List<iea_parameters_v>();
        }

        [XmlElement("parameter", Form = XmlSchemaForm.Unqualified, Order = 0)]
        public List<iea_parameters_v> parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                bool flag = this.parameterField != null;
                if (flag)
                {
                    bool flag2 = this.parameterField.Equals(value);
                    if (!flag2)
                    {
                        this.parameterField = value;
                        this.OnPropertyChanged(StringTable.GetString(7288));
                    }
                }
                else
                {
                    this.parameterField = value;
                    this.OnPropertyChanged(StringTable.GetString(7288));
                }
            }
        }

        private static XmlSerializer Serializer
        {
            get
            {
                bool flag = iea_parameters_v_collection.serializer == null;
                if (flag)
                {
                    iea_parameters_v_collection.serializer = new XmlSerializer(typeof(iea_parameters_v_collection));
                }
                return iea_parameters_v_collection.serializer;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            bool flag = propertyChanged != null;
            if (flag)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual string Serialize()
        {
            StreamReader streamReader = null;
            MemoryStream memoryStream = null;
            string result;
            try
            {
                memoryStream = new MemoryStream();
                iea_parameters_v_collection.Serializer.Serialize(memoryStream, this);
                long num = memoryStream.Seek(0L, SeekOrigin.Begin);
                streamReader = new StreamReader(memoryStream);
                result = streamReader.ReadToEnd();
            }
            finally
            {
                bool flag = streamReader != null;
                if (flag)
                {
                    ((IDisposable)streamReader).Dispose();
                }
                bool flag2 = memoryStream != null;
                if (flag2)
                {
                    ((IDisposable)memoryStream).Dispose();
                }
            }
            return result;
        }

        public static bool Deserialize(string xml, out iea_parameters_v_collection obj, out Exception exception)
        {
            exception = null;
            obj = null;
            bool result;
            try
            {
                obj = iea_parameters_v_collection.Deserialize(xml);
                result = true;
            }
            catch (Exception ex)
            {
                exception = ex;
                result = false;
            }
            return result;
        }

        public static bool Deserialize(string xml, out iea_parameters_v_collection obj)
        {
            Exception ex = null;
            return iea_parameters_v_collection.Deserialize(xml, out obj, out ex);
        }

        public static iea_parameters_v_collection Deserialize(string xml)
        {
            StringReader stringReader = null;
            iea_parameters_v_collection result;
            try
            {
                stringReader = new StringReader(xml);
                result = (iea_parameters_v_collection)iea_parameters_v_collection.Serializer.Deserialize(XmlReader.Create(stringReader));
            }
            finally
            {
                bool flag = stringReader != null;
                if (flag)
                {
                    ((IDisposable)stringReader).Dispose();
                }
            }
            return result;
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            exception = null;
            bool flag;
            try
            {
                this.SaveToFile(fileName);
                flag = true;
            }
            catch (Exception ex)
            {
                exception = ex;
                flag = false;
            }
            return flag;
        }

        public virtual void SaveToFile(string fileName)
        {
            StreamWriter streamWriter = null;
            try
            {
                string text = this.Serialize();
                FileInfo fileInfo = new FileInfo(fileName);
                streamWriter = fileInfo.CreateText();
                streamWriter.WriteLine(text);
                streamWriter.Close();
            }
            finally
            {
                bool flag = streamWriter != null;
                if (flag)
                {
                    ((IDisposable)streamWriter).Dispose();
                }
            }
        }

        public static bool LoadFromFile(string fileName, out iea_parameters_v_collection obj, out Exception exception)
        {
            exception = null;
            obj = null;
            bool result;
            try
            {
                obj = iea_parameters_v_collection.LoadFromFile(fileName);
                result = true;
            }
            catch (Exception ex)
            {
                exception = ex;
                result = false;
            }
            return result;
        }

        public static bool LoadFromFile(string fileName, out iea_parameters_v_collection obj)
        {
            Exception ex = null;
            return iea_parameters_v_collection.LoadFromFile(fileName, out obj, out ex);
        }

        public static iea_parameters_v_collection LoadFromFile(string fileName)
        {
            FileStream fileStream = null;
            StreamReader streamReader = null;
            iea_parameters_v_collection result;
            try
            {
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                streamReader = new StreamReader(fileStream);
                string xml = streamReader.ReadToEnd();
                streamReader.Close();
                fileStream.Close();
                result = iea_parameters_v_collection.Deserialize(xml);
            }
            finally
            {
                bool flag = fileStream != null;
                if (flag)
                {
                    ((IDisposable)fileStream).Dispose();
                }
                bool flag2 = streamReader != null;
                if (flag2)
                {
                    ((IDisposable)streamReader).Dispose();
                }
            }
            return result;
        }

        public virtual iea_parameters_v_collection Clone()
        {
            return (iea_parameters_v_collection)this.MemberwiseClone();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private List<iea_parameters_v> parameterField;

        private static XmlSerializer serializer;
    }

#pragma warning restore 1591
}
