/*
 * Tracks twelve one-time steps in guid.xml under Application.persistentDataPath. Awake may delete
 * the file, then CreateXML writes it with every step at "1" if it is missing. LoadXml copies each
 * step's value into the xmlvalue slots, and ChackVale turns those slots into the public flags,
 * where "1" means the step is not yet done. Each public marking method rewrites one step's
 * attribute to "0" on disk only, so apart from GetHeroDone the flags change only at the next
 * Awake. Every reader and writer expects a Guide root that holds a messages element with id "1".
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class GuidLog : MonoBehaviour
{
    /// <summary>
    /// Each flag is true once its stored value is anything but "1"; ChackVale sets every one of
    /// them during Awake.
    /// </summary>
    public bool playerGetLiBaoDone;
    public bool playerFightDone;
    public bool playerLevelUpDone;
    public bool playerGetHeroDone;
    public bool playerNameInPutDone;
    public bool playerGetMoney_1_Done;
    public bool playerGetMoney_2_Done;
    public bool playerHasPayOne;
    public bool playerHasPayTwo;
    public bool playerHasPayThree;
    public bool playerHasPointMe;

    /// <summary>
    /// Attribute names, one per step. Each names the single attribute on its own DONE element and
    /// is matched both by LoadXml and by one marking method. After a rename, values saved under the
    /// old name no longer match, so that slot stays "0" and the step reads as done.
    /// </summary>
    private string donePlayerFight = "fightGuid";
    private string donePlayerLevelUp = "playerLevelUp";
    private string doneGetHero = "getHero";
    private string doneHeroLvelUp = "heroLevelUp";
    private string donePlayerNameInPut = "donePlayerNameInPut";
    private string donePlayerGetMoney_1 = "donePlayerGetMoney_1";
    private string donePlayerGetMoney_2 = "donePlayerGetMoney_2";
    private string playerPayOne = "playerPayOne";
    private string playerPayTwo = "playerPayTwo";
    private string playerPayThree = "playerPayThree";
    
    private string PointMe = "PlayerPointMe";
    private string getLiBao = "PlayerGetLiBao";
    /// <summary>
    /// Per-step values read from the file, indexed 0 fight, 1 player level-up, 2 get hero, 3 hero
    /// level-up, 4 name input, 5 and 6 the two money steps, 7 to 9 the three pay steps, 10 PointMe
    /// and 11 getLiBao; the size must cover the twelve indexes LoadXml writes.
    /// </summary>
    private string[] xmlvalue = new string[12];

    /// <summary>
    /// When true, Awake deletes the saved file first, so each start recreates it with every step at
    /// "1" and every public flag false.
    /// </summary>
    public bool XXXXX = true;


    void Awake()
    {
        // Each slot defaults to "0", so a step whose attribute is absent from the file counts as
        // done in ChackVale.
        for (int i = 0; i < 12; i++)
        {
            xmlvalue[i] = "0";
        }
        if (XXXXX)
        {
            DeleteFile(Application.persistentDataPath, "guid.xml");
        }
        // The order matters: LoadXml opens the file without checking that it exists, so CreateXML
        // must run first, and ChackVale reads the slots that LoadXml has just filled.
        CreateXML();
        LoadXml();
        ChackVale();
    }

    /// <summary>
    /// Writes a new file only when none exists, so saved progress survives unless Awake deleted it.
    /// The layout is a Guide root with one messages child whose id is "1", holding twelve DONE
    /// children that each carry one step attribute set to "1".
    /// </summary>
    void CreateXML()
    {
        string xmlPath = Application.persistentDataPath + "/guid.xml";
        if (!File.Exists(xmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlElem =  xmlDoc.CreateElement("Guide");
            XmlElement itemElem = xmlDoc.CreateElement("messages");
            itemElem.SetAttribute("id", "1");
            XmlElement fight = xmlDoc.CreateElement("DONE");
            fight.SetAttribute(donePlayerFight, "1");
            XmlElement playerLevelUpGuid = xmlDoc.CreateElement("DONE");
            playerLevelUpGuid.SetAttribute(donePlayerLevelUp, "1");
            XmlElement getHero = xmlDoc.CreateElement("DONE");
            getHero.SetAttribute(doneGetHero, "1");
            XmlElement heroLevelUp = xmlDoc.CreateElement("DONE");
            heroLevelUp.SetAttribute(doneHeroLvelUp, "1");
            XmlElement playerNameInPut = xmlDoc.CreateElement("DONE");
            playerNameInPut.SetAttribute(donePlayerNameInPut, "1");
            XmlElement playerGetMoney_1 = xmlDoc.CreateElement("DONE");
            playerGetMoney_1.SetAttribute(donePlayerGetMoney_1, "1");
            XmlElement playerGetMoney_2 = xmlDoc.CreateElement("DONE");
            playerGetMoney_2.SetAttribute(donePlayerGetMoney_2, "1");
            XmlElement payOne = xmlDoc.CreateElement("DONE");
            payOne.SetAttribute(playerPayOne, "1");
            XmlElement payTwo = xmlDoc.CreateElement("DONE");
            payTwo.SetAttribute(playerPayTwo,"1");
            XmlElement payThree = xmlDoc.CreateElement("DONE");
            payThree.SetAttribute(playerPayThree, "1");
            XmlElement pointMe = xmlDoc.CreateElement("DONE");
            pointMe.SetAttribute(PointMe, "1");
            XmlElement getLibao = xmlDoc.CreateElement("DONE");
            getLibao.SetAttribute(getLiBao,"1");
            // Append order only sets the order in the file; readers match steps by attribute name,
            // not by position.
            itemElem.AppendChild(fight);
            itemElem.AppendChild(playerLevelUpGuid);
            itemElem.AppendChild(getHero);
            itemElem.AppendChild(heroLevelUp);
            itemElem.AppendChild(playerNameInPut);
            itemElem.AppendChild(playerGetMoney_1);
            itemElem.AppendChild(playerGetMoney_2);
            itemElem.AppendChild(payOne);
            itemElem.AppendChild(payTwo);
            itemElem.AppendChild(payThree);
            itemElem.AppendChild(pointMe);
            itemElem.AppendChild(getLibao);
            xmlElem.AppendChild(itemElem);
            xmlDoc.AppendChild(xmlElem);
            xmlDoc.Save(xmlPath);
        }
    }

    /// <summary>
    /// For each DONE element under messages id "1", sets a slot to "1" for every step attribute
    /// whose value is "1". An attribute missing from an element does not equal "1", so it leaves
    /// that slot alone; in a file shaped as CreateXML writes it, each element sets at most one
    /// slot.
    /// </summary>
    void LoadXml()
    {
        string xmlPath = Application.persistentDataPath + "/guid.xml";
        XmlDocument xmlDoc = new XmlDocument();
        XmlReaderSettings settings = new XmlReaderSettings();
        // Dropping comments keeps the foreach casts to XmlElement from meeting comment nodes.
        settings.IgnoreComments = true;
        using (XmlReader reader = XmlReader.Create(xmlPath, settings))
        {
            xmlDoc.Load(reader);
        }
        // Requires a Guide root; without one SelectSingleNode returns null and reading ChildNodes
        // throws.
        XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("Guide").ChildNodes;
        foreach (XmlElement xltable in xmlNodeList)
        {
            // Only the messages element with id "1" is read; any others are skipped.
            if (xltable.GetAttribute("id") == "1")
            {
                foreach (XmlElement xl2 in xltable.ChildNodes)
                {
                    // Example: a DONE element with fightGuid="0" leaves slot 0 at "0", and
                    // ChackVale then sets playerFightDone to true.
                    if (xl2.GetAttribute(donePlayerFight) == "1")
                    {
                        print(3000000);
                        xmlvalue[0] = "1";
                    }
                    if (xl2.GetAttribute(donePlayerLevelUp) == "1")
                    {
                        xmlvalue[1] = "1";
                    }
                    if (xl2.GetAttribute(doneGetHero) == "1")
                    {
                        xmlvalue[2] = "1";
                    }
                    if (xl2.GetAttribute(doneHeroLvelUp) == "1")
                    {
                        xmlvalue[3] = "1";
                    }
                    if (xl2.GetAttribute(donePlayerNameInPut) == "1")
                    {
                        xmlvalue[4] = "1";
                    }
                    if (xl2.GetAttribute(donePlayerGetMoney_1) == "1")
                    {
                        xmlvalue[5] = "1";
                    }
                    if (xl2.GetAttribute(donePlayerGetMoney_2) == "1")
                    {
                        xmlvalue[6] = "1";
                    }
                    if (xl2.GetAttribute(playerPayOne) == "1")
                    {
                        xmlvalue[7] = "1";
                    }
                    if (xl2.GetAttribute(playerPayTwo) == "1")
                    {
                        xmlvalue[8] = "1";
                    }
                    if (xl2.GetAttribute(playerPayThree) == "1")
                    {
                        xmlvalue[9] = "1";
                    }
                    if (xl2.GetAttribute(PointMe) == "1")
                    {
                        xmlvalue[10] = "1";
                    }
                    if (xl2.GetAttribute(getLiBao) == "1")
                    {
                        xmlvalue[11] = "1";
                    }
                }
            }
        }
        print(xmlDoc.OuterXml);
    }

    /// <summary>
    /// Marks the fight step done by writing "0" over fightGuid wherever it is "1", then saves the
    /// file. It does nothing when the file is missing, and it changes neither xmlvalue nor
    /// playerFightDone until the next Awake reloads.
    /// </summary>
    public void PlayerFightDone()
    {
        string xmlPath = Application.persistentDataPath + "/guid.xml";
        
        if (File.Exists(xmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external references such as a DTD are not fetched during Load.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);
            XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("Guide").ChildNodes;
            foreach (XmlElement xltable in xmlNodeList)
            {
                if (xltable.GetAttribute("id") == "1")
                {
                    foreach (XmlElement xl2 in xltable.ChildNodes)
                    {
                        if (xl2.GetAttribute(donePlayerFight) == "1")
                        {
                            xl2.SetAttribute(donePlayerFight, "0");
                        }
                    }
                }
            }
            // Saves even when no attribute changed, for example when the step was already "0".
            xmlDoc.Save(xmlPath);
        }
    }

    /// <summary>
    /// The same rewrite for the playerLevelUp attribute; it shows up as slot 1 and
    /// playerLevelUpDone on the next load.
    /// </summary>
    public void PlayerLevelUpDone()
    {
        string xmlPath = Application.persistentDataPath + "/guid.xml";
        
        if (File.Exists(xmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);
            XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("Guide").ChildNodes;
            foreach (XmlElement xltable in xmlNodeList)
            {
                if (xltable.GetAttribute("id") == "1")
                {
                    foreach (XmlElement xl2 in xltable.ChildNodes)
                    {
                        if (xl2.GetAttribute(donePlayerLevelUp) == "1")
                        {
                            xl2.SetAttribute(donePlayerLevelUp, "0");
                        }
                    }
                }
            }
            xmlDoc.Save(xmlPath);
        }
    }
    
    
    /// <summary>
    /// Writes "0" to getHero. Unlike the other marking methods, it also sets playerGetHeroDone
    /// right away, before the file check, so the flag changes even when the file is missing.
    /// </summary>
    public void GetHeroDone()
    {
        playerGetHeroDone = true;
        string xmlPath = Application.persistentDataPath + "/guid.xml";
        if (File.Exists(xmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);
            XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("Guide").ChildNodes;
            foreach (XmlElement xltable in xmlNodeList)
            {
                if (xltable.GetAttribute("id") == "1")
                {
                    foreach (XmlElement xl2 in xltable.ChildNodes)
                    {
                        if (xl2.GetAttribute(doneGetHero) == "1")
                        {
                            xl2.SetAttribute(doneGetHero, "0");
                            print(500000000);
                        }
                    }
                }
            }
            xmlDoc.Save(xmlPath);
        }
    }


    /// <summary>
    /// The same rewrite for donePlayerNameInPut, which becomes slot 4 and playerNameInPutDone on
    /// the next load.
    /// </summary>
    public void PlayerNameInPutDone()
    {
        string xmlPath = Application.persistentDataPath + "/guid.xml";
        if (File.Exists(xmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);
            XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("Guide").ChildNodes;
            foreach (XmlElement xltable in xmlNodeList)
            {
                if (xltable.GetAttribute("id") == "1")
                {
                    foreach (XmlElement xl2 in xltable.ChildNodes)
                    {
                        if (xl2.GetAttribute(donePlayerNameInPut) == "1")
                        {
                            xl2.SetAttribute(donePlayerNameInPut, "0");
                            print(500000000);
                        }
                    }
                }
            }
            xmlDoc.Save(xmlPath);
        }
    }

    /// <summary>
    /// The same rewrite for donePlayerGetMoney_1, which becomes slot 5 and playerGetMoney_1_Done on
    /// the next load.
    /// </summary>
    public void PlayerGetMoney_1()
    {
        string xmlPath = Application.persistentDataPath + "/guid.xml";

        if (File.Exists(xmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);
            XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("Guide").ChildNodes;
            foreach (XmlElement xltable in xmlNodeList)
            {
                if (xltable.GetAttribute("id") == "1")
                {
                    foreach (XmlElement xl2 in xltable.ChildNodes)
                    {
                        if (xl2.GetAttribute(donePlayerGetMoney_1) == "1")
                        {
                            xl2.SetAttribute(donePlayerGetMoney_1, "0");
                        }
                    }
                }
            }
            xmlDoc.Save(xmlPath);
        }
    }
    /// <summary>
    /// The same rewrite for donePlayerGetMoney_2, which becomes slot 6 and playerGetMoney_2_Done on
    /// the next load.
    /// </summary>
    public void PlayerGetMoney_2()
    {
        string xmlPath = Application.persistentDataPath + "/guid.xml";

        if (File.Exists(xmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);
            XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("Guide").ChildNodes;
            foreach (XmlElement xltable in xmlNodeList)
            {
                if (xltable.GetAttribute("id") == "1")
                {
                    foreach (XmlElement xl2 in xltable.ChildNodes)
                    {
                        if (xl2.GetAttribute(donePlayerGetMoney_2) == "1")
                        {
                            xl2.SetAttribute(donePlayerGetMoney_2, "0");
                        }
                    }
                }
            }
            xmlDoc.Save(xmlPath);
        }
    }
    /// <summary>
    /// The same rewrite for playerPayOne, which becomes slot 7 and playerHasPayOne on the next
    /// load.
    /// </summary>
    public void PlayerHasPayOneDone()
    {
        string xmlPath = Application.persistentDataPath + "/guid.xml";

        if (File.Exists(xmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);
            XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("Guide").ChildNodes;
            foreach (XmlElement xltable in xmlNodeList)
            {
                if (xltable.GetAttribute("id") == "1")
                {
                    foreach (XmlElement xl2 in xltable.ChildNodes)
                    {
                        if (xl2.GetAttribute(playerPayOne) == "1")
                        {
                            xl2.SetAttribute(playerPayOne, "0");
                        }
                    }
                }
            }
            xmlDoc.Save(xmlPath);
        }
    }

    /// <summary>
    /// The same rewrite for playerPayTwo, which becomes slot 8 and playerHasPayTwo on the next
    /// load.
    /// </summary>
    public void PlayerHasPayTwoDone()
    {
        string xmlPath = Application.persistentDataPath + "/guid.xml";

        if (File.Exists(xmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);
            XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("Guide").ChildNodes;
            foreach (XmlElement xltable in xmlNodeList)
            {
                if (xltable.GetAttribute("id") == "1")
                {
                    foreach (XmlElement xl2 in xltable.ChildNodes)
                    {
                        if (xl2.GetAttribute(playerPayTwo) == "1")
                        {
                            xl2.SetAttribute(playerPayTwo, "0");
                        }
                    }
                }
            }
            xmlDoc.Save(xmlPath);
        }
    }

    /// <summary>
    /// The same rewrite for PlayerPointMe, which becomes slot 10 and playerHasPointMe on the next
    /// load.
    /// </summary>
    public void PlayerHasPointMeDone()
    {
        string xmlPath = Application.persistentDataPath + "/guid.xml";

        if (File.Exists(xmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);
            XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("Guide").ChildNodes;
            foreach (XmlElement xltable in xmlNodeList)
            {
                if (xltable.GetAttribute("id") == "1")
                {
                    foreach (XmlElement xl2 in xltable.ChildNodes)
                    {
                        if (xl2.GetAttribute(PointMe) == "1")
                        {
                            xl2.SetAttribute(PointMe, "0");
                        }
                    }
                }
            }
            xmlDoc.Save(xmlPath);
        }
    }

    /// <summary>
    /// The same rewrite for playerPayThree, which becomes slot 9 and playerHasPayThree on the next
    /// load.
    /// </summary>
    public void playerHasPayThreeDone()
    {
        string xmlPath = Application.persistentDataPath + "/guid.xml";

        if (File.Exists(xmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);
            XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("Guide").ChildNodes;
            foreach (XmlElement xltable in xmlNodeList)
            {
                if (xltable.GetAttribute("id") == "1")
                {
                    foreach (XmlElement xl2 in xltable.ChildNodes)
                    {
                        if (xl2.GetAttribute(playerPayThree) == "1")
                        {
                            xl2.SetAttribute(playerPayThree, "0");
                        }
                    }
                }
            }
            xmlDoc.Save(xmlPath);
        }
    }

    /// <summary>
    /// The same rewrite for PlayerGetLiBao, which becomes slot 11 and playerGetLiBaoDone on the
    /// next load.
    /// </summary>
    public void playerHasGetLiBaoDone()
    {
        string xmlPath = Application.persistentDataPath + "/guid.xml";

        if (File.Exists(xmlPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlPath);
            XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("Guide").ChildNodes;
            foreach (XmlElement xltable in xmlNodeList)
            {
                if (xltable.GetAttribute("id") == "1")
                {
                    foreach (XmlElement xl2 in xltable.ChildNodes)
                    {
                        if (xl2.GetAttribute(getLiBao) == "1")
                        {
                            xl2.SetAttribute(getLiBao, "0");
                        }
                    }
                }
            }
            xmlDoc.Save(xmlPath);
        }
    }

    /// <summary>
    /// Inverts each slot, so "1" (pending) gives false and anything else gives true. For example, a
    /// fresh file puts "1" in every mapped slot, so every flag starts false.
    /// </summary>
    private void ChackVale()
    {
        playerFightDone = xmlvalue[0] == "1" ? false : true;
        playerLevelUpDone = xmlvalue[1] == "1" ? false : true;
        playerGetHeroDone = xmlvalue[2] == "1" ? false : true;
        playerNameInPutDone = xmlvalue[4] == "1" ? false : true;

        playerGetMoney_1_Done = xmlvalue[5] == "1" ? false : true;
        playerGetMoney_2_Done = xmlvalue[6] == "1" ? false : true;
        playerHasPayOne = xmlvalue[7] == "1" ? false : true;
        playerHasPayTwo = xmlvalue[8] == "1" ? false : true;
        playerHasPayThree = xmlvalue[9] == "1" ? false : true;
        playerHasPointMe = xmlvalue[10] == "1" ? false : true;  //是否完成过点我
        playerGetLiBaoDone = xmlvalue[11] == "1" ? false : true;
    }

    /// <summary>
    /// File.Delete does not throw when the file is absent, so a first run with no saved file passes
    /// through.
    /// </summary>
    private void DeleteFile(string path, string name)
    {
        System.IO.File.Delete(path + "//" + name);
    }

    public void closeGuid()
    {
        if (playerFightDone && playerLevelUpDone && playerGetHeroDone)
        {
        }
    }
}
