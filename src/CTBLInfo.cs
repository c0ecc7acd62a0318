/*
 * Loads a fixed set of game configuration tables into memory, then answers lookups on them, all
 * through one lazily created shared instance. Init hands each table path to LoadTBL, which builds
 * a CTBLLoader, fills it from the file, and passes it to a per-table callback. Each callback walks
 * the rows, builds a record, and stores it in that table's dictionary and, for some tables, also a
 * list that keeps file order. The Get methods only read these collections, so Init has to run
 * before any of them will find data. Language is loaded first, ahead of the Province and Grade
 * tables, whose rows carry text IDs that are resolved through CommonDefine.GetText while loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 功能:创建数据表单
/// </summary>
public class CTBLInfo
{
    /// <summary>
    /// Shared instance, created by the Inst getter on its first read.
    /// </summary>
    static CTBLInfo m_Instance = null;
    /// <summary>
    /// Set by Init after every table has been loaded, so later calls to Init add no rows.
    /// </summary>
    protected bool m_bInited = false;

    #region  成员变量

    /// <summary>
    /// 与全局配置表对应
    /// </summary>
    public float[] arrGlobal = new float[14]; 
    /// <summary>
    /// 部件详情
    /// </summary>
    public Dictionary<int, CPartDetail> m_dicPartDetail = new Dictionary<int, CPartDetail>();
    /// <summary>
    /// Holds the same record objects as m_dicPartDetail, in file order. Both GetPartsByType
    /// overloads scan this list, so their results follow table row order.
    /// </summary>
    public List<CPartDetail> m_lstPartDetail = new List<CPartDetail>();
    /// <summary>
    /// 普通用户的头像
    /// </summary>
    public List<CHeadIcon> m_lstHeadIcon = new List<CHeadIcon>();
    /// <summary>
    /// 部件模型
    /// </summary>
    public Dictionary<int, CModelPart> m_dicModel = new Dictionary<int, CModelPart>();
    /// <summary>
    /// 省份和城市
    /// </summary>
    public Dictionary<EM_Province, CProvinceCity> m_dicProvince = new Dictionary<EM_Province, CProvinceCity>();
    /// <summary>
    /// Kept in step with m_dicProvince. A row is added here only after its province key has been
    /// accepted by the dictionary.
    /// </summary>
    public List<CProvinceCity> m_lstProvince = new List<CProvinceCity>();
    /// <summary>
    /// Province display names in the same order as m_lstProvince, so index i in one list matches
    /// index i in the other.
    /// </summary>
    public List<string> m_lstProvinceName = new List<string>();
    /// <summary>
    /// 会员类型
    /// </summary>
    public Dictionary<int, CGrade> m_dicGrade = new Dictionary<int, CGrade>();
    /// <summary>
    /// Kept in step with m_dicGrade. It receives a row only after the dictionary has accepted its
    /// ID.
    /// </summary>
    public List<CGrade> m_lstGrade = new List<CGrade>();
    /// <summary>
    /// 多语言
    /// </summary>
    public Dictionary<int, CMultiLanguage> m_dicLanguage = new Dictionary<int, CMultiLanguage>();
    /// <summary>
    /// 车辆属性
    /// </summary>
    public Dictionary<int, CCarAttribute> m_dicAttribute = new Dictionary<int, CCarAttribute>();
    /// <summary>
    /// AI信息
    /// </summary>
    public Dictionary<int, CAICarData> m_dicAICarData = new Dictionary<int, CAICarData>();

    #endregion
    /***************************************
    * 功能：构建数据表单
    * ************************************/
    #region 构建数据表单实例

    /// <summary>
    /// /私有构造函数
    /// </summary>
    CTBLInfo()
    {
    }
    public static CTBLInfo Inst
    {
        get
        {
            // The constructor is private, so this check is the only place an instance is made.
            // Every caller shares the one object it returns.
            if (m_Instance == null)
            {
                m_Instance = new CTBLInfo();
            }
            return m_Instance;
        }
    }

    public void Init()
    {
        if (m_bInited == false)
        {
            // Language comes first, before Province and Grade, which turn text IDs into strings
            // while their own rows load.
            LoadTBL("TBL/Language", LoadLanguageData);
            LoadTBL("TBL/Global", LoadGlobalData);
            LoadTBL("TBL/HeadIcon", LoadHeadIconData);
            LoadTBL("TBL/PartDetail", LoadPartDetail);//部件详情
            LoadTBL("TBL/Province", LoadProvinceData);//省份城市
            LoadTBL("TBL/Grade", LoadGradeData);//会员数据
            LoadTBL("TBL/Models", LoadModelData);//模型数据
            LoadTBL("TBL/Attribute", LoadAttributeData);//车辆属性
            LoadTBL("TBL/AICarData", LoadAICarData);//AI车的等级数据
            m_bInited = true;
        }
    }

    /// <summary>
    /// 读取表格文件
    /// </summary>
    /// <param name="szPath"></param>
    /// <param name="dlg"></param>
    public void LoadTBL(string szPath, DelegateLoadTBL dlg)
    {
        // A fresh loader is made for each table, so the rows of one file never reach another
        // table's callback.
        CTBLLoader loader = new CTBLLoader();
        loader.LoadFromFile(szPath);
        // A null callback still loads the file, but nothing reads the result.
        if (dlg != null)
        {
            dlg(loader);
        }
    }

    /// <summary>
    /// 使用绝对路径读取表格文件
    /// </summary>
    /// <param name="szPath"></param>
    /// <param name="dlg"></param>
    public void LoadTBLAbsolutePath(string szPath, DelegateLoadTBL dlg)
    {
        // Same flow as LoadTBL, except the loader takes szPath through LoadFromFileAbsolutePath.
        CTBLLoader loader = new CTBLLoader();
        loader.LoadFromFileAbsolutePath(szPath);
        if (dlg != null)
        {
            dlg(loader);
        }
    }

    /// <summary>
    /// 用以读取数据
    /// </summary>
    /// <param name="szContent"></param>
    /// <param name="dlg"></param>
    public void LoadTBLByContent(string szContent, DelegateLoadTBL dlg)
    {
        // Same flow as LoadTBL, except the table text arrives as a string rather than being read
        // from a path.
        CTBLLoader loader = new CTBLLoader();
        loader.LoadFromFileContent(szContent);
        if (dlg != null)
        {
            dlg(loader);
        }
    }
    #endregion

    /***************************************
    * 功能：读取配置表
    * ************************************/
    #region 读取各种配置表

    /// <summary>
    /// 功能：读取全局配置表
    /// </summary>
    /// <param name="loader"></param>
    public void LoadGlobalData(CTBLLoader loader)
    {
        for (int i = 0; i < loader.GetLineCount(); i++)
        {
            loader.GotoLineByIndex(i);
            string sType = loader.GetStringByName("Type");
            // Enum.Parse needs the Type cell to match an EM_Global member name exactly, or it
            // throws. That throw sits outside the try below.
            EM_Global emType = (EM_Global)Enum.Parse(typeof(EM_Global), sType);
            float fValue = loader.GetFloatByName("Value");
            try {
                // The enum value is used directly as the array index. A value past the 14 slots
                // throws here, is caught and logged, and that row is skipped. A repeated Type just
                // overwrites the earlier value.
                this.arrGlobal[(int)emType] = fValue;
            }catch(Exception) {
                Debug.LogError("重复的配置数据，请检查并修正！"); 
            }
        }
    }

    /// <summary>
    /// 根据枚举值获取全局数据
    /// </summary>
    /// <returns></returns>
    public float GetGlobalValue(EM_Global emType)
    {
        // Reads the slot written by LoadGlobalData. A type that had no row returns 0, the array's
        // default.
        return arrGlobal[(int)emType];
    }

    /// <summary>
    /// 功能：读取部件详情
    /// </summary>
    /// <param name="loader"></param>
    public void LoadPartDetail(CTBLLoader loader)
    {
        for (int i = 0; i < loader.GetLineCount(); i++)
        {
            loader.GotoLineByIndex(i);
            CPartDetail node = new CPartDetail();
            node.iID = loader.GetIntByName("ID");
            string sOption = loader.GetStringByName("OptionType");//选项类型
            node.emOption = (EM_OptionType)Enum.Parse(typeof(EM_OptionType), sOption);
            string sPartDetail = loader.GetStringByName("PartDetail");//部件详情
            node.emPartType = (EM_PartDetail)Enum.Parse(typeof(EM_PartDetail), sPartDetail);
            node.strPartIconPath = loader.GetStringByName("PartIconPath");
            string sModelID = loader.GetStringByName("ModelID");
            // The ModelID cell may list several IDs joined by '$'. For example, "12$15$20" becomes
            // the list 12, 15, 20, in the same order.
            string[] arrID = sModelID.Split('$');
            for (int n = 0; n < arrID.Length; n++)
            {
                node.lstModelID.Add(int.Parse(arrID[n]));
            }
            node.iName = loader.GetIntByName("Name");
            node.iDescribe = loader.GetIntByName("Describe");
            try
            {
                // The dictionary add runs first. If the ID is a duplicate it throws before the
                // list add, so the list never holds a row the dictionary rejected.
                m_dicPartDetail.Add(node.iID, node);
                m_lstPartDetail.Add(node);
            }
            catch (Exception)
            {
                Debug.LogError("重复的配置数据，请检查并修正！");
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown ID rather than throwing.
    /// </summary>
    public CPartDetail GetPartDetail(int iID)
    {
        if (m_dicPartDetail.ContainsKey(iID))
        {
            return m_dicPartDetail[iID];
        }
        return null;
    }
    /// <summary>
    /// 通过部件显示类型查找所有部件
    /// </summary>
    /// <param name="emDetail"></param>
    /// <returns></returns>
    public List<CPartDetail> GetPartsByType(EM_PartDetail emDetail)
    {
        // Collects every part of the given display type, in table order. The result is a new list,
        // which is empty when nothing matches.
        List<CPartDetail> lstInfo = new List<CPartDetail>();
        for (int i = 0; i < m_lstPartDetail.Count; i++)
        {
            if (m_lstPartDetail[i].emPartType == emDetail)
            {
                lstInfo.Add(m_lstPartDetail[i]);
            }
        }
        return lstInfo;
    }

    /// <summary>
    /// 通过选项类型查找部件，每种部件显示类型只取第一个
    /// </summary>
    /// <param name="emOption"></param>
    /// <returns></returns>
    public List<CPartDetail> GetPartsByType(EM_OptionType emOption)
    {
        List<CPartDetail> lstInfo = new List<CPartDetail>();
        // Tracks which display types have already been taken, so only the first row of each type
        // is kept. For example, rows A (Wheel), B (Wheel) and C (Body), all with the requested
        // option, give A and C.
        Dictionary<EM_PartDetail, CPartDetail> dicInfo = new Dictionary<EM_PartDetail, CPartDetail>();
        for (int i = 0; i < m_lstPartDetail.Count; i++)
        {
            if (m_lstPartDetail[i].emOption == emOption && !dicInfo.ContainsKey(m_lstPartDetail[i].emPartType))
            {
                dicInfo.Add(m_lstPartDetail[i].emPartType, m_lstPartDetail[i]);
                lstInfo.Add(m_lstPartDetail[i]);
            }
        }
        return lstInfo;
    }

    /// <summary>
    /// 功能：读取头像
    /// </summary>
    /// <param name="loader"></param>
    public void LoadHeadIconData(CTBLLoader loader)
    {
        for (int i = 0; i < loader.GetLineCount(); i++)
        {
            loader.GotoLineByIndex(i);
            CHeadIcon node = new CHeadIcon();
            node.iID = loader.GetIntByName("ID");
            node.strIconName = loader.GetStringByName("HeadIcon");
            m_lstHeadIcon.Add(node);
        }
    }
    /// <summary>
    /// 功能：读取各种部件模型
    /// </summary>
    /// <param name="loader"></param>
    public void LoadModelData(CTBLLoader loader)
    {
        for (int i = 0; i < loader.GetLineCount(); i++)
        {
            loader.GotoLineByIndex(i);
            CModelPart node = new CModelPart();
            node.iId = loader.GetIntByName("ID");
            string sType = loader.GetStringByName("Type");
            node.emPartType = (EM_PartDetail)Enum.Parse(typeof(EM_PartDetail), sType);
            node.strModelPath = loader.GetStringByName("ModelPath");
            node.strIconPath = loader.GetStringByName("IconPath");
            // Unlike the other loaders, this Add is not wrapped in a try.
            m_dicModel.Add(node.iId, node);
        }
    }

    public CModelPart GetModel(int iID)
    {
        // Returns null for an unknown ID rather than throwing.
        if (m_dicModel.ContainsKey(iID))
        {
            return m_dicModel[iID];
        }
        return null;
    }

    /// <summary>
    /// 功能：读取省份与城市
    /// </summary>
    /// <param name="loader"></param>
    public void LoadProvinceData(CTBLLoader loader)
    {
        for (int i = 0; i < loader.GetLineCount(); i++)
        {
            loader.GotoLineByIndex(i);
            CProvinceCity node = new CProvinceCity();
            node.iID = loader.GetIntByName("ID");
            string sType = loader.GetStringByName("ProvinceType");
            node.emProvince = (EM_Province)Enum.Parse(typeof(EM_Province), sType);

            int iProvinceID = loader.GetIntByName("ProvinceName");
            // Stores the resolved text, not the ID, so the name is fixed at the moment this row
            // loads.
            node.strProvinceName = CommonDefine.GetText(iProvinceID);

            int iShiID = loader.GetIntByName("Cities");
            string szCityName = CommonDefine.GetText(iShiID);
            // The cities text is one '$'-joined string. For example, "A$B$C" gives three city
            // entries in that order.
            string[] arrCity = szCityName.Split('$');
            node.lstCities.AddRange(arrCity);
            try
            {
                // The province enum is the key, so two rows with the same ProvinceType clash here.
                // The later row is logged and left out of all three collections.
                m_dicProvince.Add(node.emProvince, node);
                m_lstProvince.Add(node);
                m_lstProvinceName.Add(node.strProvinceName);
            }
            catch (Exception)
            {
                Debug.LogError("重复的配置数据，请检查并修正！");
            }
        }
    }
    public List<string> GetProvince(EM_Province emType)
    {
        List<string> lstString = new List<string>();
        // An unknown province returns a new empty list. A known one returns the stored lstCities
        // list itself, so any change the caller makes to it changes the table data.
        if (m_dicProvince.ContainsKey(emType))
            lstString = m_dicProvince[emType].lstCities;
        return lstString;
    }
    /// <summary>
    /// 功能：读取会员类型
    /// </summary>
    /// <param name="loader"></param>
    public void LoadGradeData(CTBLLoader loader)
    {
        for (int i = 0; i < loader.GetLineCount(); i++)
        {
            loader.GotoLineByIndex(i);
            CGrade node = new CGrade();
            node.iID = loader.GetIntByName("ID");
            string sType = loader.GetStringByName("emType");
            node.emGrade = (EM_Grade)Enum.Parse(typeof(EM_Grade), sType);

            int iMultiID = loader.GetIntByName("Grade");
            // As with provinces, the display text is resolved once at load and kept as a string.
            node.strGrade = CommonDefine.GetText(iMultiID);

            try
            {
                // Keyed by the row ID, not by emGrade, so two rows may share a grade type.
                m_dicGrade.Add(node.iID, node);
                m_lstGrade.Add(node);
            }
            catch (Exception)
            {
                Debug.LogError("重复的配置数据，请检查并修正！");
            }
        }
    }

    /// <summary>
    /// 功能：读取多语言
    /// </summary>
    /// <param name="loader"></param>
    public void LoadLanguageData(CTBLLoader loader)
    {
        for (int i = 0; i < loader.GetLineCount(); i++)
        {
            loader.GotoLineByIndex(i);
            CMultiLanguage node = new CMultiLanguage();
            node.iID = loader.GetIntByName("ID");
            node.strText_CN = loader.GetStringByName("Chinese");
            node.strText_EN = loader.GetStringByName("English");

            try
            {
                // A duplicate ID is logged, and the first row loaded keeps that ID.
                m_dicLanguage.Add(node.iID, node);
            }
            catch (Exception)
            {
                Debug.LogError("重复的配置数据，请检查并修正！");
            }
        }
    }

    /// <summary>
    /// Looks up the text for _id in the chosen language.
    /// </summary>
    public string GetText(int _id, EM_Language emLanguage)
    {
        string sText = string.Empty;
        // An unknown ID, or a language other than Chinese or English, returns an empty string
        // rather than null.
        if (m_dicLanguage.ContainsKey(_id))
        {
            switch (emLanguage)
            {
                case EM_Language.emL_Chinese:
                    sText = m_dicLanguage[_id].strText_CN;
                    break;
                case EM_Language.emL_English:
                    sText = m_dicLanguage[_id].strText_EN;
                    break;
                default:
                    sText = string.Empty; break;
            }
        }
        return sText;
    }

    /// <summary>
    /// Reads one row of car stats per ID. A duplicate ID is logged, and the first row keeps it.
    /// </summary>
    public void LoadAttributeData(CTBLLoader loader)
    {
        for (int i = 0; i < loader.GetLineCount(); i++)
        {
            loader.GotoLineByIndex(i);
            CCarAttribute node = new CCarAttribute();
            node.iID = loader.GetIntByName("ID");
            node.fAcceleration = loader.GetFloatByName("Acceleration");
            node.fMaxSpeed = loader.GetFloatByName("MaxSpeed");
            node.fControl= loader.GetFloatByName("Control");

            try
            {
                m_dicAttribute.Add(node.iID, node);
            }
            catch (Exception)
            {
                Debug.LogError("重复的配置数据，请检查并修正！");
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown ID.
    /// </summary>
    public CCarAttribute GetAttribute(int iID)
    {
        if (m_dicAttribute.ContainsKey(iID))
        {
            return m_dicAttribute[iID];
        }
        return null;
    }

    /// <summary>
    /// Reads the AI car rows. The Type cell must name an EM_AIType member, or Enum.Parse throws
    /// outside the try.
    /// </summary>
    public void LoadAICarData(CTBLLoader loader)
    {
        for (int i = 0; i < loader.GetLineCount(); i++)
        {
            loader.GotoLineByIndex(i);
            CAICarData node = new CAICarData();
            node.iID = loader.GetIntByName("ID");
            string sType = loader.GetStringByName("Type");
            node.emType = (EM_AIType)Enum.Parse(typeof(EM_AIType), sType);
            node.fAcceleration = loader.GetFloatByName("Acceleration");
            node.fMaxSpeed = loader.GetFloatByName("MaxSpeed");
            node.fHorSpeed = loader.GetFloatByName("HorSpeed");
            node.strModelPath = loader.GetStringByName("ModelPath");

            try
            {
                m_dicAICarData.Add(node.iID, node);
            }
            catch (Exception)
            {
                Debug.LogError("重复的配置数据，请检查并修正！");
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown ID.
    /// </summary>
    public CAICarData GetAICarData(int iID)
    {
        if (m_dicAICarData.ContainsKey(iID))
        {
            return m_dicAICarData[iID];
        }
        return null;
    }

    /// <summary>
    /// Returns the first record of the given AI type found while walking the dictionary, or null if
    /// there is none. When several rows share a type, which one comes back depends on Dictionary's
    /// enumeration order, which the type does not promise.
    /// </summary>
    public CAICarData GetAICarData(EM_AIType emType)
    {
        foreach (KeyValuePair<int, CAICarData> item in m_dicAICarData)
        {
            if (item.Value.emType == emType)
            {
                return item.Value;
            }
        }
        return null;
    }
    #endregion

    #region  数据信息类
    /// <summary>
    /// 读取表格方法类
    /// </summary>
    /// <param name="loader"></param>
    public delegate void DelegateLoadTBL(CTBLLoader loader);

    /// <summary>
    /// 部件详情
    /// </summary>
    public class CPartDetail
    {
        public int iID;
        public EM_OptionType emOption;
        public EM_PartDetail emPartType;
        public string strPartIconPath;
        /// <summary>
        /// IDs parsed from the '$'-separated ModelID cell. The constructor creates the list so that
        /// the loader can add to it straight away.
        /// </summary>
        public List<int> lstModelID;
        /// <summary>
        /// Holds the Name and Describe cells as integers, exactly as read. No text is looked up
        /// here.
        /// </summary>
        public int iName;
        public int iDescribe;
        public CPartDetail()
        {
            lstModelID = new List<int>();
        }
    }

    /// <summary>
    /// 头像
    /// </summary>
    public class CHeadIcon
    {
        public int iID;
        public string strIconName;
    }

    /// <summary>
    /// 零部件模型
    /// </summary>
    public class CModelPart
    {
        public int iId;
        public EM_PartDetail emPartType;
        public string strModelPath;
        public string strIconPath;
    }
    /// <summary>
    /// 省份类
    /// </summary>
    public class CProvinceCity
    {
        public int iID;
        public EM_Province emProvince;
        public string strProvinceName;
        /// <summary>
        /// Created in the constructor so that LoadProvinceData can AddRange into it directly.
        /// </summary>
        public List<string> lstCities;
        public CProvinceCity()
        {
            lstCities = new List<string>();
        }
    }
    /// <summary>
    /// 会员类
    /// </summary>
    public class CGrade
    {
        public int iID;
        public EM_Grade emGrade;
        /// <summary>
        /// Display text already resolved from the Grade cell's text ID at load time.
        /// </summary>
        public string strGrade;
    }
    /// <summary>
    /// 多语言文字
    /// </summary>
    public class CMultiLanguage
    {
        public int iID;
        /// <summary>
        /// The Chinese and English texts for one ID, chosen between by GetText.
        /// </summary>
        public string strText_CN;
        public string strText_EN;
    }
    /// <summary>
    /// 车辆属性
    /// </summary>
    public class CCarAttribute
    {
        public int iID;
        public float fAcceleration;
        /// <summary>
        /// 最高速度
        /// </summary>
        public float fMaxSpeed;
        /// <summary>
        /// 操控
        /// </summary>
        public float fControl;
    }
    /// <summary>
    /// AI信息
    /// </summary>
    public class CAICarData
    {
        public int iID;
        public EM_AIType emType;
        /// <summary>
        /// 加速度
        /// </summary>
        public float fAcceleration;
        /// <summary>
        /// 最大速度
        /// </summary>
        public float fMaxSpeed;
        /// <summary>
        /// 横向速度
        /// </summary>
        public float fHorSpeed;
        /// <summary>
        /// 模型路径
        /// </summary>
        public string strModelPath;
    }
    #endregion
}
