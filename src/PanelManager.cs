/*
 * Holds one screen's panel setup from the Inspector; Play wraps the type and panels in a
 * GamePanelInfo and hands it to the GamePanelManager singleton, and UpdateInfo asks each panel to
 * refresh through OnUpdated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PanelManager : MonoBehaviour
{
    public GamePanelType gamePanelType;
    public GamePanel[] gamePanels;
    GamePanelInfo gamePanelInfo;

    public void Play()
    {
        GalleTec.Utilities.DebugLog("Play = " + gamePanelType);

        // A new info object is built on every Play, so changes to the inspector fields take effect
        // on the next call.
        gamePanelInfo = new GamePanelInfo(gamePanelType, gamePanels);
        GamePanelManager.Instance.Play(gamePanelInfo);
    }

    public void UpdateInfo()
    {
        foreach (var item in gamePanels)
        {
            GalleTec.Utilities.DebugLog("UpdateTopInfo3");
            item.OnUpdated();
        }
    }
}

public class GamePanelInfo
{
    public GamePanelType type;
    public Dictionary<PanelType, GamePanel> panels;
    public bool isFocus;

    public GamePanelInfo(GamePanelType _type, params GamePanel[] _panels)
    {
        type = _type;

        panels = new Dictionary<PanelType, GamePanel>();

        for (int i = 0; i < _panels.Length; i++)
        {
            // Keyed by each panel's own type, so two panels sharing a type make Dictionary.Add
            // throw an ArgumentException.
            panels.Add(_panels[i].type, _panels[i]);
        }

        isFocus = false;
    }
}

public class QueueInfo
{
    public UnityAction action;

    public QueueInfo(UnityAction _action)
    {
        action = _action;
    }
}
