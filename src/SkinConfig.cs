/*
 * Lazily builds one shared list of skins from an XML text asset in Resources. Each skin is marked
 * locked unless PlayerPrefs holds 1 under "skin" plus its index.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
public class SkinConfig
{
    private static SkinConfig instance;
    public List<SkinInfo> Infos;
    private SkinConfig()
    {
        Infos = new List<SkinInfo>();
        LoadSkinInfo();
    }
    public static SkinConfig Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SkinConfig();
            }
            return instance;
        }
    }

    public void SetUp()
    {

    }

    public void LoadSkinInfo()
    {
        Debug.Log("加载信息");
        XmlDocument Doc = new XmlDocument();
        // With no resolver set, external references in the XML are not fetched.
        Doc.XmlResolver = null;
        TextAsset mtext = (TextAsset)Resources.Load("skins/SkinInfo");
        Doc.LoadXml(mtext.text);

        XmlNode mXmlNode = Doc.DocumentElement;
        // Only the first matching Skins node is read, because of the break closing the outer loop.
        // Each of its child elements becomes one SkinInfo, in document order.
        XmlNodeList xNodeList = mXmlNode.SelectNodes("/SkinInfo/Skins");
        foreach (XmlElement mXmlElement in xNodeList)
        {
            foreach (XmlElement item in mXmlElement.ChildNodes)
            {
                // A missing or non-numeric Index or Price attribute makes int.Parse throw, which
                // stops loading.
                int index = int.Parse(item.GetAttribute("Index"));
                int price = int.Parse(item.GetAttribute("Price"));
                bool IsLock;
                if (PlayerPrefs.GetInt("skin" + index) == 1)
                {
                    IsLock = false;
                }
                else
                {
                    IsLock = true;
                }

                SkinInfo mSkinInfo = new SkinInfo(index, price, IsLock);
                Infos.Add(mSkinInfo);
            }
            break;
        }
    }
}
