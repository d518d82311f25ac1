/*
 * Collects direct children at Start and reactivates any inactive ones whenever this object is
 * enabled.
 */
using UnityEngine;
using System.Collections.Generic;




public class Curling_stageAutoactive : MonoBehaviourObject
{
  [HideInInspector]
  public List<GameObject> starActive;
  void Awake()
  {
    starActive = new List<GameObject>();

  }
  // Use this for initialization
  void Start()
  {
    for (int i = 0, max = _transform.childCount; i < max; i++)
    {
      starActive.Add(_transform.GetChild(i).gameObject);
    }
  }

  void OnEnable()
  {
    // The first OnEnable runs before Start, so the list is still empty then and nothing is
    // reactivated.
    foreach (GameObject go in starActive)
    {
      if (!go.activeSelf)
      {
        go.SetActive(true);
      }
    }
  }
}
