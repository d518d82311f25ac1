/*
 * Toggles the shared IsChange flag on CurlingGameSystem on each click and swaps the child sprite
 * to show the new state.
 */
using UnityEngine;



public class Curling_ChangeBtn : MonoBehaviourObject
{
  UISprite sprite;
  // Use this for initialization
  void Awake()
  {
    sprite = GetComponentInChildren<UISprite>();
  }
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }
  void OnClick()
  {
    CurlingGameSystem.Instance.IsChange = !CurlingGameSystem.Instance.IsChange;
    if (CurlingGameSystem.Instance.IsChange)
    {
      sprite.spriteName = "Ingame_CommonPanalBG";
    }
    else
    {
      sprite.spriteName = "Common_BtnBG";
    }
  }
}
