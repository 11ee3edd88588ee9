/*
 * Saves lists of plain row objects to one file per type and reads them back, using reflection over
 * each type's public properties. SaveData gets rows from the subclass through GetListAll. It
 * writes a root element holding a count, then one Item element per row with a child per property,
 * encrypts the text and stores it under an encrypted form of the type name. LoadData reads that
 * file, decrypts and parses it, rebuilds a new T for each Item, and passes the list to SetListAll.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using XMLTool;

/// <summary>
/// 根据类型生成存档
/// </summary>
public abstract class LocalBase
{
    public const string strType_Bool = "System.Boolean";
    public const string strType_String = "System.String";
    public const string strType_Int32 = "System.Int32";

    /// <summary>
    /// 主文件名
    /// </summary>
    private string strConfigName = string.Empty;
    /// <summary>
    /// 文件后缀
    /// </summary>
    private string strFileSuffix = ".txt";
    /// <summary>
    /// xml标签Tag
    /// </summary>
    private string strTag = "Item";
    /// <summary>
    /// 数量Tag
    /// </summary>
    private string strCount = "Count";
    /// <summary>
    /// 是否需要加密
    /// </summary>
    private bool bIsNeedEncrypt = true;

    /// <summary>
    /// 构造函数
    /// </summary>
    protected LocalBase() { }

    /// <summary>
    /// 读取表格，文件名是类名
    /// </summary>
    public void LoadData<T>(Action<bool> callBack) where T : new()
    {
        // The file name comes from the type name, so renaming a row class points load and save at
        // a different file. The name also goes through Encrypt, matching SaveData.
        strConfigName = typeof(T).Name;//本地表文件名称,根据类型获取
        strConfigName = Encrypt(strConfigName);

        FileLoadSavePath.Instance.LoadDataWithFile(strConfigName + strFileSuffix, (str) =>
        {
            // With no file content nothing is parsed and SetListAll is not called, so the current
            // game state is left as it is.
            if (str == null)
            {
                return;
            }

            XMLInStream xmlInStream = new XMLInStream(Decrypt(str));//解密

            //计数量
            int iCount = 0;
            xmlInStream.Content(strCount, out iCount);

            List<T> newLst = new List<T>();
            // Each Item element becomes one row. A row whose entry stream is null is dropped
            // through bAdd.
            xmlInStream.List(strTag, (entryStream) =>
            {
                bool bAdd = true;
                T _t = LoadParseData<T>(entryStream, out bAdd);
                if (bAdd)
                    newLst.Add(_t);
            });

            //试着调用
            SetListAll<T>(newLst);
        });
    }

    /// <summary>
    /// Builds one row by reading a child element named after each public property, so property
    /// names are the keys on disk. Only string, int and bool properties are filled; other types are
    /// logged and keep their defaults.
    /// </summary>
    private T LoadParseData<T>(XMLInStream entryStream, out bool bAdd) where T : new()
    {
        T t = new T();

        PropertyInfo[] pInfo = typeof(T).GetProperties();
        foreach (PropertyInfo p in pInfo)
        {
            if (entryStream == null)
            {
                bAdd = false;
                return default(T);
            }

            // Type.ToString gives the full CLR name, such as System.Int32 for an int property,
            // which is what the constants above hold.
            string strType = p.PropertyType.ToString();
            switch (strType)
            {
                case strType_String:
                    string strValue = string.Empty;
                    entryStream.Content(p.Name, out strValue);
                    p.SetValue(t, strValue, null);
                    break;

                case strType_Int32:
                    int iValue;
                    entryStream.Content(p.Name, out iValue);
                    p.SetValue(t, iValue, null);
                    break;

                case strType_Bool:
                    bool bValue;
                    entryStream.Content(p.Name, out bValue);
                    p.SetValue(t, bValue, null);
                    break;

                default:
                    Log.Error("undefine type ：" + strType);
                    break;
            }
        }

        bAdd = true;
        return t;
    }

    /// <summary>
    /// 保存表格，文件名是类名
    /// </summary>
    public void SaveData<T>()
    {
        strConfigName = typeof(T).Name;//本地表文件名称,根据类型获取
        strConfigName = Encrypt(strConfigName);

        XMLOutStream singletonXmlOutStream = new XMLOutStream();
        // The base GetListAll returns null, so a type saved here must override it, or reading
        // Count throws.
        List<T> _Item = GetListAll<T>();
        int _Count = _Item.Count;

        // The root element carries the item count before the rows. Each row's Start is matched by
        // the End after its properties, and the last End closes the root.
        singletonXmlOutStream.Start(strConfigName).Content(strCount, _Count);
        Log.Debug("LocalBase_SaveData " + typeof(T).Name + " (EncryptName: "+ strConfigName + ") :" + _Count);
        PropertyInfo[] pInfo = typeof(T).GetProperties();

        for (int i = 0; i < _Count; i++)
        {
            singletonXmlOutStream.Start(strTag);
            T t = _Item[i];//反射每个Item
            foreach (PropertyInfo p in pInfo)
            {
                string strType = p.PropertyType.ToString();
                switch (strType)
                {
                    case strType_String:
                        string strValue = (string)p.GetValue(t, null);
                        singletonXmlOutStream.Content(p.Name, strValue);
                        break;

                    case strType_Int32:
                        int iValue = (int)p.GetValue(t, null);
                        singletonXmlOutStream.Content(p.Name, iValue);
                        break;

                    case strType_Bool:
                        bool bValue = (bool)p.GetValue(t, null);
                        singletonXmlOutStream.Content(p.Name, bValue);
                        break;

                    default:
                        Log.Error("undefine type ：" + strType);
                        break;
                }
            }
            singletonXmlOutStream.End();
        }
        singletonXmlOutStream.End();
        FileLoadSavePath.Instance.WriteDataWithFile(strConfigName + strFileSuffix, Encrypt(singletonXmlOutStream.Serialize()));
    }

    /// <summary>
    /// 加密
    /// </summary>
    private string Encrypt(string str)
    {
        // The flag is only ever true in this class, so file names and contents both pass through
        // ObscuredPrefs key encryption. Decrypt mirrors this so that files read back.
        if (!bIsNeedEncrypt)
            return str;
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.EncryptKey(str);
    }

    /// <summary>
    /// 解密
    /// </summary>
    private string Decrypt(string str)
    {
        if (!bIsNeedEncrypt)
            return str;
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DecryptKey(str);
    }

    /// <summary>
    /// Row source and sink for SaveData and LoadData. The base versions do nothing; derived types
    /// convert between rows and live game objects.
    /// </summary>
    public virtual List<T> GetListAll<T>()
    {
        return null;
    }
    public virtual void SetListAll<T>(List<T> lst)
    {
    }
}
