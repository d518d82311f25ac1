/*
 * An agreement popup with two checkboxes. Each time it opens, it fills in the localized texts,
 * checks both boxes and shows the disabled OK button. OnUpdate then shows the active OK button
 * whenever both boxes are checked and switches back when either is cleared. Both detail buttons
 * open the same web-view popup, and the active OK button closes this panel.
 */
using UnityEngine;
using GalleTec;

public class UIPopupPanelAgreement : UIPopupPanel
{
    public UILabel labelMini1;
    public UILabel labelMini2;

    public UIToggle checkBoxAgree1;
    public UIToggle checkBoxAgree2;

    public GameObject btnDetail1;
    public GameObject btnDetail2;

    public GameObject btnOk;
    public GameObject btnOkDisable;

    public UIPopupPanelWebView uiPopupPanelWebView;

    public UILabel box_1_Top_Label;
    public UILabel box_1_Bottom_Label;
    public UILabel box_2_Top_Label;
    public UILabel box_2_Bottom_Label;
    public UILabel detail_1_Label;
    public UILabel detail_2_Label;
    public UILabel title_Label;
    public UILabel button_Confirm_Label;
    public UILabel button_ConfirmDisabled_Label;

    private bool m_isCheckAll = false;
    private void Awake()
    {
        // The listeners are attached once in Awake, and OnClickFunction tells them apart by which
        // GameObject was clicked.
        UIEventListener.Get(btnDetail1).onClick += OnClickFunction;
        UIEventListener.Get(btnDetail2).onClick += OnClickFunction;
        UIEventListener.Get(btnOk).onClick += OnClickFunction;
    }
    protected override void OnIn(bool isFirstCall)
    {
        // Both boxes start checked, so the first OnUpdate after opening finds them all checked and
        // shows the active OK button.
        checkBoxAgree1.isChecked = true;
        checkBoxAgree2.isChecked = true;
        labelMini1.text = Localization.GetString("Original", "EULA_1");
        labelMini2.text = Localization.GetString("Original", "EULA_2");

        box_1_Top_Label.text = Localization.GetString("Agreement", "box_1_top");
        box_1_Bottom_Label.text = Localization.GetString("Agreement", "box_1_bottom");
        box_2_Top_Label.text = Localization.GetString("Agreement", "box_2_top");
        box_2_Bottom_Label.text = Localization.GetString("Agreement", "box_2_bottom");
        detail_1_Label.text = Localization.GetString("Agreement", "detail");
        detail_2_Label.text = Localization.GetString("Agreement", "detail");
        title_Label.text = Localization.GetString("Agreement", "title");
        button_Confirm_Label.text = Localization.GetString("Agreement", "confirm");
        button_ConfirmDisabled_Label.text = Localization.GetString("Agreement", "confirm");

        // Shows the disabled OK button and resets m_isCheckAll to match, so OnUpdate swaps the
        // buttons on its next pass only if the combined state differs from the stored one.
        UpdateOkButton(false);
        m_isCheckAll = false;

    }
    protected override void OnUpdate()
    {
        bool isCheckAll = checkBoxAgree1.isChecked && checkBoxAgree2.isChecked;

        // Buttons are toggled only when the combined state changes, not on every frame.
        if (m_isCheckAll != isCheckAll)
        {
            UpdateOkButton(isCheckAll);

            m_isCheckAll = isCheckAll;
        }
    }
    private void UpdateOkButton(bool isCheckAll)
    {
        btnOk.SetActive(isCheckAll);
        btnOkDisable.SetActive(!isCheckAll);
    }
    private void OnClickFunction(GameObject go)
    {
        if (btnDetail1 == go)
        {
            // Both detail buttons open the same uiPopupPanelWebView.
            UIPopupPanelManager.PlayPopup(uiPopupPanelWebView);
        }
        else if (btnDetail2 == go)
        {
            UIPopupPanelManager.PlayPopup(uiPopupPanelWebView);
        }
        else if (btnOk == go)
        {
            // Only the active OK button closes the panel; btnOkDisable has no listener here.
            Out();
        }
    }

}
