/*
 * Popup that lists every country from the localization Country table as pooled slots, each handed
 * a code and a name through CountryControl. Titles are set in In before the base entry, slots are
 * built in OnIn and returned to the pool in OnOut, so each opening starts from an empty list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopPanel_SelectCountry : GamePanel
{
    public UILabel Title_Label;
    public UILabel CenterTitle_Label;
    public UILabel SubTitle_Label;

    public GameObject Close_btn;
    public GameObject Country_obj;
    public UIGrid CountryList_Grid;

    private List<GameObject> CountryObjList = new List<GameObject>();

    void Start()
    {
        UIEventListener.Get(Close_btn).onClick += OnClickFunction;
    }

    public override void In(UnityEngine.Events.UnityAction action = null) {
        InitialText();
        base.In(action);
    }

    protected override void OnIn() {
        MakeCountryList();
    }

    protected override void OnOut() {
        ClearCountrySlots();
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this) {
            GamePanelManager.Instance.ClosePopup(this);
        }
    }

    private void InitialText()
    {
        Title_Label.text = GalleTec.Localization.GetString("Menu", "country_title");
        CenterTitle_Label.text = GalleTec.Localization.GetString("Menu", "country_des_1");
        SubTitle_Label.text = GalleTec.Localization.GetString("Menu", "country_des_2");
    }

    /// <summary>
    /// Hashtable key order is unspecified, so keys are copied and sorted with the default string
    /// comparer to give a stable order. For each key the code column is looked up, and the key
    /// becomes both slot name and display name.
    /// </summary>
    public void MakeCountryList()
    {
        Hashtable table = GalleTec.Localization.GetTabTable("Country");
        List<string> countryName_List = new List<string>();

        foreach (string key in table.Keys)
        {
            countryName_List.Add(key);
        }
        countryName_List.Sort();
        for (int i = 0; i < countryName_List.Count; i++)
        {
            string code = GalleTec.Localization.GetStringWithLanguage("Country", countryName_List[i], "code");
            MakeCountrySlot(code, countryName_List[i]);
        }
        CountryList_Grid.Reposition();
    }

    /// <summary>
    /// Slots go under the grid and copy the template's local position, scale and rotation, since
    /// reparenting keeps world values. Each slot is tracked in CountryObjList for
    /// ClearCountrySlots.
    /// </summary>
    private void MakeCountrySlot(string code, string name)
    {
        GameObject slot = PoolManager.Instance.Spawn("Country_obj", Country_obj);
        slot.name = name;
        slot.transform.parent = CountryList_Grid.transform;
        slot.transform.localPosition = Country_obj.transform.localPosition;
        slot.transform.localScale = Country_obj.transform.localScale;
        slot.transform.localRotation = Country_obj.transform.localRotation;
        slot.SetActive(true);

        CountryControl cc = slot.GetComponent<CountryControl>();
        cc.SetCountryData(code, name);
        CountryObjList.Add(slot);
    }


    /// <summary>
    /// Must run before MakeCountryList is called again, otherwise old slots stay alongside the new
    /// ones.
    /// </summary>
    private void ClearCountrySlots()
    {
        foreach (GameObject go in CountryObjList)
        {
            PoolManager.Instance.Despawn("Country_obj", go);
        }
        CountryObjList.Clear();
    }

    private void OnClickFunction(GameObject btn)
    {
        if (btn == Close_btn)
        {
            GamePanelManager.Instance.ClosePopup(this);
        }
    }
}
